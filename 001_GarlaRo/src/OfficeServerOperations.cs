/// <summary>
/// Sends office work requests through a RequestCounter, one method per request, with the job id
/// where needed. isInProgress follows the counter, which lets the presenter ignore actions while a
/// request is pending. OnRequestsFinish is raised when the counter reports that its requests have
/// completed.
/// </summary>
public class OfficeServerOperations
{
    private RequestCounter mReqCounter;

    public event System.Action OnRequestsFinish;

    public bool isInProgress { get { return mReqCounter.inProgress; } }

    public OfficeServerOperations()
    {
        mReqCounter = new RequestCounter(true);
        mReqCounter.OnRequestsCompleted += OnRequestsCompleted;
    }

    private void OnRequestsCompleted()
    {
        // OfficePresenter handles this event by queueing a slot refresh.
        SaveCalls.Call(OnRequestsFinish);
    }

    public void StartWork(int id)
    {
        mReqCounter.Send(RequestBehaviour.Requests.workStart, new object[] { id });
    }

    public void CancelWork()
    {
        mReqCounter.Send(RequestBehaviour.Requests.workCancel, new object[0]);
    }

    public void SpeedUpWork(int id)
    {
        mReqCounter.Send(RequestBehaviour.Requests.workSpeedUp, new object[] {id});
    }

    public void ReceiveWorkBonus()
    {
        mReqCounter.Send(RequestBehaviour.Requests.receiveWorkBonus, new object[0]);
    }
}
