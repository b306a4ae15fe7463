/*
 * Runs the menu scene by moving the camera with iTween between the menu, credits and level-select
 * positions; each move's completion callback then shows the matching UI group. Start subscribes to
 * the level-complete, level-load and progress-loaded events. It then chooses the level-select or
 * menu view from a one-shot PlayerPrefs flag and clears that flag. The level view fills a fixed
 * pool of GUILevel slots from LevelManager and restores a per-player scroll offset, which
 * loadLevel saves before opening the game scene. The options panel shows the sound and
 * notification settings and closes itself through a timeout that restarts on each interaction.
 */
using UnityEngine;
using System.Collections;

public class MenuControl : MonoBehaviour
{
	public Camera mainCamera = null;
	public GameObject menuGroup = null;
	public Transform menuCamPos = null;
	public PlayerBlock playerBlock = null;
	public FreeBlock playerFreeBlock = null;
	public EndBlock endBlock = null;

	public UILabel versionLabel = null;

	public GameObject testSettingsPanel = null;
	public UICheckbox betaTestCboxUnlock = null;
	public UICheckbox betaTestCboxWipe = null;
	
	public GameObject optionsGroup = null;
	public UICheckbox musicCheckBox = null;
	public UICheckbox soundEffectsCheckBox = null;
	public UICheckbox notificationsCheckbox = null;
	/// <summary>
	/// Seconds the options panel stays open after its last interaction before delayCloseOptions
	/// hides it.
	/// </summary>
	public float optionsTimeoutTime = 7;


	public GameObject levelGroup = null;
	public GameObject menuButton = null;
	public Transform levelCamPos = null;
	public UIPanel levelsPanel = null;
	public UIDraggablePanel dragPanel = null;
	public UIGrid grid = null;
	public NGUIDragSize dragGridSize = null;
	/// <summary>
	/// Pre-placed level buttons; slots beyond LevelManager's level count are hidden and renamed
	/// rather than destroyed.
	/// </summary>
	public GUILevel[] levels = null;
	
	public GameObject creditsGroup = null;
	public Transform creditsCamPos = null;
	
	public TweenPosition creditsAnimate = null;
	
	/// <summary>
	/// moreGames opens the first entry whose platform matches the current device.
	/// </summary>
	public DeviceMoreGamesLink[] moreGamesLinks = null;

	public float animateTime = 1.5f;
	public iTween.EaseType easeType = iTween.EaseType.easeInOutQuad;

	/// <summary>
	/// Cached checkbox states, copied in updateBetaTestSettings and read by setBetaTestSettings.
	/// </summary>
	private bool _betaTestUnlock = false;
	private bool _betaTestWipe = false;
	
	#region INIT AND UPDATES
	private void Start()
	{
		EventManager.instance.addEventListener(GameEvent.LEVEL_COMPLETE_EVENT, gameObject, "OnLevelComplete");
		EventManager.instance.addEventListener(GameEvent.LEVEL_LOAD_REQUEST_EVENT, gameObject, "OnLoadLevelRequest");
		EventManager.instance.addEventListener(GameEvent.PLAYER_PROGRESS_LOADED, gameObject, "OnPlayerProgressLoaded");
		
		SoundManager.instance.playSoundTrack(GameSound.controller.menuSoundTrack, 0);

		versionLabel.text = "v" + AppManager.instance.versionNumber.ToString();

		// The player block stays hidden and without gravity in the menu until playGame turns both
		// on.
		playerBlock.rigidbody.useGravity = false;
		
		playerBlock.gameObject.SetActive(false);
		
		// A nonzero LoadMenuLevels flag opens straight on level select, and instant zero-time
		// tweens snap the camera there; the flag is reset below, so it only affects this one load.
		if(PlayerPrefs.GetInt("LoadMenuLevels", 0) == 0)
		{
			animateToMenu(true);
		}
		else
		{
			animateToLevel(true);
		}
		
		PlayerPrefs.SetInt("LoadMenuLevels", 0);
	}
	#endregion INIT AND UPDATES
	
