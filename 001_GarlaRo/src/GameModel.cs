using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's start and hub: creates the game's parts, sets them going, and on restart resets the
/// player's data and starts again.
/// </summary>
public class GameModel : Singleton<GameModel>
{
	/// <summary>
	/// The scene the game starts in.
	/// </summary>
	public const string START_SCENE = "Loading";

	public event Action OnGameRestart;

	public ABTests abTests = new ABTests();

	private ADS.FCAdsManager mAdsManager;
	private AppsFlyerWrapper mAppsFlyer;

	/// <summary>
	/// Sets the game going; the start scene is loaded.
	/// </summary>
	public void Start()
	{
		Debug.Log("GameModel: started");
		if (mAdsManager == null)
		{
			// Once a run: the conversion tracking subscribes static handlers.
			mAdsManager = new ADS.FCAdsManager(new ADS.FCAdsFactory());
			FCGoogleConversionTracking.Init();
		}
		if (mAppsFlyer == null)
		{
			mAppsFlyer = new AppsFlyerWrapper();
		}
	}

	public ADS.FCAdsManager GetAdsManager()
	{
		return mAdsManager;
	}

	public static void RestartGame()
	{
		instance.Restart();
	}

	private void Restart()
	{
		Debug.Log("GameModel: restart");
		SaveCalls.Call(OnGameRestart);
		mAppsFlyer.Dispose();
		mAppsFlyer = null;
		foreach (IDataContainer container in GetDataContainers())
		{
			container.Reset();
		}
		Application.LoadLevel(START_SCENE);
		Start();
	}

	/// <summary>
	/// Every container of the player's data that the game holds.
	/// </summary>
	private IEnumerable<IDataContainer> GetDataContainers()
	{
		yield return abTests;
	}
}
