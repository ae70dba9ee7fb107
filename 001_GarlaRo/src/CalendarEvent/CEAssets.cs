/*
 * Root component of an event bundle, holding its JSON config and its assets; GetAssetByName
 * returns the first non-null asset with exactly that name, or null.
 */
using UnityEngine;

namespace CalendarEvent
{
	public class CEAssets : MonoBehaviour 
	{
		public TextAsset config;
		public Object[] allAssets;

		public Object GetAssetByName( string assetName )
		{
			if ( allAssets == null || allAssets.Length == 0 )
				return null;

			foreach( Object asset in allAssets)
			{
				if ( asset != null && asset.name == assetName )
					return asset;
			}
			return null;
		}

	}

}
