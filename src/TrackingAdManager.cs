/*
 * Keeps one persistent tracking manager that builds parameter dictionaries for analytics events:
 * first install, session start, resource balance and inflow, player stats, achievement progress
 * and screen changes. Start subscribes to resource-gained and screen-change events through
 * EventManager, and OnDestroy removes those listeners. Once loaded, pausing or resuming the app
 * ends or starts a session. load tracks the first install followed by a session start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackingAdManager : MonoBehaviour 
{
    /// <summary>
    /// The numeric values are set explicitly, so reordering the members keeps each state's number.
    /// </summary>
    public enum UserProgressState
    {
        Started = 0,
        Completed = 1,
        Selected = 2,
        On = 3,
        Off = 4,
        Inflow = 5,
        Balance = 6,
        Spent = 7
    };
    
    // Contains an instance of this for static references to the class
	public static TrackingAdManager instance = null;
	/// <summary>
	/// Once this is set, every later Awake destroys its own object, so the first instance is the
	/// one kept.
	/// </summary>
	[HideInInspector]public static bool createdInstance = false;

    public bool sendSessionReportsOnClose = true;
    public bool sendSessionReportsOnPause = true;

    public bool enableAds;
    public bool useTestAds;

    [Multiline]public string adKeywords;

    bool _isLoaded;
    /// <summary>
    /// This is filled once in Setup from removeCharactersFromEvents, so later edits to that string
    /// do not change it.
    /// </summary>
    char[] _removeChars;

    public string removeCharactersFromEvents = "`~!@#$%^&*()_-+={[}]|\\;:'\",<.>/? ";

    public bool trackResources = true;

    // Use this for initialization
    public virtual void Awake () {
        if (!createdInstance)
        {
            DontDestroyOnLoad(this);
            instance = this;
            createdInstance = true;
            Setup();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Setup() 
    {
        _removeChars = removeCharactersFromEvents.ToCharArray();
    }

    void Start() 
    {
        // Set in Start, so a pause callback that arrives earlier is ignored.
        _isLoaded = true;
        
        // Handlers are named as strings, so these names must match the handler methods below.
        EventManager.instance.addEventListener(GameEvent.RESOURCE_GAINED_EVENT, gameObject, "OnResourceGained");
        EventManager.instance.addEventListener(GameEvent.SCREEN_STATE_CHANGE, gameObject, "OnScreenStateChange");
	}

    void OnDestroy() 
    {
        EventManager.instance.removeAllEventListeners(gameObject);
    }

    public virtual void load() 
    {
        trackFirstInstall();
        trackSessionStart();
    }

    private string formatEventString(string format) 
    {
        // Each listed character is removed wherever it appears; for example, "Level Up!" becomes
        // "LevelUp".
        foreach(char c in _removeChars)
        {
            format = format.Replace(c.ToString(), string.Empty);
        }
        
        return format;
    }

	public void trackBasicEvent(string eventName, bool isTimed = false) 
	{

    }

	public void trackEventWithParams(string eventName, Dictionary<string, string> eventParms, bool isTimed = false) 
	{

    }

    public void trackFirstInstall() 
    {  
        // First time install event
        bool firstInstall = (PlayerPrefs.GetInt("firstInstall", 1) == 1) ? true : false;
		
        if(firstInstall) 
		{
			Dictionary<string, string> eventParms = new Dictionary<string, string>();
			eventParms.Add("client_version", AppManager.instance.versionNumber.ToString());
            eventParms.Add("os_version", SystemInfo.operatingSystem);

            // Clear the first install flag
            PlayerPrefs.SetInt("firstInstall", 0);
		}
    }

    public void trackSessionStart() 
    {
        // Track a session's start
        Dictionary<string, string> eventParms = new Dictionary<string, string>();
        eventParms.Add("client_version", AppManager.instance.versionNumber.ToString());
        eventParms.Add("os_version", SystemInfo.operatingSystem);

        // Each session start also records the current unspent resources under the Balance state.
        trackResource(PlayerManager.instance.unspentResources, UserProgressState.Balance);
        
        trackPlayerStats(null);
    }

    public void trackSessionEnd() 
    {
    }

    void OnApplicationPause(bool paused)
    {
        // Resuming counts as a new session start and pausing as a session end.
        if(_isLoaded) 
        {
            if(!paused) 
                trackSessionStart();
            else    
                trackSessionEnd();
        }
    }

    void OnApplicationQuit()
    {
        trackSessionEnd();
    }

    public void trackTutorialProgress(int step, string name, UserProgressState state) 
    {
        
    }

    public void trackInAppPurchase(string productIdentifier, float dollarCost, UserProgressState state)
    {

    }

    public void trackPurchase(string name, int resourceCost, UserProgressState state) 
    {
        
    }

    public void trackResource(int amount, UserProgressState state) 
    {
		if(trackResources) 
		{
            Dictionary<string, string> eventParms = new Dictionary<string, string>();
            eventParms.Add("amount", amount.ToString());
        }
    }

    void OnResourceGained(GameEvent evt) 
    {
        if(trackResources) 
        {
            // The event is expected to carry an int under "amount".
            int amount = (int)evt.arguments["amount"];
            trackResource(amount, UserProgressState.Inflow);
        }
    }

    public virtual void trackPlayerStats(Dictionary<string, string> addedParms = null) 
    {
        // Update Player stats
        Dictionary<string, string> eventParms = new Dictionary<string, string>();
        eventParms.Add("resourceearned", PlayerManager.instance.earnedResources.ToString());

        if(addedParms != null)
        {
            foreach(string key in addedParms.Keys)
            {
                // Added keys are inserted with Add, so a key named "resourceearned" throws because
                // Add rejects duplicates.
                eventParms.Add(key, addedParms[key].ToString());
            }
        }
    }

    public void trackAchievementProgress(string achievementId, double progress)
    {
        Dictionary<string, string> eventParms = new Dictionary<string, string>();
        eventParms.Add("achievementid", achievementId);
        eventParms.Add("progress", progress.ToString());
    }

    public void OnScreenStateChange(GameEvent evt) 
    {
        Dictionary<string, string> eventParms = new Dictionary<string, string>();
            // The screen name comes from AppManager's state at the time the event is handled, not
            // from the event itself.
            eventParms.Add("screen", AppManager.instance.currentScreenState.ToString());
    }
}
