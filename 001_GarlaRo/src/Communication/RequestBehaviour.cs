using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The gateway of every server call: sends requests through the game's sender, hands each reply
/// to the handler set for its request and to the receiver that waits for it, passes the events the
/// server pushes to their listeners, and sends network failures to ConnectionErrorHandler.
/// </summary>
public class RequestBehaviour : SingletonBehaviour<RequestBehaviour>
{
	public enum Requests
	{
		login,
		logout,
		registration,
		resendSmsCode,
		checkSmsCode,
		getAppsflyerId,
		getGameModuleInfoWithConfigVersion,
		getAnonymousToken,
		inviteFriendsSocial,
		uploadImage,
		crashReport,
		createUser,
		getCurrentUser,
		getBots,
		getSkillImprovements,
		getABTests,
		clearTriedItems,
		setStartUserAppearance,
		setsTry,
		itemsTry,
		itemsBuy,
		itemUnlock,
		shopBuy,
		changeLanguage,
		sysMetaInfoMobile,
		receiveAchievementBonus,
		receiveAdminBonus,
		receiveDailyBonus,
		receiveHomeDropItem,
		receiveWorkBonus,
		workStart,
		workCancel,
		workSpeedUp,
		improveSkill,
		buffBuy,
		cheatBuy,
		energyBuy,
		useBuff,
		startShow,
		publishWinPhoto,
		getShowTargets,
		getFriendsShowInfo,
		receiveShowBonus,
		tutorialStep,
		topsList,
		topsGetById,
		topsReceiveReward,
		topsRankTableCurrent,
		topsRankTablePrevious,
		topsRankTableFriends,
		getWheel,
		spinWheel,
		buySpecialOffer
	}

	public delegate void RequestHandler(JSONNode answer);

	/// <summary>
	/// Passes the events that the server pushes in its replies to the listener of each event name.
	/// </summary>
	public class EventParser
	{
		private Dictionary<string, Action<JSONNode>> mListeners = new Dictionary<string, Action<JSONNode>>();

		public void SetListener(string a_eventName, Action<JSONNode> a_listener)
		{
			mListeners[a_eventName] = a_listener;
		}

		public void Parse(JSONNode a_events)
		{
			for (int i = 0; i < a_events.Count; i++)
			{
				Action<JSONNode> listener;
				if (mListeners.TryGetValue(a_events[i]["name"].Value, out listener))
				{
					SaveCalls.Call(listener, a_events[i]);
				}
			}
		}
	}

	private const string STATUS_SUCCESS = "success";
	private const string SERVER_ERROR_TAG = "ET_NETWORK_ERROR_SERVER_ERROR";

	private ServerCommunicator mMainCommunicator;
	private ServerCommunicator mMinorCommunicator;
	private IRequestSender mSender;
	private Communication.DoubleRequestSender mDoubleSender;
	private Dictionary<Requests, RequestHandler> mHandlers = new Dictionary<Requests, RequestHandler>();
	private Action mOnAllRequestsComplete;
	private Communication.ConnectionErrorHandler mErrorHandler;

	public readonly EventParser eventParser = new EventParser();

	private void Awake()
	{
		mMainCommunicator = new ServerCommunicator(OnConnectionError);
		mMinorCommunicator = new ServerCommunicator(OnConnectionError);
		mDoubleSender = new Communication.DoubleRequestSender(mMainCommunicator, mMinorCommunicator);
		mSender = mDoubleSender;
		mSender.SetAnswerHandler(ParseAnswer);
		mErrorHandler = new Communication.ConnectionErrorHandler();
	}

	private void Update()
	{
		mMainCommunicator.Update();
		mMinorCommunicator.Update();
		if (mOnAllRequestsComplete != null && mMainCommunicator.isIdle && mMinorCommunicator.isIdle)
		{
			Action call = mOnAllRequestsComplete;
			mOnAllRequestsComplete = null;
			call();
		}
	}

	/// <summary>
	/// The body of a request from its parameters: none gives no body, one value is the body,
	/// key and value pairs make an object, other lists an array.
	/// </summary>
	public static string MakeBody(object[] a_params)
	{
		if (a_params == null || a_params.Length == 0)
		{
			return null;
		}
		if (a_params.Length == 1)
		{
			return JsonUtils.ToJson(a_params[0]).ToString();
		}
		bool pairs = a_params.Length % 2 == 0;
		for (int i = 0; pairs && i < a_params.Length; i += 2)
		{
			pairs = a_params[i] is string;
		}
		if (!pairs)
		{
			return JsonUtils.ToJson(a_params).ToString();
		}
		JSONClass body = new JSONClass();
		for (int i = 0; i < a_params.Length; i += 2)
		{
			body.Add((string)a_params[i], JsonUtils.ToJson(a_params[i + 1]));
		}
		return body.ToString();
	}

	public void SetHandler(Requests a_request, RequestHandler a_handler)
	{
		if (a_handler == null)
		{
			mHandlers.Remove(a_request);
		}
		else
		{
			mHandlers[a_request] = a_handler;
		}
	}

	public void Send(Requests a_request, IGetRequestAnswer a_sender = null, params object[] a_params)
	{
		AddRequest(new ServerRequest(a_sender, new RequestFormat(a_request, MakeBody(a_params))));
	}

