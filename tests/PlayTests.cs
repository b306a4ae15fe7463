// Playing a level (start, tilt, hints, complete, buttons, pause, editor test, GameController's calls), through the start's scenes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Dir = FingerGestures.SwipeDirection;
using Lock = LevelControl.SwipeDirection;

/// <summary>
/// Levels are zero-based in code (Levels[5], PlayLevel(0), button Level_00) and one-based on labels
/// and scenes (Level 01); direct calls go through GameController.controller, and the level's
/// rotation is read from LevelControl's root transform.
/// </summary>
public class PlayTests : GameTest
{
	static GameController Game { get { return GameController.controller; } }
	static LevelProgress[] Levels { get { return LevelManager.instance.levels; } }
	static Transform Root { get { return LevelControl.instance.transform; } }
	static bool Shows(string name) { return Go(name) != null; }
	static bool CanTap(string name) { return Player.Find(name) != null; }
	/// <summary>
	/// The tests treat zero gravity as a turn in progress: a tilt switches gravity off, and it
	/// returns to the gravity below when the turn ends.
	/// </summary>
	static bool Turning { get { return Physics.gravity == Vector3.zero; } }
	static readonly Vector3 gravity = new Vector3(0, -30, 0);

	// Level 01 by its README swipes.
	static void Solve01(float between = 1.5f) { Do("swipe UpRight", "wait " + between, "swipe UpLeft", "wait 2"); }

	// Level 06 (3 / 5 / 7) in 3 + 2 * pairs moves: each Left, Right pair turns about the gravity axis and back.
	static void Solve06(int pairs)
	{
		// pairs 0 gives 3 moves and pairs 2 gives 7; each swipe is followed by 1.5 s so the turn
		// ends before the next.
		for (int i = 0; i < pairs; i++) Do("swipe Left", "wait 1.5", "swipe Right", "wait 1.5");
		// The final three swipes solve level 06, and the last wait leaves time for the end panel.
		Do("swipe UpLeft", "wait 1.5", "swipe DownLeft", "wait 1.5", "swipe UpLeft", "wait 2");
	}

	// The three stars of the end panel ("star") or the HUD ("miniStar"): * earned, - not.
	static string Stars(string prefix)
	{
		// Shown() gives one "name: sprite" entry per line, so a lit star must match a whole line.
		string[] shown = Shown().Split('\n');
		// Example: lines star1: star_on and star2: star_on, with star3 off, give "**-".
		return string.Concat(Enumerable.Range(1, 3).Select(i => shown.Contains(prefix + i + ": star_on") ? "*" : "-"));
	}


	#region jobs
	[Fact]
	public void LevelStart_LoadsShowsTheHudTurnsInThenGravityAndReady()
	{
		Start();
		ToLevels();
		// Level_00 loads the Level_01 scene; 0.5 s in, the level is still turning in, gravity is
		// off and it is not yet ready.
		Do("tap Level_00", "wait 0.5");
		Assert.True(Logged("Loading level : Level_01"));
		Assert.Equal("02_Game", Application.loadedLevelName);
		Assert.True(Root.rotation != Quaternion.identity && Turning && !Logged("LEVEL_READY_EVENT"));
		// By 3 s the turn-in has ended, gravity is back and the ready event is logged.
		Do("wait 2.5");
		Assert.True(Root.rotation == Quaternion.identity);
		Assert.Equal(gravity, Physics.gravity);
		Assert.True(Logged("LEVEL_READY_EVENT"));
		// A new level shows zero tilts and time, and no best labels before a first completion.
		Assert.Equal(new[] { "Level 01", "Solve in 2 moves", "00", "00:00" }, new[] { "levelLabel", "goalLabel", "tiltCountLabel", "timeCountLabel" }.Select(Label));
		Assert.Null(Label("bestTiltLabel"));
		Assert.Null(Label("bestTimeLabel"));
		Assert.False(CanTap("previousLevel") || CanTap("nextLevel")); // first level, next one locked
		AudioSource track = GameSound.controller.soundTrackAudioSource;
		Assert.True(track.isPlaying && track.clip.name.StartsWith("levelTrack"));
	}

