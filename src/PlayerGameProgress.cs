/*
 * Holds static progress for the level being played (its index, tilt, swipe and time counters),
 * which the game code reads and writes directly. It also loads and saves the per-level records in
 * LevelManager.instance.levels through PlayerPrefs. Each key is built from playerName, the level
 * index and a suffix, and load and save use the same keys, so every field round-trips.
 */
using UnityEngine;

public class PlayerGameProgress : PlayerManager
{
	
    public static PlayerGameProgress controller = null;

	[HideInInspector]
	public static int currentLevel = 0;

	[HideInInspector]
	public static int totalPlayedLevels = 0;
	
	[HideInInspector]
	public static int currentLevelTiltCount = 0;

	[HideInInspector]
	public static float currentLevelTime = 0;

	[HideInInspector]
	public static int currentLevelSwipeCount = 0;

	// Called when the Awake event is fired
	public override void Awake()
	{
		if(!createdInstance)
		{
			controller = this;
		}

		base.Awake();
	}

	// Load the stored player data
	public override void load( bool lastToLoad = true )
	{
		// This class should always be the last to load
		lastToLoad = false;
		
		// Passes false to the base load whatever the caller gave, and calls onLoadDone itself only
		// after the level records below have been read.
		base.load(lastToLoad);
		
		// Load all the stored level data
		for(int i=0; i<LevelManager.instance.levels.Length; i++)
		{
			// Locked state is stored as an int. For a player with no saved data, level 0 defaults
			// to 0 (unlocked) and every later level to 1 (locked), so a new player can open only
			// the first level. With testingUnlockEverything set, stored values are ignored and
			// every level is unlocked.
			LevelManager.instance.levels[i].locked = (!testingUnlockEverything ? boolFromInt( PlayerPrefs.GetInt(playerName + "_level_" + i + "_locked", (i == 0 ? 0 : 1 ) ) ) : false);
			LevelManager.instance.levels[i].stars = PlayerPrefs.GetInt(playerName + "_level_" + i + "_stars", 0 );
			// A default of -1 marks "no record yet"; the game's best-tilt and best-time checks
			// treat any negative value as beaten by the first completion.
			LevelManager.instance.levels[i].bestTilts = PlayerPrefs.GetInt(playerName + "_level_" + i + "_besttilts", -1 );
			LevelManager.instance.levels[i].bestTime = PlayerPrefs.GetInt(playerName + "_level_" + i + "_besttime", -1 );
			LevelManager.instance.levels[i].plays = PlayerPrefs.GetInt(playerName + "_level_" + i + "_plays", 0 );
			LevelManager.instance.levels[i].playsBefore1Star = PlayerPrefs.GetInt(playerName + "_level_" + i + "_plays1star", 0 );
			LevelManager.instance.levels[i].playsBefore2Star = PlayerPrefs.GetInt(playerName + "_level_" + i + "_plays2star", 0 );
			LevelManager.instance.levels[i].playsBefore3Star = PlayerPrefs.GetInt(playerName + "_level_" + i + "_plays3star", 0 );
		}
		
		// Let the parent know that loading is complete
		onLoadDone();
	}
	
	// Save the player data
	public override void save()
	{
		// Call super
		base.save();
		
		// Save level data
		for(int i=0; i<LevelManager.instance.levels.Length; i++)
		{
			// Writes under the same keys that load reads, one set per level index.
			PlayerPrefs.SetInt(playerName + "_level_" + i + "_locked", boolToInt(LevelManager.instance.levels[i].locked ) );
			PlayerPrefs.SetInt(playerName + "_level_" + i + "_stars", LevelManager.instance.levels[i].stars );
			PlayerPrefs.SetInt(playerName + "_level_" + i + "_besttilts", LevelManager.instance.levels[i].bestTilts );
			PlayerPrefs.SetInt(playerName + "_level_" + i + "_besttime", LevelManager.instance.levels[i].bestTime );
			PlayerPrefs.SetInt(playerName + "_level_" + i + "_plays", LevelManager.instance.levels[i].plays );
			PlayerPrefs.SetInt(playerName + "_level_" + i + "_plays1star", LevelManager.instance.levels[i].playsBefore1Star );
			PlayerPrefs.SetInt(playerName + "_level_" + i + "_plays2star", LevelManager.instance.levels[i].playsBefore2Star );
			PlayerPrefs.SetInt(playerName + "_level_" + i + "_plays3star", LevelManager.instance.levels[i].playsBefore3Star );
		}
	}
}
