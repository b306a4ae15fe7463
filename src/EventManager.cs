/*
 * A persistent, string-keyed publish/subscribe hub. A Hashtable maps each event type to an
 * ArrayList of EventListener records. Each record holds the subscriber GameObject, its instance ID
 * as a string, and the method name to invoke. Subscribing creates a type's list on demand, and
 * dispatching delivers the event by SendMessage to each live, active subscriber. Listeners are
 * identified by GameObject, so one object holds at most one handler per event type, and entries
 * for destroyed objects are pruned after a scene load or when an object removes itself.
 */
using UnityEngine;
using System.Collections;

public class CustomEvent
{
	private string _type;
	/// <summary>
	/// Starts as an empty table so senders can Add arguments directly, as PlayerManager does with
	/// "amount".
	/// </summary>
	private Hashtable _arguments = new Hashtable();
	
	public string type
	{
		get { return _type; }
		set { _type = value; }
	}
	public Hashtable arguments
	{
		get { return _arguments; }
		set { _arguments = value; }
	}
	
	public CustomEvent(string eventType = "")
	{
		_type = eventType;
	}
}

/// <summary>
/// name stores the listener's instance ID as a string and is the identity that removal and
/// duplicate checks compare.
/// </summary>
class EventListener
{
	public string name;
	public GameObject listener;
	public string function;
}

public class EventManager : MonoBehaviour {
	
	public bool allowSingleton = true;
	public bool allowWarningOutputs = true;
	public bool allowDebugOutputs = true;
	public bool allowAutoCleanUp = true;
	
	[HideInInspector]
	public static bool createdInstance = false;
	public static EventManager instance = null;
	
	/// <summary>
	/// Event type string to ArrayList of EventListener. A type stays in the table after its list
	/// empties, so dispatching it still returns true with zero deliveries.
	/// </summary>
	Hashtable _listeners = new Hashtable();

	void Awake () 
	{
		// Ensure only one singleton
		if (!createdInstance)
		{
			DontDestroyOnLoad(this);
			instance = this;
			createdInstance = true;
			Setup();
		}
		else  
		{
			// Reads the surviving instance's setting, not this duplicate's.
			if (instance.allowWarningOutputs)
			{
				Debug.LogWarning("Only a single instance of " + name + " should exists!");
			}
			
			Destroy(this.gameObject);
		}
	}
	
	void OnApplicationQuit()
	{
		// clean up
		_listeners.Clear();
	}
	
