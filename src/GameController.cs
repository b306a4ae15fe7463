using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// Controls the main game
public class GameController : GameManager
{
	public static GameController controller = null;

	public enum ArrowPosition {Left, Right, Center};

	public Camera nguiCamera;

	[HideInInspector]
	public bool tiltComplete = true;

	[HideInInspector]
	public bool allowInput = true;

	// A reference to the level currently being loaded
	private AsyncOperation _levelLoad = null;

	// The amount of time taken to tilt the level
	public float rotateAnimateTime = 0.5f;

	// The easing amount of time to use when tilting the level
	public iTween.EaseType rotateAnimateEaseType = iTween.EaseType.easeInOutQuad;

	// Level label
	public UILabel levelLabel;

	// Mini level stars
	public GUILevelStar[] miniStars;

	// Tilt count label
	public UILabel tiltCountLabel;

	// Best tilt label
	public UILabel bestTiltLabel;

	// Best tilt count group
	public GameObject bestTiltsGroup;

	// Time label
	public UILabel timeCountLabel;

	// Best time label
	public UILabel bestTimeLabel;

	// Best time group
	public GameObject bestTimeGroup;

	// Level goal label
	public UILabel levelTiltLabel;

	// The amount to shake the camera
	public Vector3 shakeCameraAmount = new Vector3( 0.5f, 0.5f, 0.5f );

	// The amount of time to sake the camera
	public float shakeCameraTime = 0.5f;

	// The screen size the vortex effect uses
	public Vector2 vortexScreenSize = new Vector2( 0.1f, 0.1f );

	// The angle of the vortex effect
	public float vortexAngle = 100.0f;

	// The amount of time to run the vortex effect
	public float vortexEffectTime = 0.5f;

	// The gamedefault gravity
	public Vector3 gravity = new Vector3(0, -30f, 0);

	// End level panel object
	public GameObject endLevelPanel;

	// Unlocked levels group
	public GameObject unlockedLevelsGroup;

	// Unlocked level nums label
	public UILabel unlockedLevelNumsLabel;

	// Level number label
	public UILabel levelNumLabel;

	// Moves number label
	public UILabel movesNumLabel;

	// Three star moves min label
	public UILabel oneStarMinMovesNumLabel;

	// Two star moves min label
	public UILabel twoStarMinMovesNumLabel;

	// One star moves min label
	public UILabel threeStarMinMovesNumLabel;

	// The level stars which was achieved this level
	public GUILevelStar[] stars;

	// The end time label
	public UILabel endTimeNumLabel;

	// The prev time label
	public UILabel prevTimeNumLabel;

	// The prev time vert label
	public UILabel prevTimeLabel;

	// The levels button
	public GameObject levelsButton;

	// The next level button
	public GameObject nextLevelButton;

	// The next level arrow button
	public GameObject nextLevelArrowButton;

	// The previous level arrow button
	public GameObject previousLevelArrowButton;

	// Arrow game objects
	public GameObject upArrow;
	public GameObject downArrow;
	public GameObject arrowLeft;
	public GameObject arrowRight;
	public GameObject arrowCenter;

	// The arrow rotation amounts
	public Vector2 arrowRotationMinMax = new Vector2( -30, 50 );

	// The arrow animation time
	public float arrowAnimateTime = 0.5f;

	// The arrow animation ease
	public iTween.EaseType arrowEaseType = iTween.EaseType.easeInOutQuad;

	// The amount of levels to unlock per reached unlock group
	public int levelsPerUnlockGroup = 3;

	[HideInInspector]
	public bool ended = false;

	[HideInInspector]
	public LevelControl.SwipeDirection lockSwipe = LevelControl.SwipeDirection.None;

	public override void Awake()
	{
		controller = this;
	}

