/*
 * Holds a drop's ID and the itemID read from its JSON; DICategoryItems calls Parse right after
 * construction.
 */
using SimpleJSON;

namespace DropItems
{
	public class DIItem
	{
		public string dropID { get; private set; }
		public int itemID { get; private set; }

		public DIItem()
		{
		}

		public virtual void Parse(string aDropID, JSONNode json)
		{
			dropID = aDropID;
			itemID = json["itemID"].AsInt;
		}
	}
}
