// The scenes, built in code with only what the game's scripts reference; art is blank (silent clips, empty atlases and fonts).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Size = DeviceManager.DeviceSize;

public static partial class Scenes
{
	// Scene names in build order: 01_Menu, 02_Game, Level_01...
	public static readonly List<string> names = new List<string>();

	// Far from the level and the menu blocks, so the UI's colliders never meet a falling block.
	static readonly Vector3 uiPosition = new Vector3(10000, 10000, 10000);

	/// <summary>
	/// Fills names and the host's scene table together, so each name in names is a scene the host
	/// can start: 01_Menu, 02_Game, then one scene per row of levels.
	/// </summary>
	public static void Register()
	{
		// Clearing first keeps names from listing a scene twice if Register runs again.
		names.Clear();
		Add("01_Menu", Menu);
		Add("02_Game", Game);
		for (int i = 0; i < levels.Length; i++)
		{
			// The copy matters: a for loop shares one i across iterations, so lambdas capturing i
			// would all read levels.Length after the loop and call BuildLevel(7), the default
			// case, for every level scene.
			int index = i;
			// Level scene names count from one with two digits: index 0 becomes Level_01, index 6
			// becomes Level_07.
			Add("Level_" + (i + 1).ToString("00"), () => BuildLevel(index));
		}
	}

	static void Add(string name, System.Action build)
	{
		names.Add(name);
		Host.RegisterScene(name, build);
	}

