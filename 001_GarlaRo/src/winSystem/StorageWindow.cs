/*
 * Window used both as the storage (any scene except BuffShop) and as the buff shop, where the
 * player buys and uses consumables. It builds its tabs from one of two tab configurations. Buy
 * requests go through a RequestCounter or an energy buy helper, and buff use requests are sent
 * with the window itself as answer handler. Silver and gold spent on purchases are predicted
 * locally. When requests complete, the prediction is compared with the user's coin and gold, and a
 * mismatch is logged and resynced. Every answer or completion refreshes the slots and raises
 * OnUpdate.
 */
using System;
using System.Collections.Generic;
using winSystem;

namespace winSystem
{
    public class StorageWindow : BaseWindow, IGetRequestAnswer, IBuffAction
    {
        [Serializable]
        public class BuffShopSwitcherInfo
        {
            public UIGrid tabiconsPrefab;
            public BaseBuffTab[] tabs;
        }

        public event Action OnUpdate;
        /// <summary>
        /// Set in init and cleared in clear, so it is null while no storage window is initialised;
        /// a later init overwrites it.
        /// </summary>
        private static StorageWindow s_instance;
        public static StorageWindow instance
        {
            get { return s_instance; }
        }

        public BuffShopSwitcherInfo buffShopInfo;
        public BuffShopSwitcherInfo storageInfo;
        public BuffShopTabsLogic tabsLogic;
        public UnityEngine.GameObject StorageButtonsContainer;
        public UILabel storageButtonLabel;
        public UnityEngine.GameObject storageButton;

        public bool isStorage
        {
            get
            {
                // Evaluated on every access from the current scene name.
                return Singleton<SceneTeleporter>.instance.curScene.name != SceneData.E_Name.BuffShop;
            }
        }

        override public BaseWindow.EType windowType
        {
            get { return BaseWindow.EType.StorageWindow; }
        }

        /// <summary>
        /// Set when a use is sent and cleared by RefreshContent, so a new use waits until the
        /// pending one has been answered.
        /// </summary>
        private bool mBlockBuffUsage = false;
        private StorageWindowPresenter mPresenter;

        public void ScrollToTab(int index)
        {
            tabsLogic.ScrollTo(index, false);
        }

        /// <summary>
        /// The buff is found by a transform named after its id, e.g. id 42 looks for "42". If none
        /// exists, nothing happens and the callback is not invoked.
        /// </summary>
        public void ScrollToItem(int id, Action callback)
        {
            UnityEngine.Transform buff = GetBuffTransformById(id);
            if (buff != null)
            {
                BaseBuffSlotContainer bbsc = buff.GetComponentInParent<BaseBuffSlotContainer>();
                bbsc.ScrollTo(id, callback);
            }
        }

        public UnityEngine.Transform GetBuffTransformById(int id)
        {
            return GameObjectUtils.FindTransformByName(this.transform, id.ToString());
        }

        protected override void init()
        {
            // The energy helper and the request counter both report to OnRequestComplete, so both
            // purchase paths end in the same prediction check and refresh.
            mBuyEnergyLogic = new BuyEnergyBuyLogic();
            mBuyEnergyLogic.OnRequestComplete += OnRequestComplete;

            mPresenter = new StorageWindowPresenter(isStorage, 
                Singleton<SceneTeleporter>.instance.curScene.name != SceneData.E_Name.Show);
            mPresenter.OnButtonLabelChange += UpdateStoragebuttonLabel;

            mReqCounter = new RequestCounter(true);
            mReqCounter.OnRequestsCompleted += OnRequestComplete;

            // Index 0 holds predicted silver (coin), index 1 predicted gold.
            mPredictedStats = new int[2];

            // OnInit needs mPresenter created above, and UpdatePredictedStats needs the array.
            s_instance = this;
            OnInit();
            UpdatePredictedStats();
        }

        protected override void onClearState()
        {
            // Removes the opened-window record that onShow saved.
            Singleton<SceneTeleporter>.instance.SaveOpenedWindow(null);
        }

        protected override void clear()
        {
            mPresenter.OnButtonLabelChange -= UpdateStoragebuttonLabel;
            mBuyEnergyLogic.OnRequestComplete -= OnRequestComplete;
            s_instance = null;
        }

