/*
 * A persistent singleton holding the player's profile and resources in PlayerPrefs. load reads
 * name, ID and the last bonus time, then the per-player values stored under keys prefixed by
 * playerName. onLoadDone marks the data loaded; on the first load it checks the daily bonus and
 * dispatches the first-load event AppManager waits for. save writes the values back and dispatches
 * a saved event. A testing flag can wipe all prefs once per session while keeping name and ID.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	public virtual void Awake () 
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
	
	public bool testingWipePlayerProgress = false;
	public bool testingUnlockEverything = false;
	[HideInInspector]
	public bool isGuest = false;
	[HideInInspector]
	public System.DateTime lastLogin;

	public bool useUniquePlayerName = true;
	public bool allowCheckForDailyBonus = true;
	public int bonusResourceForPlayingDaily = 5;
	
	[HideInInspector]
	public string playerName = "";
	[HideInInspector]
	public string playerId = "";
	[HideInInspector]
	public int unspentResources = 0;
	[HideInInspector]
	public int earnedResources = 0;
	[HideInInspector]
	public bool showAds = true;

	[HideInInspector]
	public bool loaded = false;
	[HideInInspector]
	public bool firstLoad = true;
	
	/// <summary>
	/// load reads stored values only while this is true; otherwise it saves current values first
	/// and reloads.
	/// </summary>
	private bool _saved = true;
	/// <summary>
	/// Makes the testing wipe run once per session even though load may run repeatedly; forceWipe
	/// clears it to wipe again.
	/// </summary>
	private bool _wiped = false;		
	private bool _checkedForBonus = false;

	[HideInInspector]
	public static bool createdInstance = false;
	public static PlayerManager instance = null;
	
	private void Setup()
	{
		
	}
	
	void OnApplicationQuit()
	{
		save();
	}

	public void forceWipe()
	{
		_wiped = false;
		wipePlayerProgress();
	}
	
	/// <summary>
	/// Name, ID and last login are read before DeleteAll and written back after it, so the identity
	/// survives the wipe.
	/// </summary>
	private void wipePlayerProgress()
	{		
		// actually do a player progress wipe
		if (!_wiped)
		{
			_wiped = true;
			loadPlayerData();
			// Removes every PlayerPrefs key, including keys written by other code.
			PlayerPrefs.DeleteAll();
			Debug.Log ("Wiping Player Progress");
			PlayerPrefs.SetString("playerName", playerName);
			PlayerPrefs.SetString("playerId", playerId);
			recordLogin(lastLogin);
		}
	}
	
	private void recordLogin(System.DateTime recordDateTime)
	{
		PlayerPrefs.SetString("lastLogin", dateTimeToString(recordDateTime));
	}
		
	public void checkForDailyBonus()
	{
		if (allowCheckForDailyBonus)
		{
			if (!_checkedForBonus)
			{
				_checkedForBonus = true;
				System.DateTime newLogin = System.DateTime.Now;
				System.TimeSpan sinceLastLogin = newLogin - lastLogin;
				// Convert.ToInt32 rounds to the nearest integer, so 23.6 hours becomes 24 and
				// earns the bonus.
				int hours = System.Convert.ToInt32(sinceLastLogin.TotalHours);
				
				Debug.Log("Last Login : " + lastLogin.ToString());
				Debug.Log("Hours since last login : " + hours);
				
				// lastLogin is rewritten only when a bonus is granted (and first stored when none is),
				// so it marks the last bonus rather than the last session.
				if (hours >= 24)
				{
					unspentResources += bonusResourceForPlayingDaily;
					earnedResources += bonusResourceForPlayingDaily;
			        // Persists the new totals before listeners hear of the gain.
			        save();
					
					Debug.Log ("Daily bonus! : " + bonusResourceForPlayingDaily);
					
					GameEvent evt = new GameEvent(GameEvent.RESOURCE_GAINED_EVENT);
					evt.arguments.Add("amount", bonusResourceForPlayingDaily);
					EventManager.instance.dispatchEvent(evt);
	        		
					recordLogin(System.DateTime.Now);
				}
			}
		}
	}
	
	/// <summary>
	/// With lastToLoad false, onLoadDone is not called here, and the caller must call it once its
	/// own loading ends.
	/// </summary>
	public virtual void load(bool lastToLoad = true)
	{
		loaded = false;
		
		if (testingWipePlayerProgress)
		{
			wipePlayerProgress();	
		}
		
        if (_saved)
        {
			loadPlayerData();
			
			// Keys carry the player name, e.g. a name of Guest12345 stores
			// Guest12345_unspentResources. Missing showads defaults to 1, which is true.
			showAds = boolFromInt(PlayerPrefs.GetInt(playerName + "_showads", 1));
			
			unspentResources = PlayerPrefs.GetInt(playerName + "_unspentResources", 0);
	        earnedResources = PlayerPrefs.GetInt(playerName + "_earnedResources", 0);
			
			if (lastToLoad)
			{
				onLoadDone();
			}
        }
        else
        {
            save ();
			// Reloads with the default lastToLoad of true, so onLoadDone runs even if the first
			// call passed false.
			load();
        }
	}
	
	public virtual void onLoadDone()
	{
		loaded = true;
		
        if (firstLoad)
        {
			firstLoad = false;
			// The bonus check comes before the first-load dispatch, so its RESOURCE_GAINED event
			// reaches listeners first.
			checkForDailyBonus();
			Debug.Log ("Loaded player records for : " + playerName);
            EventManager.instance.dispatchEvent(new GameEvent(GameEvent.PLAYER_PROGRESS_FIRST_LOAD));
            EventManager.instance.dispatchEvent(new GameEvent(GameEvent.PLAYER_PROGRESS_LOADED));
        }
        else
        {
            EventManager.instance.dispatchEvent(new GameEvent(GameEvent.PLAYER_PROGRESS_LOADED));    
        }
	}
	
	private void loadPlayerData()
	{
		if (useUniquePlayerName)
		{
			// Five digits, 10000 to 99998, since the int Range excludes the maximum. The name is
			// used only when none is stored, and it is stored at once below.
			string guestName = "Guest" + Random.Range(10000, 99999);
			// The fallback name is used only when none is stored; in the editor it is
			// EditorPlayer.
			playerName = PlayerPrefs.GetString("playerName", (Application.isEditor)? "EditorPlayer" : guestName);
			
			if (playerName.Length == 0)
			{
				if (Application.isEditor)
				{
					playerName = "EditorPlayer";
				}
				else
				{
					playerName = guestName;	
				}
			}
			
			// A player counts as a guest only outside the editor and only when the name starts
			// with Guest.
			isGuest = ((playerName.IndexOf("Guest") == 0) && !Application.isEditor)? true : false;
		}
		else
		{
			playerName = "Player";
			isGuest = false;
		}
		
		PlayerPrefs.SetString("playerName", playerName);
		playerId = PlayerPrefs.GetString("playerId", "0");

		string lastLoginString = PlayerPrefs.GetString("lastLogin", "");
		// On first run the current time is stored, so the first bonus comes 24 hours later.
		lastLogin =  (lastLoginString.Length > 0)? dateTimeFromString(lastLoginString) : System.DateTime.Now;
		if (lastLoginString.Length == 0)
			recordLogin(lastLogin);
	}

	public virtual void save()
	{
		_saved = true;
		
		PlayerPrefs.SetString("playerName", playerName);
		PlayerPrefs.SetString("playerId", playerId);
		
		PlayerPrefs.SetInt(playerName + "_showads", boolToInt(showAds));

		PlayerPrefs.SetInt(playerName + "_unspentResources", unspentResources);
		PlayerPrefs.SetInt(playerName + "_earnedResources", earnedResources);

		EventManager.instance.dispatchEvent(new GameEvent(GameEvent.PLAYER_PROGRESS_SAVED));
	}
	
	public string dateTimeToString(System.DateTime dateTime)
	{
		// ToFileTime converts local time to a UTC file-time tick count, and FromFileTime converts
		// it back to local, so the pair round-trips.
		return dateTime.ToFileTime().ToString();
	}
	
	public System.DateTime dateTimeFromString(string dateTimeString)
	{
		return System.DateTime.FromFileTime(long.Parse(dateTimeString));	
	}

	public bool boolFromInt(int isTrue)
	{
		// Any stored value other than 1 reads as false.
		return (isTrue == 1)? true : false;
	}
	
	public int boolToInt(bool isTrue)
	{
		return (isTrue)? 1 : 0;
	}
}
