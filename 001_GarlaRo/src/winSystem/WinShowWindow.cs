/*
 * Window shown after a won show. On show it binds the user and the show target to the male and
 * female drawers according to the user's sex flag, and hands both drawers to the screenshot maker.
 * It then triggers the opening animation, or queues OpenWindowEnd directly when there is no
 * animator. OpenWindowEnd raises OnWindowOpened and builds the reward slots, and once every slot's
 * animation has ended the other buttons appear. Collecting the reward sends the bonus request and,
 * after 1.2 seconds, raises OnShareBtn or OnCloseBtn according to the share toggle.
 */
using DropItems.Show;
using System;
using winSystem;

namespace winSystem
{
    public class WinShowWindow : BaseWindow
    {
        public UIGrid rewardGrid;
        public ShowRewardSlot slotPrefab;
        public UIToggle shareToggle;
        public ScreenshotMaker screenMaker;
        public UnityEngine.Animator animator;

        public botDrawerSystem.PlayerBotDrawer maleDrawer;
        public botDrawerSystem.PlayerBotDrawer femaleDrawer;

        const string KEY_TOGGLE = "WinShowWindow.shareToggle";

        public event Action OnCloseBtn;
        public event Action OnShareBtn;
        public event Action OnWindowOpened;

        public override BaseWindow.EType windowType
        {
            get { return BaseWindow.EType.WinShowWindow; }
        }

        public override bool CanBeClosedWithBackButton() { return false; }

        protected override void init()
        {
            _mAdsManager = Singleton<GameModel>.instance.GetAdsManager();
            // The cached value for this ad placement is reset once, when the window is
            // initialised.
            _mAdsManager.ResetCacheValue("MultiplyShowPrize");
        }

        protected override void onShow(BaseWindowInfo info)
        {
            // The ad limit at show time is the baseline: if it differs later, IsAdShowed treats an
            // ad as shown.
            _adsLimit = _mAdsManager .GetAdLimit("MultiplyShowPrize");
            bool showPostButton = ((info as WinShowWindowInfo)).needToShowPostButton;
            ShareSettingsHelper.SetToggleValue(KEY_TOGGLE, shareToggle, showPostButton);
            Player malePlayer = null;
            Player femalePlayer = null;
            if (Singleton<User>.instance.playerData.sex)
            {
                malePlayer = Singleton<User>.instance.playerData;
                femalePlayer = Singleton<ShowLogic.TVShow>.instance.target;
            }
            else
            {
                femalePlayer = Singleton<User>.instance.playerData;
                malePlayer = Singleton<ShowLogic.TVShow>.instance.target;
            }
            maleDrawer.BindPlayer(malePlayer);
            femaleDrawer.BindPlayer(femalePlayer);
            screenMaker.SetPlayers(maleDrawer, femaleDrawer);

            if (animator != null)
            {
                animator.SetTrigger("OpenWindow");
            }
            else
            {
                // Without an animator, OpenWindowEnd is queued as a single call instead of waiting
                // for an opening animation.
                SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(OpenWindowEnd, false);
            }
        }

        protected override void clear()
        {
            // Removes a pending RewardAnimEnd so the delayed share or close decision cannot run
            // after the window is cleared.
            Singleton<Timer>.instance.Remove(RewardAnimEnd);
        }

        public void OpenWindowEnd()
        {
            SaveCalls.Call(OnWindowOpened);
            AddReward();
        }

        private void AddReward()
        {
            // AddReward is also passed to FinishAdShow after an ad, so it clears the previous
            // slots first.
            mSlots.Clear();
            GameObjectUtils.ClearChildren(rewardGrid.gameObject);
            bool adShowed = IsAdShowed();
            // The first slot shows the reward with or without the ad bonus, depending on whether
            // an ad was already seen. The second, ad-mode slot is offered only if no ad was seen
            // and the ads manager allows one.
            CreateSlot(adShowed, false, OnCollectButtonClick);
            if (!adShowed && (_mAdsManager.AskToShowAD("MultiplyShowPrize", false)))
            {
                CreateSlot(true, true, OnCollectAdButtonClick);
            }

            rewardGrid.Reposition();

            // The lock counts slots whose animation has not ended, e.g. two slots need two
            // OnSlotAnimEnd calls before the buttons show.
            _rewardLock = mSlots.Count;
            for (int i = 0; i < mSlots.Count; i++)
            {
                mSlots[i].gameObject.SetActive(false);
                mSlots[i].PlayAnim(i);
            }

        }

