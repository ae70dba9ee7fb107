using System.Collections.Generic;
using UnityEngine;
using winSystem;

/// <summary>
/// The scene's top panel: its counters and badges, the hint bubble they show and the table they
/// sit in. While a window is open its components take no taps, and the scene's panel hears which
/// window locked and unlocked them.
/// </summary>
public class TopPanel : MonoBehaviour
{
	public Camera eventCamera;
	public TopPanelTable topLeftTable;
	public TopPanelHintController hintController;

	protected List<TopPanelComponent> mComponents = new List<TopPanelComponent>();

	private BaseWindow.EType mLockedBy = BaseWindow.EType.None;

	public static TopPanel instance { get; private set; }

	protected virtual void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The scene's components are all in place once every object has woken.
	/// </summary>
	protected virtual void Start()
	{
		mComponents.AddRange(FindObjectsOfType<TopPanelComponent>());
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// One hint at a time; another component's hint replaces it.
	/// </summary>
	public void ShowHint(GameObject a_component, string a_text)
	{
		hintController.ShowHint(a_component, a_text);
	}

	public void HideAllComponentsExceptCloseButton()
	{
		foreach (TopPanelComponent component in mComponents)
		{
			component.Disable();
		}
	}

	protected virtual void SetClickEnable(bool a_value)
	{
		foreach (TopPanelComponent component in mComponents)
		{
			component.SetClickEnable(a_value);
		}
	}

	protected virtual void OnLockClicks(BaseWindow.EType a_type = BaseWindow.EType.None)
	{
	}

	protected virtual void OnUnlockClicks(BaseWindow.EType a_type = BaseWindow.EType.None)
	{
	}

	/// <summary>
	/// Follows the active window: a newly active window locks the clicks, the one before it
	/// unlocks first.
	/// </summary>
	private void LateUpdate()
	{
		BaseWindow window = Singleton<WinManager>.instance.activeWindow;
		BaseWindow.EType type = window != null ? window.windowType : BaseWindow.EType.None;
		if (type == mLockedBy)
		{
			return;
		}
		if (mLockedBy != BaseWindow.EType.None)
		{
			OnUnlockClicks(mLockedBy);
		}
		mLockedBy = type;
		SetClickEnable(type == BaseWindow.EType.None);
		if (type != BaseWindow.EType.None)
		{
			OnLockClicks(type);
		}
	}
}