	/// <summary>
	/// Dead entries are gathered into a separate list before removal, because changing an ArrayList
	/// while enumerating it throws. A destroyed GameObject compares equal to null under Unity's
	/// equality.
	/// </summary>
	void OnLevelWasLoaded()
	{
		// clean up
		if (allowAutoCleanUp)
		{
			ArrayList listToRemove;
			ArrayList listener;
			
			foreach (DictionaryEntry pair in _listeners)
			{
				listener = pair.Value as ArrayList;
				listToRemove = new ArrayList();
				foreach (EventListener eventListener in listener)
				{
					if (eventListener.listener == null)
					{
						listToRemove.Add(eventListener);
					}
				}
				
				foreach (EventListener eventListener in listToRemove)
				{
					listener.Remove(eventListener);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns false for a null listener or type, or when this object already listens to the type;
	/// in that case the earlier handler name is kept.
	/// </summary>
	public bool addEventListener(string eventType, GameObject listener, string function)
	{
		// Simple error checking on the supplied information
		if (listener == null || eventType == null) 
		{
			if (allowWarningOutputs)
			{
				Debug.LogWarning("Event Manager: AddListener failed due to no listener or event name specified.");
			}
			
			return false;
		}
		
		recordEvent(eventType);
		return recordListener(eventType, listener, function);
	}
	
	public bool removeEventListener(string eventType, GameObject listener)
	{
		if (!checkForEvent(eventType))
		{
			return false;
		}
		
		ArrayList list = _listeners[eventType] as ArrayList;
		foreach (EventListener eventListener in list) 
        {
			// Returning right after Remove keeps the enumerator from advancing over the modified
			// list. listener must not be null.
			if (eventListener.name == listener.GetInstanceID().ToString())
			{
				list.Remove(eventListener);	
				return true;
			}
       	}
		
		return false;
	}
	
	public void removeAllEventListeners(GameObject listener)
	{
		ArrayList listToRemove;
		ArrayList list;
		
		foreach (DictionaryEntry pair in _listeners)
		{
			list = pair.Value as ArrayList;
			listToRemove = new ArrayList();
			foreach (EventListener eventListener in list)
			{
				// Destroyed listeners are skipped here and are left for OnLevelWasLoaded to prune.
				if (eventListener.listener != null)
				{
					if (eventListener.name == listener.GetInstanceID().ToString())
					{
						listToRemove.Add(eventListener);
					}
				}
			}
			
			foreach (EventListener eventListener in listToRemove)
			{
				list.Remove(eventListener);
			}
		}
	}
	
	public bool dispatchEvent(CustomEvent evt) 
	{
		// Simple error checking on the supplied information
        string eventType = evt.type;
        
		// False only when the type was never registered; an empty list still counts as registered.
		if (!checkForEvent(eventType)) 
        {
			if (allowWarningOutputs)
			{
				Debug.LogWarning("Event Manager: Event \"" + eventType + "\" triggered has no listeners!");
			}
			
			return false;
        }
        
		ArrayList list = _listeners[eventType] as ArrayList;
		if (allowDebugOutputs)
		{
			Debug.Log("Event Manager: Event " + eventType + " dispatched to " + list.Count + ((list.Count==1) ? " listener." : " listeners."));
		}
		
		// A copy, so a handler may add or remove listeners for this same event while it runs.
		foreach (EventListener eventListener in list.ToArray()) 
        {
        	// Inactive objects are skipped. DontRequireReceiver makes a missing handler method
        	// fail silently.
        	if (eventListener.listener != null && eventListener.listener.activeSelf == true)
        	{
				eventListener.listener.SendMessage(eventListener.function, evt, SendMessageOptions.DontRequireReceiver);
        	}
        }
        
        return true;
	}
	
	void Setup () 
	{
	}

	bool checkForEvent(string eventType)
	{
		if (_listeners.ContainsKey(eventType)) 
		{
			return true;	
		}
		
		return false;
	}
	
	bool recordEvent(string eventType) 
	{
		if (!checkForEvent(eventType)) 
		{
			_listeners.Add(eventType, new ArrayList());
		}
		
		return true;
	}
	
	bool deleteEvent(string eventType) 
	{
		if (!checkForEvent(eventType))
		{
			return false;	
		}
		
		_listeners.Remove(eventType);
		return true;
	}

	bool checkForListener(string eventType, GameObject listener) 
	{
		// Checking also registers the type, so a lookup for an unknown type leaves an empty list
		// behind.
		if (!checkForEvent(eventType)) 
		{
			recordEvent(eventType);
		}
			
		ArrayList list = _listeners[eventType] as ArrayList;
		foreach (EventListener eventListener in list) 
        {
			if (eventListener.name == listener.GetInstanceID().ToString())
			{
				return true;
			}
       	}
		
		return false;
	}

	bool recordListener(string eventType, GameObject listener, string function) 
	{
		if (!checkForListener(eventType, listener)) 
		{
			ArrayList list = _listeners[eventType] as ArrayList;
			EventListener evt = new EventListener();
			evt.name = listener.GetInstanceID().ToString();
			evt.listener = listener;
			evt.function = function;
			list.Add(evt);
			return true;
		}
		
		if (allowWarningOutputs)
		{
			Debug.LogWarning("Event Manager: Listener: " + listener.name + " is already in list for event: " + eventType );
		}
		
		return false;
	}
}
