/*
 * Names the game's event types as string constants, each the same as its own name, and builds
 * events of one type to send through the EventManager, which calls the handler that each listening
 * object registered by method name. Extra data goes in the event's arguments.
 */
using UnityEngine;

// The game's event types, dispatched and listened to through the EventManager
public class GameEvent : CustomEvent
{
	// App events
	public const string APP_LOADED = "APP_LOADED";
	public const string SCREEN_STATE_CHANGE = "SCREEN_STATE_CHANGE";

	// Social events
	public const string SOCIAL_AUTHENTICATED_EVENT = "SOCIAL_AUTHENTICATED_EVENT";
	public const string SOCIAL_FAILED_AUTHENTICATION_EVENT = "SOCIAL_FAILED_AUTHENTICATION_EVENT";
	public const string ACHIEVEMENTS_LOADED_EVENT = "ACHIEVEMENTS_LOADED_EVENT";
	public const string ACHIEVEMENTS_PROGRESS_EVENT = "ACHIEVEMENTS_PROGRESS_EVENT";

	// Player events
	public const string PLAYER_PROGRESS_FIRST_LOAD = "PLAYER_PROGRESS_FIRST_LOAD";
	public const string PLAYER_PROGRESS_LOADED = "PLAYER_PROGRESS_LOADED";
	public const string PLAYER_PROGRESS_SAVED = "PLAYER_PROGRESS_SAVED";
	public const string RESOURCE_GAINED_EVENT = "RESOURCE_GAINED_EVENT";

	// Game events
	public const string START_GAME_EVENT = "START_GAME_EVENT";
	public const string END_GAME_EVENT = "END_GAME_EVENT";
	public const string TILT_START_EVENT = "TILT_START_EVENT";
	/// <summary>
	/// FreeBlock locks again on it, so it falls only along gravity until unlocked.
	/// </summary>
	public const string TILT_COMPLETE_EVENT = "TILT_COMPLETE_EVENT";
	public const string LEVEL_READY_EVENT = "LEVEL_READY_EVENT";
	public const string LEVEL_RESET_EVENT = "LEVEL_RESET_EVENT";
	public const string LEVEL_COMPLETE_EVENT = "LEVEL_COMPLETE_EVENT";
	/// <summary>
	/// A level button sends it with the chosen index under levelIndex, only for an unlocked level.
	/// </summary>
	public const string LEVEL_LOAD_REQUEST_EVENT = "LEVEL_LOAD_REQUEST_EVENT";
	public const string PLAYER_BLOCK_LANDED_EVENT = "PLAYER_BLOCK_LANDED_EVENT";

	public GameEvent(string eventType = "") : base(eventType)
	{
	}
}
