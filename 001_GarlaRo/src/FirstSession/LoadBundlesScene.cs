using System;
using UnityEngine;

/// <summary>
/// The screen the player waits on while the first session's bundles load: it shows how much of
/// them is in, loads faster meanwhile, and raises OnLoadingComplete once the load has ended.
/// </summary>
public class LoadBundlesScene : MonoBehaviour
{
	public static event Action OnLoadingComplete;

	public UILabel progressLabel;

	/// <summary>
	/// The fast mode ends with the load; a load ended already leaves it off.
	/// </summary>
	private void Start()
	{
		if (GameModel.instance.dataManager.isBundlesLoading)
		{
			GameModel.instance.dataManager.OnEnterFastLoadingMode();
		}
	}

	private void Update()
	{
		DataManager dataManager = GameModel.instance.dataManager;
		progressLabel.text = (dataManager.overallSize > 0 ? dataManager.loadedSize * 100 / dataManager.overallSize : 100) + "%";
		if (!dataManager.isBundlesLoading)
		{
			enabled = false;
			SaveCalls.Call(OnLoadingComplete);
		}
	}
}
