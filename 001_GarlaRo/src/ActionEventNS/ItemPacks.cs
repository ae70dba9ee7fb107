/*
 * Wraps a timed offer of consumable packs: Parse reads the finish time and a list of item ids, and
 * resolves each id to a PackItem through the Shop singleton. GetTime reports the seconds left, or
 * 0 before Parse has run. HasSales is false for every resource type.
 */
using SimpleJSON;

namespace ActionEventNS {
	public class ItemPacks : ActionEvent {
        private PackItem[] items;
        private Utils.TimeMark mTimeMark;

		public override ActionEvent.E_Type id { get { return ActionEvent.E_Type.ItemPacks; } }

		public override bool HasSales(UserResource.EType type) {
			return false;
		}

		public override void Parse(JSONNode data) {
			base.Parse(data);

			// The ids are read from "params"."items"; ids the shop does not resolve are stored as
			// returned, in their original position.
			var itemsJson = data["params"]["items"];
			mTimeMark = new Utils.TimeMark(data["date_finish"].AsInt);

			items = new PackItem[itemsJson.Count];
			for(int i = 0; i < items.Length; i++) {
				items[i] = Shop.Instance.GetConsumableById(itemsJson[i].AsInt);
			}
		}

		public override int GetTime() {
			if (mTimeMark == null) return 0;
			return mTimeMark.GetTimeToFinishAsInt();
		}
     
		public PackItem[] GetItems() {
			return items;
		}
	}
}
