using UnityEngine;

namespace winSystem
{
	/// <summary>
	/// The windows that stay over every scene: the loading icon.
	/// </summary>
	public class PermanentWindows : ResourceSingletonBehaviour<PermanentWindows>
	{
		public LoadingIcon loadingIcon;
	}

	/// <summary>
	/// Shows its icon while any lock is taken.
	/// </summary>
	public class LoadingIcon : MonoBehaviour
	{
		public GameObject icon;

		private MultipleLock mLock = new MultipleLock();

		public bool isShown
		{
			get { return mLock.locked; }
		}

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
