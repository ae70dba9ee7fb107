using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's start and hub: creates the game's parts, sets them going, and on restart resets the
/// player's data and starts again.
/// </summary>
public class GameModel : Singleton<GameModel>
{
	/// <summary>
	/// The scene the game starts in.
	/// </summary>
	public const string START_SCENE = "Loading";

	public event Action OnGameRestart;

	public ABTests abTests = new ABTests();

	public DataManager dataManager = new DataManager();

	private bool mLaunched;
	private bool mJoiningRealNetwork;
	private ADS.FCAdsManager mAdsManager;
	private AppsFlyerWrapper mAppsFlyer;
	private Communication.ServerURLInitializer mUrlInitializer;
	private Communication.ConnectionErrorHandler mErrorHandler = new Communication.ConnectionErrorHandler();
	private Login.LoginRequests mLogin;
	private CharacterCreationRequests mCharacterCreation;

	/// <summary>
	/// Sets the game going: fetches the settings and the content, inits the social network and
	/// logs in; the start scene is loaded.
	/// </summary>
	public void Start()
	{
		Debug.Log("GameModel: started");
		if (!mLaunched)
		{
			// Once a run: these subscribe static handlers or mark the launch.
			mLaunched = true;
			LogListener.Init();
			Gallator.Utils.System.LowMemory.LowMemoryLogic.Init();
			Gallator.Utils.System.LowMemory.LowMemorySettings.Init();
			mAdsManager = new ADS.FCAdsManager(new ADS.FCAdsFactory());
			FCGoogleConversionTracking.Init();
			ResourceSingletonBehaviour<DropItems.DIAnimationManager>.instance.Init();
		}
		if (mAppsFlyer == null)
		{
			mAppsFlyer = new AppsFlyerWrapper();
		}
		Singleton<FCLocalization>.instance.GetStr("ET_OK");
		Communication.RequestURL.OnInitComplete -= OnServerURLReady;
		Communication.RequestURL.OnInitComplete += OnServerURLReady;
		mUrlInitializer = new Communication.ServerURLInitializer();
		mUrlInitializer.OnComplete += OnSettingsFetched;
		mUrlInitializer.Run();
		bool realNetwork = mJoiningRealNetwork || FirstSessionData.GetCurrentState() == FirstSessionData.EState.JoinedToSocialNetwork;
		mJoiningRealNetwork = false;
		Singleton<Social.SNManager>.instance.InitNetwork(realNetwork, StartLogin);
	}

	public ADS.FCAdsManager GetAdsManager()
	{
		return mAdsManager;
	}

	public static void RestartGame()
	{
		instance.Restart();
	}

	/// <summary>
	/// Starts again on the real social network, which the player has just logged in to: the game
	/// logs in as that user, and the login records the join, so later starts stay on it.
	/// </summary>
	public static void RestartOnRealNetwork()
	{
		instance.mJoiningRealNetwork = true;
		instance.Restart();
	}

	private void OnSettingsFetched()
	{
		if (Communication.ServerURLInitializer.configData == null)
		{
			RestartErrorKeeper.SErrorData error = new RestartErrorKeeper.SErrorData(RestartErrorKeeper.EErrorType.HttpError, "settings");
			mErrorHandler.Run("ET_NETWORK_ERROR_SERVER_NOT_REACHABLE", error, false);
			return;
		}
		Debug.Log("GameModel: settings fetched");
		Communication.RequestURL.Init();
	}

	private void OnServerURLReady()
	{
		dataManager.Init(Communication.RequestURL.serverURL);
	}

	private void StartLogin()
	{
		mLogin = Login.LoginRequests.Create();
		mLogin.OnLoginComplete += OnLoginComplete;
		mLogin.OnLoginFailed += OnLoginFailed;
		mLogin.Run();
	}

	private void OnLoginComplete()
	{
		Debug.Log("GameModel: logged in as " + Singleton<User>.instance.playerData.id);
		Singleton<FCLocalization>.instance.LoadLocaleFromServer();
		mLogin.RunPostLoading(OnPostLoading);
	}

