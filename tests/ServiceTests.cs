// The app services (start-up, device, interface size, language, internet, progress, sound, leaving) through the start.
using System;
using UnityEngine;
using Xunit;
using Size = DeviceManager.DeviceSize;

/// <summary>
/// Tests run the start sequence and read the log, prefs and the managers' single instances; Boot is
/// used where a value must change after the scene's objects wake and before they start.
/// </summary>
public class ServiceTests : GameTest
{
	// The start's own steps, with a change to the scene's objects after they woke and before they start.
	static void Boot(string scene, Action beforeStart) { Scenes.Register(); Host.Start(scene); beforeStart(); Host.RunFrames(2); }

	/// <summary>
	/// Index of the first log line holding text, -1 if none, so the order of events can be
	/// compared.
	/// </summary>
	static int At(string text) { return Host.log.FindIndex(l => l.Contains(text)); }

	static AudioSource NextEffect()
	{
		SpawnPool fx = PoolManager.Pools["SoundFX"];
		// Waits up to 300 frames for the SoundFX pool to hold a spawned effect, then takes the
		// first.
		for (int i = 0; i < 300 && fx.Count == 0; i++) Host.RunFrames(1);
		return fx[0].GetComponent<AudioSource>();
	}

	[Fact]
	public void StartUpChainLoadsProgressThenTheAppOnceAcrossScenes()
	{
		Start();
		// Without a social sign-in, authentication fails first; records load, then the first
		// progress load, then the app.
		int failed = At("SOCIAL_FAILED_AUTHENTICATION_EVENT"), loaded = At("Loaded player records"), first = At("PLAYER_PROGRESS_FIRST_LOAD"), app = At("APP_LOADED");
		// Requiring failed to be at least 0 makes a missing failure line fail; the whole log is
		// the failure message.
		Assert.True(0 <= failed && failed < loaded && loaded < first && first < app, string.Join("\n", Host.log));
		Assert.False(SocialManager.instance.authenticated);
		Assert.True(AppManager.instance.appLoaded);
		Assert.Equal(0, PlayerPrefs.GetInt("firstInstall", 1)); // tracking loaded
		AppManager firstApp = AppManager.instance;
		PlayLevel(0);
		Assert.Equal("Level 01", Label("levelLabel"));
		// The managers outlast the scene change: the same AppManager, and a single object of each
		// listed type in the game scene.
		Assert.Same(firstApp, AppManager.instance);
		foreach (Type t in new[] { typeof(EventManager), typeof(AppManager), typeof(DeviceManager), typeof(LevelManager), typeof(PlayerGameProgress), typeof(GameSound),
			typeof(PlayerGameSocial), typeof(PlayerGameTracking), typeof(NotificationManager), typeof(LocalizationManager) })
			Assert.Single(UnityEngine.Object.FindObjectsOfType(t));
		// Player records load once in all.
		Assert.Equal(1, LogCount("Loaded player records"));
	}

	[Fact]
	public void ASceneStartedBeforeTheAppLoadedWaitsForAppLoaded()
	{
		// Disabling AppManager before its start keeps the app from loading, and the game scene
		// waits without loading a level.
		Boot("02_Game", () => AppManager.instance.enabled = false);
		Assert.False(Logged("Loading level"));
		AppManager.instance.enabled = true;
		Do("wait 2");
		Assert.Equal("Level 01", Label("levelLabel"));
	}