        protected override void onShow(BaseWindowInfo info)
        {
            // Records the info with the teleporter, opens the shop tabs and refreshes the slots,
            // which also unblocks buff usage. It then resets the money prediction to the user's
            // current values.
            Singleton<SceneTeleporter>.instance.SaveOpenedWindow(info);
            tabsLogic.OpenShop();
            RefreshContent();
            tabsLogic.UpdateSlots(true);
            UpdatePredictedStats();
        }

        protected override bool isClosed
        {
            get
            {
                // In the buff shop the window never reports itself closed; only in storage does
                // the base state apply.
                if (isStorage)
                {
                    return base.isClosed;
                }

                return false;
            }
        }

        private void OnInit()
        {
            // The storage buttons are shown only in storage mode, and the tabs are built from
            // storageInfo or buffShopInfo to match.
            StorageButtonsContainer.SetActive(isStorage);

            if (isStorage)
            {
                tabsLogic.Init(mPresenter, this, storageInfo.tabiconsPrefab, storageInfo.tabs);
            }
            else
            {
                tabsLogic.Init(mPresenter, this, buffShopInfo.tabiconsPrefab, buffShopInfo.tabs);
            }
        }

        public void OpenShop()
        {
            // Runs whatever action was last given to the presenter through SetButtonAction.
            SaveCalls.Call(mPresenter.buttonAction);
        }

        private void UpdateStoragebuttonLabel()
        {
            // A null or empty label hides the button; otherwise the label is used as a
            // localization key.
            if (string.IsNullOrEmpty(mPresenter.buttonLabel))
            {
                storageButton.SetActive(false);
            }
            else
            {
                storageButton.SetActive(true);
                storageButtonLabel.text = Singleton<FCLocalization>.instance.GetStr(mPresenter.buttonLabel);
            }
        }

        #region Effect actions
        bool IBuffAction.BuyItem(Consumable item, BuffSlot buffSlot)
        {
            // No buy of any type starts while the request counter has a request in flight.
            if (mReqCounter.inProgress)
            {
                UnityEngine.Debug.Log("[StorageWindow] prev request in progress");
                return false;
            }

            if (item == null)
            {
                return false;
            }

            // checkReq stays null for item types other than the three handled, and IsCanBuy
            // receives it as it is.
            RequestFormat checkReq = null;

            switch (item.type)
            {
                case Item.E_ItemType.EIT_BUFFS:
                    checkReq = new RequestFormat(RequestBehaviour.Requests.buffBuy, item.id.ToString());
                    break;

                case Item.E_ItemType.EIT_ENERGETICS:
                    checkReq = new RequestFormat(RequestBehaviour.Requests.energyBuy, item.id.ToString());
                    break;

                case Item.E_ItemType.EIT_SUPER_ACTIONS:
                    checkReq = new RequestFormat(RequestBehaviour.Requests.cheatBuy, item.id.ToString());
                    break;

                default:
                    break;
            }

            if (Singleton<User>.instance.IsCanBuy(item, checkReq))
            {
                SoundsSystem.SoundHelper.PlayInteractSound(SoundsSystem.E_InteractEvents.buy_click);
                TopPanelChangeAnimHelper.AnimItemPrice(buffSlot.buyButton.transform, item);

                // Prices are subtracted before the request is sent. For example, coin 500 and an
                // item costing 120 silver predicts 380, which OnRequestComplete later compares
                // with the user's coin.
                mPredictedStats[0] -= item.silverPrice;
                mPredictedStats[1] -= item.goldPrice;

                switch (item.type)
                {
                    case Item.E_ItemType.EIT_BUFFS:
                        mReqCounter.Send(RequestBehaviour.Requests.buffBuy, new object[] { item.id });
                        break;

                    case Item.E_ItemType.EIT_ENERGETICS:
                        // Energetics return the helper's own result and skip the request counter.
                        // Their completion arrives through the OnRequestComplete subscription made
                        // in init.
                        return mBuyEnergyLogic.BuyItem(item, buffSlot);

                    case Item.E_ItemType.EIT_SUPER_ACTIONS:
                        mReqCounter.Send(RequestBehaviour.Requests.cheatBuy, new object[] { item.id });
                        break;
                }

                return true;
            }
            else
            {
                SoundsSystem.SoundHelper.PlayInteractSound(SoundsSystem.E_InteractEvents.button_warning);
                return false;
            }
        }

