using System.Collections.Generic;

/// <summary>
/// One request of a batch: its type, its body as JSON text, and whether the loading icon holds
/// the screen until its answer.
/// </summary>
public class RequestFormat
{
	public readonly RequestBehaviour.Requests request;
	public readonly string body;
	public readonly bool lockScreen;

	/// <summary>
	/// A string body is JSON text already; an object array is made into a body as Send does.
	/// </summary>
	public RequestFormat(RequestBehaviour.Requests a_request, object a_body, bool a_lockScreen = true)
	{
		request = a_request;
		object[] par = a_body as object[];
		body = par != null ? RequestBehaviour.MakeBody(par) : (string)a_body;
		lockScreen = a_lockScreen;
	}
}

/// <summary>
/// What a sender sends in one piece: the requests of one Send or SendSeveral, and who waits for
/// their answer.
/// </summary>
public class ServerRequest
{
	public readonly int[] indexes;
	public readonly List<string> bodies;
	public readonly bool lockScreen;

	private IGetRequestAnswer mSender;

	public ServerRequest(IGetRequestAnswer a_sender, RequestFormat a_request) : this(a_sender, new RequestFormat[] { a_request })
	{
	}

	public ServerRequest(IGetRequestAnswer a_sender, RequestFormat[] a_requests)
	{
		mSender = a_sender;
		indexes = new int[a_requests.Length];
		bodies = new List<string>();
		for (int i = 0; i < a_requests.Length; i++)
		{
			indexes[i] = (int)a_requests[i].request;
			bodies.Add(a_requests[i].body);
			lockScreen |= a_requests[i].lockScreen;
		}
	}

	public IGetRequestAnswer sender
	{
		get { return mSender; }
	}

	public RequestBehaviour.Requests[] requests
	{
		get { return System.Array.ConvertAll(indexes, i => (RequestBehaviour.Requests)i); }
	}

	/// <summary>
	/// Drops the waiting sender, so its answer reaches nobody; without force only a destroyable
	/// one is dropped.
	/// </summary>
	public void ClearSender(bool a_force)
	{
		if (mSender != null && (a_force || mSender.isDestroyable))
		{
			mSender = null;
		}
	}

	public bool HasSender(IGetRequestAnswer a_sender)
	{
		return mSender == a_sender;
	}
}
