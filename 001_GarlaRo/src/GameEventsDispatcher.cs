/*
 * Static hub for game-wide events: each of the 15 events has one Dispatch method that passes its
 * arguments unchanged to SaveCalls.Call. Listeners subscribe to the static events directly. A
 * static event keeps each subscriber referenced until it unsubscribes, so shorter-lived objects
 * must remove their handlers.
 */
using System;

public static class GameEventsDispatcher
{
	public static event Action OnClickLogin;

	public static event Action<bool> OnUserLoginIn;

	public static event Action OnFirstTutorialComplete;

	public static event Action OnAllTutorialsComplete;

	public static event Action<int> OnTutorialStep;

	public static event Action<int> OnLevelUp;

	/// <summary>
	/// Carries the currency code and price value given to DispatchPurchaseEvent.
	/// </summary>
	public static event Action<string,float> OnPurchaseComplete;

	public static event Action OnResume;

	/// <summary>
	/// Carries the request names and the time value given to DispatchRequestsComplete.
	/// </summary>
	public static event Action<string[],float> OnRequestsComplete;

	public static event Action OnQuestCompleted;

	public static event Action OnAppearanceChosen;

	public static event Action OnHermitWayChosen;

	public static event Action OnJoinedToSocialNetwork;

	public static event Action OnSocialFriendListLoaded;

	public static event Action<string> OnNewSessionID;

	public static void DispatchClickLogin()
	{
		SaveCalls.Call(OnClickLogin);
	}

	public static void DispatchUserLoginInEvent(bool realSocialNetwork)
	{
		SaveCalls.Call(OnUserLoginIn, realSocialNetwork);
	}

	public static void DispatchFirstTutorialCompleteEvent()
	{
		SaveCalls.Call(OnFirstTutorialComplete);
	}

	public static void DispatchAllTutorialsCompleteEvent()
	{
		SaveCalls.Call(OnAllTutorialsComplete);
	}

	public static void DispatchTutorialStepEvent(int value)
	{
		SaveCalls.Call(OnTutorialStep, value);
	}

	public static void DispatchQuestCompleted()
	{
		SaveCalls.Call(OnQuestCompleted);
	}
	
	public static void DispatchLevelUpEvent(int a_level)
	{
		SaveCalls.Call(OnLevelUp, a_level);
	}
	
	public static void DispatchPurchaseEvent(string a_currencyCode, float a_priceValue)
	{
		SaveCalls.Call(OnPurchaseComplete, a_currencyCode, a_priceValue);
	}

	public static void DispatchOnResumeEvent()
	{
		SaveCalls.Call(OnResume);
	}

	public static void DispatchRequestsComplete(string[] a_requestNames, float a_time)
	{
		SaveCalls.Call(OnRequestsComplete, a_requestNames, a_time);
	}

	public static void DispatchAppearanceChosen()
	{
		SaveCalls.Call(OnAppearanceChosen);
	}

	public static void DispatchHermitWayChosen()
	{
		SaveCalls.Call(OnHermitWayChosen);
	}

	public static void DispatchSocialFriendListLoaded()
	{
		SaveCalls.Call(OnSocialFriendListLoaded);
	}

	public static void DispatchJoinedToSocialNetwork()
	{
		SaveCalls.Call(OnJoinedToSocialNetwork);
	}

	public static void DispatchNewSessionID(string sid)
	{
		SaveCalls.Call(OnNewSessionID, sid);
	}
}