	[Fact]
	public void Tilt_TurnsTheLevelGravityOffThenTheBlockFallsAndLands()
	{
		Start();
		PlayOpen(5);
		Transform block = One<PlayerBlock>().transform;
		int landed = LogCount("PLAYER_BLOCK_LANDED_EVENT");
		// At 0.25 s the tilt is already counted while the level is still turning.
		Do("swipe UpLeft", "wait 0.25");
		Assert.True(Turning);
		Assert.Equal("01", Label("tiltCountLabel"));
		Do("wait 1.5");
		// UpLeft turns 90 degrees about the right axis; the block then rests at (1, -1, 1),
		// landing once.
		Assert.True(Root.rotation == Quaternion.AngleAxis(90, Vector3.right));
		Assert.Equal(gravity, Physics.gravity);
		Assert.True(block.localPosition == new Vector3(1, -1, 1));
		Assert.Equal(landed + 1, LogCount("PLAYER_BLOCK_LANDED_EVENT"));
	}

	[Fact]
	public void Hints_ShowTheArrowForTheCountAnimateItLockOtherSwipesAndHideOnTilt()
	{
		Start();
		PlayLevel(0);
		// Level 01's first hint is the left arrow, and the rotation change over 0.1 s shows it is
		// animated.
		Assert.True(Shows("arrowLeft") && !Shows("arrowRight"));
		Quaternion a = Game.arrowLeft.transform.rotation;
		Do("wait 0.1");
		Assert.True(a != Game.arrowLeft.transform.rotation);
		// While the first hint shows, UpLeft and Left are refused; UpRight turns the level and
		// hides the arrow.
		Do("swipe UpLeft", "swipe Left");
		Assert.False(Turning);
		Do("swipe UpRight");
		Assert.True(Turning && !Shows("arrowLeft"));
		Do("wait 1.5");
		// After the turn the right arrow is the next hint and the lock moves to UpLeft, Solve01's
		// second swipe.
		Assert.True(Shows("arrowRight") && !Shows("arrowLeft"));
		Assert.Equal(Lock.UpLeft, Game.lockSwipe);
	}

	[Fact]
	public void LevelComplete_ShowsTheEndPanelUnlocksTheNextSavesChecksAchievementsAndDings()
	{
		Start();
		PlayLevel(0);
		// Counted before solving, so exactly one ding per earned star is checked.
		int dings = LogCount("Sound: starDingSound");
		Solve01();
		// Solve01's default 1.5 s between swipes gives an end time of 00:02.
		Assert.Equal(new[] { "01", "02", "02", "03", "04", "00:02", "Level 02!" },
			new[] { "levelNumLabel", "movesNumLabel", "oneStarMinMovesNumLabel", "twoStarMinMovesNumLabel", "threeStarMinMovesNumLabel", "endTimeNumLabel", "unlockedLevelNumsLabel" }.Select(Label));
		Assert.Equal("***", Stars("star"));
		Assert.Null(Label("prevTimeNumLabel"));
		Assert.False(Shows("upArrow") || Shows("downArrow")); // first completion
		Assert.True(!Levels[1].locked && Levels[2].locked);
		// -9 as the default makes a missing key fail; the values are best tilts 2, best time 2, 3
		// stars and one play, made with one star held.
		Assert.Equal(new[] { 2, 2, 3, 1, 1 }, new[] { "besttilts", "besttime", "stars", "plays", "plays1star" }.Select(k => PlayerPrefs.GetInt(Key(0, k), -9)));
		Assert.Equal(0, PlayerPrefs.GetInt(Key(1, "locked"), -9));
		// NOOB's progress of 33 is matched exactly; 3STAR only by name.
		Assert.True(Logged("Achievement progress : MTAC_NOOB : 33") && Logged("Achievement progress : MTAC_3STAR"));
		Assert.Equal(dings + 3, LogCount("Sound: starDingSound"));
	}

