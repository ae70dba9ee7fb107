using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene's loader. At the scene's start it waits for the server's answers if the scene was told
/// to (WaitForServerRequest before going to it), then lets the scene set itself up in
/// OnSceneLoadFinish; once the scene has marked its main part finished, the scene counts as loaded
/// (SceneTeleporter.OnSceneLoaded).
/// </summary>
public abstract class ObjectsLoadingManager : MonoBehaviour
{
	private static bool sWaitForServer;

	protected bool mainPartFinished { get; set; }

	public static void WaitForServerRequest()
	{
		sWaitForServer = true;
	}

	protected abstract void OnSceneLoadFinish();

	protected virtual bool isLoaded
	{
		get { return mainPartFinished; }
	}

	private void Awake()
	{
		Singleton<SceneTeleporter>.instance.WaitForLoader();
	}

	private IEnumerator Start()
	{
		if (sWaitForServer)
		{
			bool answered = false;
			SingletonBehaviour<RequestBehaviour>.instance.WaitForAllRequestsComplete(() => answered = true);
			yield return new WaitUntil(() => answered);
			sWaitForServer = false;
		}
		OnSceneLoadFinish();
		yield return new WaitUntil(() => isLoaded);
		Singleton<SceneTeleporter>.instance.OnLoadingFinished();
	}
}

/// <summary>
/// A loader whose scene also waits for the objects it registers while they load.
/// </summary>
public abstract class TVShowObjectLoadingManager : ObjectsLoadingManager
{
	private readonly List<ILoadable> mLoadables = new List<ILoadable>();

	/// <summary>
	/// An object already loaded is not waited for.
	/// </summary>
	public void TryToRegisterLoadableObject(ILoadable a_object)
	{
		if (a_object.inProgress)
		{
			mLoadables.Add(a_object);
		}
	}

	protected override bool isLoaded
	{
		get { return base.isLoaded && mLoadables.TrueForAll(l => !l.inProgress); }
	}
}
