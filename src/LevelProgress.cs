/*
 * Serializable per-level record. Name, author and star tilt thresholds are set in the inspector,
 * while the hidden fields hold play state that starts locked, with best tilts and time at -1.
 */
using UnityEngine;

[System.Serializable]
public class LevelProgress {
	[HideInInspector]
	public bool locked = true;
	[HideInInspector]
	public int bestTilts = -1;
	[HideInInspector]
	public int bestTime = -1;
	public string name = string.Empty;
	public string author = string.Empty;
	public int oneStarMinTilts;
	public int twoStarMinTilts;
	public int threeStarMinTilts;
	[HideInInspector]
	public int stars;
	[HideInInspector]
	public int plays;
	[HideInInspector]
	public int playsBefore1Star;
	[HideInInspector]
	public int playsBefore2Star;
	[HideInInspector]
	public int playsBefore3Star;
}
