/*
 * The level object turns in 90-degree steps in response to swipes, with gravity zeroed for the
 * length of each turn. Awake records the starting rotation. When play starts in the editor from a
 * level scene with no GameController, it loads the game scene instead. Otherwise it sets the
 * static instance, and Start registers listeners, creates the helper object nextRotationObj,
 * starts the game and plays an intro spin. Each finished swipe is mapped to a world axis. The
 * helper snaps to the new orientation at once and TILT_START is sent, while the level itself is
 * tweened. When that tween ends, gravity is restored and TILT_COMPLETE is sent, and further swipes
 * wait for PLAYER_BLOCK_LANDED.
 */
using UnityEngine;

/// <summary>
/// Serializable per-level settings, edited in the inspector, combining a tilt count, an arrow
/// position and a locked swipe direction.
/// </summary>
[System.Serializable]
public class LevelArrowSetting {
	public int tiltCount;
	public bool useSwipeCount;
	public GameController.ArrowPosition arrowPosition;
	public LevelControl.SwipeDirection lockSwipe;
}

public class LevelControl : MonoBehaviour {
	/// <summary>
	/// Stays true outside the editor; in the editor Awake reloads it from PlayerPrefs, where it
	/// defaults to off.
	/// </summary>
	public static bool showDebugLinesEditor = true;
	
	public static LevelControl instance;
	
	/// <summary>
	/// Values for GameController.controller.lockSwipe; None leaves swipes unrestricted and every
	/// other value is checked in GetSwipeDirection.
	/// </summary>
	public enum SwipeDirection {
		None = 0,
		UpLeft = 1,
		DownLeft = 2,
		UpRight = 3,
		DownRight = 4,
		Left = 5,
		Right = 6,
		Horizontal = 7
	}
	
	/// <summary>
	/// Set when a tilt finishes and cleared when the player block lands; while set, swipes are
	/// ignored.
	/// </summary>
	private bool _playerBlockDropping;
	private bool _rotating;
	/// <summary>
	/// Degrees taken off each 90-degree turn in rotate.
	/// </summary>
	private float _pulledAmount;
	private Quaternion _startRot = Quaternion.identity;
	[HideInInspector]
	public Quaternion lastRotation = Quaternion.identity;
	[HideInInspector]
	public Quaternion nextRotation = Quaternion.identity;
	[HideInInspector]
	public GameObject nextRotationObj;
	[HideInInspector]
	public Vector3 lastSwipeRotateDirection = Vector3.zero;
	[HideInInspector]
	public FingerGestures.SwipeDirection lastSwipeDirection;
	public LevelArrowSetting[] arrowSettings;
	
