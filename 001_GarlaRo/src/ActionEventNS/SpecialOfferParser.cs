/*
 * Builds a SpecialOffer event and lets it parse the entry.
 */
using SimpleJSON;

namespace ActionEventNS {
	public class SpecialOfferParser : IActionEventParser {
		public ActionEvent Parse(JSONNode json) {
			var specialOffer = new SpecialOffer();
			specialOffer.Parse(json);
			return specialOffer;
		}
	}
}