	// Use this for initialization
	public override void Start ()
	{
		base.Start();

		nguiCamera.enabled = false;

		hideArrows();

		// Listen to local events
		EventManager.instance.addEventListener(GameEvent.TILT_START_EVENT, this.gameObject, "OnTiltStart");
		EventManager.instance.addEventListener(GameEvent.TILT_COMPLETE_EVENT, this.gameObject, "OnTiltComplete");
		EventManager.instance.addEventListener(GameEvent.LEVEL_COMPLETE_EVENT, this.gameObject, "OnLevelComplete");

		if(!AppManager.instance.appLoaded)
		{
			EventManager.instance.addEventListener(GameEvent.APP_LOADED, this.gameObject, "OnAppLoaded");
		}
		else
		{
			// Load the game
			loadGame();
		}
	}

	void OnApplicationExit()
	{
		PlayerPrefs.SetString("editorLoadLevel", string.Empty);
	}

	// Called when the app manager has completed loading (with preloader for webplayer)
	private void OnAppLoaded( GameEvent evt )
	{
		// Load the game
		loadGame();
	}

	public void backToMenu()
	{
		PlayerGameTracking.controller.trackBasicEvent("Game_Back_To_Menu");

		PlayerPrefs.SetInt("LoadMenuLevels", 0);

		Application.LoadLevel("01_Menu");
	}

	public void backToLevels()
	{
		PlayerGameTracking.controller.trackBasicEvent("Game_Back_To_Levels");

		PlayerPrefs.SetInt("LoadMenuLevels", 1);

		Application.LoadLevel("01_Menu");
	}

