/*
 * Chooses background music for levels: on each start-game event it compares the current level with
 * the last level seen and plays a random entry of randomLevelTracks when the level has changed.
 * Otherwise it counts restarts and plays a new random track once playsBeforeTrackReset restarts
 * have built up. Game code reaches the clips, such as starDingSound, through the static controller
 * set in Awake.
 */
using UnityEngine;

public class GameSound : SoundManager
{	
	public static GameSound controller = null;

	// Sounds
	public AudioClip menuSoundTrack;

	public AudioClip starDingSound;
	public AudioClip achievementSound;
	public AudioClip hitLevelWallSound;
	public AudioClip hitSolidBlockSound;
	public AudioClip hitEndBlockSound;
	public AudioClip playerBlockSlideSound;
	public AudioClip swipeLeftRightSound;
	public AudioClip swipeUpSound;
	public AudioClip swipeDownSound;
	public AudioClip portalOutSound;
	public AudioClip portalInSound;

	// Simple block effects
	public AudioClip switchOnSound;
	public AudioClip switchOffSound;
	public AudioClip blockAppearSound;
	public AudioClip blockDisappearSound;
	public AudioClip blockExplodeSound;
	public AudioClip deflectBlockSound;
	public AudioClip treadmillSound;
	public AudioClip blackholeSuckSound;
	public AudioClip[] randomLevelTracks;

	private int _resetsThisLevel = 0;

	public int playsBeforeTrackReset = 3;

	// Use this for initialization
	public override void Awake ()
	{
		if(!createdInstance)
		{
			controller = this;
		}

		base.Awake();
	}

	// Use this for initialization
	public override void Start ()
	{
		base.Start();

		EventManager.instance.addEventListener(GameEvent.START_GAME_EVENT, this.gameObject, "OnStartGame");
	}

	/// <summary>
	/// Starts at -1 so that the first start event always counts as a new level and picks a track.
	/// </summary>
	private int _lastLevelIndex = -1;

	// When the game starts, in level
	private void OnStartGame( GameEvent evt )
	{
		if(PlayerGameProgress.currentLevel != _lastLevelIndex)
		{
			_resetsThisLevel = 0;

			playRandomSoundTrack();
		}
		else
		{
			_resetsThisLevel++;
		}

		_lastLevelIndex = PlayerGameProgress.currentLevel;


		// With playsBeforeTrackReset at 3, restarts of one level take the count to 1, 2 and then
		// 3; at 3 it drops back to 0 and a new track plays, so the music changes on every fourth
		// play of the same level.
		if(_resetsThisLevel == playsBeforeTrackReset)
		{
			_resetsThisLevel = 0;

			playRandomSoundTrack();
		}
	}

	// Plays a random level track
	public void playRandomSoundTrack()
	{
		// The int overload of Random.Range excludes its upper bound, so the index stays inside the
		// array.
		int randomTrack = Random.Range(0, randomLevelTracks.Length);

		playSoundTrack(randomLevelTracks[randomTrack]);
	}
}
