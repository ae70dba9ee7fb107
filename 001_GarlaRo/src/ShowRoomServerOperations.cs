/*
 * Sends the sets-try request and raises OnItemsTryed on any answer, whatever the error code; the
 * request handler may destroy this answerer.
 */
using System;

public class ShowRoomServerOperations : IGetRequestAnswer
{
    public event Action OnItemsTryed;

    public void TrySets()
    {
        RequestBehaviour.instance.Send(RequestBehaviour.Requests.setsTry, this);
    }

    #region IGetRequestAnswer implementation
    void IGetRequestAnswer.HandleAnswer(RequestBehaviour.Requests[] requests, int errorCode)
    {
        SaveCalls.Call(OnItemsTryed);
    }

    bool IGetRequestAnswer.isDestroyable
    {
        get
        {
            return true;
        }
    }
    #endregion
}
