/*
 * Decorates the city scene with the event city view and the special offer button; each step is
 * independent and is skipped when its asset is missing.
 */
using UnityEngine;

namespace CalendarEvent
{
	public class CityEventSceneManager : BaseEventSceneManager
	{

		public GameObject cityDecorsVeiwParent;
		public MeshRenderer defaultSky;

		public GameObject specialOfferButton;
		public GameObject specialOfferButtonEventRoot;

		protected override void ApplyEventBundles()
		{
			ApplyCityView();
			ApplySpecialOfferButton();
		}
		
		private void ApplyCityView()
		{
			GameObject assetObj = CEManager.instance.config.GetAsset( CEConfig.KEY_CITY_VIEW ) as GameObject;
			if ( assetObj != null )
			{
				CityEventDecor decor = assetObj.GetComponent<CityEventDecor>();
				CityEventDecor instance = GameObjectUtils.AddChild( cityDecorsVeiwParent.gameObject, decor, true, false );
				
				// The default sky is hidden and the decor's own sky is moved under the default
				// sky's transform with zero local position, so the event sky takes its place.
				defaultSky.enabled = false;
				instance.eventSky.transform.parent = defaultSky.transform;
				instance.eventSky.transform.localPosition = Vector3.zero;
			}
		}

		private void ApplySpecialOfferButton()
		{
			GameObject assetObj = CEManager.instance.config.GetAsset( CEConfig.KEY_SPECIAL_OFFER_BUTTON ) as GameObject;
			if ( assetObj != null )
			{
				// The stock button is hidden, and the event button prefab is added under its own
				// root.
				specialOfferButton.SetActive( false );
				GameObjectUtils.AddChild( specialOfferButtonEventRoot, assetObj, true, false );
			}
		}



	}

}
