using System;
using System.Collections.Generic;
using UnityEngine;

namespace winSystem
{
	/// <summary>
	/// Opens and closes the windows. One window is active at a time: another info waits in turn
	/// until the open windows close, unless it is urgent. While the game starts, the windows that
	/// are not urgent wait for the scene it starts in (see Hold). A window object comes from the
	/// prefab "Windows/&lt;type&gt;" and is kept, closed, for the next info of its type until the
	/// scene changes (or destroyed at once when WindowToRegister says so).
	/// </summary>
	public class WinManager : IDataContainer
	{
		private const string PREFAB_PATH = "Windows/";
		private const int SORTING_STEP = 10;

		public event Action<BaseWindow.EType> OnWindowClosed;

		private readonly List<BaseWindow> mOpened = new List<BaseWindow>();
		private readonly List<BaseWindow> mWindows = new List<BaseWindow>();
		private readonly List<BaseWindowInfo> mWaiting = new List<BaseWindowInfo>();
		private GameObject mRoot;
		private bool mHeld;

		/// <summary>
		/// The open windows, the active one last.
		/// </summary>
		public IList<BaseWindow> openedWindows
		{
			get { return mRoot == null ? new BaseWindow[0] : mOpened.ToArray(); }
		}

		public BaseWindow activeWindow
		{
			get { return mRoot != null && mOpened.Count > 0 ? mOpened[mOpened.Count - 1] : null; }
		}

		public void ShowWindow(BaseWindowInfo a_info)
		{
			if (mRoot == null)
			{
				CreateRoot();
			}
			if (mOpened.Exists(w => a_info.Repeats(w.shownInfo)) || mWaiting.Exists(a_info.Repeats))
			{
				return;
			}
			if ((mOpened.Count > 0 || mHeld) && !a_info.isUrgent)
			{
				mWaiting.Add(a_info);
				return;
			}
			Open(a_info);
		}

		public void CloseWindow(BaseWindow a_window)
		{
			if (!mOpened.Remove(a_window))
			{
				return;
			}
			BaseWindow.EType type = a_window.windowType;
			a_window.Hide();
			if (WindowToRegister.destroyAfterClosing)
			{
				DestroyWindow(a_window);
			}
			SaveCalls.Call(OnWindowClosed, type);
			OpenWaiting();
		}

		/// <summary>
		/// From now until Release, the windows that are not urgent wait, even with none open: the
		/// game holds those it asks for while it starts, until the scene it starts in has come.
		/// </summary>
		public void Hold()
		{
			mHeld = true;
		}

		public void Release()
		{
			mHeld = false;
			OpenWaiting();
		}

		private void OpenWaiting()
		{
			if (mOpened.Count == 0 && mWaiting.Count > 0 && !mHeld)
			{
				BaseWindowInfo next = mWaiting[0];
				mWaiting.RemoveAt(0);
				Open(next);
			}
		}

		/// <summary>
		/// Closes the open windows of the type and drops its waiting infos.
		/// </summary>
		public void CloseWindow(BaseWindow.EType a_type)
		{
			mWaiting.RemoveAll(i => i.windowType == a_type);
			foreach (BaseWindow window in mOpened.FindAll(w => w.windowType == a_type))
			{
				CloseWindow(window);
			}
		}

		public void CloseActiveWindow()
		{
			if (mOpened.Count > 0)
			{
				CloseWindow(activeWindow);
			}
		}

		private void Open(BaseWindowInfo a_info)
		{
			BaseWindow window = mWindows.Find(w => w.windowType == a_info.windowType && w.closed && !mOpened.Contains(w));
			if (window == null)
			{
				GameObject go = NGUITools.AddChild(mRoot, Resources.Load<GameObject>(PREFAB_PATH + a_info.windowType));
				window = go.GetComponent<BaseWindow>();
				if (window == null)
				{
					window = go.AddComponent<BaseWindow>();
				}
				mWindows.Add(window);
			}
			mOpened.Add(window);
			window.Show(a_info, mOpened.Count * SORTING_STEP);
		}

		private void DestroyWindow(BaseWindow a_window)
		{
			mWindows.Remove(a_window);
			UnityEngine.Object.Destroy(a_window.gameObject);
		}

		/// <summary>
		/// The windows live under a root kept over scene loads; when the engine has destroyed it,
		/// every window went with it.
		/// </summary>
		private void CreateRoot()
		{
			mOpened.Clear();
			mWindows.Clear();
			mWaiting.Clear();
			mRoot = new GameObject("Windows", typeof(WindowsRoot));
			UnityEngine.Object.DontDestroyOnLoad(mRoot);
		}

		/// <summary>
		/// Drops every window, open or waiting: the game starts again without them.
		/// </summary>
		public void Reset()
		{
			if (mRoot != null)
			{
				UnityEngine.Object.Destroy(mRoot);
			}
			mRoot = null;
			mWaiting.Clear();
			mHeld = false;
		}

		/// <summary>
		/// A new scene closes the windows that close on scene unload, and drops the closed ones.
		/// </summary>
		internal void OnLevelLoaded()
		{
			foreach (BaseWindow window in mOpened.ToArray())
			{
				if (window.NeedToCloseOnSceneUnload())
				{
					CloseWindow(window);
				}
			}
			foreach (BaseWindow window in mWindows.ToArray())
			{
				if (!mOpened.Contains(window))
				{
					DestroyWindow(window);
				}
			}
		}
	}

	/// <summary>
	/// The object the windows live under: tells WinManager of each level load.
	/// </summary>
	public class WindowsRoot : MonoBehaviour
	{
		private void OnLevelWasLoaded(int a_level)
		{
			Singleton<WinManager>.instance.OnLevelLoaded();
		}
	}
}