        bool IBuffAction.UseItem(Consumable item, BuffSlot buffSlot)
        {
            // Uses stay blocked while a previous use is pending, until RefreshContent runs.
            if (item == null || mBlockBuffUsage)
            {
                return false;
            }
            switch (item.type)
            {
                case Item.E_ItemType.EIT_BUFFS:
                    if (CheckUserSkills(item, buffSlot))
                    {
                        // Blocked until the useBuff answer reaches HandleAnswer, which refreshes
                        // and unblocks.
                        mBlockBuffUsage = true;
                        SoundsSystem.SoundHelper.PlayInteractSound(SoundsSystem.E_InteractEvents.use_buff);

                        // The request carries the item id, a count of 1 and the current scene name
                        // as location, and this window handles the answer.
                        SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.useBuff, this, "id", item.id,
                            "count", 1, "location", Singleton<SceneTeleporter>.instance.curScene.name);

                        ResourceSingletonBehaviour<PermanentWindows>.instance.notificationHint.ShowMessage(
                            NotificationMessageComposer(item.label, true));
                        return true;
                    }
                    else
                    {
                        SoundsSystem.SoundHelper.PlayInteractSound(SoundsSystem.E_InteractEvents.button_warning);
                        return false;
                    }

                case Item.E_ItemType.EIT_ENERGETICS:
                    // The energy helper decides whether the energetic can be used; a false result
                    // shows the energy-full hint.
                    if(mBuyEnergyLogic.UseItem(item, buffSlot))
                    {
                        mBlockBuffUsage = true;
                        return true;
                    }

                    buffSlot.buffWarningHint.ShowHint(BuffWarningHint.E_Type.EnergyFull);
                    return false;

                default:
                    return false;
            }
        }
        #endregion

        #region request answer
        void IGetRequestAnswer.HandleAnswer(RequestBehaviour.Requests[] requests, int errorCode)
        {
            // Any answer, whatever its error code, refreshes content and so lifts the usage block.
            RefreshContent();
        }

        bool IGetRequestAnswer.isDestroyable
        {
            get { return true; }
        }
        #endregion

        #region Notification logic
        /// <summary>
        /// Checks whether applying the buff would leave any of the three base stats below 1 or
        /// energy below 0, and shows the first failing warning. The item's stats 0 to 3 are read as
        /// k, i, style and energy, and unparsable values count as 0. Only negative stats of active
        /// buffs are summed, each multiplied by its ammo. For example, basicK 5 with an active buff
        /// of k -2 and ammo 2 gives kFull -4; a new item with k -1 then gives 5 - 4 - 1 = 0, so the
        /// Beauty hint is shown.
        /// </summary>
        private bool CheckUserSkills(Item item, BuffSlot buffSlot)
        {
            int k = 0;
            int i = 0;
            int style = 0;
            int energy = 0;

            int.TryParse(item.stats[0], out k);
            int.TryParse(item.stats[1], out i);
            int.TryParse(item.stats[2], out style);
            int.TryParse(item.stats[3], out energy);

            int userEnergy = Singleton<User>.instance.energy;
            Player p = Singleton<User>.instance.playerData;

            int kFull = 0;
            int iFull = 0;
            int sFull = 0;

            List<User.Buff> buffs = Singleton<User>.instance.buffManager.GetActiveBuffs();

            foreach(User.Buff b in buffs)
            {
                // The buff id is converted to an int to look up its consumable in the shop.
                Consumable c = Shop.Instance.GetConsumableById(Convert.ToInt32(b.id));
                int kTest = 0;
                int iTest = 0;
                int sTest = 0;

                int.TryParse(c.stats[0], out kTest);
                int.TryParse(c.stats[1], out iTest);
                int.TryParse(c.stats[2], out sTest);

                kFull += kTest < 0 ? kTest * b.ammo : 0;
                iFull += iTest < 0 ? iTest * b.ammo : 0;
                sFull += sTest < 0 ? sTest * b.ammo : 0;
            }

            // Checks run in the order k, i, style, energy, and only the first failure is shown.
            if (p.basicK + kFull + k < 1)
            {
                buffSlot.buffWarningHint.ShowHint(BuffWarningHint.E_Type.Beauty);
            }
            else if (p.basicI + iFull + i < 1)
            {
                buffSlot.buffWarningHint.ShowHint(BuffWarningHint.E_Type.Iq);
            }
            else if (p.basicC + sFull + style < 1)
            {
                buffSlot.buffWarningHint.ShowHint(BuffWarningHint.E_Type.Style);
            }
            else if (userEnergy + energy < 0)
            {
                buffSlot.buffWarningHint.ShowHint(BuffWarningHint.E_Type.Energy);
            }
            else
            {
                return true;
            }
            return false;
        }

