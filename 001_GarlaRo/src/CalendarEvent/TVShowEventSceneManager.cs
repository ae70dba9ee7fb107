/*
 * Swaps the TV show's win frame and viral background for event prefabs when they are present, then
 * reparents both photos.
 */
using UnityEngine;

namespace CalendarEvent
{
	public class TVShowEventSceneManager : BaseEventSceneManager
	{
		public GameObject standartFrame;
		public GameObject eventRoot;
		public GameObject standartScreenMakerFrame;
		public GameObject eventScreenMakerFrame;
		public GameObject viralBack;
		public GameObject eventViralBack;
		
		public Transform FemalePhoto;
		public Transform MalePhoto;
		public Transform FemalePhotoRoot;
		public Transform MalePhotoRoot;

		protected override void ApplyEventBundles()
		{
			GameObject assetObj = CEManager.instance.config.GetAsset( CEConfig.KEY_SHOW_WIN_FRAME ) as GameObject;
			if ( assetObj != null )
			{
				standartFrame.SetActive( false );
				// Each asset hides its standard object and adds the prefab under the event root;
				// the two swaps are independent of each other.
				GameObjectUtils.AddChild( eventRoot, assetObj, true, true );
			}

			GameObject bgObj = CEManager.instance.config.GetAsset( CEConfig.KEY_SHOW_WIN_VIRAL_BACK ) as GameObject;
			if (bgObj != null )
			{
				standartScreenMakerFrame.SetActive( false );
				GameObjectUtils.AddChild( eventScreenMakerFrame, bgObj, true, true );
			}
			
			// The photos are moved under their roots and passed to TransformUtils.Reset whether or
			// not any event asset exists.
			FemalePhoto.parent = FemalePhotoRoot;
			MalePhoto.parent = MalePhotoRoot;
			
			TransformUtils.Reset( FemalePhoto );
			TransformUtils.Reset( MalePhoto );

		}

		/// <summary>
		/// Sets the texture, activates the holder, applies an explicit 1 by 640 collection size and
		/// rebuilds the sprite.
		/// </summary>
		private void SetSprite( tk2dSpriteFromTexture holder, Texture2D texture )
		{
			holder.texture = texture;
			holder.gameObject.SetActive(true);
			holder.spriteCollectionSize = tk2dSpriteCollectionSize.Explicit( 1.0f, 640.0f );
			holder.ForceBuild();
		}
	}
}
