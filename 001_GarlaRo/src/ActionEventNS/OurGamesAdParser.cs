/*
 * Builds an OurGamesAdInfo event and lets it parse the entry.
 */
using SimpleJSON;

namespace ActionEventNS {
	class OurGamesAdParser : IActionEventParser {
		public ActionEvent Parse (JSONNode json) {
			OurGamesAdInfo adInfo = new OurGamesAdInfo();
			adInfo.Parse (json);
			return adInfo;
		}
	}
}
