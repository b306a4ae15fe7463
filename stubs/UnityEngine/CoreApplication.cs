// Stand-in for Unity's UnityEngine.Time, Application, Screen, SystemInfo, QualitySettings, Resources and TextAsset (headless).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// Simulated time: the host steps it one frame at a time, no waiting on the clock.
	public static class Time
	{
		internal static double t, ut, dt; // scaled and unscaled time since start, and the last scaled step
		static float scale = 1f;
		static int frames;

		public static float time { get { return (float)t; } }
		public static float deltaTime { get { return (float)dt; } }
		public static float realtimeSinceStartup { get { return (float)ut; } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

		internal static void Step(double step) { frames++; ut += step; dt = step * scale; t += dt; }
		internal static void Reset() { t = ut = dt = 0; scale = 1f; frames = 0; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return Host.isEditor; } }
		/// <summary>
		/// Always true in this stub; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Always Android in this stub, unlike Unity, which reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return Host.systemLanguage; } }
		/// <summary>
		/// The value is dropped in this stub; in Unity it sets the frame rate aimed for.
		/// </summary>
		public static int targetFrameRate { set { } }

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { LoadLevel(Index(name)); }
		public static void LoadLevel(int index) { if(Valid(index)) Host.pendingLevel = index; }
		public static void LoadLevelAdditive(string name) { LoadLevelAdditiveAsync(name); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Additive(Index(name)); }
		static AsyncOperation Additive(int index)
		{
			var op = new AsyncOperation();
			if(Valid(index)) Host.pendingAdditive.Add(new KeyValuePair<int, AsyncOperation>(index, op));
			return op;
		}
		static int Index(string name)
		{
			int i = Host.SceneIndex(name);
			if(i < 0) Debug.LogError("LoadLevel: no scene is registered as " + name);
			return i;
		}
		static bool Valid(int index)
		{
			if(index >= 0 && index < Host.sceneCount) return true;
			if(index >= 0) Debug.LogError("LoadLevel: no scene is registered at index " + index);
			return false;
		}

		// Prints the address; opens nothing.
		public static void OpenURL(string url) { Host.Print("OpenURL: " + url); }

		internal static void Reset() { loadedLevel = 0; loadedLevelName = ""; QualitySettings.level = 3; }
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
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

	public enum RuntimePlatform { Android = 11, WP8Player = 21 }

	public enum SystemLanguage { English = 10 }

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text ?? ""; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, TextAsset> cache = new Dictionary<string, TextAsset>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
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
		/// <summary>
		/// Done at once and frees nothing in this stub; Unity unloads unused assets over time.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
