/*
 * A persistent singleton that runs app startup. On Start it subscribes to the
 * social-authentication and first-progress-load events, calls the social login and optionally
 * starts a connectivity probe. Success and failure of authentication both lead to a player
 * progress load. The first finished load then starts ad tracking loading, sets appLoaded and
 * broadcasts APP_LOADED. Screen-state changes are broadcast through the event manager, and an
 * optional per-frame check forces garbage collection at a fixed frame interval.
 */
using UnityEngine;
using System.Collections;

public class AppManager : MonoBehaviour {

	public float versionNumber = 1.0f;
	public AppVersionType versionType;
	public bool testForInternet = true;
	public int testForInternetCount = 5; // how many times to test for internet before giving up
	public int testForInternetDelay = 3; // the time between trying to test for internet connection
	public string testForInternetAddress = "74.125.79.99";	// google's ip
	public bool autoGarbageCollect = false;
	public int garbageCollectFrameInterval = 60;

	[HideInInspector]
	public static bool createdInstance = false;
	public static AppManager instance = null;
	
	[HideInInspector]
	public bool internetConnection = false;
	[HideInInspector]
	public bool appLoaded = false;
	
	private string _currentScreenState = "";
	[HideInInspector]
	public string currentScreenState
	{
		set 
		{
			// Only a real change dispatches SCREEN_STATE_CHANGE; setting the same value again is
			// silent. The event carries no arguments, so handlers read the new value back through
			// this getter.
			if (_currentScreenState != value)
			{
				_currentScreenState = value;	
				EventManager.instance.dispatchEvent(new GameEvent(GameEvent.SCREEN_STATE_CHANGE));
				Debug.Log("Screen State : " + _currentScreenState);
			}
		}
		get 
		{
			return _currentScreenState;
		}
	}

	/// <summary>
	/// Counts probe attempts across the chain of coroutine runs started by testConnection. It is
	/// reset to zero on giving up but not on success.
	/// </summary>
	private int _testedForInternet = 0;

	void Awake () 
	{
		if (!createdInstance)
		{
			DontDestroyOnLoad(this);
			instance = this;
			createdInstance = true;
			Setup();
		}
		else  
		{
			Destroy(this.gameObject);
		}
	}
	
	void Setup () 
	{

	}

	// Use this for initialization
	void Start () 
	{
		// Handlers are registered before login() so an authentication event it dispatches finds a
		// listener, since dispatchEvent drops event types that have none.
		EventManager.instance.addEventListener(GameEvent.SOCIAL_AUTHENTICATED_EVENT, this.gameObject, "OnSocialAuthenticated");
		EventManager.instance.addEventListener(GameEvent.SOCIAL_FAILED_AUTHENTICATION_EVENT, this.gameObject, "OnSocialFailedAuthentication");		
		EventManager.instance.addEventListener(GameEvent.PLAYER_PROGRESS_FIRST_LOAD, this.gameObject, "OnPlayerProgressFirstLoad");
		
		SocialManager.instance.login();
		
		if (testForInternet)
		{
			StartCoroutine(testConnection(0));
		}
	}

	void OnDestroy()
	{
		// Drops every subscription held by this GameObject, so the event manager keeps no entries
		// that point to it.
		EventManager.instance.removeAllEventListeners(this.gameObject);	
	}

	void OnSocialAuthenticated(GameEvent evt)
	{
		PlayerManager.instance.load(true);
	}

	void OnSocialFailedAuthentication(GameEvent evt)
	{
		PlayerManager.instance.load(true);
	}
	
	void OnPlayerProgressFirstLoad(GameEvent evt)
	{
		TrackingAdManager.instance.load();
		appLoaded = true;
		EventManager.instance.dispatchEvent(new GameEvent(GameEvent.APP_LOADED));
	}
	
	void LateUpdate()
	{
		if (autoGarbageCollect)
		{
			// The interval must be positive when enabled because it is the modulus. For example,
			// 60 collects on frames 60, 120, 180 and so on.
			if (Time.frameCount % garbageCollectFrameInterval == 0)
			{
				System.GC.Collect();	
			}
		}
	}
	
	/// <summary>
	/// Each run waits delay seconds, counts one attempt and pings once, because every branch of the
	/// outer loop breaks. With testForInternetCount 5, runs 1 to 4 schedule a retry on timeout, and
	/// run 5 fails 5 &lt; 5 and gives up, so five pings in all.
	/// </summary>
	private IEnumerator testConnection(float delay)
	{
		yield return new WaitForSeconds(delay);
		_testedForInternet++;
	
		float timeTaken = 0;
		float maxTime = 2;
		
		while(true) 
		{
			Ping testPing = new Ping(testForInternetAddress);
			timeTaken = 0;
			
			// Ping until its done, or it times out after 2 seconds.	
			while(!testPing.isDone) 		
			{
				// The timeout accumulates frame deltaTime, which stays 0 while Time.timeScale is
				// 0.
				timeTaken += Time.deltaTime;
				
				if (timeTaken > maxTime)
				{
					internetConnection = false;
					break;
				}
				                
				yield return null;
			}
			
			// An early break leaves timeTaken above maxTime, so this tells a finished ping from a
			// timed-out one.
			if (timeTaken <= maxTime)
			{
				// connection is good
				Debug.Log("Internet connected");
				internetConnection = true;
				break;
			}
			else
			{
				if (_testedForInternet < testForInternetCount)
				{
					Debug.Log("No internet connection found. Testing for connection again in " + testForInternetDelay + " seconds...");
					// The retry is a new coroutine rather than another loop pass, so the delay and
					// the counter increment happen in that run.
					StartCoroutine(testConnection(testForInternetDelay));
					break;
				}
				else
				{
					_testedForInternet = 0;
					Debug.Log("Giving up on testing for internet connection");
					break;
				}
			}
		}
		
		yield break;
	}
	
	public enum AppVersionType
	{
		Alpha,
		Beta,
		Release
	}
}
