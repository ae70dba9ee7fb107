/*
 * Turns a JSON ad description into one news item. Parse stores the item both in this event's own
 * news list and in the user's global news, and it records the button icon. Whether the ad can be
 * shown, and what happens once it has been shown, are both decided by the
 * OurGamesAdShowingController singleton.
 */
using System;
using System.Linq;

namespace ActionEventNS
{
	class OurGamesAdInfo: ActionEvent
	{
		private UserNews news;
		public OurGamesAdInfo()
		{
			news = new UserNews(() => true);
		}
		public string buttonIcon
		{
			get;
			private set;
		}

		public override ActionEvent.E_Type id
		{
			get
			{
				return ActionEvent.E_Type.OurGamesAds;
			}
		}

		public override bool HasSales(UserResource.EType type)
		{
			return false;
		}

		public override int GetTime()
		{
			return 0;
		}

		public override void OnActionShowed()
		{
			Singleton<OurGamesAdShowingController>.instance.OnADShowed();
		}

		public override bool canShow
		{
			get
			{
				return Singleton<OurGamesAdShowingController>.instance.canShow;
			}
		}

		public override void Parse(SimpleJSON.JSONNode json)
		{
			// Clearing first means parsing again replaces the item instead of adding a second one.
			news.Reset();
			var action = new System.Text.StringBuilder("url:");
			action.Append((string)json["button_action"]);
			// For example, "open?net=[net]&id=[userId]" becomes "url:open?net=fb&id=" followed by
			// the player's systemId.
			action.Replace("[net]", "fb");
			action.Replace("[userId]", Singleton<User>.instance.playerData.systemId.ToString());
			var data = new UserNews.Data((string)json["title"], (string)json["message"], (string)json["img"], (string)json["button"], action.ToString(), this);
			news.Add(data);

			Singleton<User>.instance.news.Add(data);

			buttonIcon = (string)json["params"]["icon"];
			base.Parse(json);
		}

		public void ShowNewsWindow()
		{
			// The window gets the result of Clone, not the news field itself.
			winSystem.WinHelper.ShowNews(news.Clone());
		}

	}
}
