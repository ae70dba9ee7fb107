using System;
using System.Collections.Generic;
using System.Linq;
using Scene.History;
using UnityEngine;
using winSystem;

/// <summary>
/// A scene the game goes to: its name, the state it opens with and, once left, the window that
/// was open in it.
/// </summary>
public class SceneData
{
	public enum E_Name
	{
		Loading,
		LoadBundles,
		CharacterCreation,
		City,
		House,
		ChooseShop,
		ClothShop,
		BeautyShop,
		BuffShop,
		ShowRoom,
		ShowTypeSelect,
		Show,
		TrainingRoom,
		OfficeScene,
		Tops,
		TopsThisWeek,
		TopsLastWeek,
		friendHome
	}

	public readonly E_Name name;
	internal SHData state;
	internal BaseWindowInfo openedWindow;

	/// <summary>
	/// "Scene/arg/arg": the arguments after the scene's name are the state it opens with.
	/// </summary>
	public SceneData(string a_path)
	{
		int slash = a_path.IndexOf('/');
		name = (E_Name)Enum.Parse(typeof(E_Name), slash < 0 ? a_path : a_path.Substring(0, slash));
		state = slash < 0 ? null : new SHData(a_path.Substring(slash + 1));
	}
}

/// <summary>
/// The scene's controller that the back button asks before it leaves the scene.
/// </summary>
public interface IPushableViewController
{
	void WillPopCurrensScene();

	bool ShouldPopCurrentScene();

	void DidPopCurrensScene();
}

/// <summary>
/// Goes from scene to scene by shortcut paths and keeps the history that the back button goes
/// back along. A scene left is remembered with its state and its open window, which come back
/// when the scene is returned to. Of two goes in one frame the later wins.
/// </summary>
public class SceneTeleporter : Singleton<SceneTeleporter>
{
	public event Action OnSceneLoaded;
	public event Action OnSceneStartUnload;
	public event Action OnSceneUnloaded;

	private readonly List<SceneData> mHistory = new List<SceneData>();
	private SceneData mCurScene;
	private SceneData mLoading;
	private ISHObject mHistoryObject;
	private BaseWindowInfo mOpenedWindow;
	private bool mWaitForLoader;

	public SceneData curScene
	{
		get
		{
			SyncWithLevel();
			return mCurScene;
		}
	}

	public void GoByShortcut(string a_shortcut)
	{
		GoByShortcut(a_shortcut, true, true);
	}

	/// <summary>
	/// Opens the scene of the path. The scene left goes into the history, with its state if
	/// a_saveState, unless a_addToHistory is false; going to a scene of the history drops the
	/// scenes after it.
	/// </summary>
	public void GoByShortcut(string a_shortcut, bool a_addToHistory, bool a_saveState)
	{
		SceneData current = curScene;
		SceneData next = new SceneData(a_shortcut);
		int index = mHistory.FindIndex(s => s.name == next.name);
		if (index >= 0)
		{
			mHistory.RemoveRange(index, mHistory.Count - index);
		}
		else if (a_addToHistory && mLoading == null)
		{
			if (!a_saveState)
			{
				current.state = null;
			}
			else if (mHistoryObject != null)
			{
				current.state = mHistoryObject.GetCurrentState();
			}
			current.openedWindow = a_saveState ? mOpenedWindow : null;
			mHistory.Add(current);
		}
		Load(next);
	}

	/// <summary>
	/// The back button's way out of a scene: the scene's controller may keep it (to close a part of
	/// its own first); otherwise the previous scene of the history opens as it was left, and with
	/// no previous scene the game asks whether to quit.
	/// </summary>
	public void TryDismissActiveScene()
	{
		SyncWithLevel();
		IPushableViewController controller = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<IPushableViewController>().FirstOrDefault();
		if (controller != null)
		{
			controller.WillPopCurrensScene();
		}
		if ((controller == null || controller.ShouldPopCurrentScene()) && mHistory.Count > 0)
		{
			SceneData previous = mHistory[mHistory.Count - 1];
			mHistory.RemoveAt(mHistory.Count - 1);
			Load(previous);
		}
		else if (controller == null && mHistory.Count == 0)
		{
			WinHelper.ShowExitWindow();
		}
		if (controller != null)
		{
			controller.DidPopCurrensScene();
		}
	}

	/// <summary>
	/// The scene's history object applies the state the scene opens with; false when there is none.
	/// </summary>
	public bool OnSceneHistoryObjectLoaded(ISHObject a_object)
	{
		mHistoryObject = a_object;
		if (curScene.state == null)
		{
			return false;
		}
		a_object.ApplyState(curScene.state, true);
		return true;
	}

	/// <summary>
	/// The window open in the scene, to open again when the scene is returned to.
	/// </summary>
	public void SaveOpenedWindow(BaseWindowInfo a_info)
	{
		mOpenedWindow = a_info;
	}

	/// <summary>
	/// The scene being loaded has a loader (see ObjectsLoadingManager): the scene counts as loaded
	/// when the loader says so, not on its first frame.
	/// </summary>
	public void WaitForLoader()
	{
		mWaitForLoader = true;
	}

	/// <summary>
	/// The scene has loaded all it waited for.
	/// </summary>
	public void OnLoadingFinished()
	{
		BaseWindowInfo window = curScene.openedWindow;
		curScene.openedWindow = null;
		if (window != null)
		{
			Singleton<WinManager>.instance.ShowWindow(window);
		}
		SaveCalls.Call(OnSceneLoaded);
	}

	/// <summary>
	/// A level loaded past the teleporter (the game's restart) starts a new history.
	/// </summary>
	private void SyncWithLevel()
	{
		if (mCurScene == null || mCurScene.name.ToString() != Application.loadedLevelName)
		{
			mHistory.Clear();
			mHistoryObject = null;
			mCurScene = new SceneData(Application.loadedLevelName);
		}
	}

	private void Load(SceneData a_scene)
	{
		mLoading = a_scene;
		mWaitForLoader = false;
		SaveCalls.Call(OnSceneStartUnload);
		SingletonBehaviour<EventDispatcher>.instance.OnLevelLoaded -= OnLevelLoaded;
		SingletonBehaviour<EventDispatcher>.instance.OnLevelLoaded += OnLevelLoaded;
		Application.LoadLevel(a_scene.name.ToString());
	}

	private void OnLevelLoaded()
	{
		SingletonBehaviour<EventDispatcher>.instance.OnLevelLoaded -= OnLevelLoaded;
		mCurScene = mLoading.name.ToString() == Application.loadedLevelName ? mLoading : null;
		mLoading = null;
		mHistoryObject = null;
		mOpenedWindow = null;
		SaveCalls.Call(OnSceneUnloaded);
		if (!mWaitForLoader)
		{
			SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(OnLoadingFinished);
		}
	}
}

/// <summary>
/// The device's back button: closes the active window if it lets the button close it, else
/// leaves the scene as SceneTeleporter.TryDismissActiveScene does.
/// </summary>
public class BackButton : MonoBehaviour
{
	public void OnClick()
	{
		BaseWindow window = Singleton<WinManager>.instance.activeWindow;
		if (window == null)
		{
			Singleton<SceneTeleporter>.instance.TryDismissActiveScene();
		}
		else if (window.CanBeClosedWithBackButton())
		{
			window.Close();
		}
	}
}