	[Theory]
	[InlineData("768x1024", Size.TabletSD, 3, false)]
	[InlineData("2048x1536", Size.TabletHD, 4, true)]
	[InlineData("4096x3072", Size.CustomSize, 3, false)]
	[InlineData("320x480", Size.PhoneSD, 1, false)]
	[InlineData("640x960", Size.PhoneHD, 2, true)]
	[InlineData("640x1136", Size.PhoneTall, 2, true)]
	[InlineData("1440x2560", Size.CustomSize, 3, false)]
	[InlineData("1440x2560 --editor 01_Menu", Size.PhoneTall, 2, true)]
	[InlineData("1000x1000", Size.CustomSize, 3, false)]
	public void DeviceSizeSetsQualityAndInterfaceDefinition(string screen, Size size, int quality, bool hd)
	{
		// Each case starts at a screen size; started in the editor, 1440x2560 is PhoneTall, while
		// alone it is CustomSize.
		Start(("--screen " + screen).Split(' '));
		Assert.Equal(size, DeviceManager.instance.currentDeviceSize);
		Assert.Equal(quality, QualitySettings.GetQualityLevel());
		Assert.Equal(hd, NGUIManager.isHD);
		// HD sizes set the reference atlas's replacement to the HD atlas.
		Assert.Equal(hd ? "GameAtlasHD" : "GameAtlasSD", One<NGUIManager>().referenceAtlas.replacement.name);
	}

	[Fact]
	public void EnglishKeepsTheTitlesOwnSprite()
	{
		Start("--screen", "640x960");
		Assert.Contains("title: title\n", Shown());
		Do("wait 1");
		Near(new Vector3(0.5f, 0.5f, 1), Go("title").transform.localScale); // halved on HD
	}

	[Fact]
	public void InternetTestReachesTheScenesAddress()
	{
		Start();
		Do("wait 1");
		Assert.True(Logged("Internet connected"));
		Assert.True(AppManager.instance.internetConnection);
	}

