/*
 * Connects the win-show window's buttons to the exit and share flows. Sharing sends a viral post
 * request and also takes a screenshot, which is saved and set as the post's custom picture. When
 * the post dialog reports back, a successful post sends a publish request and the window exits.
 * Exit drops pending screenshot and save callbacks, then waits for the drop items to clear before
 * playing the close animation.
 */
using DropItems.Show;
using ShowLogic;
using winSystem;

public class WinShowWindowManager : UnityEngine.MonoBehaviour
{
    public TVShowButtonBehavier buttonBehavier;
    public WinShowWindow winWindow;
    public DIWinWindowController dropItemsController;

    void Start()
    {
        winWindow.OnCloseBtn += Exit;
        winWindow.OnShareBtn += PostToFB;
        winWindow.OnWindowOpened += OnWindowOpened;
    }

    void OnDestroy()
    {
        winWindow.OnCloseBtn -= Exit;
        winWindow.OnShareBtn -= PostToFB;
        winWindow.OnWindowOpened -= OnWindowOpened;
    }

    private void OnWindowOpened()
    {
        // It unsubscribes itself, so the drop items are shown only on the first opening.
        winWindow.OnWindowOpened -= OnWindowOpened;
        dropItemsController.Show();
        winWindow.UpdatePanels();
    }

    private void Exit()
    {
        winWindow.screenMaker.ClearScreenshotCallback();
        Social.SNPhotoSaver.ClearCallback();
        // The close animation waits until the drop items are cleared, and starts once.
        dropItemsController.ItemsCleared -= OnItemsCleared;
        dropItemsController.ItemsCleared += OnItemsCleared;
        dropItemsController.OnClose();
    }

    private void OnItemsCleared()
    {
        dropItemsController.ItemsCleared -= OnItemsCleared;
        winWindow.PlayCloseAnimation();
    }

    private void PostToFB()
    {
        Singleton<ViralsInfo>.instance.SendViral(ViralsInfo.E_Viral_Type.win_show, ViralsInfo.E_Viral_Post_Type.PostImageDialog, OnImagePosted, true);
        // The screenshot may arrive before or after the post dialog returns. Exit clears its
        // callback, so a late one is dropped.
        winWindow.screenMaker.TakeScreenshot(OnScreenshotIsMade);
    }

    private void OnScreenshotIsMade(byte[] pngImageData)
    {
        Social.SNPhotoSaver.Save(pngImageData, OnScreenshotSaved);
    }

    private void OnScreenshotSaved(string picture)
    {
        Singleton<ViralsInfo>.instance.SetCustomPicture(picture);
    }

    void OnImagePosted(bool postedSuccessful)
    {
        if (postedSuccessful)
        {
            SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.publishWinPhoto, null);
        }

        Exit();
    }
}
