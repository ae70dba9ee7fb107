using UnityEngine;

/// <summary>
/// What the first session leaves behind, kept in PlayerPrefs: the guest's token, the guest's sex
/// and name, and how far the first session went. While inited it follows the game's events.
/// </summary>
public static class FirstSessionData
{
	public enum EState
	{
		None,
		Virgin,
		VirginTutorialCompleted,
		HermitWay,
		JoinedToSocialNetwork
	}

	private const string KEY_STATE = "fs_state";
	private const string KEY_ANONYM_TOKEN = "fs_anonym_token";
	private const string KEY_ANONYM_MALE = "fs_anonym_male";
	private const string KEY_HERMIT_NAME = "fs_hermit_name";

	private static bool sInited;

	public static EState GetCurrentState()
	{
		return (EState)PlayerPrefs.GetInt(KEY_STATE, (int)EState.None);
	}

	/// <summary>
	/// Starts following the first session's events; a state that is not set yet becomes Virgin.
	/// </summary>
	public static void Init()
	{
		if (GetCurrentState() == EState.None)
		{
			SetState(EState.Virgin);
		}
		if (!sInited)
		{
			sInited = true;
			GameEventsDispatcher.OnAllTutorialsComplete += OnAllTutorialsComplete;
			GameEventsDispatcher.OnHermitWayChosen += OnHermitWayChosen;
			GameEventsDispatcher.OnJoinedToSocialNetwork += OnJoinedToSocialNetwork;
		}
	}

	/// <summary>
	/// Stops following the events; what is stored stays.
	/// </summary>
	public static void Clear()
	{
		sInited = false;
		GameEventsDispatcher.OnAllTutorialsComplete -= OnAllTutorialsComplete;
		GameEventsDispatcher.OnHermitWayChosen -= OnHermitWayChosen;
		GameEventsDispatcher.OnJoinedToSocialNetwork -= OnJoinedToSocialNetwork;
	}

	public static bool HasAnonymToken()
	{
		return !string.IsNullOrEmpty(GetAnonymToken());
	}

	public static string GetAnonymToken()
	{
		return PlayerPrefs.GetString(KEY_ANONYM_TOKEN, string.Empty);
	}

	public static void SetAnonymToken(string a_token)
	{
		PlayerPrefs.SetString(KEY_ANONYM_TOKEN, a_token);
		PlayerPrefs.Save();
	}

	public static bool GetAnonymSexIsMale()
	{
		return PlayerPrefs.GetInt(KEY_ANONYM_MALE, 0) == 1;
	}

	public static string hermitName
	{
		get { return PlayerPrefs.GetString(KEY_HERMIT_NAME, null); }
	}

	private static void SetState(EState a_state)
	{
		PlayerPrefs.SetInt(KEY_STATE, (int)a_state);
		PlayerPrefs.Save();
	}

	private static void OnAllTutorialsComplete()
	{
		SetState(EState.VirginTutorialCompleted);
	}

	private static void OnHermitWayChosen()
	{
		SetState(EState.HermitWay);
	}

	private static void OnJoinedToSocialNetwork()
	{
		SetState(EState.JoinedToSocialNetwork);
	}
}
