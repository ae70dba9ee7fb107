/*
 * Handles content loading. Init starts the bundle manager, then collection init, then the shop XML
 * load, and only then marks inited and raises OnInit. LoadServerBundles records which filter is in
 * progress and asks the bundle manager for that set. When loading completes, that filter becomes
 * the loaded state and thread priority and batch size go back to normal. Loading and timeout
 * errors go to a connection error handler with restart data.
 */
using UnityEngine;
using SimpleJSON;
using widget.PreloaderWidget;

public class DataManager : IDataContainer {
	/// <summary>
	/// Background batch sizes: fast mode loads 4 bundles at a time, normal mode 1.
	/// </summary>
	private const int FAST_BACKGROUND_LOADING_BUNDLES_NUM = 4;
	private const int NORM_BACKGROUND_LOADING_BUNDLES_NUM = 1;
	private const string THREAD_PRIORITY_LABEL = "DataManager";

	public enum EBundleLoadFilter {
		Nothing,
		FirstSessionUserSex,
		FirstSessionAll,
		All
	}

	private EBundleLoadFilter mInProgressBundlesState;
	private EBundleLoadFilter mBundlesLoadedState;
	private Communication.ConnectionErrorHandler mConnectionErrorHandler;

	public DataManager() {
		mConnectionErrorHandler = new Communication.ConnectionErrorHandler();
		Singleton<dlc.BundleManager>.instance.OnLoadingError += DataLoadingError;
		Singleton<dlc.BundleManager>.instance.OnTimeoutLoadingError += DataLoadingTimeoutError;
	}

	/// <summary>
	/// Each callback in the init chain starts the next step: bundle manager, collections, then shop
	/// XML.
	/// </summary>
	private void OnBmInitComplete() {
		CollectionManager.Init (OnCmInitComplete);
	}

	private void OnCmInitComplete() {
		ShopXMLLoader.Instance.Load (OnShopXmlLoaded);
	}

	private void OnShopXmlLoaded() {
		inited = true;
		SaveCalls.Call (OnInit);
	}

	/// <summary>
	/// Promotes the in-progress filter to loaded. For example, a finished FirstSessionUserSex load
	/// makes bundlesLoadedState FirstSessionUserSex and isBundlesLoading false.
	/// </summary>
	private void OnBundlesLoadingComplete() {
		Singleton<ThreadPriorityWrapper>.instance.RemovePriority (THREAD_PRIORITY_LABEL, false);
		Singleton<dlc.BundleManager>.instance.backgroundLoadingMaxBundlesNum = NORM_BACKGROUND_LOADING_BUNDLES_NUM;
		mBundlesLoadedState = mInProgressBundlesState;
		mInProgressBundlesState = EBundleLoadFilter.Nothing;
	}

	/// <summary>
	/// Drops OnInit subscribers and returns both filters to Nothing, so a later Init starts from
	/// scratch.
	/// </summary>
	void IDataContainer.Reset() {
		mConnectionErrorHandler.Reset ();
		OnInit = null;
		Singleton<dlc.BundleManager>.instance.Reset ();
		Singleton<ThreadPriorityWrapper>.instance.RemovePriority (THREAD_PRIORITY_LABEL, false);
		Singleton<dlc.BundleManager>.instance.backgroundLoadingMaxBundlesNum = NORM_BACKGROUND_LOADING_BUNDLES_NUM;
		inited = false;
		mInProgressBundlesState = EBundleLoadFilter.Nothing;
		mBundlesLoadedState = EBundleLoadFilter.Nothing;
		CollectionManager.Reset ();
		GameConfigLoader.Reset ();
	}

	private void DataLoadingError(){
		mConnectionErrorHandler.Run(
			"ET_CONTENT_LOADING_ERROR",
			new RestartErrorKeeper.SErrorData(
				RestartErrorKeeper.EErrorType.LoadBundleError,
				"network_error"
			),
			true
		);
	}

	private void DataLoadingTimeoutError(){
		mConnectionErrorHandler.Run(
			"ET_CONTENT_LOADING_ERROR",
			new RestartErrorKeeper.SErrorData(
				RestartErrorKeeper.EErrorType.LoadBundleError,
				"timeout_error"
			),
			true
		);
	}

	/// <summary>
	/// True from a LoadServerBundles call until its completion callback runs.
	/// </summary>
	public bool isBundlesLoading {
		get {
			return mInProgressBundlesState != EBundleLoadFilter.Nothing;
		}
	}

	public bool isAllBundlesLoaded{
		get {
			return mBundlesLoadedState == EBundleLoadFilter.All;
		}
	}

	#region IDataContainer implementation
	public event System.Action OnInit;
	public bool inited {
		get;
		private set;
	}
	#endregion

	public EBundleLoadFilter bundlesLoadedState {
		get {
			return mBundlesLoadedState;
		}
	}

	public long overallSize {
		get {
			return Singleton<dlc.BundleManager>.instance.overallBundlesSize;
		}
	}

	public long loadedSize {
		get {
			return Singleton<dlc.BundleManager>.instance.loadedBundlesSize;
		}
	}

	public void Init(string serverURL, dlc.ConfigLoader configLoader = null) {
		if (configLoader == null) {
			configLoader = new GameConfigLoader ();
		}
		Singleton<dlc.BundleManager>.instance.Init (serverURL, configLoader, OnBmInitComplete);
	}

	/// <summary>
	/// onlyFirstSession false maps to All. true with a sexFilter value maps to FirstSessionUserSex,
	/// and true with null maps to FirstSessionAll. A new call overwrites any filter already in
	/// progress.
	/// </summary>
	public void LoadServerBundles(bool lowPriority, bool onlyFirstSession, bool? sexFilter) {
		EBundleLoadFilter state = EBundleLoadFilter.Nothing;
		if (onlyFirstSession) {
			if (sexFilter.HasValue) {
				state = EBundleLoadFilter.FirstSessionUserSex;
			} else {
				state = EBundleLoadFilter.FirstSessionAll;
			}
		} else {
			state = EBundleLoadFilter.All;
		}
		mInProgressBundlesState = state;
		// Low priority is lifted again on completion or Reset.
		if (lowPriority) {
			Singleton<ThreadPriorityWrapper>.instance.SetPriorty (THREAD_PRIORITY_LABEL, ThreadPriority.Low);
		}
		Singleton<dlc.BundleManager>.instance.LoadBundlesFromServer (dlc.BundleMeta.ECategory.Tk2dColl, OnBundlesLoadingComplete, onlyFirstSession, sexFilter);
	}

	/// <summary>
	/// Raises thread priority and batch size. Completion or Reset restores the normal values.
	/// </summary>
	public void OnEnterFastLoadingMode() {
		Singleton<ThreadPriorityWrapper>.instance.SetPriorty (THREAD_PRIORITY_LABEL, ThreadPriority.High);
		Singleton<dlc.BundleManager>.instance.backgroundLoadingMaxBundlesNum = FAST_BACKGROUND_LOADING_BUNDLES_NUM;
	}
}
