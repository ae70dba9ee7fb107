/*
 * Shows a challenge category: the base title and description, a countdown timer and, for challenge
 * data, the first-place award, the winner count and the prize pool. The icon is created once in
 * Awake and kept active only while its scroll visibility listener reports it visible. OnDestroy
 * removes the listener subscriptions.
 */
using UnityEngine;
using GarlaRo.Tops.Logic;

namespace GarlaRo.Tops.Interface
{
	public class TIChallengeCategoryDesc : TICategoryDesc 
	{
		public TIChallengeTimer			challengeTimer;
		
		public UILabel					firstPlaceValueLabel;
		public UILabel					playerNumLabel;
		public UILabel					prizePoolValueLabel;
		public ScrollVisibilityListener iconVisibilityListener;
		public GameObject				iconPrefab;
		public GameObject				iconRoot;
		
		GameObject						_icon;
		
		
		void Awake()
		{
			_icon = GameObjectUtils.AddChild(iconRoot, iconPrefab, true, false);
			iconVisibilityListener.OnBecomeVisible += OnIconBecomeVisible;
			iconVisibilityListener.OnBecomeInvisible += OnIconBecomeInvisible;
		}
		
		void OnDestroy()
		{
			if (iconVisibilityListener != null)
			{
				iconVisibilityListener.OnBecomeVisible -= OnIconBecomeVisible;
				iconVisibilityListener.OnBecomeInvisible -= OnIconBecomeInvisible;
			}
		}
		
		public override void UpdateView(TLCategoryDesc data, TIBaseCategoryPresenter presenter)
		{
			base.UpdateView(data, presenter);
			// The icon's visibility is re-read through a single call queued on the event
			// dispatcher, which forces the listener to update before the icon is set.
			SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(ForceIconViewUpdate, false);
			
			TLChallengeCategoryDesc challengeDesc = 
					data as TLChallengeCategoryDesc;

			// The timer gets the description even when it is not challenge data, and a null
			// description makes it hide the countdown. Award labels are set only for challenge
			// data.
			challengeTimer.SetData(challengeDesc, presenter);
			if (challengeDesc != null)
			{
				firstPlaceValueLabel.text = challengeDesc.awardDesc.firstPlace.ToString();
				playerNumLabel.text = presenter.LocalizePlayers(challengeDesc.awardDesc.winningPlacesCount);
				prizePoolValueLabel.text = challengeDesc.awardDesc.awardPool.ToString();
			}
		}
		
		void OnIconBecomeVisible(ScrollVisibilityListener widget)
		{
			UpdateIconView();
		}
		
		void OnIconBecomeInvisible(ScrollVisibilityListener widget)
		{
			UpdateIconView();
		}
		
		void UpdateIconView()
		{
			_icon.SetActive(iconVisibilityListener.isVisible);
		}
		
		void ForceIconViewUpdate()
		{
			iconVisibilityListener.ForceUpdate();
			UpdateIconView();
		}
	}
}
