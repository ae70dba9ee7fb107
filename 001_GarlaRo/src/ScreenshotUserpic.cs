/*
 * Loads a player's photo and name into a userpic and raises OnFinish once, either when the photo
 * loader reports completion or after a five-second timeout that falls back to the default photo.
 */
using System;

public class ScreenshotUserpic : UnityEngine.MonoBehaviour
{
    public event Action OnFinish;
    private const float LOAD_TIMEOUT = 5f;//sec

    private bool mInProgress;

    public UILabel bottomLabel;
    public PhotoLoader photoLoader;

    public void OnLoadFinish()
    {
        Singleton<Timer>.instance.Remove(OnTimeout);
        // mInProgress stops a second OnFinish when both the timeout and the loader finish.
        if (mInProgress)
        {
            SaveCalls.Call(OnFinish);
        }
        mInProgress = false;
    }

    public void SetPlayerData(Player player)
    {
        if (player != null)
        {
            mInProgress = true;
            Singleton<Timer>.instance.AddDelayCall(OnTimeout, LOAD_TIMEOUT);
            photoLoader.LoadPhoto(player.photoUrl, player.sex ? 0 : 1, OnLoadFinish);
            this.bottomLabel.text = player.name;
        }
    }

    void OnTimeout()
    {
        photoLoader.ShowDefaultPhoto();
        OnLoadFinish();
    }
}
