using System;
using System.Collections.Generic;

/// <summary>
/// News for the player, shown in the news window while its condition allows.
/// </summary>
public class UserNews
{
	/// <summary>
	/// One entry: title, text, picture, and the button's caption and action; actionEvent is the
	/// promotion the entry tells of, if any.
	/// </summary>
	public class Data
	{
		public readonly string title;
		public readonly string message;
		public readonly string img;
		public readonly string button;
		public readonly string buttonAction;
		public ActionEventNS.ActionEvent actionEvent;

		public Data(string a_title, string a_message, string a_img, string a_button, string a_buttonAction)
		{
			title = a_title;
			message = a_message;
			img = a_img;
			button = a_button;
			buttonAction = a_buttonAction;
		}

		public Data(string a_title, string a_message, string a_img, string a_button, string a_buttonAction, ActionEventNS.ActionEvent a_actionEvent)
			: this(a_title, a_message, a_img, a_button, a_buttonAction)
		{
			actionEvent = a_actionEvent;
		}
	}

	private readonly Func<bool> mCanShow;
	private List<Data> mData = new List<Data>();

	public UserNews() : this(() => true)
	{
	}

	public UserNews(Func<bool> a_canShow)
	{
		mCanShow = a_canShow;
	}

	public bool hasSomethingToShow
	{
		get { return mData.Count > 0 && mCanShow(); }
	}

	public IList<Data> entries
	{
		get { return mData.AsReadOnly(); }
	}

	public void Add(Data a_data)
	{
		mData.Add(a_data);
	}

	/// <summary>
	/// A copy with the same condition and entries; later changes to either leave the other alone.
	/// </summary>
	public UserNews Clone()
	{
		UserNews clone = new UserNews(mCanShow);
		clone.mData.AddRange(mData);
		return clone;
	}

	public void Reset()
	{
		mData.Clear();
	}
}