	[Fact]
	public void Buttons_RestartResetsTheCountersNextAndPreviousLoadTheLevelBeside()
	{
		Start();
		PlayLevel(0);
		// A tilt before the restart shows the reload clears tilt count, time and rotation and
		// counts a second play.
		Do("swipe UpRight", "wait 1.5", "tap restartLevel", "wait 3");
		Assert.Equal(2, LogCount("Loading level : Level_01"));
		Assert.Equal(new[] { "00", "00:00" }, new[] { "tiltCountLabel", "timeCountLabel" }.Select(Label));
		Assert.True(Root.rotation == Quaternion.identity);
		Assert.Equal(2, Levels[0].plays);
		Solve01();
		// From the end panel, next loads level 02 and previous returns to 01.
		Do("tap nextLevel", "wait 3");
		Assert.Equal("Level 02", Label("levelLabel"));
		Do("tap previousLevel", "wait 3");
		Assert.Equal("Level 01", Label("levelLabel"));
	}

	[Fact]
	public void Pause_LeavingSavesAndStopsTheTimerUntilUnpause()
	{
		Start("--prefs", TempPrefs());
		PlayLevel(0);
		// "pause" is the app being left, unlike the pauseGame button tapped at the end.
		Do("swipe UpRight", "wait 1.5", "pause");
		Assert.True(Logged("Paused game"));
		// Leaving writes the prefs file at once, with the play count and both sound settings.
		string saved = File.ReadAllText(TempPrefs());
		Assert.Contains(Key(0, "plays") + "\t1\n", saved);
		Assert.Contains("i\tmusic_setting\t1\n", saved);
		Assert.Contains("i\tsoundeffects_setting\t1\n", saved);
		string time = Label("timeCountLabel");
		float levelTime = PlayerGameProgress.currentLevelTime;
		// Resuming the app alone leaves the game paused: timer label and level time stay put until
		// unpauseGame is tapped.
		Do("wait 3", "resume", "wait 1");
		Assert.Equal(time, Label("timeCountLabel"));
		Assert.Equal(levelTime, PlayerGameProgress.currentLevelTime);
		Do("tap unpauseGame", "wait 2");
		Assert.Equal(1f, Time.timeScale);
		// Two seconds after unpausing, the level time has grown by about that much.
		Assert.True(PlayerGameProgress.currentLevelTime > levelTime + 1.9f);
		Do("swipe UpLeft", "wait 2", "pause"); // ended: leaving does not pause
		Assert.Equal(1, LogCount("Paused game"));
		// The pauseGame button still pauses after the end, setting timeScale to 0.
		Do("tap pauseGame");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void Editor_LevelSceneSendsItselfTo02GameWhichPlaysIt()
	{
		// Started in the editor at a level scene instead of the menu.
		Start("--editor", "Level_03");
		Do("wait 3");
		Assert.Equal("02_Game", Application.loadedLevelName);
		Assert.True(Logged("Loading level : Level_03"));
		Assert.Equal("Level 03", Label("levelLabel"));
		// Level 03's solution; the 4 s wait leaves time for the end panel.
		Do("swipe DownRight", "wait 1.5", "swipe UpRight", "wait 4");
		Assert.Equal("03", Label("levelNumLabel"));
	}

	[Fact]
	public void LevelCalls_ShakeAndVortexWorkTheMainCamera()
	{
		Start();
		PlayLevel(0);
		Transform cam = Camera.mainCamera.transform;
		Vector3 p = cam.position;
		// The shake moves the camera within 0.1 s and has put it back exactly by 1.1 s.
		Game.shakeCamera();
		Do("wait 0.1");
		Assert.True(cam.position != p);
		Do("wait 1");
		Assert.Equal(p, cam.position);
		VortexEffect vortex = cam.GetComponent<VortexEffect>();
		Vector3 at = new Vector3(1, -1, 1);
		// The vortex is centred on the point's viewport position with radius vortexScreenSize; its
		// angle is between 51 and 99 at 0.25 s and at vortexAngle by 0.75 s.
		Game.vortexAtPosition(at);
		Assert.Equal((Vector2)Camera.mainCamera.WorldToViewportPoint(at), vortex.center);
		Assert.Equal(Game.vortexScreenSize, vortex.radius);
		Do("wait 0.25");
		Assert.InRange(vortex.angle, 51f, 99f);
		Do("wait 0.5");
		Assert.Equal(Game.vortexAngle, vortex.angle);
	}

	[Fact]
	public void LevelCalls_GravityFlipsAndResetsAndDelayedRestartWaits()
	{
		Start();
		PlayLevel(0);
		// flipGravity inverts the resting gravity, and resetGravity restores it.
		Game.flipGravity();
		Assert.Equal(-gravity, Physics.gravity);
		Game.resetGravity();
		Assert.Equal(gravity, Physics.gravity);
		Do("swipe UpRight", "wait 1.5");
		// The restart is delayed: 0.9 s in, the tilt is still counted; after 3.9 s the level has
		// loaded again with the count cleared.
		Game.delayRestartLevel(1);
		Do("wait 0.9");
		Assert.Equal("01", Label("tiltCountLabel"));
		Do("wait 3");
		Assert.Equal(2, LogCount("Loading level : Level_01"));
		Assert.Equal("00", Label("tiltCountLabel"));
	}
	#endregion

	#region rules
	[Fact]
	public void LevelStart_GoalWordAndLevelArrowsFollowTheLevel()
	{
		Start();
		// Level index 3 has a one-move goal, so the word is singular, and it has levels on both
		// sides.
		PlayOpen(3);
		Assert.Equal("Solve in 1 move", Label("goalLabel"));
		Assert.True(CanTap("previousLevel") && CanTap("nextLevel"));
		// Level_06 is the last level, with a three-move goal and no next button.
		Do("tap backToLevels", "wait 4", "tap Level_06", "wait 3");
		Assert.Equal("Solve in 3 moves", Label("goalLabel"));
		Assert.True(CanTap("previousLevel") && !CanTap("nextLevel")); // the last level
	}

	// Each swipe turns the level 90 degrees about its axis (Up / Down by screen half); only Up / Down leave the count and the timer alone.
	[Fact]
	public void Swipes_TurnAboutTheMappedAxisAndAllButUpAndDownCount()
	{
		Start();
		PlayOpen(5);
		// Up and Down each appear twice with different axes, per the comment above; only rows with
		// counts true raise the tilt count.
		var map = new (string swipe, Vector3 axis, bool counts)[] {
			("Up", Vector3.back, false), ("Down", Vector3.forward, false), ("Up 600", Vector3.right, false), ("Down 600", Vector3.left, false),
			("Left", Vector3.up, true), ("Right", Vector3.down, true), ("UpLeft", Vector3.right, true), ("DownRight", Vector3.left, true),
			("UpRight", Vector3.back, true), ("DownLeft", Vector3.forward, true) };
		int count = 0;
		foreach (var m in map)
		{
			Quaternion before = Root.rotation;
			Do("swipe " + m.swipe, "wait 2");
			if (m.counts) count++;
			// AngleAxis on the left turns about a world axis after the rotation so far, so each
			// row is checked from where the last left the level.
			Assert.True(Root.rotation == Quaternion.AngleAxis(90, m.axis) * before, m.swipe);
			// ToString("00") pads, so a count of 1 reads 01.
			Assert.Equal(count.ToString("00"), Label("tiltCountLabel"));
			// While only Up and Down have been swiped, the timer has not started.
			if (count == 0) Assert.Equal("00:00", Label("timeCountLabel"));
		}
	}

	[Fact]
	public void SwipeLock_TakesOnlyTheLockedDirections()
	{
		Start();
		PlayOpen(5);
		// Each lock with the directions it allows; the diagonal locks also take the plain Up or
		// Down of their side.
		var allowed = new (Lock lockSwipe, Dir[] dirs)[] {
			(Lock.UpLeft, new[] { Dir.Up, Dir.UpLeft }), (Lock.DownRight, new[] { Dir.Down, Dir.DownRight }),
			(Lock.UpRight, new[] { Dir.Up, Dir.UpRight }), (Lock.DownLeft, new[] { Dir.Down, Dir.DownLeft }),
			(Lock.Left, new[] { Dir.Left }), (Lock.Right, new[] { Dir.Right }), (Lock.Horizontal, new[] { Dir.Left, Dir.Right }) };
		foreach (var a in allowed)
			foreach (Dir d in Enum.GetValues(typeof(Dir)))
			{
				// Set before every swipe, since an accepted tilt can change the lock, as the hints
				// test shows.
				Game.lockSwipe = a.lockSwipe;
				Do("swipe " + d);
				Assert.True(a.dirs.Contains(d) == Turning, a.lockSwipe + " " + d);
				// An accepted swipe turns the level, so the test waits for the turn to finish
				// before the next try.
				if (Turning) Do("wait 2");
			}
		// None of these tilts solved level 06.
		Assert.False(Game.ended);
	}

	[Fact]
	public void Swipes_AreRefusedWhileTurningInTurningDroppingBlockedAndAfterTheEnd()
	{
		Start();
		ToLevels();
		// This swipe comes during the turn-in after loading and is dropped: the level is unrotated
		// once the turn-in ends.
		Do("tap Level_00", "wait 0.5", "swipe UpRight", "wait 2.5");
		Assert.True(Root.rotation == Quaternion.identity && !Turning);
		// Only the first of two quick UpRights is taken, as the second comes mid-turn.
		Do("swipe UpRight", "swipe UpRight", "wait 0.3");
		while (Turning) Host.Frame();
		// Two frames after the turn ends the block is still sliding, so the UpLeft is refused.
		Host.RunFrames(2);
		Do("swipe UpLeft"); // the block is still sliding
		Assert.False(Turning);
		Do("wait 1.5");
		// With allowInput off, a swipe is refused.
		Game.allowInput = false;
		Do("swipe UpLeft");
		Assert.False(Turning);
		Game.allowInput = true;
		Do("wait 0.5");
		// One tilt counted so far, the first UpRight.
		Assert.Equal("01", Label("tiltCountLabel"));
		Do("swipe UpLeft", "wait 2");
		Quaternion end = Root.rotation;
		// The UpLeft before this ended the game, so this swipe neither turns the level nor adds to
		// the counts.
		Do("swipe UpRight", "wait 1");
		Assert.True(Game.ended && end == Root.rotation);
		Assert.Equal(new[] { "02", "02" }, new[] { "tiltCountLabel", "movesNumLabel" }.Select(Label));
	}

	[Fact]
	public void Stars_FollowTheThresholdsAndTheBestStays()
	{
		Start();
		PlayOpen(5);
		// 7 moves: one star, 5: two, 9: none by the thresholds but two stay, 3: three
		foreach (var play in new (int pairs, string shown, int stars)[] { (2, "*--", 1), (1, "**-", 2), (3, "**-", 2), (0, "***", 3) })
		{
			// Each play ends with a restart, so the next starts fresh and the HUD's mini stars
			// show the stars held.
			Solve06(play.pairs);
			// 3 + 2 × pairs: pairs 1 gives 5 moves, shown as 05.
			Assert.Equal((3 + 2 * play.pairs).ToString("00"), Label("movesNumLabel"));
			Assert.Equal(play.shown, Stars("star"));
			Assert.Equal(play.stars, Levels[5].stars);
			Do("tap restartLevel", "wait 3");
			Assert.Equal(play.shown, Stars("miniStar"));
		}
		// each start counts under the stars held then: 0 once, 1 once, 2 twice; saved as counted
		LevelProgress l = Levels[5];
		Assert.Equal(new[] { 1, 1, 2 }, new[] { l.playsBefore1Star, l.playsBefore2Star, l.playsBefore3Star });
		// The same counts are read back from prefs under plays1star, plays2star and plays3star.
		Assert.Equal(new[] { 1, 1, 2 }, new[] { 1, 2, 3 }.Select(n => PlayerPrefs.GetInt(Key(5, "plays" + n + "star"))));
	}

	[Fact]
	public void Records_BestTiltsAndTimeStayTheBestAndShowNextPlay()
	{
		Start();
		PlayLevel(0);
		// A 3.5 s wait gives 00:04, the first record.
		Solve01(3.5f);
		Assert.Equal("00:04", Label("endTimeNumLabel"));
		Do("tap restartLevel", "wait 3");
		Assert.Equal(new[] { "02", "00:04" }, new[] { "bestTiltLabel", "bestTimeLabel" }.Select(Label));
		Solve01(1f);
		// A 1 s run shows 00:01 against the previous 00:04, with an up arrow.
		Assert.Equal(new[] { "00:01", "00:04" }, new[] { "endTimeNumLabel", "prevTimeNumLabel" }.Select(Label));
		Assert.True(Shows("upArrow") && !Shows("downArrow"));
		Do("tap restartLevel", "wait 3");
		Solve01(3.5f);
		// A slower run shows a down arrow; the stored best tilts and time both end at 2.
		Assert.Equal(new[] { "00:04", "00:02" }, new[] { "endTimeNumLabel", "prevTimeNumLabel" }.Select(Label));
		Assert.True(Shows("downArrow") && !Shows("upArrow"));
		Assert.Equal(2, Levels[0].bestTime);
		Assert.Equal(2, Levels[0].bestTilts);
	}

	[Fact]
	public void Timer_ShowsMinutesAndSecondsFromOneSecond()
	{
		Start();
		PlayOpen(5);
		// The first counted swipe starts the timer, which already reads one second.
		Do("swipe Left", "wait 0.1");
		Assert.Equal("00:01", Label("timeCountLabel"));
		// Seconds past 59 carry into the minutes field.
		Do("wait 65.5");
		Assert.Equal("01:05", Label("timeCountLabel"));
	}

	[Fact]
	public void Unlocking_02And03OneAtATimeThenAGroupAndNothingWhenTheNextIsOpen()
	{
		Start();
		PlayLevel(0);
		Solve01();
		// Level 02 is solved by UpLeft then DownRight; completing it unlocks only level 03.
		Do("tap nextLevel", "wait 3", "swipe UpLeft", "wait 1.5", "swipe DownRight", "wait 2");
		Assert.Equal("Level 03!", Label("unlockedLevelNumsLabel"));
		Assert.True(Levels[3].locked);
		string solve03 = "swipe DownRight|wait 1.5|swipe UpRight|wait 4";
		// The commands are joined with | and split back into an array for Do.
		Do(("tap nextLevel|wait 3|" + solve03).Split('|'));
		// Completing level 03 unlocks 04, 05 and 06 together; Skip(3) covers indices 3 to 6,
		// leaving only level 07 locked.
		Assert.Equal("Levels 04, 05, 06!", Label("unlockedLevelNumsLabel"));
		Assert.Equal(new[] { false, false, false, true }, Levels.Skip(3).Select(l => l.locked));
		Assert.True(CanTap("nextLevel"));
		// Replaying level 03 while the next level is open unlocks nothing, so the group is hidden.
		Do(("tap restartLevel|wait 3|" + solve03).Split('|'));
		Assert.Equal("03", Label("levelNumLabel"));
		Assert.False(Shows("unlockedLevelsGroup"));
	}

	[Fact]
	public void Buttons_PastEitherEndGoToTheMenuBackToLevelsAndBackToMenu()
	{
		Start();
		PlayOpen(6);
		// nextLevel from the last level, index 6, goes to the menu, as previousLevel from the
		// first does below.
		Game.nextLevel();
		Do("wait 2");
		Assert.True(Application.loadedLevelName == "01_Menu" && CanTap("playGame"));
		PlayLevel(0);
		Game.previousLevel();
		Do("wait 2");
		Assert.True(Application.loadedLevelName == "01_Menu" && CanTap("playGame"));
		PlayLevel(0);
		// backToLevels shows the level grid, not the main menu.
		Do("tap backToLevels", "wait 3");
		Assert.True(CanTap("Level_00") && !CanTap("playGame"));
		Do("tap Level_00", "wait 3", "tap backToMenu", "wait 3");
		Assert.True(Application.loadedLevelName == "01_Menu" && CanTap("playGame"));
	}

	[Fact]
	public void ArrowTween_UsesArrowEaseType()
	{
		Start();
		PlayLevel(0);
		// A linear ease makes the angle change in proportion to elapsed time.
		Game.arrowEaseType = iTween.EaseType.linear;
		Game.checkForArrowDisplay();
		Host.RunFrames(6); // a fifth of the 0.5 s swing from -30 to 50
		// -30 plus a fifth of 80 is -14, which eulerAngles reports as 346.
		Assert.InRange(Game.arrowLeft.transform.rotation.eulerAngles.z, 345f, 347f); // -15 to -13 degrees
	}
	#endregion
}