	[Fact]
	public void InternetTestRetriesASilentAddressThenGivesUp()
	{
		// A documentation address (RFC 5737): nothing answers it.
		Boot("01_Menu", () => { AppManager a = AppManager.instance; a.testForInternetAddress = "203.0.113.1"; a.testForInternetCount = 2; a.testForInternetDelay = 1; });
		Do("wait 4"); // the first try timed out after 2 s, the second began 1 s later
		// One failed try is logged while the retry is still under way.
		Assert.Equal(1, LogCount("No internet connection found"));
		Assert.False(Logged("Giving up"));
		Do("wait 6");
		// After the second try fails it gives up, still with a single failure message.
		Assert.Equal(1, LogCount("Giving up on testing for internet connection"));
		Assert.Equal(1, LogCount("No internet connection found"));
		Assert.False(AppManager.instance.internetConnection);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void PlayerNameIsMadeOnceAndKept(bool editor)
	{
		// Both starts in a case use the same temp prefs file, so the restart reads the stored
		// name.
		string[] args = editor ? new[] { "--prefs", TempPrefs(), "--editor", "01_Menu" } : new[] { "--prefs", TempPrefs() };
		Start(args);
		string name = PlayerGameProgress.controller.playerName;
		// A guest name is Guest plus five digits; the editor start uses EditorPlayer and is not a
		// guest.
		Assert.Matches(editor ? "^EditorPlayer$" : @"^Guest\d{5}$", name);
		Assert.Equal(!editor, PlayerGameProgress.controller.isGuest);
		ToLevels();
		Assert.Equal(name, PlayerGameProgress.controller.playerName);
		Restart(args);
		Assert.Equal(name, PlayerGameProgress.controller.playerName);
	}

	[Fact]
	public void ProgressIsSavedUnderTheNameAndLoadedAtTheNextStart()
	{
		Start("--prefs", TempPrefs());
		PlayLevel(0);
		// Level 01 solved in 2 moves; the best is saved under the player's key.
		Do("swipe UpRight", "wait 2", "swipe UpLeft", "wait 3");
		Assert.Equal(2, PlayerPrefs.GetInt(Key(0, "besttilts")));
		Restart("--prefs", TempPrefs());
		LevelProgress[] levels = LevelManager.instance.levels;
		Assert.Equal(2, levels[0].bestTilts);
		// Completing level 01 unlocked level 02, and that lasts across the restart.
		Assert.False(levels[1].locked);
	}

	[Theory]
	[InlineData(23.6, true)] // rounded to 24
	[InlineData(23.4, false)]
	[InlineData(-1.0, false)] // no login stored: a first start
	public void DailyBonusComesOnlyAfter24HoursAndRecordsTheLogin(double hoursAgo, bool bonus)
	{
		// The login is stored as a file-time tick count in a string, as parsed back below.
		string last = DateTime.Now.AddHours(-hoursAgo).ToFileTime().ToString();
		if (hoursAgo >= 0) Seed(() => PlayerPrefs.SetString("lastLogin", last));
		Start("--prefs", TempPrefs());
		PlayerGameProgress p = PlayerGameProgress.controller;
		// The bonus goes to unspent resources, saved under the player name; without it they stay
		// 0.
		Assert.Equal(bonus ? p.bonusResourceForPlayingDaily : 0, p.unspentResources);
		Assert.Equal(p.unspentResources, PlayerPrefs.GetInt(p.playerName + "_unspentResources"));
		Assert.Equal(bonus, Logged("RESOURCE_GAINED_EVENT"));
		string stored = PlayerPrefs.GetString("lastLogin");
		// Without a bonus a stored login is kept; a bonus or a first start stores the current
		// time.
		if (hoursAgo >= 0 && !bonus) Assert.Equal(last, stored);
		else Assert.InRange(DateTime.Now - DateTime.FromFileTime(long.Parse(stored)), TimeSpan.Zero, TimeSpan.FromMinutes(1));
	}

	[Fact]
	public void LevelTrackIsDrawnAgainAfterPlaysBeforeTrackResetRestarts()
	{
		Start();
		PlayLevel(0);
		AudioSource track = GameSound.controller.soundTrackAudioSource;
		track.Stop(); // so that only a new draw plays it again
		// Each restart counts a play; after playsBeforeTrackReset of them a level track is drawn
		// and plays again.
		for (int i = 0; i < GameSound.controller.playsBeforeTrackReset; i++)
		{
			Assert.False(track.isPlaying, "restart " + i);
			Do("tap restartLevel", "wait 3");
		}
		Assert.True(track.isPlaying);
		Assert.StartsWith("levelTrack", track.clip.name);
	}

	[Fact]
	public void EffectsPlayFromTheSoundFXPoolUntilTheirClipEnds()
	{
		Start();
		Do("tap playGame"); // the menu's block drops into its end block
		// The menu block landing spawns an effect into the SoundFX pool.
		AudioSource fx = NextEffect();
		Assert.True(fx.isPlaying);
		Assert.Same(PoolManager.Pools["SoundFX"].transform, fx.transform.parent);
		// By 0.6 s the clip has ended, and the effect is out of the pool and inactive.
		Do("wait 0.6");
		Assert.Equal(0, PoolManager.Pools["SoundFX"].Count);
		Assert.False(fx.gameObject.activeSelf);
	}

	[Fact]
	public void MutedMusicAndEffectsStopAndPlayNothing()
	{
		Start();
		AudioSource track = GameSound.controller.soundTrackAudioSource;
		Do("tap toggleOptions", "tap playGame");
		AudioSource fx = NextEffect();
		// Muting stops the playing effect and the soundtrack at once.
		Do("tap soundEffectsCheckbox", "tap musicCheckbox");
		Assert.False(fx.isPlaying);
		Assert.False(track.isPlaying);
		// Entering a level with music muted draws no level track, so the menu clip stays; the
		// swipe spawns no effect.
		Do("wait 4", "tap Level_00", "wait 3", "swipe UpRight");
		Assert.Equal("menuSoundTrack", track.clip.name);
		Assert.False(track.isPlaying);
		Assert.Equal(0, PoolManager.Pools["SoundFX"].Count);
	}

	[Fact]
	public void QuittingSavesProgressAndSoundSettings()
	{
		Start("--prefs", TempPrefs());
		PlayLevel(0); // counts a play, not saved yet
		// Quitting writes the prefs file, play count included.
		Player.Quit();
		// Pointing prefs at the file again reads back what was written.
		Host.prefsPath = TempPrefs(); // what the file holds
		Assert.Equal(1, PlayerPrefs.GetInt(Key(0, "plays")));
		Assert.Equal(1, PlayerPrefs.GetInt("music_setting", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("soundeffects_setting", -1));
	}
}
