/*
 * Turns a promo entry into a news item from five text fields, then creates the timed one-plus-one
 * event.
 */
using SimpleJSON;

namespace ActionEventNS {
	public class OnePlusOneActionEventParser : IActionEventParser {
		public ActionEvent Parse(JSONNode json) {
			var newsData = new UserNews.Data(
				(string)json["title"],
				(string)json["message"],
				(string)json["img"],
				(string)json["button"],
				(string)json["button_action"]
			);
			// date_finish is handed over as the time left, not as a timestamp.
			var onePlusOne = new OnePlusOneActionEvent(json["date_finish"].AsInt, newsData);
			return onePlusOne;
		}
	}
}