	#region MAIN MENU
	public void backToMenu()
	{
		PlayerGameTracking.controller.trackBasicEvent("Back_To_Menu");
		
		animateToMenu();
	}
	
	/// <summary>
	/// Returns to the menu: resets the level through LEVEL_RESET_EVENT, hides the player, level and
	/// credits UI, then moves the camera; menuGroup only appears in OnAnimateToMenuDone.
	/// </summary>
	private void animateToMenu(bool instant = false)
	{
		endBlock.gameObject.SetActive(true);
		
		EventManager.instance.dispatchEvent(new GameEvent(GameEvent.LEVEL_RESET_EVENT));

		playerBlock.isDropping = false;
		playerBlock.rigidbody.useGravity = false;
		
		playerBlock.gameObject.SetActive(false);

		menuButton.SetActive(false);
		levelGroup.SetActive(false);

		creditsAnimate.enabled = false;
		creditsGroup.SetActive(false);

		// close options in case it's open
		closeOptions();
		
		// Both tweens use the same duration, but only the move tween reports completion to this
		// object.
		iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", menuCamPos.position, "time", instant? 0: animateTime, "easetype", easeType, "oncomplete", "OnAnimateToMenuDone", "oncompletetarget", gameObject));
		iTween.RotateTo(mainCamera.gameObject, iTween.Hash("rotation", menuCamPos.rotation.eulerAngles, "time", instant? 0: animateTime, "easetype", easeType));
	}
	
	private void OnAnimateToMenuDone()
	{
		menuGroup.SetActive(true);
		
		// The test settings panel shows in any non-release build, and in a release build only
		// inside the editor.
		if(AppManager.instance.versionType != AppManager.AppVersionType.Release)
		{
			testSettingsPanel.SetActive(true);
		}
		else
		{
			if(Application.isEditor)
				testSettingsPanel.SetActive(true);
			else
				testSettingsPanel.SetActive(false);
		}
	}
	
	private void OnLevelComplete(GameEvent evt)
	{
		animateToLevel();
	}

	public void openGameCenter()
	{
		PlayerGameSocial.controller.showNativeAchievmentPopup();
	}

	/// <summary>
	/// Starts play from the menu: gravity makes the block fall, and ForceReset re-arms PlayerBlock
	/// so its next landing dispatches PLAYER_BLOCK_LANDED_EVENT.
	/// </summary>
	public void playGame()
	{
		menuGroup.SetActive(false);
		
		playerBlock.gameObject.SetActive(true);
		
		playerBlock.rigidbody.useGravity = true;
		
		playerBlock.isDropping = true;
		playerBlock.ForceReset();

		PlayerGameTracking.controller.trackBasicEvent("Menu_Play_Game");
	}

	public void showCredits()
	{
		PlayerGameTracking.controller.trackBasicEvent("Menu_Show_Credits");
		
		animateToCredits();
	}

	public void moreGames()
	{
		string url = string.Empty;
		// If no link matches the current platform, url stays empty and nothing is tracked or
		// opened.
		foreach(DeviceMoreGamesLink link in moreGamesLinks)
		{
			if(link.platform == DeviceManager.instance.currentDevicePlatform)
			{
				url = link.link;
				break;
			}
		}
		
		if(url.Length > 0)
		{
			PlayerGameTracking.controller.trackBasicEvent("Menu_More_Games_Link");
			
			Application.OpenURL(url);
		}
	}

	private void animateToCredits(bool instant = false)
	{
		menuGroup.SetActive(false);
		
		iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", creditsCamPos.position, "time", instant? 0: animateTime, "easetype", easeType, "oncomplete", "OnAnimateToCreditsDone", "oncompletetarget", gameObject));
		iTween.RotateTo(mainCamera.gameObject, iTween.Hash("rotation", creditsCamPos.rotation.eulerAngles, "time", instant? 0: animateTime, "easetype", easeType));
	}
	
	private void OnAnimateToCreditsDone()
	{
		creditsGroup.SetActive(true);
		
		menuButton.SetActive(true);
		
		creditsAnimate.enabled = true;
		// Restarts the credits tween from its start each time the credits view is reached.
		creditsAnimate.Reset();
		creditsAnimate.Play(true);
	}
	#endregion MAIN MENU

