// The start and the game's own added classes that every job runs through.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game through the GameTest helpers and checks it through the labels, logs
/// and printed output they expose.
/// </summary>
public class StartTests : GameTest
{
	[Fact]
	public void Start_brings_the_menu_up_and_level_01_is_played_to_its_end()
	{
		Start();
		Assert.Contains("tap: playGame", Shown());
		ToLevels();
		string grid = Shown();
		Assert.Contains("level01Number: 01", grid);
		Assert.DoesNotContain("level01Lock", grid);
		Assert.Contains("level02Lock: lock", grid);
		// Button Level_00 loads the scene logged as Level_01, so buttons count from zero and
		// levels from one.
		Do("tap Level_00", "wait 3");
		Assert.True(Logged("Loading level : Level_01"));
		Assert.Equal("Level 01", Label("levelLabel"));
		// Two swipes finish level 01, which shows two moves and unlocks level 02.
		Do("swipe UpRight", "wait 1.5", "swipe UpLeft", "wait 2");
		Assert.Equal("02", Label("movesNumLabel"));
		Assert.Equal("Level 02!", Label("unlockedLevelNumsLabel"));
	}

	[Fact]
	public void Unknown_commands_and_names_are_reported_and_the_run_goes_on()
	{
		Start();
		// Level_00 fails here because the level grid is not open until playGame is tapped.
		string output = Printed("jump", "tap noSuchButton", "tap Level_00", "swipe Sideways", "tap playGame", "wait 4");
		Assert.Contains("Error: unknown command jump", output);
		Assert.Contains("Error: nothing to tap named noSuchButton", output);
		Assert.Contains("Error: nothing to tap named Level_00", output);
		Assert.Contains("Error: usage: swipe", output);
		Assert.Contains("level01Number: 01", Shown());
	}

	[Fact]
	public void Achievements_are_worked_out_from_the_progress_and_a_completed_one_is_not_reported_again()
	{
		Start();
		LevelProgress[] levels = LevelManager.instance.levels;
		levels[0].bestTilts = 2;
		levels[0].stars = 3;
		Assert.False(PlayerGameSocial.controller.checkAchievementProgress("MTAC_NOOB"));
		Assert.True(Logged("Achievement progress : MTAC_NOOB : 33"));
		Assert.False(PlayerGameSocial.controller.checkAchievementProgress("MTAC_2STAR"));
		// Integer division: with four levels, one qualifying level gives 25.
		Assert.True(Logged("Achievement progress : MTAC_2STAR : " + (100 / levels.Length)));
		foreach (LevelProgress level in levels) level.locked = false;
		// Once every level is unlocked, the check returns true.
		Assert.True(PlayerGameSocial.controller.checkAchievementProgress("MTAC_KEYM"));
		Assert.True(PlayerGameSocial.controller.checkAchievementProgress("MTAC_KEYM"));
		// The second check still returns true but logs no new progress.
		Assert.Equal(1, LogCount("Achievement progress : MTAC_KEYM : 100"));
		// The achievement sound is counted only after a frame has run.
		Host.RunFrames(1);
		Assert.Equal(1, LogCount("Sound: achievementSound"));
	}
}
