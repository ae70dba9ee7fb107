/*
 * Counts down the time left in a challenge once per second. SetData clears the previous state,
 * shows the current time and adds a one-second tick only while time remains. Each tick redraws the
 * label and removes itself once the time reaches zero.
 */
using UnityEngine;
using GarlaRo.Tops.Logic;

namespace GarlaRo.Tops.Interface
{
	public class TIChallengeTimer : MonoBehaviour
	{
		public GameObject 				timerView;
		public UILabel					timerLabel;
		public GameObject				noTimerView;
		
		TLChallengeCategoryDesc			_challengeDesc;
		TIBaseCategoryPresenter			_presenter;

		public void SetData(TLChallengeCategoryDesc challengeDesc, TIBaseCategoryPresenter presenter)
		{
			// Clearing first removes the tick added for earlier data before a new one may be
			// added.
			ClearAll();
			_challengeDesc = challengeDesc;
			_presenter = presenter;
			
			bool hasTimer = UpdateTimer();
			if (hasTimer)
			{
				Singleton<Timer>.instance.AddTickTimer(TickTimer, 1.0f);
			}
		}
		
		public void Hide()
		{
			SetViewVisibility(false);
		}
		
		void OnDestroy()
		{
			ClearAll();
		}
		
		void ClearAll()
		{
			Singleton<Timer>.instance.Remove(TickTimer);
			_presenter = null;
			_challengeDesc = null;
		}
		
		void TickTimer()
		{
			bool hasTimer = UpdateTimer();
			if (!hasTimer)
			{
				Singleton<Timer>.instance.Remove(TickTimer);
			}
		}

		bool UpdateTimer()
		{
			if (_challengeDesc == null || _presenter == null)
			{
				Hide();
				return false;
			}
			int time = _challengeDesc.currentChallengeTime.GetTimeToFinishAsInt();
			SetViewVisibility(time > 0);
			// At zero or below, for example with 0 seconds left, the no-timer view is shown and
			// the label keeps its old text.
			if (time <= 0)
			{
				return false;
			}
			
			timerLabel.text = _presenter.LocalizeTime(time);
			
			return true;
		}
		
		void SetViewVisibility(bool showTimer)
		{
			timerView.SetActive(showTimer);
			if (noTimerView != null)
			{
				noTimerView.SetActive(!showTimer);
			}
		}
	}
}
