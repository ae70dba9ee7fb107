/*
 * Adds friendSysID, read from the "playerSysID" key, to what DIItem parses.
 */
using SimpleJSON;

namespace DropItems.House
{
	public class DIHouseItem : DIItem
	{
		public int friendSysID { get; private set; }

		public DIHouseItem()
		{
		}

		public override void Parse(string aDropID, JSONNode json)
		{
			base.Parse(aDropID, json);
			friendSysID = json["playerSysID"].AsInt;
		}
	}
}
