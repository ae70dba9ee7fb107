using UnityEngine;
using winSystem;

/// <summary>
/// The BuffShop scene: the storage window shows there as the buff shop from the scene's start,
/// and closing it leaves the scene.
/// </summary>
public class BuffShopSceneLogic : MonoBehaviour
{
	private void Start()
	{
		Singleton<WinManager>.instance.OnWindowClosed += OnWindowClosed;
		WinHelper.ShowStorage();
	}

	private void OnDestroy()
	{
		Singleton<WinManager>.instance.OnWindowClosed -= OnWindowClosed;
	}

	private void OnWindowClosed(BaseWindow.EType a_type)
	{
		if (a_type == BaseWindow.EType.StorageWindow)
		{
			Singleton<SceneTeleporter>.instance.TryDismissActiveScene();
		}
	}
}
