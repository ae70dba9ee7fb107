/*
 * Fills the "show" and "house" categories from server JSON arrays and sends house pickups as a
 * receiveHomeDropItem request. Show entries get synthetic drop IDs starting with
 * SHOW_DROP_ID_PREFIX, and PickupItem sends no request for those.
 */
using System;
using SimpleJSON;

namespace DropItems
{
	public class DIRealServerData : DIBaseServerData
	{
		private const string SHOW_DROP_ID_PREFIX = "fakeShowDropID_";
		private static int sShowDropIDCounter = 0;
		public void ParseShowItems(JSONArray jsonArr)
		{
			ClearCategory("show");
			if(jsonArr != null && jsonArr.Count > 0)
			{
				foreach(JSONNode node in jsonArr)
				{
					JSONClass jsonItem = new JSONClass();
					// Wraps the bare array value under "itemID" so DIItem.Parse reads it the same
					// way as house data.
					jsonItem["itemID"] = node;

					AddDropItemData("show", GetNextFakeShowDropID(), jsonItem);
				}
			}
			CallOnChange();
		}

		public void ClearShowItems()
		{
			ClearCategory("show");
			CallOnChange();
		}
		
		public void ParseHouseEvents(JSONArray json)
		{
			// A null array keeps the old house entries and raises no OnChange.
			if(json == null)
			{
				return;
			}
			ClearCategory("house");
			foreach(JSONNode node in json)
			{
				switch((string)node["class"])
				{
					case "HomeDropItem":
						JSONNode dataNode = node["data"];
						string dropID = dataNode["dropID"];
						AddDropItemData("house", dropID, dataNode);
						break;
				}
			}
			CallOnChange();
		}

		protected override void PickupItem(string dropID)
		{
			if(dropID.StartsWith(SHOW_DROP_ID_PREFIX))
			{
				return;
			}
			SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.receiveHomeDropItem, null,
				"dropID", dropID);
		}

		private static string GetNextFakeShowDropID()
		{
			// The counter is static, so IDs stay unique across calls, e.g. fakeShowDropID_1 and
			// then fakeShowDropID_2.
			++sShowDropIDCounter;
			return SHOW_DROP_ID_PREFIX + sShowDropIDCounter;
		}
	}
}