        private string NotificationMessageComposer(string buffName, bool buff)
        {
            string sexTag;

            if (buff)
            {
                sexTag = Singleton<User>.instance.playerData.sex ? "ET_USE_BUFF_HINT_M" : "ET_USE_BUFF_HINT_F";
            }
            else
            {
                sexTag = Singleton<User>.instance.playerData.sex ? "ET_USE_ENERGETIC_HINT_M" : "ET_USE_ENERGETIC_HINT_F";
            }

            // The localized phrase, chosen by the buff flag and the player's sex flag, is followed
            // by a space and the item name.
            return Singleton<FCLocalization>.instance.GetStr(sexTag) + " " + buffName;
        }
        #endregion

        #region silver/gold predict
        private RequestCounter mReqCounter;
        private int[] mPredictedStats;

        private void OnRequestComplete()
        {
            // On a mismatch the prediction is logged and reset to the actual values, so later
            // purchases predict from them.
            if (!CheckPredictedStats())
            {
                UnityEngine.Debug.LogException(new Exception("[StorageWindowLogic] unpredicted money values: " + ExceptionMessageBuilder()));
                UpdatePredictedStats();
            }

            RefreshContent();
        }

        /// <summary>
        /// Called on init, on each show and after a mismatch.
        /// </summary>
        private void UpdatePredictedStats()
        {
            mPredictedStats[0] = Singleton<User>.instance.coin;
            mPredictedStats[1] = Singleton<User>.instance.gold;
        }

        private bool CheckPredictedStats()
        {
            if (mPredictedStats[0] != Singleton<User>.instance.coin) { return false; }
            if (mPredictedStats[1] != Singleton<User>.instance.gold) { return false; }

            return true;
        }

        private string ExceptionMessageBuilder()
        {
            System.Text.StringBuilder ret = new System.Text.StringBuilder();
            ret.Append(": ");
            ret.Append("predicted silver: ");
            ret.Append(mPredictedStats[0]);
            ret.Append("predicted gold: ");
            ret.Append(mPredictedStats[1]);
            ret.Append("; ");
            ret.Append("user silver: ");
            ret.Append(Singleton<User>.instance.coin);
            ret.Append("user gold: ");
            ret.Append(Singleton<User>.instance.gold);
            ret.Append("; ");
            return ret.ToString();
        }
        #endregion

        #region Model refresh
        private BuyEnergyBuyLogic mBuyEnergyLogic;

        private void RefreshContent()
        {
            // Clearing the block here is what lets a new buff use proceed after any answer or
            // completion.
            mBlockBuffUsage = false;
            tabsLogic.UpdateSlots(false);
            SaveCalls.Call(OnUpdate);
        }
        #endregion
    }
}

/// <summary>
/// Holds the mode flags passed by StorageWindow plus the label and action of its extra button. Only
/// label changes raise OnButtonLabelChange.
/// </summary>
public class StorageWindowPresenter
{
    public event Action OnButtonLabelChange;

    public StorageWindowPresenter(bool isStorage, bool canOpenShow)
    {
        this.isStorage = isStorage;
        this.canOpenShow = canOpenShow;
    }

    public bool isStorage { get; private set; }
    public string buttonLabel { get; private set; }
    public Action buttonAction { get; private set; }
    public bool canOpenShow { get; private set; }

    public void SetButtonLabel(string label)
    {
        buttonLabel = label;
        SaveCalls.Call(OnButtonLabelChange);
    }

    public void SetButtonAction(Action action)
    {
        // Changing the action raises no event; OpenShop reads the current value when it runs.
        buttonAction = action;
    }
}
