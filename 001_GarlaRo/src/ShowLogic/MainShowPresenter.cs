using System;
using UnityEngine;
using winSystem;

namespace ShowLogic
{
	/// <summary>
	/// Plays the show whose result TVShow holds: it runs SHOW_TIME seconds, not counting while
	/// TVShow is paused, then opens WinShowWindow or LoseShowWindow, whose buttons lead to the
	/// actions given. It offers SpeedUpShowWindow as it starts; speeding up ends the show at once.
	/// </summary>
	public class MainShowPresenter
	{
		public const float SHOW_TIME = 15f;

		public event Action OnSpeedUpShowFinish;

		private float mTimeLeft;
		private Action mOnExit;
		private Action mOnNewShow;

		public MainShowPresenter(Action a_onExit, Action a_onNewShow)
		{
			mOnExit = a_onExit;
			mOnNewShow = a_onNewShow;
		}

		public void Play()
		{
			mTimeLeft = SHOW_TIME;
			SingletonBehaviour<EventDispatcher>.instance.OnUpdate += Update;
			WinHelper.ShowSpeedUpShowWindow(this);
		}

		public void SpeedUpShow()
		{
			mTimeLeft = 0f;
			SaveCalls.Call(OnSpeedUpShowFinish);
		}

		/// <summary>
		/// Ends the show without a result, as when its scene is left.
		/// </summary>
		public void Stop()
		{
			SingletonBehaviour<EventDispatcher>.instance.OnUpdate -= Update;
		}

		private void Update()
		{
			TVShow show = Singleton<TVShow>.instance;
			if (show.isPaused)
			{
				return;
			}
			mTimeLeft -= Time.deltaTime;
			if (mTimeLeft > 0f)
			{
				return;
			}
			Stop();
			if (show.isWin)
			{
				WinHelper.ShowWinShowWindow(Singleton<Social.SNManager>.instance.socialNetworkMode);
			}
			else
			{
				WinHelper.ShowLoseShowWindow();
				// A window open before it keeps the lose window waiting, without its actions.
				LoseShowWindow window = Singleton<WinManager>.instance.activeWindow as LoseShowWindow;
				if (window != null)
				{
					window.OnCloseBtn = mOnExit;
					window.OnNewShowBtn = mOnNewShow;
				}
			}
		}
	}
}
