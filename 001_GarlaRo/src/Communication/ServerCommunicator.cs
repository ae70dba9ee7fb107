using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends queued requests to the game server over HTTP, one call at a time: every request queued
/// while a call is out goes in the next one. The answer, a JSON array with one reply per request
/// body, goes to the answer handler; a failed call goes to the error callback.
/// </summary>
public class ServerCommunicator : IRequestSender
{
	public delegate void AnswerHandler(ReadOnlyCollection<ServerRequest> requests, string answer, float time);

	private const string API_PATH = "api";

	private readonly Action<ReadOnlyCollection<ServerRequest>, string> mOnError;
	private AnswerHandler mParseAnswer;
	private List<ServerRequest> mQueue = new List<ServerRequest>();
	private List<ServerRequest> mInFlight = new List<ServerRequest>();
	private WWW mWWW;
	private float mSendTime;
	private string mSID;
	private string mLastRequest;

	public ServerCommunicator(Action<ReadOnlyCollection<ServerRequest>, string> a_onError)
	{
		mOnError = a_onError;
	}

	public bool isIdle
	{
		get { return mWWW == null && mQueue.Count == 0; }
	}

	/// <summary>
	/// Called each frame: sends what is queued, or hands on the answer that came.
	/// </summary>
	public void Update()
	{
		if (mWWW == null)
		{
			if (mQueue.Count > 0 && Communication.RequestURL.serverURLInitialized)
			{
				Send();
			}
			return;
		}
		if (!mWWW.isDone)
		{
			return;
		}
		WWW www = mWWW;
		ReadOnlyCollection<ServerRequest> requests = mInFlight.AsReadOnly();
		mWWW = null;
		mInFlight = new List<ServerRequest>();
		if (string.IsNullOrEmpty(www.error))
		{
			mParseAnswer(requests, www.text, Time.realtimeSinceStartup - mSendTime);
		}
		else
		{
			mOnError(requests, www.error);
		}
		WWWDispose.SafeDispose(www);
	}

	private void Send()
	{
		mInFlight = mQueue;
		mQueue = new List<ServerRequest>();
		SimpleJSON.JSONArray requests = new SimpleJSON.JSONArray();
		foreach (ServerRequest sr in mInFlight)
		{
			for (int i = 0; i < sr.indexes.Length; i++)
			{
				SimpleJSON.JSONClass one = new SimpleJSON.JSONClass();
				one["name"] = ((RequestBehaviour.Requests)sr.indexes[i]).ToString();
				if (!string.IsNullOrEmpty(sr.bodies[i]))
				{
					one.Add("data", SimpleJSON.JSON.Parse(sr.bodies[i]) ?? new SimpleJSON.JSONData(sr.bodies[i]));
				}
				requests.Add(one);
			}
		}
		SimpleJSON.JSONClass call = new SimpleJSON.JSONClass();
		if (mSID != null)
		{
			call["sid"] = mSID;
		}
		call.Add("requests", requests);
		mLastRequest = call.ToString();
		mSendTime = Time.realtimeSinceStartup;
		mWWW = new WWW(Communication.RequestURL.serverURL + API_PATH, Encoding.UTF8.GetBytes(mLastRequest));
	}

	void IRequestSender.Wrap(IRequestSender toWrap)
	{
		throw new NotSupportedException();
	}

	IRequestSender IRequestSender.Unwrap(bool termination)
	{
		throw new NotSupportedException();
	}

	public void SetAnswerHandler(AnswerHandler parseAnswer)
	{
		mParseAnswer = parseAnswer;
	}

	public bool hasSID
	{
		get { return !string.IsNullOrEmpty(mSID); }
	}

	public void SetSID(string value)
	{
		mSID = value;
	}

	public void AddRequest(ServerRequest sr)
	{
		mQueue.Add(sr);
	}

	public void AddRequests(List<ServerRequest> requests)
	{
		mQueue.AddRange(requests);
	}

	public ILoadable GetLoader()
	{
		return null;
	}

	/// <summary>
	/// Drops every request, queued or out, and the session.
	/// </summary>
	public void Reset()
	{
		mQueue.Clear();
		mInFlight.Clear();
		WWWDispose.SafeDispose(mWWW);
		mWWW = null;
		mSID = null;
	}

	public void ClearDestroyableSenders()
	{
		foreach (ServerRequest sr in mQueue)
		{
			sr.ClearSender(false);
		}
		foreach (ServerRequest sr in mInFlight)
		{
			sr.ClearSender(false);
		}
	}

	public void ClearSender(IGetRequestAnswer senderClient)
	{
		foreach (ServerRequest sr in mQueue)
		{
			if (sr.HasSender(senderClient))
			{
				sr.ClearSender(true);
			}
		}
		foreach (ServerRequest sr in mInFlight)
		{
			if (sr.HasSender(senderClient))
			{
				sr.ClearSender(true);
			}
		}
	}

	public void AddLastRequestInfo(StringBuilder sb)
	{
		sb.Append("last request: ").Append(mLastRequest);
	}
}
