/*
 * Replaces the start scene's background texture with the loading_back asset and rebuilds the
 * sprite; without that asset, the default background stays.
 */
using UnityEngine;

namespace CalendarEvent
{
	public class GameStartEventSceneManager : BaseEventSceneManager
	{
		public tk2dSpriteFromTexture sceneBackground;

		protected override void ApplyEventBundles()
		{
			Texture2D back = CEManager.instance.config.GetAsset( CEConfig.KEY_LOADING_BACK ) as Texture2D;
			if ( back == null )
				return;

			sceneBackground.texture = back;
			sceneBackground.ForceBuild();
		}
	}

}
