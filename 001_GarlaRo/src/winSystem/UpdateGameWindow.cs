/*
 * Window announcing a game update. It shows an image loaded from a URL, with loading points until
 * the load succeeds, and one slot per info text. The later button is hidden when updateNow is set.
 * The window cannot be closed with the back button and stays open when the scene unloads, and the
 * now button opens the store page.
 */
namespace winSystem
{
    public class UpdateGameWindow : BaseWindow
    {
        public UITexture image;
        public UnityEngine.GameObject slotPrefab;
        public UIGrid slotsContainer;
        public UnityEngine.GameObject updateGameLaterButton;
        public UnityEngine.GameObject loadingPoints;

        public override BaseWindow.EType windowType
        {
            get { return BaseWindow.EType.UpdateGameWindow; }
        }

        protected override void onShow(BaseWindowInfo info)
        {
            // The user's showUpdate flag is cleared as soon as the window opens, whichever button
            // is pressed later.
            Singleton<User>.instance.showUpdate = false;
            mWindowInfo = info as UpdateGameWindowInfo;
            loadingPoints.SetActive(true);

            mPhotoLoader = new PhotoLoaderHelper(image, mWindowInfo.imgUrl, ImageLoadFinished);
            mPhotoLoader.StartLoading();

            // Old slots are removed first, so reopening does not duplicate entries; an empty info
            // array leaves the grid empty.
            GameObjectUtils.ClearChildren(slotsContainer.gameObject);
            for (int i = 0; i < mWindowInfo.info.Length; i++)
            {
                UnityEngine.GameObject slot = NGUITools.AddChild(slotsContainer.gameObject, slotPrefab);
                UnityEngine.GameObject label = Settings.FindChildInObject(slot, "Label");
                UILabel descrLabel = label.GetComponent<UILabel>();

                descrLabel.text = mWindowInfo.info[i];
            }
            slotsContainer.Reposition();

            updateGameLaterButton.SetActive(!mWindowInfo.updateNow);
        }

        protected override void onClearState()
        {
            base.onClearState();

            if (mPhotoLoader != null)
            {
                mPhotoLoader.Dispose();
                mPhotoLoader = null;
            }
        }

        public void UpdateGameNow()
        {
            UnityEngine.Application.OpenURL("market://details?id=com.ixvevik.garlaro");
        }

        public void UpdateGameLater()
        {
            Close();
        }

        public override bool NeedToCloseOnSceneUnload()
        {
            return false;
        }

        public override bool CanBeClosedWithBackButton() { return false; }

        private void ImageLoadFinished(PhotoLoaderHelper photoLoader, bool success, UITexture image)
        {
            // On failure the loading points stay visible and the image is not enabled.
            if (success)
            {
                loadingPoints.SetActive(false);
                image.enabled = true;
            }

            // The helper is disposed after either outcome, and onClearState disposes it only if it
            // is still set.
            mPhotoLoader.Dispose();
            mPhotoLoader = null;
        }

        private UpdateGameWindowInfo mWindowInfo;
        private PhotoLoaderHelper mPhotoLoader;
    }
}