	#region helpers
	/// <summary>
	/// The parent is set before the position, so the coordinates are local to it; with no parent
	/// they are world coordinates, as for the camera stops at (12, 1, -8).
	/// </summary>
	static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Returns the same object so the call can wrap a Go inside an assignment; Player.Shown skips
	/// inactive objects and their children, so screen and tap ignore them.
	/// </summary>
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel l = Go(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static UISprite Sprite(string name, Transform parent, string sprite)
	{
		UISprite s = Go(name, parent).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	/// <summary>
	/// A star starts on the star_off sprite, and its GUILevelStar is given the sprite on the same
	/// object.
	/// </summary>
	static GUILevelStar Star(string name, Transform parent)
	{
		UISprite s = Sprite(name, parent, "star_off");
		GUILevelStar star = s.gameObject.AddComponent<GUILevelStar>();
		star.sprite = s;
		return star;
	}

	/// <summary>
	/// Three stars numbered from one after the prefix: Stars("star", end) gives star1, star2 and
	/// star3.
	/// </summary>
	static GUILevelStar[] Stars(string prefix, Transform parent)
	{
		return new[] { Star(prefix + "1", parent), Star(prefix + "2", parent), Star(prefix + "3", parent) };
	}

	// A button named after the message it sends to the target.
	static GameObject Button(string function, Transform parent, GameObject target)
	{
		// The object's name is also the name the tap command looks up.
		UIButtonMessage b = Go(function, parent).AddComponent<UIButtonMessage>();
		b.target = target;
		b.functionName = function;
		return b.gameObject;
	}

	/// <summary>
	/// The checkbox reports changes by calling function on receiver; one function may serve several
	/// checkboxes, as it does for both test-settings boxes.
	/// </summary>
	static UICheckbox Checkbox(string name, Transform parent, GameObject receiver, string function, bool on)
	{
		UICheckbox c = Go(name, parent).AddComponent<UICheckbox>();
		c.eventReceiver = receiver;
		c.functionName = function;
		c.isChecked = on;
		return c;
	}

	/// <summary>
	/// An object with a bare MeshRenderer and no mesh, used wherever a script needs a renderer or a
	/// visible part.
	/// </summary>
	static GameObject Model(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Go(name, parent, x, y, z);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>
	/// Size groups for the ScreenSize settings below; CustomSize is grouped with the tablets.
	/// </summary>
	static readonly Size[] phones = { Size.PhoneSD, Size.PhoneHD, Size.PhoneTall };
	static readonly Size[] tablets = { Size.TabletSD, Size.TabletHD, Size.CustomSize };
	#endregion

	#region managers
	// The persistent managers, in both 01_Menu and 02_Game: the first ones stay, later copies destroy themselves.
	// Order matters: EventManager first, DeviceManager before NGUIManager and the screen-size components.
	static void Managers()
	{
		Go("EventManager").AddComponent<EventManager>();

		AppManager app = Go("AppManager").AddComponent<AppManager>();
		app.versionType = AppManager.AppVersionType.Beta;
		app.testForInternetAddress = "127.0.0.1";

		DeviceManager device = Go("DeviceManager").AddComponent<DeviceManager>();
		var settings = new List<DeviceSetting>();
		// quality is read at index (int)s for each size, so every DeviceSize value must lie
		// between 0 and 5.
		int[] quality = { 3, 1, 2, 2, 3, 4 };
		// Every size gets exactly one setting, all on Mobile_Android.
		foreach (Size s in System.Enum.GetValues(typeof(Size)))
			settings.Add(new DeviceSetting { platform = DeviceManager.DevicePlatform.Mobile_Android, size = s, qualityLevel = quality[(int)s] });
		device.deviceSettings = settings.ToArray();

		// LevelManager gets one LevelProgress per row of levels, with that row's name and tilt
		// limits.
		Go("LevelManager").AddComponent<LevelManager>().levels = Progress();
		Go("PlayerGameProgress").AddComponent<PlayerGameProgress>();
		Sound();
		Go("PlayerGameSocial").AddComponent<PlayerGameSocial>();
		Go("PlayerGameTracking").AddComponent<PlayerGameTracking>();
		Go("NotificationManager").AddComponent<NotificationManager>();

		GameObject loc = Go("LocalizationManager");
		// French is the only language with fonts, an empty SD font and an empty HD font.
		loc.AddComponent<LocalizationManager>().languageFonts = new[] { new LanguageFont {
			language = "French",
			sdFont = Go("FontFrenchSD", loc.transform).AddComponent<UIFont>(),
			hdFont = Go("FontFrenchHD", loc.transform).AddComponent<UIFont>() } };

		GameObject ngui = Go("NGUIManager");
		NGUIManager nm = ngui.AddComponent<NGUIManager>();
		nm.referenceAtlas = Go("GameAtlas", ngui.transform).AddComponent<UIAtlas>();
		nm.standardDefinitionAtlas = Go("GameAtlasSD", ngui.transform).AddComponent<UIAtlas>();
		nm.highDefinitionAtlas = Go("GameAtlasHD", ngui.transform).AddComponent<UIAtlas>();
		var defs = new List<NGUIDeviceSetting>();
		// PhoneHD, PhoneTall and TabletHD get the HD definition; PhoneSD, TabletSD, CustomSize and
		// any other size get SD.
		foreach (Size s in System.Enum.GetValues(typeof(Size)))
			defs.Add(new NGUIDeviceSetting { size = s, definition = s == Size.PhoneHD || s == Size.PhoneTall || s == Size.TabletHD ? NGUIManager.ScreenDefinition.HD : NGUIManager.ScreenDefinition.SD });
		nm.NGUIDeviceSettings = defs.ToArray();
	}

	// GameSound: a child AudioSource for the soundtrack, the effect prefab and its "SoundFX" pool (kept with it),
	// and a silent clip named after each clip field.
	static void Sound()
	{
		GameObject go = Go("GameSound");
		GameSound sound = go.AddComponent<GameSound>();
		sound.soundTrackAudioSource = Go("SoundTrack", go.transform).AddComponent<AudioSource>();
		// The effect prefab is made inactive first, then given its AudioSource.
		sound.soundFXSpawn = Off(Go("SoundFX", go.transform));
		sound.soundFXSpawn.AddComponent<AudioSource>();
		sound.soundFXSpawnPool = Go("SoundFXPool", go.transform).AddComponent<SpawnPool>();
		sound.soundFXSpawnPool.poolName = "SoundFX";
		// GetFields returns the public fields; each one of type AudioClip gets a silent clip named
		// after it, 90 seconds long if the name ends in Track, else 0.5 seconds.
		foreach (FieldInfo f in typeof(GameSound).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, new AudioClip(f.Name, f.Name.EndsWith("Track") ? 90f : 0.5f));
		// randomLevelTracks is an AudioClip array rather than an AudioClip, so the loop above
		// skips it and it is filled here.
		sound.randomLevelTracks = new[] { new AudioClip("levelTrack1", 90f), new AudioClip("levelTrack2", 90f), new AudioClip("levelTrack3", 90f) };
	}
	#endregion

	#region 01_Menu
	static void Menu()
	{
		Managers();

		GameObject control = Go("MenuControl");
		MenuControl menu = control.AddComponent<MenuControl>();

		// Camera and its stops
		Transform menuPos = Go("MenuCamPos", null, 0, 1, -8).transform, levelPos = Go("LevelCamPos", null, 12, 1, -8).transform, creditsPos = Go("CreditsCamPos", null, -12, 1, -8).transform;
		// Each stop is 1 up and 8 back from its point on the ground and looks at it: the menu at x
		// 0, the level select at x 12, the credits at x -12.
		menuPos.LookAt(new Vector3(0, 0, 0));
		levelPos.LookAt(new Vector3(12, 0, 0));
		creditsPos.LookAt(new Vector3(-12, 0, 0));
		// On phone sizes the menu stop is set to (0, 1, -10), two units further back than where it
		// is built.
		menuPos.gameObject.AddComponent<ScreenSizeTransformSettings>().transformSettings = new[] {
			new TransformSettings { deviceSizes = phones, changePosition = true, position = new Vector3(0, 1, -10) } };
		GameObject cam = Go("Main Camera", null, 0, 1, -8);
		cam.tag = "MainCamera";
		// The camera starts at the menu stop's position and rotation.
		cam.transform.rotation = menuPos.rotation;
		menu.mainCamera = cam.AddComponent<Camera>();
		menu.menuCamPos = menuPos;
		menu.levelCamPos = levelPos;
		menu.creditsCamPos = creditsPos;

		// The menu's player block over its end block: play drops it in
		GameObject player = Go("PlayerBlock", null, 0, 3, 0);
		// EndBlock checks this Player tag when a collider enters it.
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>();
		player.AddComponent<MeshRenderer>();
		// FreeBlock and PlayerBlock sit on one object, and MenuControl keeps a reference to each.
		menu.playerFreeBlock = player.AddComponent<FreeBlock>();
		menu.playerBlock = player.AddComponent<PlayerBlock>();
		GameObject end = Go("EndBlock");
		end.tag = "EndBlock";
		// The end block is a trigger, so the player block falling from y 3 passes into it and
		// fires OnTriggerEnter rather than landing; the floor at y -1 is the solid collider that
		// stops it.
		end.AddComponent<BoxCollider>().isTrigger = true;
		menu.endBlock = end.AddComponent<EndBlock>();
		GameObject floor = Model("Floor", null, 0, -1, 0);
		floor.tag = "SolidBlock";
		floor.AddComponent<BoxCollider>();

		// A backdrop of moving cubes
		Transform back = Go("Backdrop", null, 0, 0, 20).transform;
		Model("autoRotateCube", back, -4, 2, 0).AddComponent<MC_AutoRotate>().rotation = new Vector3(0, 30, 10);
		Model("spinCube", back, 4, 2, 0).AddComponent<Spin>().speed = 40;
		Wiggle wiggle = Model("wiggleCube", back, -4, -2, 0).AddComponent<Wiggle>();
		wiggle.positionWiggle = new Vector3(0.5f, 0.5f, 0);
		wiggle.rotationWiggle = new Vector3(0, 0, 15);
		wiggle.changeTime = wiggle.moveTime = 3;
		GameObject random = Model("randomCube", back, 4, -2, 0);
		random.AddComponent<RandomRotation>().rotateZ = true;
		RandomScale scale = random.AddComponent<RandomScale>();
		scale.minScale = Vector3.one * 0.5f;
		scale.maxScale = Vector3.one * 1.5f;
		GameObject tinted = Model("tintedCube", back, 0, 4, 0);
		MeshFilter filter = tinted.AddComponent<MeshFilter>();
		// A shared mesh with eight vertices gives ChangeVertexColor something to recolor.
		filter.sharedMesh = new Mesh { name = "cube", vertices = new Vector3[8] };
		ChangeVertexColor tint = tinted.AddComponent<ChangeVertexColor>();
		tint.meshFilter = filter;
		tint.setColor = new Color(0.2f, 0.6f, 1f, 1f);

		// UI
		Transform ui = Go("UI Root").transform;
		ui.position = uiPosition;
		menu.versionLabel = Label("versionLabel", ui);
		Sprite("layoutGuide", ui, "guide").gameObject.AddComponent<EnableOnRun>().isEnabled = false;
		// The marker follows the menu's end block.
		NGUITrack3D marker = Sprite("goalMarker", ui, "marker").gameObject.AddComponent<NGUITrack3D>();
		marker.target = end.transform;

		Transform main = (menu.menuGroup = Off(Go("menuGroup", ui))).transform;
		Sprite("title", main, "title").gameObject.AddComponent<LocalizeUISprite>();
		// Each button sends a message of its own name to the MenuControl object.
		foreach (string b in new[] { "playGame", "showCredits", "moreGames", "openGameCenter", "toggleOptions" }) Button(b, main, control);
		// The two badges differ only in sprite and in the one platform each is enabled for.
		Sprite("googlePlayBadge", main, "badge_android").gameObject.AddComponent<PlatformEnabled>().enabledPlatforms = new[] { DeviceManager.DevicePlatform.Mobile_Android };
		Sprite("appStoreBadge", main, "badge_ios").gameObject.AddComponent<PlatformEnabled>().enabledPlatforms = new[] { DeviceManager.DevicePlatform.Mobile_iOS };
		menu.moreGamesLinks = new[] {
			new DeviceMoreGamesLink { platform = DeviceManager.DevicePlatform.Mobile_Android, link = "http://example.com/more-games/android" },
			new DeviceMoreGamesLink { platform = DeviceManager.DevicePlatform.Mobile_iOS, link = "http://example.com/more-games/ios" } };

		// The test panel is inactive inside menuGroup, so it stays hidden even while menuGroup is
		// shown.
		Transform test = (menu.testSettingsPanel = Off(Go("testSettingsPanel", main))).transform;
		Label("testSettingsLabel", test, "Test settings");
		menu.betaTestCboxUnlock = Checkbox("unlockEverythingCheckbox", test, control, "updateBetaTestSettings", false);
		menu.betaTestCboxWipe = Checkbox("wipeProgressCheckbox", test, control, "updateBetaTestSettings", false);

		Transform options = (menu.optionsGroup = Off(Go("optionsGroup", ui))).transform;
		// All three options start checked.
		menu.musicCheckBox = Checkbox("musicCheckbox", options, control, "saveMusicOption", true);
		menu.soundEffectsCheckBox = Checkbox("soundEffectsCheckbox", options, control, "saveSoundEffectsOption", true);
		menu.notificationsCheckbox = Checkbox("notificationsCheckbox", options, control, "saveNotificationsOption", true);

		// Level select: a clipped, draggable panel holding the grid of level buttons
		Transform levelGroup = (menu.levelGroup = Off(Go("levelGroup", ui))).transform;
		Label("levelsTitle", levelGroup, "Select a level");
		GameObject panel = Go("levelsPanel", levelGroup);
		menu.levelsPanel = panel.AddComponent<UIPanel>();
		// clipRange holds center x, center y, width and height, here the same as the tablet
		// clipping setting below.
		menu.levelsPanel.clipRange = new Vector4(0, 0, 600, 800);
		menu.dragPanel = panel.AddComponent<UIDraggablePanel>();
		ScreenSizeNGUIPanelClipping clipping = panel.AddComponent<ScreenSizeNGUIPanelClipping>();
		clipping.panel = menu.levelsPanel;
		clipping.nguiPanelClippingSettings = new[] {
			new NGUIPanelClippingSettings { deviceSizes = tablets, center = new Vector2(0, -100), size = new Vector2(600, 800) },
			new NGUIPanelClippingSettings { deviceSizes = phones, center = new Vector2(0, -80), size = new Vector2(480, 700) } };
		// With three per line and 150-wide cells, starting at x -150 puts the columns at -150, 0
		// and 150, centered on the panel; the phone setting does the same with 120.
		GameObject gridGo = Go("levelGrid", panel.transform, -150, 0, 0);
		menu.grid = gridGo.AddComponent<UIGrid>();
		menu.grid.maxPerLine = 3;
		menu.grid.cellWidth = menu.grid.cellHeight = 150;
		ScreenSizeNGUIGrid gridSize = gridGo.AddComponent<ScreenSizeNGUIGrid>();
		gridSize.grid = menu.grid;
		gridSize.nguiGridSettings = new[] {
			new NGUIGridSettings { deviceSizes = tablets, maxPerLine = 3, cellWidth = 150, cellHeight = 150, position = new Vector3(-150, 0, 0) },
			new NGUIGridSettings { deviceSizes = phones, maxPerLine = 3, cellWidth = 120, cellHeight = 120, position = new Vector3(-120, 0, 0) } };
		// One button per row of levels; seven rows fill two lines of three and one line of one.
		menu.levels = new GUILevel[levels.Length];
		for (int i = 0; i < levels.Length; i++)
		{
			// The button objects count from 00 while their parts count from 01: index 0 gives
			// Level_00 holding level01Number, level01Lock and level01Star1 to level01Star3.
			GUILevel level = (menu.levels[i] = Go("Level_" + i.ToString("00"), gridGo.transform).AddComponent<GUILevel>());
			string n = "level" + (i + 1).ToString("00");
			level.levelNumLabel = Label(n + "Number", level.transform);
			level.lockIcon = Sprite(n + "Lock", level.transform, "lock").gameObject;
			level.stars = Stars(n + "Star", level.transform);
		}
		// A collider for drags, with an NGUIDragSize tied to the grid.
		GameObject drag = Go("levelsDragArea", levelGroup);
		drag.AddComponent<BoxCollider>();
		menu.dragGridSize = drag.AddComponent<NGUIDragSize>();
		menu.dragGridSize.grid = menu.grid;
		// backToMenu sits directly under the UI root, outside every group, and starts hidden.
		menu.menuButton = Off(Button("backToMenu", ui, control));

		Transform credits = (menu.creditsGroup = Off(Go("creditsGroup", ui))).transform;
		UILabel creditsText = Label("creditsText", credits, "Tilt the cube, drop the block in the goal. Thanks for playing!");
		creditsText.gameObject.AddComponent<LocalizeUIFont>();
		// The credits text moves from y -400 to y 400 over a duration of 10.
		menu.creditsAnimate = creditsText.gameObject.AddComponent<TweenPosition>();
		menu.creditsAnimate.from = new Vector3(0, -400, 0);
		menu.creditsAnimate.to = new Vector3(0, 400, 0);
		menu.creditsAnimate.duration = 10;
		ScreenSizeNGUILabel creditsSize = creditsText.gameObject.AddComponent<ScreenSizeNGUILabel>();
		creditsSize.label = creditsText;
		creditsSize.nguiLabelSettings = new[] {
			new NGUILabelSettings { deviceSizes = tablets, fontSize = 32, lineWidth = 600, lineCount = 8 },
			new NGUILabelSettings { deviceSizes = phones, fontSize = 24, lineWidth = 440, lineCount = 10 } };
	}
	#endregion

	#region 02_Game
	// The laser segment prefab of the "Spawns" pool, built before 02_Game loads its level (a level scene started first,
	// the editor's path, sends itself to 02_Game before its lasers start).
	static GameObject laserSegment;

	static void Game()
	{
		// Starting 02_Game directly, as the editor path can, still gets every manager because this
		// scene builds them too.
		Managers();

		// The camera looks from (-6, 6, -7) at the origin, where BuildLevel puts the level root.
		GameObject cam = Go("Main Camera", null, -6, 6, -7);
		cam.tag = "MainCamera";
		cam.transform.LookAt(Vector3.zero);
		Camera camera = cam.AddComponent<Camera>();
		cam.AddComponent<VortexEffect>();
		// Field of view depends on size group and orientation: tablets 50 portrait and 40
		// landscape, phones 60 and 45.
		ScreenSizeCameraSettings camSize = cam.AddComponent<ScreenSizeCameraSettings>();
		camSize.adjustCamera = camera;
		camSize.cameraSettings = new[] {
			new CameraOrientationSettings { deviceSizes = tablets,
				portraitSettings = new CameraSettings { changePerspectiveFOV = true, perspectiveFOV = 50 },
				landscapeSettings = new CameraSettings { changePerspectiveFOV = true, perspectiveFOV = 40 } },
			new CameraOrientationSettings { deviceSizes = phones,
				portraitSettings = new CameraSettings { changePerspectiveFOV = true, perspectiveFOV = 60 },
				landscapeSettings = new CameraSettings { changePerspectiveFOV = true, perspectiveFOV = 45 } } };

		GameObject control = Go("GameController");
		GameController game = control.AddComponent<GameController>();
		game.startGameOnAppLoaded = false;

		GameObject spawns = Go("Spawns");
		spawns.AddComponent<SpawnPool>().poolName = "Spawns";
		// The segment prefab is inactive, carries a LineRenderer, and is what Beam gives each
		// Laser as laserSegmentSpawn.
		laserSegment = Off(Go("LaserSegment", spawns.transform));
		laserSegment.AddComponent<LineRenderer>();

		Transform ui = Go("UI Root").transform;
		ui.position = uiPosition;
		// The NGUI camera is a child of the far-off UI root, so it sits at uiPosition.
		game.nguiCamera = Go("NGUICamera", ui).AddComponent<Camera>();

		// HUD
		Transform hud = Go("hud", ui).transform;
		game.levelLabel = Label("levelLabel", hud);
		game.miniStars = Stars("miniStar", hud);
		game.levelTiltLabel = Label("goalLabel", hud);
		game.tiltCountLabel = Label("tiltCountLabel", hud);
		game.bestTiltsGroup = Go("bestTiltsGroup", hud);
		game.bestTiltLabel = Label("bestTiltLabel", game.bestTiltsGroup.transform);
		game.timeCountLabel = Label("timeCountLabel", hud);
		game.bestTimeGroup = Go("bestTimeGroup", hud);
		game.bestTimeLabel = Label("bestTimeLabel", game.bestTimeGroup.transform);
		game.arrowLeft = Sprite("arrowLeft", hud, "arrow").gameObject;
		game.arrowRight = Sprite("arrowRight", hud, "arrow").gameObject;
		game.arrowCenter = Sprite("arrowCenter", hud, "arrow").gameObject;
		TimedEnabled loading = Label("loadingLabel", hud, "Loading...").gameObject.AddComponent<TimedEnabled>();
		loading.isEnabled = false;
		loading.time = 1;
		// GameController keeps these two HUD buttons; the five below are kept in no field.
		game.previousLevelArrowButton = Button("previousLevel", hud, control);
		game.nextLevelArrowButton = Button("nextLevel", hud, control);
		foreach (string b in new[] { "restartLevel", "backToLevels", "backToMenu", "pauseGame", "unpauseGame" }) Button(b, hud, control);

		// End of level panel
		Transform end = (game.endLevelPanel = Off(Go("endLevelPanel", ui))).transform;
		game.levelNumLabel = Label("levelNumLabel", end);
		game.movesNumLabel = Label("movesNumLabel", end);
		game.oneStarMinMovesNumLabel = Label("oneStarMinMovesNumLabel", end);
		game.twoStarMinMovesNumLabel = Label("twoStarMinMovesNumLabel", end);
		game.threeStarMinMovesNumLabel = Label("threeStarMinMovesNumLabel", end);
		game.stars = Stars("star", end);
		game.endTimeNumLabel = Label("endTimeNumLabel", end);
		game.prevTimeLabel = Label("prevTimeLabel", end, "Best time");
		game.prevTimeNumLabel = Label("prevTimeNumLabel", end);
		game.upArrow = Sprite("upArrow", end, "arrow_up").gameObject;
		game.downArrow = Sprite("downArrow", end, "arrow_down").gameObject;
		// The unlocked group starts hidden inside the end panel, which itself starts hidden.
		game.unlockedLevelsGroup = Off(Go("unlockedLevelsGroup", end));
		Label("unlockedLabel", game.unlockedLevelsGroup.transform, "Unlocked");
		game.unlockedLevelNumsLabel = Label("unlockedLevelNumsLabel", game.unlockedLevelsGroup.transform);
		// nextLevel, backToLevels and restartLevel also exist in the HUD; tap takes the first
		// active match depth first, and the HUD, built before the panel under the UI root, wins
		// when both are active.
		game.nextLevelButton = Button("nextLevel", end, control);
		game.levelsButton = Button("backToLevels", end, control);
		Button("restartLevel", end, control);
	}
	#endregion
}
