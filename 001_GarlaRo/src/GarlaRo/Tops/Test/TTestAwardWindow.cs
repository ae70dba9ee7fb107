/*
 * Test component that cycles through five hard-coded award windows. Start builds the award infos
 * from gold, silver, place and challenge name, then shows the first one. Each time any window
 * closes, the next info is shown, wrapping to the first after the last. The close-event
 * subscription made in Start is removed in OnDestroy.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using GarlaRo.Tops.Interface.Award;

namespace GarlaRo.Tops.Test
{
	public class TTestAwardWindow : MonoBehaviour
	{
		private int _infoIndex;
		private List<TIAwardWinInfo> _infos;
		
		private void Start()
		{
			_infoIndex = -1;
			_infos = new List<TIAwardWinInfo>();
			Singleton<winSystem.WinManager>.instance.OnWindowClosed += OnWindowClosed;
			AddInfo(1, 0, 3, "One Gold");
			AddInfo(100, 100000, 1, "Big win!!!");
			AddInfo(0, 0, 10000000, "Big place no win");
			AddInfo(0, 0, 1, "Small place no win");
			AddInfo(1, 1, 3098, "One Gold One silver");
			ShowInfo();
		}

		private void OnDestroy()
		{
			Singleton<winSystem.WinManager>.instance.OnWindowClosed -= OnWindowClosed;
		}
		
		private void AddInfo(int gold, int silver, int place, string challengeName)
		{
			List<UserResource> rewards = new List<UserResource>();
			// Zero amounts are skipped, so an info such as the two place-only ones carries no
			// rewards at all.
			if (gold > 0) rewards.Add(new UserResource(UserResource.EType.Gold, gold.ToString()));
			if (silver > 0) rewards.Add(new UserResource(UserResource.EType.Silver, silver.ToString()));
			TIAwardWinInfo info = new TIAwardWinInfo(place, rewards.ToArray(), challengeName,
					OnGetRewardCallback);
			_infos.Add(info);
		}

		private void OnGetRewardCallback()
		{
			Debug.Log("[TTestAwardWindow] OnGetRewardCallback()");
		}

		private void OnWindowClosed(winSystem.BaseWindow.EType type)
		{
			ShowInfo();
		}

		private void ShowInfo()
		{
			_infoIndex++;
			if (_infoIndex >= _infos.Count) _infoIndex = 0;
			Singleton<winSystem.WinManager>.instance.ShowWindow(_infos[_infoIndex]);
		}
	}
}
