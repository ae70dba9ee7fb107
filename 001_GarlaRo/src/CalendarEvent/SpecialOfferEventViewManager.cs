/*
 * Restyles the special offer window. One prefab supplies colors through SpecialOfferWindowConfig,
 * and another supplies left and right title decorations; each step is skipped when its asset is
 * missing.
 */
using UnityEngine;

namespace CalendarEvent
{
	public class SpecialOfferEventViewManager : BaseEventSceneManager
	{
		public SpecialOfferWindow window;

		protected override void ApplyEventBundles()
		{
			ApplyDecorConfig();
			ApplyDecorPrefab();
		}

		private void ApplyDecorConfig()
		{
			GameObject assetObj = CEManager.instance.config.GetAsset( CEConfig.KEY_SPECIAL_OFFER_WINDOW_DECOR ) as GameObject;
			if ( assetObj != null )
			{
				GameObject instance = GameObjectUtils.AddChild( window.gameObject, assetObj, true, false );
				SpecialOfferWindowConfig cfg = instance.GetComponent<SpecialOfferWindowConfig>();

				window.outterBackgroundSprite.color = cfg.outterBackgroundColor;
				window.innerBackgoundSprite.color = cfg.innerBackgoundSpriteColor;

				// Both fake price sprites share one color, and both timer labels share another.
				window.fakePriceBackgroundSprite.color = cfg.fakePriceBackgroundColor;
				window.fakePriceBackgroundGoldSprite.color = cfg.fakePriceBackgroundColor;

				window.timerDescriptionLabel.color = cfg.timerLabelColor;
				window.timerLabel.color = cfg.timerLabelColor;
			}
		}

		private void ApplyDecorPrefab()
		{
			GameObject assetObj = CEManager.instance.config.GetAsset( CEConfig.KEY_SPECIAL_OFFER_WINDOW_TITLE_DECOR ) as GameObject;
			if ( assetObj != null )
			{
				GameObject instance = GameObjectUtils.AddChild( window.gameObject, assetObj, true, false );
				SpecialOfferWindowTitleDecor titleDecor = instance.GetComponent<SpecialOfferWindowTitleDecor>();
				// The decor objects leave the added instance and move under the window's title
				// anchors.
				SetDecorParent( titleDecor.leftDecor, window.leftTitleDecor );
				SetDecorParent( titleDecor.rightDecor, window.rightTitleDecor );
			}
		}

		private void SetDecorParent(GameObject decor, Transform parent)
		{
			// Assigning parent keeps the world position, so local position is zeroed afterwards to
			// place the decor on the anchor.
			decor.transform.parent = parent;
			decor.transform.localPosition = Vector3.zero;
		}

	}

}
