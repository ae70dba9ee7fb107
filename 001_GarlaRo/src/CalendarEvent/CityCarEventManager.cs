/*
 * Shows the event car texture as a tk2d sprite built from that texture, with an explicit 1 by 640
 * collection size, scaled by 2.1 and placed at Y 0.15. SetCarEventViewState turns the default mesh
 * and the event sprite on and off opposite each other.
 */
using UnityEngine;

namespace CalendarEvent
{
	public class CityCarEventManager : CarEventManager
	{

		public MeshRenderer defaultCarView;
		public tk2dSpriteFromTexture eventCarView;

		const float SCALE_VALUE = 2.1f;
		const int COLLECTION_SIZE_X = 1;
		const int COLLECTION_SIZE_Y = 640;
		const float VERTICAL_POS = 0.15f;

		protected override void ApplyEventCarView()
		{
			eventCarView.texture = carEventTexture;
			eventCarView.spriteCollectionSize = tk2dSpriteCollectionSize.Explicit( COLLECTION_SIZE_X, COLLECTION_SIZE_Y);
			TransformUtils.SetScaleXY( eventCarView.transform, SCALE_VALUE );
			TransformUtils.SetPosY( eventCarView.transform, VERTICAL_POS);
			eventCarView.ForceBuild();
			SetCarEventViewState( true );
		}

		protected override void SetCarEventViewState(bool eventEnabled)
		{
			defaultCarView.enabled = ! eventEnabled;
			eventCarView.gameObject.SetActive( eventEnabled );
		}

	}
}
