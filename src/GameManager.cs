/*
 * A base game-session controller with virtual hooks for subclasses. It starts the game as soon as
 * the app is loaded: at once if AppManager already reports appLoaded, otherwise on the APP_LOADED
 * event. started, playing and paused are flags for callers and subclasses, and pausing freezes
 * Time.timeScale. Each Awake overwrites instance, so the latest object wins.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	
	public static GameManager instance;
	
	[HideInInspector]
	public bool started = false;
	[HideInInspector]
	public bool playing = false;
	[HideInInspector]
	public bool paused = false;
	
	public bool startGameOnAppLoaded = true;
	public bool pauseGameOnLeaveApp = true;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Start () 
	{
		// AppManager.instance must already exist; it is assigned in AppManager's Awake.
		if (!AppManager.instance.appLoaded)
		{
			EventManager.instance.addEventListener(GameEvent.APP_LOADED, this.gameObject, "OnAppLoaded");	
		}
		else 
		{
			if (startGameOnAppLoaded)
			{
				startGame();	
			}
		}
	}
	
	void OnDestroy()
	{
		EventManager.instance.removeAllEventListeners(this.gameObject);	
	}
	
	void OnAppLoaded(GameEvent evt)
	{
		if (startGameOnAppLoaded)
		{
			startGame();	
		}
	}
	
	public virtual void OnApplicationPause(bool isPaused)
	{
		// Acts only when the app is paused during play, saving progress first. Resuming does
		// nothing here, so unpausing is left to unpauseGame callers.
		if (playing && isPaused)
		{
			PlayerManager.instance.save();
			
			if (pauseGameOnLeaveApp)
			{
				pauseGame();
			}
		}
		else
		{
		}
	}
	
	public virtual void pauseGame()
	{
		Debug.Log("Paused game");
		paused = true;
		// With timeScale 0, deltaTime-driven motion and scaled timers stop until unpauseGame
		// restores 1.
		Time.timeScale = 0;
	}
	
	public virtual void unpauseGame()
	{
		Debug.Log("Unpaused game");
		paused = false;
		Time.timeScale = 1;
	}
	
	public virtual void startGame()
	{
		started = true;
		
	 	// always dispatch game started at the end of this function
		EventManager.instance.dispatchEvent(new GameEvent(GameEvent.START_GAME_EVENT));
		
	}
	
	public virtual void endGame()
	{
		started = false;
		
	 	// always dispatch game ended at the end of this function
		EventManager.instance.dispatchEvent(new GameEvent(GameEvent.END_GAME_EVENT));

	}
}
