/*
 * Turns a bundle's JSON config, an object that maps lookup keys to asset names, into a
 * key-to-asset dictionary, so scene code can ask for assets by the constant keys below. For
 * example, {"city_view": "Decor"} makes GetAsset("city_view") return the bundle asset named Decor.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

namespace CalendarEvent
{
	public class CEConfig
	{
		public const string KEY_ENERGY_VIEW = "energy_view";
		public const string KEY_LOADING_BACK = "loading_back";
		public const string KEY_LOADING_CAR = "loading_car";
		public const string KEY_CITY_VIEW = "city_view";
		public const string KEY_SHOW_WIN_FRAME = "win_frame";
		public const string KEY_SHOW_WIN_VIRAL_BACK = "win_viral_back";
		public const string KEY_SPECIAL_OFFER_BUTTON = "special_offer_button";
		public const string KEY_SPECIAL_OFFER_SLOT_DECOR = "special_offer_slot_decor";
		public const string KEY_SPECIAL_OFFER_WINDOW_DECOR = "special_offer_window_decor";
		public const string KEY_SPECIAL_OFFER_WINDOW_TITLE_DECOR = "special_offer_window_title_decor";

		private Dictionary<string, Object> mAssets;


		public CEConfig ()
		{
			mAssets = new Dictionary<string, Object>();
		}

		public void Reset()
		{
			mAssets.Clear();
		}

		public void Load( CEAssets assets )
		{
			mAssets.Clear();
			// A parse error, a null assets argument or a duplicate key is logged, not thrown;
			// entries added before the failure stay in the dictionary.
			try
			{
				ParseAssets( assets );
			}
			catch( System.Exception ex )
			{
				Debug.LogException( ex );
			}
		}

		public Object GetAsset( string key )
		{
			Object asset;
			// An unknown key leaves asset null, and a name that is not in the bundle was stored as
			// null.
			mAssets.TryGetValue( key, out asset );
			return asset;
		}

		private void ParseAssets( CEAssets assets )
		{
			JSONClass json = JSON.Parse( assets.config.text ).AsObject;

			foreach( KeyValuePair<string, JSONNode> kvp in json )
			{
				Object asset = assets.GetAssetByName( kvp.Value.Value );
				mAssets.Add( kvp.Key, asset );
			}
		}
	}

}
