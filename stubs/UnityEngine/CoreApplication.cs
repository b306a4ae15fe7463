// Stand-in for Unity's UnityEngine.Time, Application, Screen, SystemInfo, QualitySettings, Resources and TextAsset (headless).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// Simulated time: the host steps it one frame at a time, no waiting on the clock.
	public static class Time
	{
		internal static double t, ut, dt, udt; // scaled and unscaled time since start, and the last step of each
		static float scale = 1f;
		static int frames;

		public static float time { get { return (float)t; } }
		public static float deltaTime { get { return (float)dt; } }
		public static float unscaledTime { get { return (float)ut; } }
		public static float unscaledDeltaTime { get { return (float)udt; } }
		public static float realtimeSinceStartup { get { return (float)ut; } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

		internal static void Step(double step) { frames++; udt = step; ut += step; dt = step * scale; t += dt; }
		internal static void Reset() { t = ut = dt = udt = 0; scale = 1f; frames = 0; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return Host.isEditor; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return Host.systemLanguage; } }
		public static int targetFrameRate { get; set; } = -1;

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { LoadLevel(Index(name)); }
		public static void LoadLevel(int index) { if(Valid(index)) Host.pendingLevel = index; }
		public static void LoadLevelAdditive(string name) { LoadLevelAdditiveAsync(name); }
		public static void LoadLevelAdditive(int index) { Additive(index); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Additive(Index(name)); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Additive(index); }
		static AsyncOperation Additive(int index)
		{
			var op = new AsyncOperation();
			if(Valid(index)) Host.pendingAdditive.Add(new KeyValuePair<int, AsyncOperation>(index, op));
			return op;
		}
		static int Index(string name)
		{
			int i = Host.SceneIndex(name);
			if(i < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return i;
		}
		static bool Valid(int index)
		{
			if(index >= 0 && index < Host.sceneCount) return true;
			if(index >= 0) Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		// Prints the address; opens nothing.
		public static void OpenURL(string url) { Host.Print("OpenURL: " + url); }

		internal static void Reset() { loadedLevel = 0; loadedLevelName = ""; targetFrameRate = -1; QualitySettings.level = 3; }
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
		public static void SetResolution(int width, int height, bool fullscreen) { Host.screenWidth = width; Host.screenHeight = height; }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS (headless)"; } }
		public static bool supportsRenderTextures { get { return true; } }
	}

	public static class QualitySettings
	{
		internal static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, LinuxPlayer = 13,
		FlashPlayer = 15, MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 20, WP8Player = 21, BB10Player = 22
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text ?? ""; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, TextAsset> cache = new Dictionary<string, TextAsset>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		// A TextAsset from Resources/PATH.txt beside the program; another type: a live object of that type and name.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if(systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				TextAsset cached;
				if(cache.TryGetValue(path, out cached) && cached != null) return cached;
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if(File.Exists(file)) return cache[path] = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			string n = Path.GetFileName(path);
			foreach(Object o in Object.all.ToArray())
				if(!o.destroyed && systemTypeInstance.IsInstanceOfType(o) && o.name == n) return o;
			return null;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
