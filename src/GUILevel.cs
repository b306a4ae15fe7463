/*
 * Fills a level button from LevelManager's progress and, on a tap, asks through the EventManager
 * for the level to load; before load sets the index, a tap does nothing.
 */
using UnityEngine;

// A level button on the level select grid
public class GUILevel : MonoBehaviour
{
	public UILabel levelNumLabel = null;
	public GameObject lockIcon = null;
	public GUILevelStar[] stars = null;

	private int _levelIndex = -1;

	public void load(int index)
	{
		_levelIndex = index;

		LevelProgress level = LevelManager.instance.levels[index];

		// One-based and two digits: index 0 shows "01", index 11 shows "12".
		levelNumLabel.text = (index + 1).ToString("00");

		lockIcon.SetActive(level.locked);

		for(int i = 0; i < stars.Length; i++)
		{
			stars[i].achieved = i < level.stars;
		}
	}

	private void OnClick()
	{
		// Locked levels can't be played
		if(_levelIndex < 0 || LevelManager.instance.levels[_levelIndex].locked)
			return;

		GameEvent evt = new GameEvent(GameEvent.LEVEL_LOAD_REQUEST_EVENT);
		evt.arguments["levelIndex"] = _levelIndex;
		EventManager.instance.dispatchEvent(evt);
	}
}