	private void OnLoginFailed()
	{
		winSystem.WinHelper.ShowInfoMessageWithAction("ET_SOCIAL_NETWORK_ERROR_NOT_REACHABLE", "ET_REBOOT", RestartGame, string.Empty, null, true);
	}

	/// <summary>
	/// The player's data is asked for once the content is in: its parsers look items up in the
	/// shop catalogue. The windows that it and the low-memory alert ask for wait for the city.
	/// </summary>
	private void OnPostLoading()
	{
		if (dataManager.inited)
		{
			Singleton<winSystem.WinManager>.instance.Hold();
			Gallator.Utils.System.LowMemory.LowMemoryLogic.ShowMessageIfNeeded();
			Login.UserDataRequests.Load(OnUserDataLoaded);
		}
		else
		{
			dataManager.OnInit += OnDataManagerInited;
		}
	}

	private void OnDataManagerInited()
	{
		dataManager.OnInit -= OnDataManagerInited;
		OnPostLoading();
	}

	/// <summary>
	/// A player who has a character goes on to the city, which starts the scenes' history; one who
	/// has none creates it first (registered already if the server knows their name).
	/// </summary>
	private void OnUserDataLoaded()
	{
		Debug.Log("GameModel: player's data loaded");
		if (!Singleton<User>.instance.isNewUser)
		{
			GoToCity();
		}
		else
		{
			mCharacterCreation = new CharacterCreationRequests(OnCharacterCreated, dataManager, !string.IsNullOrEmpty(Singleton<User>.instance.playerData.name));
			mCharacterCreation.Run();
		}
	}

	private void OnCharacterCreated()
	{
		mCharacterCreation.Dispose();
		mCharacterCreation = null;
		GoToCity();
	}

	/// <summary>
	/// The start ends in the city: the windows held for it open once it has loaded.
	/// </summary>
	private void GoToCity()
	{
		Singleton<SceneTeleporter>.instance.OnSceneLoaded += OnCityLoaded;
		Singleton<SceneTeleporter>.instance.GoByShortcut("City", false, false);
	}

	private void OnCityLoaded()
	{
		Singleton<SceneTeleporter>.instance.OnSceneLoaded -= OnCityLoaded;
		Singleton<winSystem.WinManager>.instance.Release();
	}

	private void Restart()
	{
		Debug.Log("GameModel: restart");
		SaveCalls.Call(OnGameRestart);
		mAppsFlyer.Dispose();
		mAppsFlyer = null;
		if (mLogin != null)
		{
			mLogin.Dispose();
			mLogin = null;
		}
		if (mCharacterCreation != null)
		{
			mCharacterCreation.Dispose();
			mCharacterCreation = null;
		}
		dataManager.OnInit -= OnDataManagerInited;
		Singleton<SceneTeleporter>.instance.OnSceneLoaded -= OnCityLoaded;
		mUrlInitializer.OnComplete -= OnSettingsFetched;
		mErrorHandler.Reset();
		SingletonBehaviour<RequestBehaviour>.instance.Reset();
		foreach (IDataContainer container in GetDataContainers())
		{
			container.Reset();
		}
		Application.LoadLevel(START_SCENE);
		Start();
	}

	/// <summary>
	/// Every container of the player's data that the game holds.
	/// </summary>
	private IEnumerable<IDataContainer> GetDataContainers()
	{
		yield return abTests;
		yield return dataManager;
		yield return Singleton<Social.SNManager>.instance;
		yield return Singleton<winSystem.WinManager>.instance;
		yield return Singleton<User>.instance;
		yield return Singleton<Achievements>.instance;
		yield return Singleton<DailyBonus>.instance;
		yield return Singleton<Inbox>.instance;
		yield return Singleton<Office>.instance;
		yield return Singleton<CalendarEvent.CEManager>.instance;
	}
}