	public void previousLevel()
	{
		PlayerGameTracking.controller.trackBasicEvent("Game_Previous_Level");

		PlayerGameProgress.currentLevel--;

		if(PlayerGameProgress.currentLevel < 0)
		{
			PlayerPrefs.SetString("editorLoadLevel", string.Empty);

			backToMenu();
		}
		else
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public void nextLevel()
	{
		PlayerGameTracking.controller.trackBasicEvent("Game_Next_Level");

		PlayerGameProgress.currentLevel++;

		if(PlayerGameProgress.currentLevel >= LevelManager.instance.levels.Length)
		{
			PlayerPrefs.SetString("editorLoadLevel", string.Empty);

			backToMenu();
		}
		else
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	// Called when the application is paused / unpaused
	public override void OnApplicationPause(bool isPaused)
	{
		base.OnApplicationPause(isPaused);
	}

	// Called when pausing the game
	public override void pauseGame()
	{
		base.pauseGame();
	}

	// Called when resuming the game
	public override void unpauseGame()
	{
		base.unpauseGame();
	}

	// Load the current level to play
	private void loadGame()
	{
		StartCoroutine(loadGameLevel());
	}

	// Handles the loading of the current game level
	private IEnumerator loadGameLevel()
	{
		// Check range
		PlayerGameProgress.currentLevel = (PlayerGameProgress.currentLevel < 0 ? 0 : PlayerGameProgress.currentLevel);

		// Get the level to load and play
		string levelToLoad = GetLevelName(PlayerGameProgress.currentLevel);

		// For levl testing
		if(Application.isEditor)
		{
			string editorLevelToLoad = PlayerPrefs.GetString("editorLoadLevel", string.Empty);
			if(editorLevelToLoad.Length > 0)
			{
				levelToLoad = editorLevelToLoad;

				// Clear it just in case
				PlayerPrefs.SetString("editorLoadLevel", string.Empty);
			}
		}

		Debug.Log("Loading level : " + levelToLoad);

		// Load the level, if render textures are supported, load it 
		// asynchronously so that we might recieve some progress
		if(SystemInfo.supportsRenderTextures)
		{
			_levelLoad = Application.LoadLevelAdditiveAsync( levelToLoad );

			yield return _levelLoad;
		}
		else
		{
			Application.LoadLevelAdditive( levelToLoad );

			// This way Unity finishes loading this frame, preventing unwanted tilting of the level.
			yield return null;
		}

		_levelLoad = null;

		nguiCamera.enabled = true;

		// Make sure to clean the level
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	// Return the name of the current level number
	string GetLevelName( int level )
	{
		return "Level_" + formatNumber((level + 1) ); 
	}

	string formatNumber( int num )
	{
		if(num <= 9)
		{
			return "0" + num.ToString();
		}
		else
		{
			return  num.ToString();
		}
	}

	// Called when the game starts or restarts
	public override void startGame()
	{
		resetGravity();

		endLevelPanel.SetActive( false );

		PlayerGameProgress.currentLevelSwipeCount = 0;

		LevelManager.instance.levels[PlayerGameProgress.currentLevel].plays++;

		switch(LevelManager.instance.levels[PlayerGameProgress.currentLevel].stars)
		{
			case 0:
				LevelManager.instance.levels[PlayerGameProgress.currentLevel].playsBefore1Star++;
				break;
			case 1:
				LevelManager.instance.levels[PlayerGameProgress.currentLevel].playsBefore2Star++;
				break;
			case 2:
				LevelManager.instance.levels[PlayerGameProgress.currentLevel].playsBefore3Star++;
				break;
		}

		levelLabel.text = Localization.instance.Get("level") + " " + formatNumber( (PlayerGameProgress.currentLevel + 1) );

		setStars( miniStars, LevelManager.instance.levels[PlayerGameProgress.currentLevel].stars );

		// Reset tilts and timer flags
		PlayerGameProgress.currentLevelTiltCount = 0;
		tiltCountLabel.text = "00";

		// Show best tilt count if not -1
		int bestTilt = LevelManager.instance.levels[PlayerGameProgress.currentLevel].bestTilts;

		if(bestTilt > 0)
		{
			bestTiltLabel.text = formatNumber( bestTilt );
			bestTiltsGroup.SetActive(true);
		}
		else
		{
			bestTiltLabel.text = "??";
			bestTiltsGroup.SetActive(false);
		}

		int threeStarGoal = LevelManager.instance.levels[PlayerGameProgress.currentLevel].threeStarMinTilts;

		levelTiltLabel.text = Localization.instance.Get("solvein") + " " + threeStarGoal.ToString() + " " + (threeStarGoal < 2 ? Localization.instance.Get("move") : Localization.instance.Get("moves"));

		PlayerGameProgress.currentLevelTime = 0;
		timeCountLabel.text = "00:00";

		// Show best time if not -1
		float bestTime = LevelManager.instance.levels[PlayerGameProgress.currentLevel].bestTime;

		if(bestTime > 0)
		{
			bestTimeLabel.text = secondsToTime( bestTime );
			bestTimeGroup.SetActive(true);
		}
		else
		{
			bestTimeLabel.text = "??:??";
			bestTimeGroup.SetActive(false);
		}

		// Show the arrow if level allows
		if(PlayerGameProgress.currentLevel > 0)
		{
			previousLevelArrowButton.SetActive(true);
		}
		else
		{
			previousLevelArrowButton.SetActive(false);
		}

		if(PlayerGameProgress.currentLevel < LevelManager.instance.levels.Length - 1)
		{
			if(!LevelManager.instance.levels[PlayerGameProgress.currentLevel + 1].locked)
			{
				nextLevelArrowButton.SetActive(true);
			}
			else
			{
				nextLevelArrowButton.SetActive(false);
			}
		}
		else
		{
			nextLevelArrowButton.SetActive(false);
		}

		// Call super
		base.startGame();

		playing = true;

		ended = false;

		_startTimer = false;
	}

	// Called when the level is complete
	public override void endGame()
	{
		base.endGame();

		playing = false;

		ended = true;

		_startTimer = false;

		nextLevel ();
	}

	// Called when the level has been completed
	private void OnLevelComplete( GameEvent evt )
	{
		playing = false;

		ended = true;

		PlayerGameProgress.totalPlayedLevels++;

		endLevelPanel.SetActive( true );

		if(PlayerGameProgress.currentLevel + 1 >= LevelManager.instance.levels.Length)
		{
			levelsButton.SetActive(true);
			nextLevelButton.SetActive(false);
		}
		else
		{
			levelsButton.SetActive(false);
			nextLevelButton.SetActive(true);
		}

		levelNumLabel.text = formatNumber( PlayerGameProgress.currentLevel + 1 );
		movesNumLabel.text = formatNumber( PlayerGameProgress.currentLevelTiltCount );

		oneStarMinMovesNumLabel.text = formatNumber( LevelManager.instance.levels[PlayerGameProgress.currentLevel].threeStarMinTilts );
		twoStarMinMovesNumLabel.text = formatNumber( LevelManager.instance.levels[PlayerGameProgress.currentLevel].twoStarMinTilts );
		threeStarMinMovesNumLabel.text = formatNumber( LevelManager.instance.levels[PlayerGameProgress.currentLevel].oneStarMinTilts );

		// Check for best score
		int bestTilt = LevelManager.instance.levels[PlayerGameProgress.currentLevel].bestTilts;

		if(PlayerGameProgress.currentLevelTiltCount <= bestTilt || bestTilt < 0)
		{
			LevelManager.instance.levels[PlayerGameProgress.currentLevel].bestTilts = PlayerGameProgress.currentLevelTiltCount;

			Debug.Log("New best tilt : " + PlayerGameProgress.currentLevelTiltCount);

			upArrow.SetActive(true);
			downArrow.SetActive(false);
		}
		else
		{
			upArrow.SetActive(false);
			downArrow.SetActive(true);
		}

		// Check for best time
		int previousBestTime = LevelManager.instance.levels[PlayerGameProgress.currentLevel].bestTime;

		float previousLevelTime = previousBestTime;

		if(previousLevelTime > 0)
		{
			prevTimeNumLabel.text = secondsToTime( previousLevelTime );
		}
		else
		{
			prevTimeLabel.gameObject.SetActive(false);
			prevTimeNumLabel.gameObject.SetActive(false);
		}

		endTimeNumLabel.text = secondsToTime( PlayerGameProgress.currentLevelTime );

		if(Mathf.RoundToInt(PlayerGameProgress.currentLevelTime) <= previousBestTime || previousBestTime < 0)
		{
			LevelManager.instance.levels[PlayerGameProgress.currentLevel].bestTime = Mathf.RoundToInt(PlayerGameProgress.currentLevelTime);

			Debug.Log("New best time : " + secondsToTime(PlayerGameProgress.currentLevelTime));

			upArrow.SetActive(true);
			downArrow.SetActive(false);
		}
		else
		{
			upArrow.SetActive(false);
			downArrow.SetActive(true);
		}

		// Hide arrows if first time a level was completed
		if(previousLevelTime < 0)
		{
			upArrow.SetActive(false);
			downArrow.SetActive(false);
		}

		// Calculate stars
		int starCount = 0;
		int prevStars = LevelManager.instance.levels[PlayerGameProgress.currentLevel].stars;

		if(PlayerGameProgress.currentLevelTiltCount <= LevelManager.instance.levels[PlayerGameProgress.currentLevel].threeStarMinTilts)
		{
			starCount = 3;
		}
		else if(PlayerGameProgress.currentLevelTiltCount <= LevelManager.instance.levels[PlayerGameProgress.currentLevel].twoStarMinTilts)
		{
			starCount = 2;
		}
		else if(PlayerGameProgress.currentLevelTiltCount <= LevelManager.instance.levels[PlayerGameProgress.currentLevel].oneStarMinTilts)
		{
			starCount = 1;
		}

		// Keep the highest star count
		starCount = (prevStars > starCount ? prevStars : starCount);

		LevelManager.instance.levels[PlayerGameProgress.currentLevel].stars = starCount;

		if(starCount != prevStars)
		{
			Debug.Log("New " + starCount + " stars achieved");
		}

		setStars( stars, starCount );
		setStars( miniStars, starCount, true ); // Also show stars on hud

		// Unlock next level 
		List<string> newlyUnlockedLevels = new List<string>();

		int nextLevel = PlayerGameProgress.currentLevel + 1;

		// Check each reached count
		if(nextLevel < LevelManager.instance.levels.Length && LevelManager.instance.levels[nextLevel].locked)
		{
			if(nextLevel >= 3) // Will always unlock 1-3, so check if more than that to unlock next range of levels
			{
				int levelsCounter = 0;
				// Need to unlock all levels after the last unlocked multiple of 3
				for(int i=nextLevel; i<LevelManager.instance.levels.Length; i++)
				{
					if(levelsCounter < levelsPerUnlockGroup)
					{
						LevelManager.instance.levels[i].locked = false;

						// Add to the list of unlocked levels, it will need to do something
						newlyUnlockedLevels.Add( formatNumber(i + 1) );

						levelsCounter++;
					}
					else
					{
						// This is called after the max reached count
						// on unlockable levels is hit
						// Break since remaining levels are locked
						break;
					}
				}

				if(levelsCounter > 0)
				{
					nextLevelArrowButton.SetActive(true);
				}
			}
			else
			{
				// Add to the list of unlocked levels, it will need to do something
				newlyUnlockedLevels.Add( formatNumber(nextLevel + 1) );

				LevelManager.instance.levels[nextLevel].locked = false;

				nextLevelArrowButton.SetActive(true);
			}
		}

		if( newlyUnlockedLevels.Count > 0 ) 
		{
			unlockedLevelNumsLabel.text = Localization.instance.Get( (newlyUnlockedLevels.Count == 1 ? "level" : "levels") ) + " " + string.Join(", ", newlyUnlockedLevels.ToArray()) + "!";

			Debug.Log("Unlocked " + unlockedLevelNumsLabel.text);

			Vector3 origPosition = unlockedLevelsGroup.transform.localPosition;
			Vector3 startPosition = origPosition;
			startPosition.y -= 30;

			unlockedLevelsGroup.transform.localPosition = startPosition;

			unlockedLevelsGroup.SetActive( true );

			iTween.MoveTo(unlockedLevelsGroup, iTween.Hash("position", origPosition, "islocal", true, "time", 1.5f, "easetype", iTween.EaseType.easeInOutQuad));
		}
		else
		{
			unlockedLevelsGroup.SetActive( false );
		}

		// Need to save after the level is complete
		PlayerManager.instance.save();

		if(PlayerGameProgress.currentLevel < 3)
		{
			PlayerGameSocial.controller.checkAchievementProgress("MTAC_NOOB");
		}

		PlayerGameSocial.controller.checkAchievementProgress("MTAC_KEYM");
		PlayerGameSocial.controller.checkAchievementProgress("MTAC_1STAR");
		PlayerGameSocial.controller.checkAchievementProgress("MTAC_2STAR");
		PlayerGameSocial.controller.checkAchievementProgress("MTAC_3STAR");

		Dictionary<string, string> eventParams = new Dictionary<string, string>();

		eventParams.Add("tilt_count", PlayerGameProgress.currentLevelTiltCount.ToString() );
		eventParams.Add("best_tilt_count", LevelManager.instance.levels[PlayerGameProgress.currentLevel].bestTilts.ToString() );
		eventParams.Add("swipe_count", PlayerGameProgress.currentLevelSwipeCount.ToString() );
		eventParams.Add("time", secondsToTime( PlayerGameProgress.currentLevelTime ) );
		eventParams.Add("best_time", secondsToTime( LevelManager.instance.levels[PlayerGameProgress.currentLevel].bestTime ) );
		eventParams.Add("stars", LevelManager.instance.levels[PlayerGameProgress.currentLevel].stars.ToString() );
		eventParams.Add("plays", LevelManager.instance.levels[PlayerGameProgress.currentLevel].plays.ToString() );
		eventParams.Add("plays1star", LevelManager.instance.levels[PlayerGameProgress.currentLevel].playsBefore1Star.ToString() );
		eventParams.Add("plays2star", LevelManager.instance.levels[PlayerGameProgress.currentLevel].playsBefore2Star.ToString() );
		eventParams.Add("plays3star", LevelManager.instance.levels[PlayerGameProgress.currentLevel].playsBefore3Star.ToString() );

		PlayerGameTracking.controller.trackEventWithParams("Level_" + (PlayerGameProgress.currentLevel + 1) + "_Completed", eventParams);
	}

	// Sets the stars for the level
	private void setStars( GUILevelStar[] stars, int starCount, bool playDingSounds = false )
	{
		switch(starCount)
		{
			case 1:
				stars[0].achieved = true;
				stars[1].achieved = false;
				stars[2].achieved = false;
			break;
			case 2:
				stars[0].achieved = true;
				stars[1].achieved = true;
				stars[2].achieved = false;
			break;
			case 3:
				stars[0].achieved = true;
				stars[1].achieved = true;
				stars[2].achieved = true;
			break;
		}

		if(playDingSounds)
		{
			float delayAmount = .15f;
			float pitch = 1;

			for(int i=0; i<stars.Length; i++)
			{
				if(stars[i].achieved)
				{
					StartCoroutine(delayPlayStarDingSound(delayAmount, pitch));
				}

				delayAmount += 0.25f;
				pitch += 0.25f;
			}
		}
	}

	private IEnumerator delayPlayStarDingSound( float delay, float pitch)
	{
		yield return new WaitForSeconds(delay);

		GameSound.controller.playSound(GameSound.controller.starDingSound, 0, pitch);
	}
	
	// Delay calling the level complete method to allow tilt-anims to finsih
	private IEnumerator delayLevelComplete()
	{
		yield return new WaitForSeconds(1.0f);

		endGame();
	}

	// Call to reset the level if tilted incorrectly etc
	public void resetGame()
	{
		Application.LoadLevel( Application.loadedLevel );
	}

	// Call this to delay restarting the level after some time in seconds
	public void delayRestartLevel( float delay )
	{
		StartCoroutine(delayRestartLevelWait(delay));
	}
	
	// Delay the restart of the level by some delay in seconds
	private IEnumerator delayRestartLevelWait( float delay )
	{
		yield return new WaitForSeconds(delay);
		
		restartLevel();
	}

	// Restart the current level
	public void restartLevel()
	{
		if(playing || ended)
		{
			PlayerGameTracking.controller.trackBasicEvent("Game_Restart_Level");

			resetGame();
		}
	}

	// Listen to the tilt start event
	private void OnTiltStart( GameEvent evt )
	{
		// Hide arrows
		hideArrows();

		// Make sure it is not the vertical tilts being tracked
		FingerGestures.SwipeDirection tiltDir = (FingerGestures.SwipeDirection)evt.arguments["swipeDirection"];

		if(tiltDir != FingerGestures.SwipeDirection.Up && tiltDir != FingerGestures.SwipeDirection.Down)
		{
			// Update the current tilt goal tracking counter
			PlayerGameProgress.currentLevelTiltCount++;

			tiltCountLabel.text = formatNumber(PlayerGameProgress.currentLevelTiltCount);

			// Start the timer on the first tilt, not until
			if(!_startTimer)
			{
				_startTime = Time.time;
			}

			_startTimer = true;
		}

		// Track swipe count for data
		PlayerGameProgress.currentLevelSwipeCount++;
	}

	// Hold the start time of the first tilt
	private float _startTime = 0;

	// Flag indicating to start or not the timer
	private bool _startTimer = false;

	// Listen to the tilt complete event
	private void OnTiltComplete( GameEvent evt )
	{
		checkForArrowDisplay();

		// Make sure to clean the level
		System.GC.Collect();
	}

	// Flip gravity
	public void flipGravity()
	{
		Vector3 g = Physics.gravity;
		g.y *= -1;

		Physics.gravity = g;
	}

	// Reset gravity to start
	public void resetGravity()
	{
		Physics.gravity = gravity;
	}

	// Hide all arrows
	private void hideArrows()
	{
		iTween.Stop ( arrowLeft );
		arrowLeft.SetActive(false);

		iTween.Stop ( arrowRight );
		arrowRight.SetActive(false);

		iTween.Stop ( arrowCenter );
		arrowCenter.SetActive(false);
	}

	// Should be called to check if an arrow should be displayed
	public void checkForArrowDisplay()
	{
		if(LevelControl.instance != null && LevelControl.instance.arrowSettings != null)
		{
			// Kill arrows first
			hideArrows();

			bool foundLock = false;

			bool foundMatch = false;
			LevelArrowSetting arrowSetting;
			for(int i=0; i<LevelControl.instance.arrowSettings.Length; i++)
			{
				arrowSetting = LevelControl.instance.arrowSettings[i];

				foundMatch = false;

				if(!arrowSetting.useSwipeCount)
				{
					if(PlayerGameProgress.currentLevelTiltCount == arrowSetting.tiltCount)
					{
						foundMatch = true;
					}
				}
				else
				{
					if(PlayerGameProgress.currentLevelSwipeCount == arrowSetting.tiltCount)
					{
						foundMatch = true;
					}
				}

				if(foundMatch)
				{
					showArrow( arrowSetting.arrowPosition );

					lockSwipe = arrowSetting.lockSwipe;

					foundLock = true;
				}
			}

			// No match, reset, allow all directions
			if(!foundLock)
			{
				lockSwipe = LevelControl.SwipeDirection.None;
			}
		}
	}

	// Show the arrow at the given position on screen
	private void showArrow( ArrowPosition position )
	{
		switch(position)
		{
			case ArrowPosition.Left:
				
				animateArrowTo( arrowLeft, new Vector3( 0, 0, arrowRotationMinMax.x ), new Vector3( 0, 0, arrowRotationMinMax.y ) );

				break;
			case ArrowPosition.Right:

				animateArrowTo( arrowRight, new Vector3( arrowRotationMinMax.x, 0, 0 ), new Vector3( arrowRotationMinMax.y, 0, 0 ) );
				
				break;
			case ArrowPosition.Center:
				
				animateArrowTo( arrowCenter, new Vector3( 0, arrowRotationMinMax.x, 0 ), new Vector3( 0, arrowRotationMinMax.y, 0 ) );

				break;
		}
	}

	// Animates the given arrow rotation
	private void animateArrowTo( GameObject arrow, Vector3 rotateFrom, Vector3 rotateTo)
	{
		arrow.SetActive(true);

		// Stop the arrow animation if it was going
		iTween.Stop ( arrow );

		// Set to start position
		arrow.transform.rotation = Quaternion.Euler( rotateFrom );

		// Animate it
		iTween.RotateTo(arrow, iTween.Hash("rotation", rotateTo, "time", arrowAnimateTime, "easetype", arrowEaseType, "oncomplete", "OnAnimateArrowDone", "oncompletetarget", this.gameObject, "oncompleteparams", new object[] {arrow, rotateTo, rotateFrom}));
	}

	// Called when animate arrow is done
	private void OnAnimateArrowDone(object[] args)
	{
		animateArrowTo( (GameObject)args[0], (Vector3)args[1], (Vector3)args[2] );
	}

	// Every frame update
	private void Update()
	{
		if(started && playing && _startTimer)
		{
			PlayerGameProgress.currentLevelTime = Time.time - _startTime;
			PlayerGameProgress.currentLevelTime = PlayerGameProgress.currentLevelTime < 1.0f ? 1.0f : PlayerGameProgress.currentLevelTime;

			timeCountLabel.text = secondsToTime( PlayerGameProgress.currentLevelTime );
		}
	}

	private string secondsToTime( float totalSeconds )
	{
		System.TimeSpan t = System.TimeSpan.FromSeconds( totalSeconds );

		return t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
	}

	// Shake the camera
	public void shakeCamera()
	{
		iTween.ShakePosition(Camera.mainCamera.gameObject, iTween.Hash("amount", shakeCameraAmount, "time", shakeCameraTime, "easetype", iTween.EaseType.easeInOutQuad));
	}

	// Do vortex effect
	// Get the vortex effect
	private VortexEffect _vortexEffect = null;
	private float _vortexAngleAmount = 0;
	public void vortexAtPosition( Vector3 position )
	{
		// Get the effect
		if(!_vortexEffect)
		{
			_vortexEffect = Camera.mainCamera.gameObject.GetComponent<VortexEffect>();
		}

		if(_vortexEffect && _vortexEffect.enabled)
		{
			_vortexAngleAmount = _vortexEffect.angle;
			_vortexEffect.radius = vortexScreenSize;
			_vortexEffect.center = Camera.mainCamera.WorldToViewportPoint(position);

			iTween.ValueTo(this.gameObject, iTween.Hash("from", _vortexAngleAmount, "to", vortexAngle, "time", vortexEffectTime, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "updateVortexEffect", "oncomplete", "onVortexEffectDone"));
		}
	}
	
	private void updateVortexEffect(float angle)
	{
		_vortexEffect.angle = angle;
	}
	
	private void onVortexEffectDone()
	{
	}
}
