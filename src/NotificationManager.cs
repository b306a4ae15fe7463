/*
 * A persistent singleton with virtual hooks for local notifications. The first instance calls
 * clearLocalNotifications from firstStart. refreshCustomLocalNotifications calls it again whenever
 * notifications are disallowed. getDateTimeFromNow builds a local time offset from now.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour {
	
	[HideInInspector]
	public static bool createdInstance = false;
	public static NotificationManager instance = null;
	
	public bool allowNotifications = true;
	
	// Alert type
	
	public string alertLaunchImage = "";
	public string alertSoundName = "";

	public virtual void Awake () 
	{
		if (!createdInstance)
		{
			DontDestroyOnLoad(this);
			instance = this;
			createdInstance = true;
			firstStart();
		}
		else  
		{
			Destroy(this.gameObject);
		}
	}
	
	public virtual void firstStart () 
	{
    	clearLocalNotifications();
	}
	
	// Local notification functions
	
	private void clearLocalNotifications()
	{
	}

	public virtual void refreshCustomLocalNotifications()
	{
		if (!allowNotifications)
		{
			clearLocalNotifications();	
		}
	}
	
	public void setLocalNotification(string titleLocalId, string messageLocalId, int days, int hours, int minutes, int seconds)
	{
	}

	/// <summary>
	/// Adds the parts in turn, so values carry over; for example, 0 days and 25 hours gives
	/// tomorrow plus one hour.
	/// </summary>
	private System.DateTime getDateTimeFromNow(int days, int hours, int minutes, int seconds)
	{
		System.DateTime newDate = System.DateTime.Now;
        newDate = newDate.AddDays(days);
        newDate = newDate.AddHours(hours);
        newDate = newDate.AddMinutes(minutes);
        newDate = newDate.AddSeconds(seconds);
        return(newDate);
	}
}
