/*
 * Simulates an ads provider: every zone reports as available, ShowAds records the zone and raises
 * OnAdsStarted, and OnGUI then draws two buttons that end the ad as a success or a failure through
 * OnAdsFinished.
 */
using System;

namespace ADS
{
	using UnityEngine;

	public class MockAdsImplementation : SingletonBehaviour<MockAdsImplementation>, IAdsImplementation
	{
		private bool showingInProgress
		{
			get { return !string.IsNullOrEmpty(mZoneName); }
		}

		private string mZoneName;
		
		public event Action<string> OnAdsStarted;
		public event Action<bool, string> OnAdsFinished;

		public void Init(AdsImplInfo info)
		{
		}

		public void Clear()
		{
			mZoneName = null;
		}

		public bool IsAdsAvailable(string zoneName)
		{
			return true;
		}

		public bool ShowAds(string zoneName)
		{
			// A null or empty zone leaves showingInProgress false, so no buttons appear and the ad
			// never finishes.
			mZoneName = zoneName;
			
			OnAdsStarted.Call(mZoneName);

			return true;
		}

		private void AdsFinished(bool success)
		{
			// Clears the zone before reporting it, so a handler may start the next ad; handlers
			// receive the zone that was shown.
			string zoneName = mZoneName;
			mZoneName = null;
			
			OnAdsFinished.Call(success, zoneName);
		}

		private void OnGUI()
		{
			// Draws nothing until ShowAds records a zone; AdsFinished or Clear hides the buttons
			// again.
			if (!showingInProgress)
				return;

			GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
			GUILayout.BeginVertical();

			if (GUILayout.Button("AD showing success"))
				AdsFinished(true);

			if (GUILayout.Button("AD showing failed"))
				AdsFinished(false);

			GUILayout.EndVertical();
			GUI.EndGroup();
		}
	}
}
