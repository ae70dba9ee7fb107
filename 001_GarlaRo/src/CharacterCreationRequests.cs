/*
 * Runs the first-session flow up to a finish callback. Run either fills in a new user's data or,
 * for an existing user, goes straight to loading the bundles for the player's sex, through the
 * LoadBundles scene when needed, and then to the CharacterCreation scene. Once that scene loads,
 * the remaining first-session bundles start loading at low priority. A MultipleLock then keeps the
 * finish callback waiting until the bundle key and, for a new user, the createUser key are
 * unlocked. The chosen appearance is sent to the server, and its answer triggers the final bundle
 * check.
 */
using UnityEngine;
using SimpleJSON;
using System;
using Statistics;

public class CharacterCreationRequests : IGetRequestAnswer, IDisposable {
	/// <summary>
	/// Keys of the two conditions the finish lock is given.
	/// </summary>
	private const string LOCK_USER_CREATED = "user_created";
	private const string LOCK_ALL_FS_BUNDLES_LOADED = "all_bundles_loaded";

	private Action mOnFinish;
	private MultipleLock mFinishAllLock;
	private UserToRegister mUserToRegister;
	private DataManager mDataManager;
	/// <summary>
	/// Decides in both Run and OnSceneLoaded whether registration and the createUser batch are
	/// skipped.
	/// </summary>
	private readonly bool mUserAlreadyCreated;

	public CharacterCreationRequests(Action onFinish, DataManager dataManager, bool userAlreadyCreated) {
		mOnFinish = onFinish;
		mDataManager = dataManager;
		mUserAlreadyCreated = userAlreadyCreated;
	}

	public void Run() {
		if (mUserAlreadyCreated) {
			LoadUserSexFirstSessionBundles();
		} else {
			mUserToRegister = new UserToRegister ();
			mUserToRegister.FillUserData (OnUserInfoGet);
		}
	}

	/// <summary>
	/// Removing a C# event handler that was never added does nothing, so this can run at any stage
	/// of the flow.
	/// </summary>
	public void Dispose() {
		if (mUserToRegister != null) {
			mUserToRegister.Dispose ();
			mUserToRegister = null;
		}
		mOnFinish = null;
		Singleton<SceneTeleporter>.instance.OnSceneLoaded -= OnSceneLoaded;
		if (mFinishAllLock != null) {
			mFinishAllLock.OnUnlocked -= OnFinish;
			mFinishAllLock = null;
		}
		GameEventsDispatcher.OnAppearanceChosen -= OnAppearanceChosen;
		LoadBundlesScene.OnLoadingComplete -= OnUserSexBundlesLoadingComplete;
		LoadBundlesScene.OnLoadingComplete -= OnAllFirstSessionBundlesLoaded;
	}

	/// <summary>
	/// Only the first request of a batch picks the action. The createUser batch releases the user
	/// key, and the setStartUserAppearance answer leads on to the bundle check.
	/// </summary>
	public void HandleAnswer(RequestBehaviour.Requests[] requests, int errorCode) {
		switch (requests[0]) {
		case RequestBehaviour.Requests.createUser:
			mFinishAllLock.Unlock (LOCK_USER_CREATED, true);
			break;
		case RequestBehaviour.Requests.setStartUserAppearance:
			LoadFirstSessionAllBundles ();
			break;
		default:
			break;
		}
	}

	public bool isDestroyable {
		get {
			return true;
		}
	}

	/// <summary>
	/// Called back by FillUserData. Copying the data first means playerData.sex is set before
	/// bundle loading reads it.
	/// </summary>
	private void OnUserInfoGet() {
		mUserToRegister.CopySocialDataToUser (true);
		LoadUserSexFirstSessionBundles ();
	}

	/// <summary>
	/// If bundles for this sex are already loaded, the loading scene is skipped. Otherwise the
	/// completion handler is hooked before the scene switch.
	/// </summary>
	private void LoadUserSexFirstSessionBundles() {
		mDataManager.LoadServerBundles (false, true, Singleton<User>.instance.playerData.sex);
		if (mDataManager.bundlesLoadedState == DataManager.EBundleLoadFilter.FirstSessionUserSex) {
			GoToCharacterCreationScene ();
		} else {
			LoadBundlesScene.OnLoadingComplete += OnUserSexBundlesLoadingComplete;
			Singleton<SceneTeleporter>.instance.GoByShortcut ("LoadBundles");
			StatisticsEvent.OnFirstSessionStartLoadBundles ();
		}
	}

