using System;
using GarlaRo.Tops.Logic;
using UnityEngine;

namespace GarlaRo.Tops.Interface
{
	/// <summary>
	/// The two-way toggle inside a tab: all players or friends in a rating, the current or the
	/// previous ranking in a challenge. A tab without a second ranking keeps the first, and a click
	/// on its second raises OnEmptySecondToggleClick.
	/// </summary>
	public class TIToggleController : MonoBehaviour
	{
		const string KEY_ALL = "ET_TOPS_TOGGLE_ALL";
		const string KEY_FRIENDS = "ET_TOPS_TOGGLE_FRIENDS";
		const string KEY_CURRENT = "ET_TOPS_TOGGLE_CURRENT";
		const string KEY_PREVIOUS = "ET_TOPS_TOGGLE_PREVIOUS";

		public UIToggle firstToggle;
		public UIToggle secondToggle;
		public UILabel firstLabel;
		public UILabel secondLabel;
		public LocalizationObject locObject;

		public event Action OnFirstToggleSelected;
		public event Action OnSecondToggleSelected;
		public event Action OnEmptySecondToggleClick;

		bool mIsFirstTab = true;
		bool mHasSecond;

		public bool isFirstTab
		{
			get { return mIsFirstTab; }
			set
			{
				mIsFirstTab = value;
				firstToggle.value = value;
				secondToggle.value = !value;
			}
		}

		public void Changelabels(TLCategoryPair a_pair)
		{
			mHasSecond = a_pair.secondCategory != null;
			if (!mHasSecond)
			{
				isFirstTab = true;
			}
			locObject.SetLabelKey(string.Empty, firstLabel, a_pair.isChallenge ? KEY_CURRENT : KEY_ALL);
			locObject.SetLabelKey(string.Empty, secondLabel, a_pair.isChallenge ? KEY_PREVIOUS : KEY_FRIENDS);
		}

		public void OnFirstToggleClick()
		{
			if (!mIsFirstTab)
			{
				isFirstTab = true;
				SaveCalls.Call(OnFirstToggleSelected);
			}
		}

		public void OnSecondToggleClick()
		{
			if (!mHasSecond)
			{
				SaveCalls.Call(OnEmptySecondToggleClick);
			}
			else if (mIsFirstTab)
			{
				isFirstTab = false;
				SaveCalls.Call(OnSecondToggleSelected);
			}
		}
	}
}