	public void SendReadyRequest(Requests a_request, string a_body, IGetRequestAnswer a_sender)
	{
		AddRequest(new ServerRequest(a_sender, new RequestFormat(a_request, a_body)));
	}

	/// <summary>
	/// A minor request goes to the second sender once it has a session, so it waits for no other.
	/// </summary>
	public void SendMinorReadyRequest(Requests a_request, string a_body)
	{
		ServerRequest sr = new ServerRequest(null, new RequestFormat(a_request, a_body, false));
		mDoubleSender.AddMinorRequest(sr);
	}

	public void SendSeveral(IGetRequestAnswer a_sender, params RequestFormat[] a_requests)
	{
		AddRequest(new ServerRequest(a_sender, a_requests));
	}

	public void SendCrashReport(string a_log, string a_stackTrace)
	{
		AddRequest(new ServerRequest(null, new RequestFormat(Requests.crashReport, MakeBody(new object[] { "log", a_log, "stack", a_stackTrace }), false)));
	}

	public void ClearSender(IGetRequestAnswer a_sender)
	{
		mSender.ClearSender(a_sender);
	}

	/// <summary>
	/// Puts the wrapper in front of the current sender: requests go through it from now on.
	/// </summary>
	public void WrapSender(IRequestSender a_wrapper)
	{
		a_wrapper.Wrap(mSender);
		a_wrapper.SetAnswerHandler(ParseAnswer);
		mSender = a_wrapper;
	}

	/// <summary>
	/// Takes the front sender away and sends through the one it wrapped again.
	/// </summary>
	public void UnwrapSender(bool a_termination)
	{
		mSender = mSender.Unwrap(a_termination);
	}

	/// <summary>
	/// Calls back once no request is queued or waiting for its answer.
	/// </summary>
	public void WaitForAllRequestsComplete(Action a_callback)
	{
		mOnAllRequestsComplete += a_callback;
	}

	/// <summary>
	/// Drops every request and the session; the handlers stay.
	/// </summary>
	public void Reset()
	{
		mSender.Reset();
		mErrorHandler.Reset();
		mOnAllRequestsComplete = null;
		winSystem.PermanentWindows.instance.loadingIcon.Reset();
	}

	private void AddRequest(ServerRequest a_request)
	{
		if (a_request.lockScreen)
		{
			winSystem.PermanentWindows.instance.loadingIcon.Lock(LockMark(a_request), true);
		}
		mSender.AddRequest(a_request);
	}

	private string LockMark(ServerRequest a_request)
	{
		return "request" + a_request.GetHashCode();
	}

	private void ParseAnswer(ReadOnlyCollection<ServerRequest> a_requests, string a_answer, float a_time)
	{
		JSONArray replies = JSON.Parse(a_answer) as JSONArray;
		if (replies == null)
		{
			OnConnectionError(a_requests, "bad answer: " + a_answer);
			return;
		}
		List<string> names = new List<string>();
		int replyIndex = 0;
		foreach (ServerRequest sr in a_requests)
		{
			int errorCode = 0;
			for (int i = 0; i < sr.indexes.Length; i++)
			{
				Requests request = (Requests)sr.indexes[i];
				names.Add(request.ToString());
				errorCode = Math.Max(errorCode, HandleReply(request, replies[replyIndex++]));
			}
			if (sr.lockScreen)
			{
				winSystem.PermanentWindows.instance.loadingIcon.Unlock(LockMark(sr), false);
			}
			if (sr.sender != null)
			{
				sr.sender.HandleAnswer(sr.requests, errorCode);
			}
		}
		GameEventsDispatcher.DispatchRequestsComplete(names.ToArray(), a_time);
	}

	/// <summary>
	/// Returns the reply's error code, 0 for success.
	/// </summary>
	private int HandleReply(Requests a_request, JSONNode a_reply)
	{
		string sid = a_reply["sid"].Value;
		if (!string.IsNullOrEmpty(sid))
		{
			mSender.SetSID(sid);
			GameEventsDispatcher.DispatchNewSessionID(sid);
		}
		if (a_reply["events"] != null)
		{
			eventParser.Parse(a_reply["events"]);
		}
		if (a_reply["status"].Value != STATUS_SUCCESS)
		{
			Debug.LogWarning("[RequestBehaviour] " + a_request + " failed: " + a_reply.ToString());
			return Math.Max(1, a_reply["errorCode"].AsInt);
		}
		RequestHandler handler;
		if (mHandlers.TryGetValue(a_request, out handler))
		{
			handler(a_reply);
		}
		return 0;
	}

	private void OnConnectionError(ReadOnlyCollection<ServerRequest> a_requests, string a_error)
	{
		Debug.LogWarning("[RequestBehaviour] connection error: " + a_error);
		foreach (ServerRequest sr in a_requests)
		{
			if (sr.lockScreen)
			{
				winSystem.PermanentWindows.instance.loadingIcon.Unlock(LockMark(sr), false);
			}
		}
		RestartErrorKeeper.SErrorData errorData = new RestartErrorKeeper.SErrorData(RestartErrorKeeper.EErrorType.HttpError, a_error);
		mErrorHandler.Run(SERVER_ERROR_TAG, errorData, true);
	}
}