	private void OnUserSexBundlesLoadingComplete() {
		LoadBundlesScene.OnLoadingComplete -= OnUserSexBundlesLoadingComplete;
		StatisticsEvent.OnFirstSessionFinishLoadBundles ();
		GoToCharacterCreationScene ();
	}

	private void GoToCharacterCreationScene() {
		// Subscribing before the teleport lets the CharacterCreation load event reach this object.
		Singleton<SceneTeleporter>.instance.OnSceneLoaded += OnSceneLoaded;
		Singleton<SceneTeleporter>.instance.GoByShortcut ("CharacterCreation");
	}

	private void OnSceneLoaded() {
		Singleton<SceneTeleporter>.instance.OnSceneLoaded -= OnSceneLoaded;
		GameEventsDispatcher.OnAppearanceChosen += OnAppearanceChosen;
		// A null sexFilter with onlyFirstSession true makes DataManager record FirstSessionAll as
		// in progress.
		mDataManager.LoadServerBundles (true, true, null);
		// The lock exists only from here on, so the unlock paths in HandleAnswer and the bundle
		// callbacks rely on this scene having loaded.
		mFinishAllLock = new MultipleLock ();
		mFinishAllLock.Lock (LOCK_ALL_FS_BUNDLES_LOADED, true);
		mFinishAllLock.OnUnlocked += OnFinish;
		// An existing user waits only for the bundle key.
		if (mUserAlreadyCreated) {
			return;
		}
		mFinishAllLock.Lock (LOCK_USER_CREATED, true);
		var userData = mUserToRegister.GetRegisterData ();
		// createUser is sent first in the batch because HandleAnswer reads requests[0].
		SingletonBehaviour<RequestBehaviour>.instance.SendSeveral (this,
			new RequestFormat (RequestBehaviour.Requests.createUser, userData.ToString ()),
			new RequestFormat (RequestBehaviour.Requests.getCurrentUser, null, false),
			new RequestFormat (RequestBehaviour.Requests.getBots, null, false),
			new RequestFormat (RequestBehaviour.Requests.getSkillImprovements, null, false),
			new RequestFormat (RequestBehaviour.Requests.clearTriedItems, null, false),
			new RequestFormat (RequestBehaviour.Requests.getABTests, null, false));
	}

	private void OnAppearanceChosen() {
		// Unsubscribes at once, so a second dispatch does not send the appearance again.
		GameEventsDispatcher.OnAppearanceChosen -= OnAppearanceChosen;
		var json = new JSONClass ();
		json ["items"] = JsonUtils.ToJson (Singleton<User>.instance.playerData.equipedItemsIds);
		SingletonBehaviour<RequestBehaviour>.instance.SendReadyRequest (RequestBehaviour.Requests.setStartUserAppearance, json.ToString (), this);
	}

	/// <summary>
	/// If the low-priority load is still running, the player waits in the LoadBundles scene.
	/// Otherwise the bundle key is released right away.
	/// </summary>
	private void LoadFirstSessionAllBundles() {
		if (mDataManager.isBundlesLoading) {
			LoadBundlesScene.OnLoadingComplete += OnAllFirstSessionBundlesLoaded;
			Singleton<SceneTeleporter>.instance.GoByShortcut ("LoadBundles");
			StatisticsEvent.OnFirstSessionStartLoadTutorBundles ();
		} else {
			mFinishAllLock.Unlock (LOCK_ALL_FS_BUNDLES_LOADED, true);
		}
	}

	private void OnAllFirstSessionBundlesLoaded() {
		LoadBundlesScene.OnLoadingComplete -= OnAllFirstSessionBundlesLoaded;
		StatisticsEvent.OnFirstSessionFinishLoadTutorBundles ();
		mFinishAllLock.Unlock (LOCK_ALL_FS_BUNDLES_LOADED, true);
	}

	private void OnFinish() {
		// Unhooked before the invoke, so the callback runs once per lock.
		mFinishAllLock.OnUnlocked -= OnFinish;
		mOnFinish.Invoke ();
	}
}
