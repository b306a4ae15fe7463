using UnityEngine;

// A star on the hud, the end panel or a level button
public class GUILevelStar : MonoBehaviour
{
	public UISprite sprite = null;
	public string achievedSpriteName = "star_on";
	public string notAchievedSpriteName = "star_off";

	private bool _achieved = false;

	public bool achieved
	{
		get { return _achieved; }
		set
		{
			_achieved = value;

			sprite.spriteName = _achieved ? achievedSpriteName : notAchievedSpriteName;
			sprite.MarkAsChanged();
		}
	}
}
