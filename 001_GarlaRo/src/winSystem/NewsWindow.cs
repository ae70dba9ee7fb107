using System.Collections.Generic;
using UnityEngine;

namespace winSystem
{
	/// <summary>
	/// Shows the news one entry at a time: title, text and button. Showing an entry counts as a show
	/// of its promotion. The button does the entry's action ("url:address" opens the address), then
	/// shows the next entry or, after the last, closes the window.
	/// </summary>
	public class NewsWindow : BaseWindow
	{
		private const string URL_ACTION = "url:";

		public UILabel titleLabel;
		public UILabel messageLabel;
		public UILabel buttonLabel;

		private IList<UserNews.Data> mEntries;
		private int mIndex;

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.NewsWindow; }
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			mEntries = ((NewsWindowInfo)a_info).news.entries;
			ShowEntry(0);
		}

		public void OnButtonClick()
		{
			string action = mEntries[mIndex].buttonAction;
			if (action.StartsWith(URL_ACTION))
			{
				Application.OpenURL(action.Substring(URL_ACTION.Length));
			}
			if (mIndex + 1 < mEntries.Count)
			{
				ShowEntry(mIndex + 1);
			}
			else
			{
				Close();
			}
		}

		private void ShowEntry(int a_index)
		{
			mIndex = a_index;
			UserNews.Data entry = mEntries[a_index];
			titleLabel.text = entry.title;
			messageLabel.text = entry.message;
			buttonLabel.text = entry.button;
			if (entry.actionEvent != null)
			{
				entry.actionEvent.OnActionShowed();
			}
		}
	}
}
