using System.Collections.Generic;
using System.Text;

/// <summary>
/// Waits for the answer of the requests it sent.
/// </summary>
public interface IGetRequestAnswer
{
	void HandleAnswer(RequestBehaviour.Requests[] requests, int errorCode);

	/// <summary>
	/// A destroyable receiver is dropped when the scene it belongs to goes away.
	/// </summary>
	bool isDestroyable { get; }
}

/// <summary>
/// Something that is loading.
/// </summary>
public interface ILoadable
{
	bool inProgress { get; }
}

/// <summary>
/// Delivers requests to the server and hands the answers to the answer handler. A sender may wrap
/// another and stand in front of it.
/// </summary>
public interface IRequestSender
{
	void Wrap(IRequestSender toWrap);

	IRequestSender Unwrap(bool termination);

	void SetAnswerHandler(ServerCommunicator.AnswerHandler parseAnswer);

	bool hasSID { get; }

	void SetSID(string value);

	void AddRequest(ServerRequest sr);

	void AddRequests(List<ServerRequest> requests);

	ILoadable GetLoader();

	void Reset();

	void ClearDestroyableSenders();

	void ClearSender(IGetRequestAnswer senderClient);

	void AddLastRequestInfo(StringBuilder sb);
}
