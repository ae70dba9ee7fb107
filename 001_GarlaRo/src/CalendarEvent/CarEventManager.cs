/*
 * Base for car views that swap a default car for the loading_car texture. At Awake it shows the
 * default view unless an event with ready graphics exists. ApplyEventBundles falls back to the
 * default view when the asset is absent or is not a Texture2D.
 */
using UnityEngine;

namespace CalendarEvent
{
	public abstract class CarEventManager : BaseEventSceneManager 
	{
		protected Texture2D carEventTexture;

		private void Awake()
		{
			CheckAndApplyEvent();
		}

		private void CheckAndApplyEvent()
		{
			bool needDefaultCarView = ! ( CEManager.instance.hasActiveEvent && CEManager.instance.graphicIsReady );
			if ( needDefaultCarView )
			{
				SetCarEventViewState( false );
				return;
			}

			ApplyEventBundles();
		}

		protected override void ApplyEventBundles()
		{
			carEventTexture = GetEventAsset();

			if ( carEventTexture != null )
			{
				ApplyEventCarView();
			}
			else
			{
				SetCarEventViewState( false );
			}
		}

		protected abstract void ApplyEventCarView();

		protected abstract void SetCarEventViewState(bool eventEnabled);

		private Texture2D GetEventAsset()
		{
			return CEManager.instance.config.GetAsset( CEConfig.KEY_LOADING_CAR ) as Texture2D;
		}

	}

}
