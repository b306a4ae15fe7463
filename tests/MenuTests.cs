// The menu and level select jobs, driven through the start's scenes as typed commands.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game through GameTest's Start, drives it with typed commands such as "tap"
/// and "wait", then reads labels, sprites, prefs and the log; the waits give menu moves and tweens
/// time to finish before anything is checked.
/// </summary>
public class MenuTests : GameTest
{
	// Saved progress: player Tester (id 42), level 1 with 3 stars and a best of 2 tilts, level 2 open with 1 star, the rest locked.
	static void Progress()
	{
		// Level keys use a zero-based index under the player name, so level_0 is button Level_00
		// with labels level01..., and level_1 is level 02.
		PlayerPrefs.SetString("playerName", "Tester");
		PlayerPrefs.SetString("playerId", "42");
		PlayerPrefs.SetInt("Tester_level_0_stars", 3);
		PlayerPrefs.SetInt("Tester_level_0_besttilts", 2);
		PlayerPrefs.SetInt("Tester_level_1_locked", 0);
		PlayerPrefs.SetInt("Tester_level_1_stars", 1);
	}

	/// <summary>
	/// Returns null when the object is not found, so a missing sprite reads as null instead of
	/// throwing.
	/// </summary>
	static string Sprite(string name) { GameObject g = Go(name); return g == null ? null : g.GetComponent<UISprite>().spriteName; }
	static MenuControl Menu { get { return One<MenuControl>(); } }
	static AudioSource Track { get { return GameSound.controller.soundTrackAudioSource; } }
	/// <summary>
	/// Counts shown, tappable level buttons; the Play test expects this to equal the level count
	/// even though level 3 is locked, so a lock does not remove its button.
	/// </summary>
	static int LevelButtons() { return Player.Shown().Count(g => g.name.StartsWith("Level_") && Player.Tappable(g)); }

