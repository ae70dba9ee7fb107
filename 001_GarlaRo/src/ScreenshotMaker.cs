/*
 * Captures an image from a dedicated camera once two player drawers and two userpics have finished
 * loading, and hands the bytes to a one-shot callback. SetPlayers arms a countdown of four pending
 * loads. Each drawer's onLoaded and each userpic's OnFinish decrement it through
 * DecreaseProgressCounter. TakeScreenshot stores the callback and schedules the capture at once if
 * the count is already zero; otherwise the decrement that reaches zero while a request waits
 * schedules it. The callback is cleared after it runs, so each stored callback receives one image.
 */
using botDrawerSystem;
using System;
using Utils;

public class ScreenshotMaker : UnityEngine.MonoBehaviour
{
    public UnityEngine.Camera cameraForScreenshot;
    public ScreenshotUserpic malePic;
    public ScreenshotUserpic femalePic;
    public tk2dSprite back1Sprite;
    public tk2dSprite back2Sprite;

    public void SetPlayers(PlayerBotDrawer male, PlayerBotDrawer female)
    {
        // Four is the two drawers plus the two userpics. It must be set before SetBotDrawerRef,
        // because an already loaded drawer decrements it synchronously.
        mProgressCounter = 4;
        SetBotDrawerRef(ref mMaleDrawer, male);
        SetBotDrawerRef(ref mFemaleDrawer, female);

        malePic.SetPlayerData(male.bindedPlayer);
        femalePic.SetPlayerData(female.bindedPlayer);
    }

    public void TakeScreenshot(Action<byte[]> onComplete)
    {
        mWaitForScreen = true;
        mOnScreenshotIsMade = onComplete;

        if (mProgressCounter == 0)
        {
            SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(ScreenCapture, false);
        }
    }

    public void ClearScreenshotCallback()
    {
        mOnScreenshotIsMade = null;
    }

    public void SetBackground(string spriteName1, string spriteName2)
    {
        CollectionManager.DrawImage(back1Sprite, spriteName1);
        CollectionManager.DrawImage(back2Sprite, spriteName2);
    }

    private void SetBotDrawerRef(ref PlayerBotDrawer botDrawer, PlayerBotDrawer newValue)
    {
        botDrawer = newValue;

        // A drawer that is still loading reports later through onLoaded; a finished one counts
        // down immediately.
        if (botDrawer.inProgress)
        {
            botDrawer.onLoaded += OnBotLoaded;
        }
        else
        {
            OnBotLoaded(botDrawer);
        }
    }

    void Awake()
    {
        malePic.OnFinish += OnPicLoaded;
        femalePic.OnFinish += OnPicLoaded;
    }

    void OnDestroy()
    {
        if (mMaleDrawer != null)
        {
            mMaleDrawer.onLoaded -= OnBotLoaded;
            mMaleDrawer = null;
        }

        if (mFemaleDrawer != null)
        {
            mFemaleDrawer.onLoaded -= OnBotLoaded;
            mFemaleDrawer = null;
        }

        malePic.OnFinish -= OnPicLoaded;
        femalePic.OnFinish -= OnPicLoaded;
    }

    void ScreenCapture()
    {
        mWaitForScreen = false;
        // The camera is rendered explicitly before the capture reads from it.
        cameraForScreenshot.Render();
        var screenShot = Utils.ScreenshotMaker.ScreenCapture(cameraForScreenshot);
        SendScreenshot(screenShot);
    }

    void SendScreenshot(byte[] screenShot)
    {
        if (mOnScreenshotIsMade != null)
        {
            mOnScreenshotIsMade(screenShot);
            ClearScreenshotCallback();
        }
    }

    void OnBotLoaded(ILoadable loadable)
    {
        DecreaseProgressCounter();
    }

    void OnPicLoaded()
    {
        DecreaseProgressCounter();
    }

    void DecreaseProgressCounter()
    {
        mProgressCounter--;

        // Both conditions matter: the capture is only scheduled here if TakeScreenshot was called
        // before loading finished; otherwise TakeScreenshot schedules it itself.
        if (mProgressCounter == 0 && mWaitForScreen)
        {
            SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(ScreenCapture, false);
        }
    }

    private PlayerBotDrawer mMaleDrawer;
    private PlayerBotDrawer mFemaleDrawer;
    private int mProgressCounter;
    private bool mWaitForScreen;

    private Action<byte[]> mOnScreenshotIsMade;
}
