using System;

using UnityEngine;

public static class AchievementsIcons 
{
	public static string GetBackSpriteName(int level)
	{
		// Level plus one, capped at 4: level 0 gives "achievement_lv_1", level 6 gives
		// "achievement_lv_4".
		return "achievement_lv_" + Mathf.Min(level + 1, 4);
	}

	public static string GetSpriteName(int id, int level)
	{
		string sprite = null;
		// Tries from min(4, level + 1) down to 1 and keeps the first sprite that exists. E.g.
		// level 2 tries 3, then 2, then 1. With none found, the level-1 name is returned and the
		// miss is logged.
		for (int i = Mathf.Min(4, level + 1); i > 0; i--) {
            sprite = "IconsLib_iconAchievement_" + id + "_" + i;
            if (CollectionManager.SpriteExist(sprite)) {
                break;
            }
		}
		if (sprite == null || !CollectionManager.SpriteExist(sprite))
        {
			Debug.LogException(new Exception("icon not found for achivement: " + id));
        }
		return sprite;
	}
}