	// Use this for initialization
	void Awake() {
		if(Application.isEditor) {
			showDebugLinesEditor = PlayerPrefs.GetInt("showDebugLinesEditor", 0) == 1 ? true : false;
		}
		
		_startRot = transform.rotation;
		lastRotation = transform.rotation;
		
		// The level index is the build index minus 2, clamped at 0; for example, build index 5
		// gives level 3 and build index 1 gives 0. instance is not set on this path.
		if(Application.isEditor && GameController.controller == null) {
			PlayerGameProgress.currentLevel = Application.loadedLevel - 2;
			PlayerGameProgress.currentLevel = PlayerGameProgress.currentLevel < 0 ? 0 : PlayerGameProgress.currentLevel;
			
			PlayerPrefs.SetString("editorLoadLevel", Application.loadedLevelName);
			
			Application.LoadLevel("02_Game");
		} else {
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start () {
		EventManager.instance.addEventListener(GameEvent.PLAYER_BLOCK_LANDED_EVENT, this.gameObject, "OnPlayerBlockLanded");
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, this.gameObject, "OnLevelReset");
		
		// rotate and Reset use this helper, so they depend on Start having run.
		nextRotationObj = new GameObject();
		nextRotationObj.name = "_LevelTrackRotate";
		
		GameController.controller.startGame();
		
		AnimateIn();
	}
	
	/// <summary>
	/// Gesture handlers are attached only while enabled, so a disabled level receives no swipes.
	/// </summary>
	void OnEnable() {
		FingerGestures.OnGestureEvent += HandleFingerGesturesOnGestureEvent;
		FingerGestures.OnFingerEvent += HandleFingerGesturesOnFingerEvent;
	}
	
	void OnDisable() {
		FingerGestures.OnGestureEvent -= HandleFingerGesturesOnGestureEvent;
		FingerGestures.OnFingerEvent -= HandleFingerGesturesOnFingerEvent;
	}
	
	private void AnimateIn() {
		// The intro starts turned 90 degrees about Y with gravity off, then tweens back to the
		// start rotation over twice rotateAnimateTime after a 0.25 second delay.
		transform.rotation = Quaternion.Euler(0,90,0);
		_rotating = true;
		
		Physics.gravity = Vector3.zero;
		
		iTween.RotateTo(this.gameObject, iTween.Hash("rotation", _startRot.eulerAngles, "islocal", false, "time", GameController.controller.rotateAnimateTime * 2.0f, "delay", 0.25f, "easetype", GameController.controller.rotateAnimateEaseType, "oncomplete", "OnDoneAnimatingIn"));
	}
	
	private void OnDoneAnimatingIn() {
		GameController.controller.resetGravity();
		GameController.controller.checkForArrowDisplay();
		
		GameController.controller.allowInput = true;
		_rotating = false;
		// Snapping to _startRot removes any small error left by the tween before LEVEL_READY is
		// sent.
		transform.rotation = _startRot;
		
		EventManager.instance.dispatchEvent(new GameEvent(GameEvent.LEVEL_READY_EVENT));
	}
	
	private void OnLevelReset(GameEvent evt) {
		Reset();
	}	
	
	public void Reset() {
		// Stopping the tweens first keeps a running turn from overwriting the restored rotations.
		iTween.Stop(this.gameObject);
		
		transform.rotation = _startRot;
		nextRotationObj.transform.rotation = _startRot;
		
		GameController.controller.resetGravity();
		
		_rotating = false;
		_playerBlockDropping = false;
	}
	
	void HandleFingerGesturesOnGestureEvent(Gesture gesture) {
		// The direction is recomputed on every swipe state, but rotate runs only when the swipe
		// has Ended and the direction is not zero.
		if(_playerBlockDropping || _rotating) {
			return;
		}
		
		if(GameController.controller.playing && GameController.controller.allowInput && gesture is SwipeGesture) {
			SwipeGesture swipe = (SwipeGesture)gesture;
			lastSwipeDirection = swipe.Direction;
			lastSwipeRotateDirection = GetSwipeDirection(swipe.StartPosition.x, lastSwipeDirection);
			
			if(lastSwipeRotateDirection!= Vector3.zero && swipe.State == GestureRecognitionState.Ended) {
				rotate (lastSwipeRotateDirection, lastSwipeDirection);
				playSwipeSound(lastSwipeDirection);
			}
		}
	}
	
	void HandleFingerGesturesOnFingerEvent(FingerEvent fingerEvent) {
		
	}
	
	private void resetPulledRotation() {
		GameController.controller.resetGravity();
		_rotating = true;
		_playerBlockDropping = false;
		
		// Passing false makes OnDoneRotating restore state without marking the tilt complete or
		// sending TILT_COMPLETE.
		iTween.RotateTo(this.gameObject, iTween.Hash("rotation", lastRotation, "isLocal", false, "time", GameController.controller.rotateAnimateTime, "easetype", GameController.controller.rotateAnimateEaseType, "oncomplete", "OnDoneRotating", "oncompleteparams", false));
	}
	
	private Vector3 GetSwipeDirection(float startX, FingerGestures.SwipeDirection swipeDir) {
		Vector3 rotationDirection = Vector3.zero;
		
		// Swipes that lockSwipe does not allow return zero; for example, UpLeft allows only Up and
		// UpLeft, and Horizontal with an Up swipe yields no turn.
		if(GameController.controller.lockSwipe != SwipeDirection.None) {
			switch(GameController.controller.lockSwipe) {
				case SwipeDirection.Left : 
					if(swipeDir != FingerGestures.SwipeDirection.Left) { return rotationDirection; }
				break;
				case SwipeDirection.Right : 
					if(swipeDir != FingerGestures.SwipeDirection.Right) { return rotationDirection; }
				break;
				case SwipeDirection.Horizontal :
					if(swipeDir != FingerGestures.SwipeDirection.Left && swipeDir != FingerGestures.SwipeDirection.Right) { return rotationDirection; }
				break;
				case SwipeDirection.UpLeft:
					if(swipeDir != FingerGestures.SwipeDirection.Up && swipeDir != FingerGestures.SwipeDirection.UpLeft) { return rotationDirection; }
				break;
				case SwipeDirection.UpRight:
					if(swipeDir != FingerGestures.SwipeDirection.Up && swipeDir != FingerGestures.SwipeDirection.UpRight) { return rotationDirection; }
				break;
				case SwipeDirection.DownLeft:
					if(swipeDir != FingerGestures.SwipeDirection.Down && swipeDir != FingerGestures.SwipeDirection.DownLeft) { return rotationDirection; }
				break;
				case SwipeDirection.DownRight:
					if(swipeDir != FingerGestures.SwipeDirection.Down && swipeDir != FingerGestures.SwipeDirection.DownRight) { return rotationDirection; }
				break;
			}
		}
		
		// Vertical swipes turn about a different axis per screen half: Up on the left half gives
		// back, and Up on the right half gives right. A start exactly at the centre counts as the
		// left half.
		if(swipeDir == FingerGestures.SwipeDirection.Up || swipeDir == FingerGestures.SwipeDirection.Down) {
			if(startX <= Screen.width*0.5f) {
				switch(swipeDir) {
					case FingerGestures.SwipeDirection.Up : rotationDirection = Vector3.back;
						break;
					case FingerGestures.SwipeDirection.Down : rotationDirection = Vector3.forward;
						break;
				}
			} else {
				switch(swipeDir) {
					case FingerGestures.SwipeDirection.Up : rotationDirection = Vector3.right;
						break;
					case FingerGestures.SwipeDirection.Down : rotationDirection = Vector3.left;
						break;
				}
			}
		} else {		
			// Diagonal and horizontal swipes map to fixed axes regardless of position; Left turns
			// about up and Right about down.
			switch(swipeDir) {
				case FingerGestures.SwipeDirection.UpLeft : rotationDirection = Vector3.right;
					break;
				case FingerGestures.SwipeDirection.DownRight : rotationDirection = Vector3.left;
					break;
				case FingerGestures.SwipeDirection.UpRight : rotationDirection = Vector3.back;
					break;
				case FingerGestures.SwipeDirection.DownLeft : rotationDirection = Vector3.forward;
					break;
				case FingerGestures.SwipeDirection.Left : rotationDirection = Vector3.up;
					break;
				case FingerGestures.SwipeDirection.Right : rotationDirection = Vector3.down;
					break;
			}
		}
		
		return rotationDirection;
	}
	
	private void playSwipeSound(FingerGestures.SwipeDirection swipeDir) {
		// Diagonal swipes match no case and keep the swipe-up sound.
		AudioClip soundToPlay = GameSound.controller.swipeUpSound;
		
		switch(swipeDir) {
			case FingerGestures.SwipeDirection.Up :
				soundToPlay = GameSound.controller.swipeUpSound;
				break;
			case FingerGestures.SwipeDirection.Down :
				soundToPlay = GameSound.controller.swipeDownSound;
				break;
			case FingerGestures.SwipeDirection.Left :
				soundToPlay = GameSound.controller.swipeLeftRightSound;
				break;
			case FingerGestures.SwipeDirection.Right :
				soundToPlay = GameSound.controller.swipeLeftRightSound;
				break;
		}
		
		SoundManager.instance.playSound(soundToPlay, 0f, 1f);
	}
	
	private void rotate(Vector3 direction, FingerGestures.SwipeDirection swipeDirection) {
		if(!_rotating) {
			_rotating = true;
			Physics.gravity = Vector3.zero;
			// Using the Rotate function could accumulate floating point errors, safer to store the last two quaternions
			Vector3 amount = direction * (90 - _pulledAmount);
			// With time 0 the helper reaches its final rotation at once, and its completion
			// callback runs on this object with the swipe direction.
			iTween.RotateAdd(nextRotationObj, iTween.Hash("amount", amount, "space", Space.World, "time", 0, "easetype", GameController.controller.rotateAnimateEaseType, "oncompletetarget", this.gameObject, "oncomplete", "OnDoneObjRotating", "oncompleteparams", swipeDirection));
			// The level's own tween ends in OnDoneRotating(true), which finishes the tilt.
			iTween.RotateAdd(this.gameObject, iTween.Hash("amount", amount, "space", Space.World, "time", GameController.controller.rotateAnimateTime, "easetype", GameController.controller.rotateAnimateEaseType, "oncomplete", "OnDoneRotating", "oncompleteparams", true));
		}
	}
	private void OnDoneObjRotating(FingerGestures.SwipeDirection swipeDirection) {
		nextRotation = nextRotationObj.transform.rotation;
		
		// The tilt stays marked incomplete from this point until OnDoneRotating sets it back.
		GameController.controller.tiltComplete = false;
		
		GameEvent evt = new GameEvent(GameEvent.TILT_START_EVENT);
		evt.arguments["swipeDirection"] = swipeDirection;
		EventManager.instance.dispatchEvent(evt);
	}
	private void OnDoneRotating(bool completeEvent = true) {
		GameController.controller.resetGravity();
		_rotating = false;
		// Input stays locked after the turn until OnPlayerBlockLanded clears this flag.
		_playerBlockDropping = true;
		lastRotation = transform.rotation;
		
		if(completeEvent) {
			GameController.controller.tiltComplete = true;
			EventManager.instance.dispatchEvent(new GameEvent(GameEvent.TILT_COMPLETE_EVENT));
		}
	}
	
	private void OnPlayerBlockLanded(GameEvent evt) {
		_playerBlockDropping = false;
	}
	
	/// <summary>
	/// Editor gizmos: blue, red and green rays show the level's local forward, right and up; the
	/// spheres mark the fixed world axes.
	/// </summary>
	void OnDrawGizmos() {
		if(showDebugLinesEditor) {
			Gizmos.color = Color.blue;
			Gizmos.DrawRay(transform.position, transform.forward * 2);
			Gizmos.color = Color.red;
			Gizmos.DrawRay(transform.position, transform.right * 2);
			Gizmos.color = Color.green;
			Gizmos.DrawRay(transform.position, transform.up * 2);
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(transform.position + Vector3.forward * 0.5f, 0.05f);
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(transform.position + Vector3.right * 0.5f, 0.05f);
			Gizmos.color = Color.green;
			Gizmos.DrawSphere(transform.position + Vector3.up * 0.5f, 0.05f);
		}
	}
}
