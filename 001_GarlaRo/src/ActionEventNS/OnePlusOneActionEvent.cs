/*
 * One-plus-one offer on gold whose constructor also posts its news item, linked back to the event,
 * to the user's news.
 */
using SimpleJSON;

namespace ActionEventNS {
	public class OnePlusOneActionEvent : ActionEvent {
		private Utils.TimeMark mTimeMark;

		/// <summary>
		/// Each construction adds another entry to the user's news list, so build one only per
		/// parsed offer.
		/// </summary>
		public OnePlusOneActionEvent(int timeLeft, UserNews.Data newsData) {
			mTimeMark = new Utils.TimeMark(timeLeft);
			newsData.actionEvent = this;
			Singleton<User>.instance.news.Add(newsData);
		}

		public override ActionEvent.E_Type id { get { return ActionEvent.E_Type.OnePlusOne; } }

		public override bool HasSales(UserResource.EType type) {
			if (type == UserResource.EType.Gold) return true;

			return false;
		}

		public override int GetTime() {
			return mTimeMark.GetTimeToFinishAsInt();
		}
	}
}