        private void CreateSlot(bool rewardWithAD, bool adMode , Action OnButtonClick)
        {
            ShowRewardSlot slot = GameObjectUtils.AddChild<ShowRewardSlot>(rewardGrid.gameObject, slotPrefab, true, false);
            slot.OnAnimEnd += OnSlotAnimEnd;

            int expRew = Singleton<ShowLogic.TVShow>.instance.GetExpReward(rewardWithAD);
            int silverRew = Singleton<ShowLogic.TVShow>.instance.GetSilverReward(rewardWithAD);

            slot.SetData(expRew, silverRew, adMode, OnButtonClick);
            mSlots.Add(slot);
        }

        private void OnSlotAnimEnd()
        {
            _rewardLock--;
            if (_rewardLock == 0)
            {
                ShowOtherButtons();
            }
        }

        private void ShowOtherButtons()
        {
            if (animator != null)
            {
                animator.SetTrigger("ShowButtons");
            }
        }

        private bool IsAdShowed()
        {
            int adLimit = _mAdsManager.GetAdLimit("MultiplyShowPrize");
            // For example, a limit of 3 at show time and 2 now returns true.
            return adLimit != _adsLimit;
        }

        public void OnCollectButtonClick() {
            // Sends the bonus with the ad flag, hides the reward grid and waits 1.2 seconds before
            // choosing between share and close.
            Singleton<ShowLogic.TVShow>.instance.SendReceiveShowBonus(IsAdShowed());

            rewardGrid.gameObject.SetActive(false);
            Singleton<Timer>.instance.AddDelayCall(RewardAnimEnd, 1.2f);
        }

        private void OnCollectAdButtonClick()
        {
            ADS.FCAdsHelper.TryShowAd(_mAdsManager, "MultiplyShowPrize", null, OnAdFinish, string.Empty);
        }

        private void OnAdFinish(bool adShowed)
        {
            ADS.FCAdsHelper.FinishAdShow(adShowed, AddReward, false, null);
        }

        private void RewardAnimEnd() {
            // The toggle is saved under KEY_TOGGLE, the same key onShow passes to SetToggleValue.
            ShareSettingsHelper.SaveToggleValue(KEY_TOGGLE, shareToggle);
            if (shareToggle.value)
            {
                SaveCalls.Call(OnShareBtn);
            }
            else
            {
                SaveCalls.Call(OnCloseBtn);
            }
        }

        public void PlayCloseAnimation()
        {

            if (animator != null)
            {
                animator.SetTrigger("CloseWindow");
            }
            else
            {
                // Without an animator the window closes at once through CloseAnimEnd.
                CloseAnimEnd();
            }
        }

        public void CloseAnimEnd()
        {
            Close();
            // The exit is passed by message to the object tagged "ButtonBehavier", which has to
            // exist in the scene when the window closes.
            UnityEngine.GameObject Button = UnityEngine.GameObject.FindGameObjectWithTag("ButtonBehavier");
            Button.SendMessage("Exit");
        }

        private System.Collections.Generic.List<ShowRewardSlot> mSlots = new System.Collections.Generic.List<ShowRewardSlot>();
        private int _rewardLock = 0;

        private ADS.FCAdsManager _mAdsManager;
        private int _adsLimit = 0;
    }

    /// <summary>
    /// onShow passes needToShowPostButton to ShareSettingsHelper.SetToggleValue together with the
    /// window's toggle key.
    /// </summary>
    public class WinShowWindowInfo : BaseWindowInfo
    {
        public WinShowWindowInfo(bool showPostButton)
        {
            needToShowPostButton = showPostButton;
        }

        public override BaseWindow.EType windowType
        {
            get { return BaseWindow.EType.WinShowWindow; }
        }

        public bool needToShowPostButton { get; private set; }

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
