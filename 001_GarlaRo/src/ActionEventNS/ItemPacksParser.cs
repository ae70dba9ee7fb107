/*
 * Builds an ItemPacks event by running its own Parse on the entry.
 */
using SimpleJSON;

namespace ActionEventNS {
	class ItemPacksParser : IActionEventParser {
		public ActionEvent Parse (JSONNode json) {
			ItemPacks pack = new ItemPacks();
			pack.Parse (json);
			return pack;
		}
	}
}
