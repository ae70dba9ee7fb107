/// <summary>
/// Connects job slots, the Office model, server requests and ads. The constructor registers a
/// one-second tick that raises OnUpdateActiveWork, so Destroy must be called to remove it. Start,
/// stop, finish and take-money change the local Office model first, then queue a refresh, then send
/// the server request. Each of these is ignored while a server request is in flight. The ad path
/// sets mAdInProgress in FinishWorkAd and waits for pending requests in OnAdsFinish.
/// OnAdProgressEnd then finishes the work if the ad was shown. Until then OnUpdate is held back and
/// the slots stay frozen.
/// </summary>
public class OfficePresenter
{
    private OfficeServerOperations mServerOperations;
    private JobSlot mLastSlot;
    private ADS.FCAdsManager mAdsManager;

    public event System.Action OnUpdate;
    public event System.Action OnUpdateActiveWork;
    
    private bool mAdInProgress = false;
    private bool mAdShowed = false;

    public OfficePresenter()
    {
        mAdsManager = Singleton<GameModel>.instance.GetAdsManager();
        // The "WorkSpeedUp" key is shared by isADAvailable, TryShowAd and the reset after a paid
        // finish.
        mAdsManager.ResetCacheValue("WorkSpeedUp");
        
        mServerOperations = new OfficeServerOperations();
        mServerOperations.OnRequestsFinish+=OnNeedUpdate;

        // Drives JobSlot.UpdateTime each second through OfficeSlotsController.UpdateActiveSlot.
        Singleton<Timer>.instance.AddTickTimer (UpdateActiveWork, 1f);
    }

    /// <summary>
    /// Stops the timer refresh as the screen goes.
    /// </summary>
    public void Destroy()
    {
        Singleton<Timer>.instance.Remove(UpdateActiveWork);
    }

    public bool isADAvailable
    {
        get
        {
            return mAdsManager.AskToShowAD("WorkSpeedUp", false);
        }
    }


    private void UpdateActiveWork()
    {
        SaveCalls.Call(OnUpdateActiveWork);
    }

    private void OnNeedUpdate()
    {
        // The refresh is deferred through EventDispatcher instead of raising OnUpdate at once.
        SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(OnUpdateCall, false);
    }

    private void OnUpdateCall()
    {
        // Skipped during an ad; OnAdProgressEnd queues a fresh refresh when the ad ends.
        if (mAdInProgress)
            return;
        
        SaveCalls.Call(OnUpdate);
    }

    public void StartWork(JobSlot slot)
    {
        if (mServerOperations.isInProgress)
        {
            return;
        }

        var job = slot.job;
        // The local model changes before the server call, so the queued refresh already shows the
        // new state.
        Singleton<Office>.instance.StartWork(job);
        OnNeedUpdate();
        mServerOperations.StartWork(job.id);
    }

    public void StopWork()
    {
        if (mServerOperations.isInProgress || !Singleton<Office>.instance.hasActiveWork)
            return;
        // Yes runs DoStopWork and No runs CancelStopWork, which closes the dialog.
        winSystem.WinHelper.ShowInfoMessageWithAction("ET_WORK_CANCEL_CONFIRM", "ET_YES", DoStopWork, winSystem.ModalDialogButtonData.EColor.Red,
            "ET_NO", CancelStopWork, winSystem.ModalDialogButtonData.EColor.Green, false, false);
    }

    private void DoStopWork()
    {
        Singleton<Office>.instance.ClearActiveWork();
        OnNeedUpdate();
        mServerOperations.CancelWork();
    }

    private void CancelStopWork()
    {
        Singleton<winSystem.WinManager>.instance.CloseActiveWindow();
    }

    public void FinishWork(JobSlot slot)
    {
        if (mServerOperations.isInProgress)
        {
            return;
        }

        int wolfDollarsCost = Singleton<Office>.instance.GetActiveWorkFinishPrice();
        RequestFormat userParams = new RequestFormat(RequestBehaviour.Requests.workSpeedUp, new object[] { slot.job.id }, false);

        // The work is finished only if CheckMoney accepts the cost. The money animation shows the
        // salary gained and the cost as a negative, for example +200 and -5.
        if (Singleton<User>.instance.CheckMoney(wolfDollarsCost, 0, userParams, false))
        {
            TopPanelChangeAnimHelper.AnimMoney(slot.finishWorkButton.transform, slot.salary, -wolfDollarsCost, null);

            Singleton<Office>.instance.FinishActiveWork();
            OnNeedUpdate();

            var job = slot.job;
            SendViral(job.id.ToString());
            mServerOperations.SpeedUpWork(slot.job.id);
            mAdsManager.ResetCacheValue("WorkSpeedUp");
        }
    }

    public void FinishWorkAd(JobSlot slot)
    {
        mLastSlot = slot;
        // mAdInProgress is true only when TryShowAd reports that an ad started.
        mAdInProgress = ADS.FCAdsHelper.TryShowAd(mAdsManager, "WorkSpeedUp", null, OnAdsFinish, string.Empty);
    }

    private void OnAdsFinish(bool adShowed)
    {
        mAdShowed = adShowed;
        // The ad show is completed only after every pending request has finished.
        SingletonBehaviour<RequestBehaviour>.instance.WaitForAllRequestsComplete(OnAdsUnpauseReqComplete);
    }

    public bool IsAdInProgress()
    {
        return mAdInProgress;
    }

    private void OnAdsUnpauseReqComplete()
    {
        ADS.FCAdsHelper.FinishAdShow(mAdShowed, OnAdProgressEnd, false, null);
    }

    private void OnAdProgressEnd()
    {
        // Cleared first so the slots and OnUpdate work again during the steps below.
        mAdInProgress = false;

        if (mAdShowed)
        {
            var job = mLastSlot.job;
            SendViral(job.id.ToString());
            Singleton<Office>.instance.FinishActiveWork();
            // Sent through RequestBehaviour directly, so isInProgress and OnRequestsFinish do not
            // track this request.
            SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.workSpeedUp, null, job.id, true);
            mLastSlot.OnFinishWorkAdEnd();
            mLastSlot = null;
        }

        mAdShowed = false;

        // Runs whether or not the ad was shown, so the slots always leave their frozen state.
        OnNeedUpdate();
    }

    public void TakeMoney(JobSlot slot)
    {
        if (mServerOperations.isInProgress)
            return;

        // A zero cost animates only the salary gained.
        TopPanelChangeAnimHelper.AnimMoney(slot.takeMoneyButton.transform, slot.salary, 0, null);

        Singleton<Office>.instance.ClearActiveWork();
        OnNeedUpdate();
        var job = slot.job;
        SendViral(job.id.ToString());

        mServerOperations.ReceiveWorkBonus();
    }

    private void SendViral(string id)
    {
    }
}
