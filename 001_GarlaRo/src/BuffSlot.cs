/*
 * Shows one consumable in the shop, in storage, or in the energy-win state, with buy and use
 * buttons, a price, a description and an info flip animation. Init unpacks BuffSlotData, creates
 * the content view, and then sets buttons, counts and layout before anchoring the background to
 * whichever button is visible. UpdateData refreshes button visibility and stock, and returns the
 * stock count. The container uses that count to decide whether to drop the slot. Buy and use
 * clicks go to the shared IBuffAction handler, and effects play only when it reports success.
 */
using GarlaRo.BuffShop;
using UnityEngine;


    public class BuffSlot : BaseBuffShopSlot
    {
        public enum E_State
        {
            Shop,
            Storage,
            EnergyWin,
        }

        private const float DESC_COLOR_COEF = 1.2f;

        protected Consumable mItem;

        public UILabel Title;
        public UILabel BuyPrice;
        public UISprite CoinIcon;

        public UILabel Description;
        public UIButton UseButton;

        public GameObject newFlag;
        public GameObject contentParent;

        public BuffInfoAnimation infoAnimation;

        public UISprite mainBack;
        public UISprite descriptionBack;

        public UIWidget mainBackFrame;

        public UITableWithPivot buyButtonUpPart;
        public UIGrid buttonGrid;
        public GameObject buyButton;

        public BuffWarningHint buffWarningHint;

        public GameObject newSign;

        public BaseBuffSlotContent slotContent { get { return mBuffSlotContent; } }

        private const string USE_BUFF_ANIM = "UseBuff";
        private const string BUY_BUFF_ANIM = "BuyBuff";

        private BaseBuffSlotContent mBuffSlotContent;
        private E_State mState;

        private IBuffAction mBuffActionHandler;

        private bool mUseSilverPrice;

        private bool mIsNewOnLevel;

        /// <summary>
        /// The given data must be a BuffSlotData; any other type leaves buffSlotData null.
        /// </summary>
        public override void Init(BaseBuffShopSlotData slotData)
        {
            var buffSlotData = slotData as BuffSlotData;
            mItem = buffSlotData.item as Consumable;

            mState = buffSlotData.state;
            mBuffActionHandler = buffSlotData.buffActionHandler;

            infoAnimation.Init(buffSlotData.animController);

            mBuffSlotContent =
                GameObjectUtils.AddChild<BaseBuffSlotContent>(contentParent, buffSlotData.contentPrefab, true, true);
            // The content's animated part is moved under the info animation's main content, so the
            // info flip also moves the icon.
            mBuffSlotContent.Init(mItem, infoAnimation.mainContent.transform, mState);

            UpdateBuyButtonContent();
            UpdateButtonsVisability();
            // After the stock check, which switches the EnergyWin buttons.
            UpdateChangableData();
            // The grid is repositioned only once the buttons' active states are final.
            UpdateButtonsPosition();


            UpdateTitle(mItem.label);
            Description.text = mItem.description;


            newFlag.SetActive(mItem.newItem);

            if (buffWarningHint != null)
            {
                buffWarningHint.HideHint();
            }

            // The background frame is anchored to the bottom of the use button when it is shown,
            // and otherwise to the buy button.
            if (mainBackFrame != null)
            {
                if (UseButton != null && UseButton.gameObject.activeSelf)
                {
                    mainBackFrame.bottomAnchor.Set(UseButton.transform, 0, 0);
                }
                else
                {
                    mainBackFrame.bottomAnchor.Set(buyButton.transform, 0, 0);
                }
                mainBackFrame.ResetAnchors();
            }

            if (newSign != null)
            {
                // The new-on-level state is cached here; Show consumes it.
                mIsNewOnLevel = Singleton<User>.instance.newItemsInfo.IsNew(Singleton<User>.instance.newItemsInfo.ItemTypeToNewItemType(mItem.type), mItem.id);
                newSign.SetActive(mIsNewOnLevel);
            }
        }

        protected virtual void UpdateTitle(string title)
        {
            Title.text = title;
        }

        /// <summary>
        /// A gold price above zero takes precedence. Example: goldPrice 0 and silverPrice 150 show
        /// the silver coin and "150".
        /// </summary>
        protected virtual void UpdateBuyButtonContent()
        {
            if (mItem.goldPrice > 0)
            {
                CoinIcon.spriteName = "coin_gold_phone";
                BuyPrice.text = (mItem.goldPrice).ToString();
            }
            else
            {
                CoinIcon.spriteName = "coin_silver_phone";
                BuyPrice.text = (mItem.silverPrice).ToString();
            }

            buyButtonUpPart.Reposition();
        }

        protected virtual void UpdateButtonsPosition()
        {
            if (buttonGrid != null)
            {
                buttonGrid.Reposition();
            }
        }

        /// <summary>
        /// EnergyWin is left untouched here, because UpdateChangableData switches its buttons by
        /// stock.
        /// </summary>
        protected virtual void UpdateButtonsVisability()
        {
            switch (mState)
            {
                case E_State.Shop:
                {
                    buyButton.SetActive(true);
                }
                    break;
                case E_State.Storage:
                {
                    buyButton.SetActive(false);
                }
                    break;
                case E_State.EnergyWin:
                    {
                    }
                    break;
            }
        }

        public override int UpdateData()
        {
            UpdateButtonsVisability();
            return UpdateChangableData();
        }

        /// <summary>
        /// When a slot marked new is first shown, removal of its new mark is queued through the
        /// event dispatcher instead of done at once.
        /// </summary>
        public override void Show()
        {
            base.Show();

            if (mIsNewOnLevel)
            {
				SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(() => 
				{	
                Singleton<User>.instance.newItemsInfo.RemoveItem(Singleton<User>.instance.newItemsInfo.ItemTypeToNewItemType(mItem.type), mItem.id);
				}, false);
            }
        }

        public override UIWidget GetWidget()
        {
            return mainBackFrame;
        }

        public void OnInfoClick()
        {
            infoAnimation.RunSwitchAnimation();
        }

        public void OnBuyClick()
        {
            // The handler decides whether the purchase happened; effects play only on true.
            if (mBuffActionHandler.BuyItem(mItem, this))
            {
                PlayBuyFX();
            }
        }

        public void OnUseClick()
        {
            if (mBuffActionHandler.UseItem(mItem, this))
            {
                TopPanelChangeAnimHelper.AnimUseBuff(mItem);
                PlayUseFX();
            }
        }

        protected virtual void PlayUseFX()
        {
            mBuffSlotContent.fxManager.UseBuff();
            PlayMainContentAnimation(USE_BUFF_ANIM);
        }

        protected virtual void PlayBuyFX()
        {
            mBuffSlotContent.fxManager.BuyBuff();
            PlayMainContentAnimation(BUY_BUFF_ANIM);
        }

        /// <summary>
        /// The animation is stopped before playing, so a repeated click restarts the clip. Nothing
        /// happens if main content has no Animation component.
        /// </summary>
        private void PlayMainContentAnimation(string animationName)
        {
            var animation = infoAnimation.mainContent.GetComponent<UnityEngine.Animation>();
            if (animation != null)
            {
                animation.Stop();
                animation.Play(animationName);
            }
        }
        /// <summary>
        /// Reads the user's stored amount of this item and enables the use button only when it is
        /// above zero. In EnergyWin, zero stock shows the buy button instead of the use button. It
        /// returns the amount for the container's removal check.
        /// </summary>
        private int UpdateChangableData()
        {
            var restCount = Singleton<User>.instance.GetStorageItemAmmoByItem(mItem);

            if (UseButton != null)
            {
                UseButton.isEnabled = restCount > 0;
            }

            mBuffSlotContent.UpdateBuffCount(restCount);

            if (mState == E_State.EnergyWin )
            {
                if (restCount == 0)
                {
                    UseButton.gameObject.SetActive(false);
                    buyButton.SetActive(true);
                }
                else
                {
                    UseButton.gameObject.SetActive(true);
                    buyButton.SetActive(false);
                }
            }

            return restCount;
        }
    }
