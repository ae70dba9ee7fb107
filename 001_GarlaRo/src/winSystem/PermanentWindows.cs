using UnityEngine;

namespace winSystem
{
	/// <summary>
	/// The windows that stay over every scene: the loading icon, the notification hint and the
	/// input blocker.
	/// </summary>
	public class PermanentWindows : ResourceSingletonBehaviour<PermanentWindows>
	{
		public LoadingIcon loadingIcon;
		public NotificationHint notificationHint;
		public InputBlocker inputBlocker;

		/// <summary>
		/// No tap reaches the screen until the next scene is loaded.
		/// </summary>
		public void LockClicksUntilSceneUnloading()
		{
			inputBlocker.gameObject.SetActive(true);
		}

		private void Awake()
		{
			inputBlocker.gameObject.SetActive(false);
		}

		private void OnLevelWasLoaded(int a_level)
		{
			inputBlocker.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// While active, a screen-wide collider over everything that takes every tap.
	/// </summary>
	public class InputBlocker : MonoBehaviour
	{
	}

	/// <summary>
	/// Shows a message over the screen for a few seconds.
	/// </summary>
	public class NotificationHint : MonoBehaviour
	{
		private const float SHOW_TIME = 3f;

		public UILabel label;

		public void ShowMessage(string a_message)
		{
			label.text = a_message;
			label.gameObject.SetActive(true);
			CancelInvoke("Hide");
			Invoke("Hide", SHOW_TIME);
		}

		private void Hide()
		{
			label.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows its icon while any lock is taken.
	/// </summary>
	public class LoadingIcon : MonoBehaviour
	{
		public GameObject icon;

		private MultipleLock mLock = new MultipleLock();

		public void Lock(string a_mark, bool a_strict)
		{
			mLock.Lock(a_mark, a_strict);
			icon.SetActive(true);
		}

		public void Unlock(string a_mark, bool a_strict)
		{
			mLock.Unlock(a_mark, a_strict);
			icon.SetActive(mLock.locked);
		}

		public void Reset()
		{
			mLock.Reset();
			icon.SetActive(false);
		}
	}
}
