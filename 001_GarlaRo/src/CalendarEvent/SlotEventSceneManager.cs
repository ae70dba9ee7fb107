/*
 * Adds the slot decor prefab under the offer slot and copies its background color. The prefab must
 * carry a SpecialOfferSlotConfig, otherwise cfg is null.
 */
using UnityEngine;

namespace CalendarEvent
{
	public class SlotEventSceneManager : BaseEventSceneManager
	{
		public SpecialOfferSlot slot;

		protected override void ApplyEventBundles()
		{
			GameObject assetObj = CEManager.instance.config.GetAsset( CEConfig.KEY_SPECIAL_OFFER_SLOT_DECOR ) as GameObject;
			if ( assetObj != null )
			{
				GameObject instance = GameObjectUtils.AddChild( slot.gameObject, assetObj, true, false );
				SpecialOfferSlotConfig cfg = instance.GetComponent<SpecialOfferSlotConfig>();
				slot.background.color = cfg.backgroundColor;
			}
		}

	}

}