	#region LEVELS
	/// <summary>
	/// First applies the beta test settings, which can wipe and reload player progress, then hides
	/// the menu and moves the camera; OnAnimateToLevelDone shows and fills the level UI.
	/// </summary>
	private void animateToLevel(bool instant = false)
	{
		setBetaTestSettings();
		
		menuGroup.SetActive(false);
		
		iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", levelCamPos.position, "time", instant? 0: animateTime, "easetype", easeType, "oncomplete", "OnAnimateToLevelDone", "oncompletetarget", gameObject));
		iTween.RotateTo(mainCamera.gameObject, iTween.Hash("rotation", levelCamPos.rotation.eulerAngles, "time", instant? 0: animateTime, "easetype", easeType));
	}
	
	private void OnAnimateToLevelDone()
	{
		levelGroup.SetActive(true);
		menuButton.SetActive(true);
		
		loadLevels();
	}

	/// <summary>
	/// Fills the level buttons again once player progress has loaded.
	/// </summary>
	private void OnPlayerProgressLoaded(GameEvent evt)
	{
		loadLevels();
	}

	/// <summary>
	/// Fills the fixed pool of level buttons. With 20 slots and 12 levels, slots 0 to 11 become
	/// Level_00 to Level_11 and are loaded, and slots 12 to 19 are hidden. The grid and drag size
	/// are then set to the real level count.
	/// </summary>
	private void loadLevels()
	{
		// load regular levels
		for(int i = 0; i < levels.Length; i++)
		{
			GUILevel thisLevel = levels[i];
			if(i < LevelManager.instance.levels.Length)
			{
				thisLevel.gameObject.SetActive(true);
				// Two-digit padding: index 3 gives Level_03 and index 12 gives Level_12.
				thisLevel.gameObject.name = "Level_" + formatNumber(i);
				thisLevel.load(i);
			}
			else
			{
				thisLevel.gameObject.name = "Level";
				thisLevel.gameObject.SetActive(false);
			}
		}
		
		grid.Reposition();
		
		// set total levels
		dragGridSize.totalItems = LevelManager.instance.levels.Length;
		dragGridSize.UpdateSize();
		
		// load saved scroll position
		float scrollY = PlayerPrefs.GetFloat(PlayerGameProgress.controller.playerName + "_lvlsp", 0);

		Vector3 pos = dragPanel.gameObject.transform.localPosition;
		pos.y = scrollY;
		dragPanel.gameObject.transform.localPosition = pos;
		
		// The clip center moves opposite to the panel's local offset, so the visible window stays
		// over the same content; scrollY 150 puts the panel at y 150 and the clip center at y
		// -150.
		Vector4 range = levelsPanel.clipRange;
		range.y = scrollY * -1;
		levelsPanel.clipRange = range;
		
		levelsPanel.Refresh();
	}

	private void recordScrollPosition()
	{
		PlayerPrefs.SetFloat(PlayerGameProgress.controller.playerName + "_lvlsp", dragPanel.gameObject.transform.localPosition.y);
	}
	
	private string formatNumber(int num)
	{
		return num <= 9? "0" + num.ToString(): num.ToString();
	}
	
	/// <summary>
	/// The index arrives boxed as an int under the levelIndex key, and negative indexes are
	/// ignored.
	/// </summary>
	private void OnLoadLevelRequest(GameEvent evt)
	{
		int levelIndex = (int)evt.arguments["levelIndex"];
		
		if(levelIndex >= 0)
			loadLevel(levelIndex);
	}

	/// <summary>
	/// Saves the scroll position before leaving the scene, clears editorLoadLevel and sets the
	/// static current level before loading the game scene. The tracked name counts from one, so
	/// index 0 reports Levels_Play_Level_1.
	/// </summary>
	private void loadLevel(int levelIndex)
	{
		recordScrollPosition();
		
		PlayerPrefs.SetString("editorLoadLevel", string.Empty);
		
		PlayerGameProgress.currentLevel = levelIndex;
		
		PlayerGameTracking.controller.trackBasicEvent("Levels_Play_Level_" + (levelIndex+1));
		
		Application.LoadLevel("02_Game");
	}
	#endregion LEVELS