	[Fact]
	public void MainMenu_ShowsVersionSoundtrackAndTestSettings()
	{
		Start();
		Assert.Equal("v1", Label("versionLabel"));
		Assert.True(Track.isPlaying);
		Assert.True(Track.loop);
		Assert.Equal("menuSoundTrack", Track.clip.name);
		Assert.NotNull(Go("testSettingsPanel"));
		Assert.NotNull(Player.Find("playGame"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TestSettings_HiddenInReleaseUnlessInTheEditor(bool editor)
	{
		// With --editor the game starts as if opened in the editor at the menu scene; without
		// arguments it starts normally.
		Start(editor ? new[] { "--editor", "01_Menu" } : new string[0]);
		// The version type changes after start, so the credits round trip on the next line makes
		// the menu appear again under Release before the panel is checked; under Release the panel
		// then shows only in the editor case.
		AppManager.instance.versionType = AppManager.AppVersionType.Release;
		Do("tap showCredits", "wait 2", "tap backToMenu", "wait 2");
		Assert.NotNull(Player.Find("playGame"));
		Assert.Equal(editor, Go("testSettingsPanel") != null);
	}

	[Fact]
	public void Play_DropsTheBlockThenShowsTheGridWithNumbersLocksAndStars()
	{
		Start("--prefs", Seed(Progress));
		Do("tap playGame");
		// Right after the tap the main menu is gone but the grid is not built yet; the 4 s wait
		// covers the block's drop.
		Assert.Null(Player.Find("playGame"));
		Assert.Null(Label("level01Number"));
		Do("wait 4");
		Assert.Equal(LevelManager.instance.levels.Length, LevelButtons());
		Assert.Equal("01", Label("level01Number"));
		Assert.Equal("07", Label("level07Number"));
		// Level 1 is open from the start and level 2 by the seeded prefs, so the first lock is
		// level 3's.
		Assert.Null(Go("level01Lock"));
		Assert.Null(Go("level02Lock"));
		Assert.NotNull(Go("level03Lock"));
		// Three stars on level 1 light its third star; level 2's single star lights Star1 and
		// leaves Star2 off.
		Assert.Equal("star_on", Sprite("level01Star3"));
		Assert.Equal("star_on", Sprite("level02Star1"));
		Assert.Equal("star_off", Sprite("level02Star2"));
	}

	[Fact]
	public void LevelSelect_RecordsScrollLoadsTheLevel_ScrollComesBack()
	{
		Start("--prefs", Seed(Progress));
		ToLevels();
		Transform panel = Menu.dragPanel.transform;
		// Scrolls the grid to y 120 before choosing a level, so the saved scroll can be checked on
		// the way back.
		panel.localPosition = new Vector3(panel.localPosition.x, 120, panel.localPosition.z);
		Do("tap Level_01", "wait 3");
		// The scroll is saved under the player name with the suffix _lvlsp.
		Assert.Equal(120f, PlayerPrefs.GetFloat("Tester_lvlsp"));
		Assert.Equal("02_Game", Application.loadedLevelName);
		// Button Level_01 is zero-based level 1, labelled Level 02.
		Assert.Equal(1, PlayerGameProgress.currentLevel);
		Assert.Equal("Level 02", Label("levelLabel"));
		Do("tap backToLevels", "wait 1");
		Assert.Equal("02", Label("level02Number"));
		// Going back restores the panel's y of 120, and the clip range's y moves the opposite way,
		// to -120.
		Assert.Equal(120f, Menu.dragPanel.transform.localPosition.y);
		Assert.Equal(-120f, Menu.levelsPanel.clipRange.y);
	}

	[Fact]
	public void LevelSelect_LockedTapDoesNothing()
	{
		// A fresh start has no seeded progress, so Level_01 is locked and the tap must not load
		// it.
		Start();
		ToLevels();
		Do("tap Level_01", "wait 3");
		Assert.Equal("01_Menu", Application.loadedLevelName);
		Assert.False(Logged("LEVEL_LOAD_REQUEST_EVENT"));
		Assert.Equal(-1f, PlayerPrefs.GetFloat(PlayerGameProgress.controller.playerName + "_lvlsp", -1f)); // none recorded
		Assert.Equal("02", Label("level02Number"));
	}

	[Fact]
	public void BackToMenu_ShowsTheMenuResetsTheBlocksAndPlayWorksAgain()
	{
		Start();
		ToLevels();
		// Back at the menu, the camera sits at menuCamPos and the player block is back at local
		// (0, 3, 0); the second ToLevels below shows Play can drop it and build the grid again.
		Do("tap backToMenu", "wait 2");
		Assert.NotNull(Player.Find("playGame"));
		Assert.Null(Label("level01Number"));
		Assert.Null(Player.Find("backToMenu"));
		Assert.True(Menu.mainCamera.transform.position == Menu.menuCamPos.position);
		Assert.NotNull(Go("EndBlock"));
		Assert.Null(Go("PlayerBlock"));
		Assert.True(Menu.playerBlock.transform.localPosition == new Vector3(0, 3, 0));
		ToLevels();
		Assert.Equal("01", Label("level01Number"));
	}

	[Fact]
	public void Credits_ShowAndTheirTweenPlaysFromTheStartEachTime()
	{
		Start();
		Do("tap showCredits", "wait 2");
		Assert.Null(Player.Find("playGame"));
		Assert.NotNull(Player.Find("backToMenu"));
		// Read on each call, as the tween keeps moving the credits text.
		Func<float> y = () => Go("creditsText").transform.localPosition.y;
		Assert.InRange(y(), -400f, -300f);
		Do("wait 3");
		Assert.InRange(y(), -200f, -50f);
		// Leaving and reopening puts the text back in its starting range, so the tween restarts
		// instead of resuming at -200 to -50.
		Do("tap backToMenu", "wait 2", "tap showCredits", "wait 2");
		Assert.InRange(y(), -400f, -300f);
	}

	[Fact]
	public void MoreGames_OpensThePlatformsLink_NoneWithoutOne()
	{
		Start();
		Do("tap moreGames");
		// The first tap, on the starting platform, logs the Android link; switching to iOS logs
		// the iOS one.
		Assert.True(Logged("OpenURL: http://example.com/more-games/android"));
		DeviceManager.instance.currentDevicePlatform = DeviceManager.DevicePlatform.Mobile_iOS;
		Do("tap moreGames");
		Assert.True(Logged("OpenURL: http://example.com/more-games/ios"));
		DeviceManager.instance.currentDevicePlatform = DeviceManager.DevicePlatform.Web;
		Do("tap moreGames");
		// The Web tap logs no link, so the total stays at the two earlier ones.
		Assert.Equal(2, LogCount("OpenURL"));
	}

	[Fact]
	public void GameCenter_SaysIOSOnly()
	{
		Start();
		// Counted before the tap, so an earlier line with the same text is not mistaken for the
		// tap's.
		int before = LogCount("GameCenter iOS only");
		Do("tap openGameCenter");
		Assert.Equal(before + 1, LogCount("GameCenter iOS only"));
	}

	[Fact]
	public void Options_SavedInPrefsAndShownAtTheNextStart()
	{
		// TempPrefs is used again at the restart, so the second start reads what the first saved.
		Start("--prefs", TempPrefs());
		Assert.Null(Go("optionsGroup"));
		Do("tap toggleOptions");
		// Both boxes start ticked on a fresh prefs file.
		Assert.Contains("musicCheckbox: on\nsoundEffectsCheckbox: on\n", Shown());
		Do("tap musicCheckbox", "tap soundEffectsCheckbox");
		Restart("--prefs", TempPrefs());
		// With music saved off, the soundtrack does not start at all after the restart.
		Assert.False(Track.isPlaying);
		Do("tap toggleOptions");
		Assert.Contains("musicCheckbox: off\nsoundEffectsCheckbox: off\nnotificationsCheckbox: on\n", Shown());
		// A second toggle closes the group.
		Do("tap toggleOptions");
		Assert.Null(Go("optionsGroup"));
	}

	[Fact]
	public void Options_MusicCheckboxMutesAndUnmutesTheSoundtrack()
	{
		Start();
		Do("tap toggleOptions", "tap musicCheckbox");
		Assert.False(Track.isPlaying);
		// The default -1 tells an unset key from a saved 0.
		Assert.Equal(0, PlayerPrefs.GetInt("music_setting", -1));
		Do("tap musicCheckbox");
		Assert.True(Track.isPlaying);
		Assert.Equal("menuSoundTrack", Track.clip.name);
		Assert.Equal(1, PlayerPrefs.GetInt("music_setting", -1));
	}

	[Fact]
	public void Options_SoundEffectsCheckboxMutesAndUnmutesEffects()
	{
		Start();
		// Effects are muted before Play, so the block landing at the end of the drop plays no
		// end-block sound.
		Do("tap toggleOptions", "tap soundEffectsCheckbox", "tap playGame", "wait 4");
		Assert.False(Logged("Sound: hitEndBlockSound"));
		Assert.Equal("01", Label("level01Number"));
		Assert.Equal(0, PlayerPrefs.GetInt("soundeffects_setting", -1));
		Do("tap soundEffectsCheckbox", "tap backToMenu", "wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("soundeffects_setting", -1));
		// Counted after unmuting, so only the second drop's hit has to raise it.
		int hits = LogCount("Sound: hitEndBlockSound");
		Do("tap playGame", "wait 4");
		Assert.True(LogCount("Sound: hitEndBlockSound") > hits);
	}

	[Fact]
	public void Options_NotificationsCheckboxSetsAllowNotifications()
	{
		Start();
		Do("tap toggleOptions", "tap notificationsCheckbox");
		Assert.False(NotificationManager.instance.allowNotifications);
		Do("tap notificationsCheckbox");
		Assert.True(NotificationManager.instance.allowNotifications);
	}

	[Fact]
	public void Options_CloseByThemselvesTimeoutAfterTheLastOptionTap()
	{
		Start();
		Do("tap toggleOptions");
		// Each option tap comes 5 s after the previous one and the group is still open each time,
		// so every tap restarts the closing countdown.
		foreach (string box in new[] { "musicCheckbox", "soundEffectsCheckbox", "notificationsCheckbox" })
		{
			Do("wait 5");
			Assert.NotNull(Go("optionsGroup"));
			Do("tap " + box);
		}
		Do("wait 5");
		Assert.NotNull(Go("optionsGroup"));
		// The group closes between 5 and 7.2 s after the last tap.
		Do("wait 2.2");
		Assert.Null(Go("optionsGroup"));
	}

	[Fact]
	public void TestSettings_UnlockEverythingOpensEveryLevelUntilUnticked()
	{
		Start();
		Do("tap unlockEverythingCheckbox");
		ToLevels();
		// All 7 level buttons are tappable, and Shown lists no lock sprite.
		Assert.Equal(7, LevelButtons());
		Assert.DoesNotContain("Lock:", Shown());
		// Unticking and reopening the grid brings level 2's lock back, as a fresh start opens only
		// level 1.
		Do("tap backToMenu", "wait 2", "tap unlockEverythingCheckbox");
		ToLevels();
		Assert.NotNull(Go("level02Lock"));
	}

	[Fact]
	public void TestSettings_WipeErasesProgressButKeepsPlayerNameIdAndLastLogin()
	{
		Start("--prefs", Seed(Progress));
		// Read before wiping, to show the login survives it.
		string login = PlayerPrefs.GetString("lastLogin");
		Do("tap wipeProgressCheckbox");
		ToLevels();
		Assert.True(Logged("Wiping Player Progress"));
		Assert.Equal("Tester", PlayerPrefs.GetString("playerName"));
		Assert.Equal("42", PlayerPrefs.GetString("playerId"));
		Assert.Equal(login, PlayerPrefs.GetString("lastLogin"));
		Assert.Equal("Tester", PlayerGameProgress.controller.playerName);
		// -1 is the best-tilts value of a level with no record.
		Assert.Equal(-1, LevelManager.instance.levels[0].bestTilts);
		Assert.Equal("star_off", Sprite("level01Star1"));
		Assert.NotNull(Go("level02Lock"));
	}
}
