/*
 * Window that pauses the TV show while it is open and offers a speed-up button. Pressing the
 * button asks the presenter to speed up, stops the music and sets the "Started" animator flag. The
 * window then closes itself from Update, but only once the animator has reached its "End" state
 * and the presenter has also raised OnSpeedUpShowFinish. Clearing state unsubscribes and unpauses;
 * closing resets the button and the flags.
 */
using ShowLogic;
using SoundsSystem;
using winSystem;

namespace winSystem
{
    public class SpeedUpShowWindow : BaseWindow//window with speed up button
    {
        public UnityEngine.Animator animator;
        public UIButton speedUpButton;

        public override BaseWindow.EType windowType
        {
            get { return BaseWindow.EType.SpeedUpShowWindow; }
        }

        protected override void onShow(BaseWindowInfo info)
        {
            // onShow expects a SpeedUpShowWindowInfo; with any other info the cast yields null.
            mInfo = info as SpeedUpShowWindowInfo;
            mShowPresenter = mInfo.showPresenter;
            mShowPresenter.OnSpeedUpShowFinish += OnSpeedUpShowFinish;

            Singleton<TVShow>.instance.SetPause(true);
        }

        protected override void onClearState()
        {
            // The presenter is null if state is cleared before any show.
            if (mShowPresenter != null)
            {
                mShowPresenter.OnSpeedUpShowFinish -= OnSpeedUpShowFinish;
            }

            Singleton<TVShow>.instance.SetPause(false);
        }

        protected override void onClose()
        {
            Reset();
        }

        public void SpeedUpShow()
        {
            mShowPresenter.SpeedUpShow();
            ResourceSingletonBehaviour<AudioSystem>.instance.StopMusic();
            // Disabling the button keeps a second press from requesting another speed-up during
            // the animation.
            speedUpButton.isEnabled = false;
            animator.SetBool("Started", true);
        }

        private MainShowPresenter mShowPresenter;
        private SpeedUpShowWindowInfo mInfo;

        private void OnSpeedUpShowFinish()
        {
            mRequestFinished = true;
        }

        private bool mRequestFinished = false;
        private bool mAnimationFinished = false;

        void Update()
        {
            // Layer 0 is checked every frame; once seen, the flag stays set until Reset.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("End"))
            {
                mAnimationFinished = true;
            }

            if (mAnimationFinished && mRequestFinished)
            {
                Close();
            }
        }

        /// <summary>
        /// Flags are reset on close, so a reopened window waits for both signals again and offers
        /// the speed-up again.
        /// </summary>
        private void Reset()
        {
            speedUpButton.isEnabled = true;
            animator.SetBool("Started", false);
            mAnimationFinished = false;
            mRequestFinished = false;
        }
    }

    public class SpeedUpShowWindowInfo : BaseWindowInfo
    {
        public SpeedUpShowWindowInfo(MainShowPresenter newShowPresenter)
        {
            showPresenter = newShowPresenter;
        }

        public override BaseWindow.EType windowType
        {
            get { return BaseWindow.EType.SpeedUpShowWindow; }
        }

        public MainShowPresenter showPresenter { get; private set; }

        protected override bool isSingle
        {
            get { return true; }
        }

        public override bool isUrgent
        {
            get { return false; }
        }
    }
}