	#region OPTIONS
	public void toggleOptions()
	{
		if(optionsGroup.activeSelf)
			closeOptions();
		else
			showOptions();
	}

	public void closeOptions()
	{
		// Cancels any pending timeout; this stops every coroutine on the component, and
		// delayCloseOptions is the only one started here.
		StopAllCoroutines();

		optionsGroup.SetActive(false);
	}

	/// <summary>
	/// Restarts the inactivity timer, so each options interaction gives the panel another full
	/// optionsTimeoutTime before it closes.
	/// </summary>
	private void resetDelayCloseOptions()
	{
		StopAllCoroutines();

		StartCoroutine(delayCloseOptions());
	}

	private IEnumerator delayCloseOptions()
	{
		yield return new WaitForSeconds(optionsTimeoutTime);

		closeOptions();
	}

	public void showOptions()
	{
		optionsGroup.SetActive(true);

		// The checkboxes show the inverse of the mute flags, so checked means the sound is
		// enabled.
		musicCheckBox.isChecked = SoundManager.instance.musicMuted? false: true;
		
		if(!SoundManager.instance.musicMuted)
			SoundManager.instance.playSoundTrack(GameSound.controller.menuSoundTrack, 0);
		
		soundEffectsCheckBox.isChecked = SoundManager.instance.soundEffectsMuted? false: true;

		notificationsCheckbox.isChecked = NotificationManager.instance.allowNotifications;

		resetDelayCloseOptions();
	}

	public void saveMusicOption()
	{
		// The checkbox is inverted into the mute flag, then SoundManager applies it, restarts the
		// menu track if music is on, and saves.
		SoundManager.instance.musicMuted = musicCheckBox.isChecked? false: true;
		SoundManager.instance.checkForMuted(true);

		if(!SoundManager.instance.musicMuted)
			SoundManager.instance.playSoundTrack(GameSound.controller.menuSoundTrack, 0);

		SoundManager.instance.saveSettings();

		resetDelayCloseOptions();
	}

	public void saveSoundEffectsOption()
	{
		SoundManager.instance.soundEffectsMuted = soundEffectsCheckBox.isChecked? false: true;
		SoundManager.instance.checkForMuted(false);
		
		SoundManager.instance.saveSettings();

		resetDelayCloseOptions();
	}
	
	public void saveNotificationsOption()
	{
		NotificationManager.instance.allowNotifications = notificationsCheckbox.isChecked;

		// reset the notifications
		NotificationManager.instance.refreshCustomLocalNotifications();

		resetDelayCloseOptions();
	}
	#endregion OPTIONS
	
	#region SETTINGS
	/// <summary>
	/// Only copies the checkbox states into the cached flags; nothing changes in PlayerManager
	/// until setBetaTestSettings runs.
	/// </summary>
	public void updateBetaTestSettings()
	{
		_betaTestUnlock = betaTestCboxUnlock.isChecked;
		_betaTestWipe = betaTestCboxWipe.isChecked;
	}
	
	/// <summary>
	/// Does nothing while the test panel is hidden. A wipe is forced only when the wipe option goes
	/// from off to on, so re-entering levels with it still checked does not wipe again; progress is
	/// reloaded in every case.
	/// </summary>
	private void setBetaTestSettings()
	{
		if(testSettingsPanel.activeSelf)
		{
			updateBetaTestSettings();
			
			PlayerManager.instance.testingUnlockEverything = _betaTestUnlock;
		
			bool currentlyWiping = PlayerManager.instance.testingWipePlayerProgress;
			PlayerManager.instance.testingWipePlayerProgress = _betaTestWipe;
			
			if(!currentlyWiping && _betaTestWipe)
				PlayerManager.instance.forceWipe();
			
			PlayerManager.instance.load(true);
		}
	}
	#endregion SETTINGS
}
