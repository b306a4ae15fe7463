// The player's part: options, scene registration, the first scene, and the typed commands (also used by the tests).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Player
{
	public const string Usage = "usage: dotnet run --project example [--prefs FILE] [--screen WxH] [--editor SCENE]";

	// Reads the options, registers the scenes, starts the first one and runs a couple of frames.
	// False (after printing why) when the options are wrong.
	public static bool Setup(params string[] args)
	{
		string first = "01_Menu", prefs = null;
		int w = 768, h = 1024;
		bool editor = false;
		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i], v = i + 1 < args.Length ? args[i + 1] : null;
			if (a == "--prefs" && v != null) { prefs = v; i++; }
			else if (a == "--editor" && v != null) { editor = true; first = v; i++; }
			else if (a == "--screen" && v != null && ParseSize(v, out w, out h)) i++;
			else { Console.WriteLine("Unknown option " + a + "\n" + Usage); return false; }
		}
		Scenes.Register();
		if (!Scenes.names.Contains(first)) { Console.WriteLine("No scene " + first + " (scenes: " + string.Join(", ", Scenes.names) + ")"); return false; }
		Host.screenWidth = w;
		Host.screenHeight = h;
		Host.isEditor = editor;
		if (prefs != null) Host.prefsPath = prefs;
		Host.Start(first);
		Host.RunFrames(2);
		return true;
	}

	static bool ParseSize(string s, out int w, out int h)
	{
		w = h = 0;
		string[] p = s.ToLowerInvariant().Split('x');
		return p.Length == 2 && int.TryParse(p[0], out w) && int.TryParse(p[1], out h) && w > 0 && h > 0;
	}

	public static void Quit()
	{
		Host.Quit();
	}

	// One typed command; errors are reported and the run goes on.
	public static void Command(string line)
	{
		string[] p = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0 || p[0].StartsWith("#")) return;
		float f;
		switch (p[0])
		{
			case "wait":
				if (p.Length == 2 && float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out f) && f >= 0) Host.RunSeconds(f);
				else Console.WriteLine("Error: usage: wait SECONDS");
				return;
			case "swipe":
				FingerGestures.SwipeDirection dir;
				if (p.Length < 2 || p.Length > 3 || !Enum.TryParse(p[1], true, out dir) || int.TryParse(p[1], out _)
					|| (p.Length == 3 && !float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out f)))
				{
					Console.WriteLine("Error: usage: swipe DIR [X], DIR one of " + string.Join(", ", Enum.GetNames(typeof(FingerGestures.SwipeDirection))));
					return;
				}
				float x = p.Length == 3 ? float.Parse(p[2], CultureInfo.InvariantCulture) : Screen.width * 0.25f;
				FingerGestures.RaiseSwipe(dir, new Vector2(x, Screen.height * 0.5f));
				Host.RunFrames(1);
				return;
			case "tap":
				if (p.Length != 2) { Console.WriteLine("Error: usage: tap NAME"); return; }
				GameObject go = Find(p[1]);
				if (go == null) { Console.WriteLine("Error: nothing to tap named " + p[1]); return; }
				go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				Host.RunFrames(1);
				return;
			case "screen":
				Console.Write(ScreenText());
				return;
			case "pause": Host.Pause(); return;
			case "resume": Host.Resume(); return;
		}
		Console.WriteLine("Error: unknown command " + p[0] + " (commands: wait S, swipe DIR [X], tap NAME, screen, pause, resume)");
	}

	// Every active object, roots in creation order, children in order, depth first.
	public static List<GameObject> Shown()
	{
		var list = new List<GameObject>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.parent == null) Walk(t, list);
		return list;
	}

	static void Walk(Transform t, List<GameObject> list)
	{
		if (!t.gameObject.activeSelf) return;
		list.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), list);
	}

	// A button (UIButtonMessage), a checkbox, or anything else with an OnClick (a level button).
	public static bool Tappable(GameObject go)
	{
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			if (b != null && b.enabled && b.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) return true;
		return false;
	}

	// The first active tappable object of that name.
	public static GameObject Find(string name)
	{
		foreach (GameObject go in Shown())
			if (go.name == name && Tappable(go)) return go;
		return null;
	}

	// What is shown: labels (name: text), sprites (name: sprite), checkboxes (name: on/off), then the tappable names.
	public static string ScreenText()
	{
		var sb = new StringBuilder();
		var taps = new List<string>();
		foreach (GameObject go in Shown())
		{
			UILabel l = go.GetComponent<UILabel>();
			if (l != null && l.enabled) sb.Append(go.name + ": " + l.text + "\n");
			UISprite s = go.GetComponent<UISprite>();
			if (s != null && s.enabled) sb.Append(go.name + ": " + s.spriteName + "\n");
			UICheckbox c = go.GetComponent<UICheckbox>();
			if (c != null && c.enabled) sb.Append(go.name + ": " + (c.isChecked ? "on" : "off") + "\n");
			if (Tappable(go)) taps.Add(go.name);
		}
		sb.Append("tap: " + string.Join(" ", taps) + "\n");
		return sb.ToString();
	}
}
