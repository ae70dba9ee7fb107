/*
 * Maps an action type to a new parser instance on every call; any value outside the four listed
 * types, such as a cast integer, yields null.
 */
using UnityEngine;
using SimpleJSON;

namespace ActionEventNS
{
	public static class ActionEventParserFactory
	{
		public static IActionEventParser GetParser( ActionEvent.E_Type id )
		{
			switch ( id )
			{
				case ActionEvent.E_Type.OnePlusOne:
				return new OnePlusOneActionEventParser();
				
				case ActionEvent.E_Type.SpecialOffer:
				return new SpecialOfferParser();
				
				case ActionEvent.E_Type.ItemPacks:
				return new ItemPacksParser();

				case ActionEvent.E_Type.OurGamesAds:
				return new OurGamesAdParser();
			}
			return null;
		}
	}


}
