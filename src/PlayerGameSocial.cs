using UnityEngine;

// The game's social manager, works out the achievements from the level progress
public class PlayerGameSocial : SocialManager
{
	public static PlayerGameSocial controller = null;

	// Called when the Awake event is fired
	public override void Awake()
	{
		if(!createdInstance)
		{
			controller = this;
		}

		base.Awake();
	}

	// Reports the progress of the achievement, returns true once it is achieved
	public override bool checkAchievementProgress(string achievementId)
	{
		// Already achieved, don't report it again
		if(achievementProgress.ContainsKey(achievementId) && (bool)achievementProgress[achievementId])
		{
			return true;
		}

		double progress = getAchievementProgress(achievementId);

		if(progress > 0)
		{
			updateAchievementProgress(achievementId, progress);
		}

		if(progress >= 100)
		{
			SoundManager.instance.playSound(GameSound.controller.achievementSound, 0, 1);

			return true;
		}

		return false;
	}

	// Percentage of the achievement done
	private double getAchievementProgress(string achievementId)
	{
		LevelProgress[] levels = LevelManager.instance.levels;
		int count = 0;
		int total = levels.Length;

		switch(achievementId)
		{
			case "MTAC_NOOB":
				// The first three levels completed
				total = Mathf.Min(3, levels.Length);
				for(int i = 0; i < total; i++)
				{
					if(levels[i].bestTilts >= 0) count++;
				}
				break;
			case "MTAC_KEYM":
				foreach(LevelProgress level in levels)
				{
					if(!level.locked) count++;
				}
				break;
			case "MTAC_1STAR":
			case "MTAC_2STAR":
			case "MTAC_3STAR":
				int stars = (achievementId == "MTAC_1STAR") ? 1 : (achievementId == "MTAC_2STAR") ? 2 : 3;
				foreach(LevelProgress level in levels)
				{
					if(level.stars >= stars) count++;
				}
				break;
			case "MTAC_PORT":
				return 100;
			default:
				return 0;
		}

		return total > 0 ? (count * 100) / total : 0;
	}
}
