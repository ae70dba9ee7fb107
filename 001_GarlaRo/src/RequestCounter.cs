/*
 * Counts outstanding requests sent through RequestBehaviour with itself as the receiver. Each Send
 * or SendSeveral adds one, each answer removes one, and OnRequestsCompleted fires when the count
 * returns to zero. Clear drops pending answers at RequestBehaviour and zeroes the count.
 */
using System;

/// <summary>
/// Для запросов типа request count: скрываем окно ожидания только после получения всех ответов
/// </summary>
public class RequestCounter : IGetRequestAnswer
{
    private int mReqCount;
    private bool mIsDestroyable;

    //на получение ответа от сервера. Для запросов типа request count
    public event Action OnRequestsCompleted;
    public event Action<RequestBehaviour.Requests[], int> OnHandleAnswer;

    public RequestCounter(bool destroyable)
    {
        mIsDestroyable = destroyable;
    }

    public bool inProgress
    {
        get { return mReqCount > 0; }
    }

    public void Send(RequestBehaviour.Requests type, params object[] par)
    {
        ++mReqCount;
        SingletonBehaviour<RequestBehaviour>.instance.Send(type, this, par);
    }

    public void SendSeveral(RequestFormat[] requests)
    {
        // A whole batch counts as a single request.
        ++mReqCount;
        SingletonBehaviour<RequestBehaviour>.instance.SendSeveral(this, requests);
    }

    public void Clear()
    {
        SingletonBehaviour<RequestBehaviour>.instance.ClearSender(this);
        mReqCount = 0;
    }

    #region IGetRequestAnswer

    /// <summary>
    /// Example: two sends make the count 2. The first answer brings it to 1, and the second brings
    /// it to 0, which fires OnRequestsCompleted. OnHandleAnswer fires for every answer, before the
    /// decrement.
    /// </summary>
    void IGetRequestAnswer.HandleAnswer(RequestBehaviour.Requests[] requests, int errorCode)
    {
        SaveCalls.Call(OnHandleAnswer, requests, errorCode);

        --mReqCount;
        if (mReqCount == 0)
            SaveCalls.Call(OnRequestsCompleted);
    }

    bool IGetRequestAnswer.isDestroyable
    {
        get { return mIsDestroyable; }
    }
    
    #endregion
}
