// The tests' base: a clean engine for each test, the start's own scenes, typed commands and reads of what is shown.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected GameTest() { Host.Reset(); }

	public void Dispose()
	{
		var thrown = Host.exceptions.ToList();
		Host.Reset();
		if (prefs != null) File.Delete(prefs);
		Assert.Empty(thrown);
	}

	// The start with its options, as `dotnet run --project example` does.
	protected static void Start(params string[] args) { Assert.True(Player.Setup(args)); }

	// Quit, then start again (the random generator one draw on, so that a name made afresh would differ).
	protected static void Restart(params string[] args)
	{
		Player.Quit();
		Assert.Empty(Host.exceptions);
		Host.Reset();
		UnityEngine.Random.Range(0, 2);
		Start(args);
	}

	// A PlayerPrefs file of the test's own, deleted after it.
	string prefs;
	protected string TempPrefs() { return prefs ?? (prefs = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N") + ".prefs")); }

	// PlayerPrefs written to that file before the start reads it; gives the file.
	protected string Seed(Action write) { Host.prefsPath = TempPrefs(); write(); PlayerPrefs.Save(); return TempPrefs(); }

	// Typed lines, one command each.
	protected static void Do(params string[] lines) { foreach (string line in lines) Player.Command(line); }

	// What the typed lines printed to the console (the commands' "Error:" lines go nowhere else).
	protected static string Printed(params string[] lines)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { Do(lines); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	// The PlayerPrefs key of a level's record under the player's name.
	protected static string Key(int level, string what) { return PlayerGameProgress.controller.playerName + "_level_" + level + "_" + what; }

	protected static string Shown() { return Player.ScreenText(); }

	// The first shown object of that name (hidden ones too when asked), null when none.
	protected static GameObject Go(string name, bool hidden = false)
	{
		if (!hidden) return Player.Shown().FirstOrDefault(g => g.name == name);
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>()) { Transform t = root.parent == null ? Below(root, name) : null; if (t) return t.gameObject; }
		return null;
	}
	static Transform Below(Transform t, string name)
	{
		if (t.name == name) return t;
		for (int i = 0; i < t.childCount; i++) { Transform f = Below(t.GetChild(i), name); if (f) return f; }
		return null;
	}

	// The one live object of that type.
	protected static T One<T>() where T : UnityEngine.Object { T[] all = UnityEngine.Object.FindObjectsOfType<T>(); Assert.Single(all); return all[0]; }

	// The text of the active label of that name, null when none is shown.
	protected static string Label(string name)
	{
		foreach (GameObject go in Player.Shown())
			if (go.name == name && go.GetComponent<UILabel>() != null) return go.GetComponent<UILabel>().text;
		return null;
	}

	protected static bool Logged(string text) { return Host.log.Any(l => l.Contains(text)); }

	protected static int LogCount(string text) { return Host.log.Count(l => l.Contains(text)); }

	protected static void Near(Vector3 expected, Vector3 actual, float within = 0.05f) { Assert.True((expected - actual).magnitude < within, "expected " + expected + ", got " + actual); }

	// The angle in degrees between two rotations.
	protected static float Angle(Quaternion a, Quaternion b)
	{
		double dot = Math.Abs((double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w);
		return (float)(Math.Acos(Math.Min(dot, 1)) * 360 / Math.PI);
	}

	// From the menu to the level select grid.
	protected static void ToLevels() { Do("tap playGame", "wait 4"); }

	// From the menu into a level (index from 0), ready for swipes.
	protected static void PlayLevel(int index) { ToLevels(); Do("tap Level_" + index.ToString("00"), "wait 3"); }

	// The same with every level open (the menu's test setting).
	protected static void PlayOpen(int index) { Do("tap unlockEverythingCheckbox"); PlayLevel(index); }
}
