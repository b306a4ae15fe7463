/*
 * Keeps one persistent social-platform manager: the first instance survives scene loads, and later
 * copies destroy themselves. The base login and loading methods only log or report failure.
 * OnAuthenticated and OnLoadAchievements handle results: they store the local user and the
 * achievements, record completion by achievement id in a Hashtable, and dispatch events through
 * EventManager. Most public methods are virtual and can be overridden.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour {

	// Contains an instance of this for static references to the class
	public static SocialManager instance = null;
	/// <summary>
	/// Once this is set, every later Awake destroys its own object.
	/// </summary>
	[HideInInspector]public static bool createdInstance = false;
	
	[HideInInspector]public bool authenticated;

    [HideInInspector]public ILocalUser userProfile;
    [HideInInspector]public IAchievement[] achievements;
    /// <summary>
    /// Maps each achievement id to a bool that is true once that achievement counts as completed.
    /// </summary>
    [HideInInspector]public Hashtable achievementProgress;
    bool _loadingAchievements;

    public bool autoLoadAchievements = true;
    
	// Use this for initialization
    public virtual void Awake () 
	{
        if (!createdInstance)
        {
            // DontDestroyOnLoad keeps this object alive across scene loads.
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
        achievementProgress = new Hashtable();
    }

    void Start() 
    {

    }

    public virtual void login() 
    {
        Debug.Log("GameCenter iOS only");
        // The base login reports failure at once, so listeners receive a failed-authentication
        // event.
        EventManager.instance.dispatchEvent(new GameEvent(GameEvent.SOCIAL_FAILED_AUTHENTICATION_EVENT));
    }

    void OnAuthenticated(bool success) 
    {
        if(success) 
        {
            authenticated = true;
            userProfile = Social.localUser;
            // The user name and id are saved to PlayerPrefs so they remain available after the
            // session ends.
            PlayerPrefs.SetString("playerName", userProfile.userName);
            PlayerPrefs.SetString("playerId", userProfile.id);
        
            Debug.Log("Login successful : " + userProfile.userName);
            EventManager.instance.dispatchEvent(new GameEvent(GameEvent.SOCIAL_AUTHENTICATED_EVENT));

            // Achievements load right after a successful login only when autoLoadAchievements is
            // set.
            if(autoLoadAchievements)
                loadAchievments();
        }
        else 
        {
            authenticated = false;
            Debug.Log("Failed to authenticate");
            EventManager.instance.dispatchEvent(new GameEvent(GameEvent.SOCIAL_FAILED_AUTHENTICATION_EVENT));

        }
    }

    public virtual void loadLeaderboards() 
    {
    }

    public virtual void updateLeaderboards() 
    {

    }

    public void showNativeLeaderBoardPopup() {
        Debug.Log("GameCenter iOS only");
    }

    public virtual void loadAchievments() 
    {
        Debug.Log("GameCenter iOS only");
    }

    void OnLoadAchievements(IAchievement[] listOfAchievements) 
    {
        // An empty list counts as nothing loaded. Only in that case is the loading flag cleared,
        // and no loaded event fires.
        if(listOfAchievements.Length > 0) 
        {
            Debug.Log("Got " + listOfAchievements.Length + " completed achievements");
            achievements = listOfAchievements;

            if(achievementProgress != null) 
            {
                for(int i = 0; i < achievements.Length; i++) 
                {
                    // Existing ids are overwritten rather than added again, because Hashtable.Add
                    // throws on a duplicate key.
                    if(!achievementProgress.ContainsKey(achievements[i].id))
                    {
                        achievementProgress.Add(achievements[i].id, achievements[i].completed);
                    }
                    else
                    {
                        achievementProgress[achievements[i].id] = achievements[i].completed;
                    }
                }
            }
        
            EventManager.instance.dispatchEvent(new GameEvent(GameEvent.ACHIEVEMENTS_LOADED_EVENT));
        }
        else 
        {
            _loadingAchievements = false;
            Debug.Log("No achievements returned");
        }
    }

    public virtual void updateAchievementProgress(string achievementId, double progress) 
    {
        Debug.Log("Achievement progress : " + achievementId + " : " + progress);

        if(achievementProgress != null) 
        {
            if(achievementProgress.ContainsKey(achievementId))
            {
                // Only a progress of exactly 100 marks the achievement complete; for example, 99.9
                // stores false.
                achievementProgress[achievementId] = (progress == 100) ? true : false;
            }
            else
            {
                achievementProgress.Add(achievementId, (progress == 100) ? true : false);
            }   
        }
        Debug.Log("GameCenter iOS only");
        // The progress is forwarded to PlayerGameTracking, and the event is raised whether or not
        // the table exists.
        PlayerGameTracking.controller.trackAchievementProgress(achievementId, progress);
        EventManager.instance.dispatchEvent(new GameEvent(GameEvent.ACHIEVEMENTS_PROGRESS_EVENT));
    }
    
    void OnUpdateAchievementProgress(bool success) 
    {
        Debug.Log((success) ? "Achievement progress updated" : "Failed to update achievement progress");
    }

    public virtual bool checkAchievementProgress(string achievementId)
    {
        // The base class reports every achievement as incomplete.
        return false;
    }

    public virtual void resetAllAchievements() 
    {
        Debug.Log("GameCenter iOS only");
    }
    
    void OnResetAllAchievements(bool success) 
    {
        Debug.Log((success) ? "All achievements reset!" : "Failed to reset all achievements");
    }

    public virtual void showNativeAchievmentPopup() 
    {
        Debug.Log("GameCenter iOS only");
    }
}
