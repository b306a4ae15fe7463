// The tests' base: a clean engine for each test, the start's own scenes, typed commands and reads of what is shown.
using System;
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
		Assert.Empty(thrown);
	}

	// The start with its options, as `dotnet run --project example` does.
	protected static void Start(params string[] args) { Assert.True(Player.Setup(args)); }

	// Typed lines, one command each.
	protected static void Do(params string[] lines) { foreach (string line in lines) Player.Command(line); }

	protected static string Shown() { return Player.ScreenText(); }

	// The text of the active label of that name, null when none is shown.
	protected static string Label(string name)
	{
		foreach (GameObject go in Player.Shown())
			if (go.name == name && go.GetComponent<UILabel>() != null) return go.GetComponent<UILabel>().text;
		return null;
	}

	protected static bool Logged(string text) { return Host.log.Any(l => l.Contains(text)); }

	protected static int LogCount(string text) { return Host.log.Count(l => l.Contains(text)); }

	// From the menu to the level select grid.
	protected static void ToLevels() { Do("tap playGame", "wait 4"); }

	// From the menu into a level (index from 0), ready for swipes.
	protected static void PlayLevel(int index) { ToLevels(); Do("tap Level_" + index.ToString("00"), "wait 3"); }
}
