/*
 * Popup for the current special offer. onShow fetches the SpecialOffer from the user's action
 * events, closes at once if there is none, otherwise fills labels, creates one slot per offered
 * resource and follows the event's countdown through OnUpdate. The offer is paid either in real
 * money or in gold, and SetOfferData switches between two parallel sets of widgets for that.
 * onClearState undoes the subscription and destroys the slots, so each show starts fresh.
 */
using UnityEngine;
using winSystem;

namespace CalendarEvent {
    public class SpecialOfferWindow : winSystem.BaseWindow {
        public UILabel fullPriceNumLabel;
        public UILabel fullPriceNumGoldLabel;
        public UILabel buyButtonLabel;
        public UILabel buyButtonGoldLabel;
        public UILabel discountLabel;
        public UILabel discountGoldLabel;
        public UITable timerTable;
        public UITable fakePriceTable;
        public UITable fakePriceGoldTable;
        public UIGrid slotGrid;
        public SpecialOfferSlot slotPrefab;
        public UILabel timerDescriptionLabel;
        public UILabel timerLabel;
        public UISprite outterBackgroundSprite;
        public UISprite innerBackgoundSprite;
        public UISprite fakePriceBackgroundSprite;
        public UISprite fakePriceBackgroundGoldSprite;
        public Transform leftTitleDecor;
        public Transform rightTitleDecor;
        public GameObject[] goldPriceUI;
        public GameObject[] moneyPriceUI;

        /// <summary>
        /// Set in onShow and cleared in onClearState; every other method reads it and assumes it is
        /// not null.
        /// </summary>
        private ActionEventNS.SpecialOffer mActionEvent;
        /// <summary>
        /// Slots created for the current offer; their particles follow the window's sorting order.
        /// </summary>
        private System.Collections.Generic.List<SpecialOfferSlot> mSlots = new System.Collections.Generic.List<SpecialOfferSlot>();

        public override winSystem.BaseWindow.EType windowType { get { return winSystem.BaseWindow.EType.SpecialOfferWindow; } }

        protected override void onShow(BaseWindowInfo info) {
            base.onShow(info);
            mActionEvent = (ActionEventNS.SpecialOffer)Singleton<User>.instance.actionEvents.GetActionEvent(ActionEventNS.ActionEvent.E_Type.SpecialOffer);
            if (mActionEvent == null) {
                // Closing is queued through the dispatcher instead of called directly from inside
                // onShow.
                SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(Close, false);
                return;
            }
            // LocalizeLabels needs mActionEvent already set, since the currency format depends on
            // isRealMoney.
            LocalizeLabels();
            UpdateTime(mActionEvent.GetTime());
            mActionEvent.OnUpdate += UpdateTime;
            SetOfferData(mActionEvent);
            // Table layout is queued until after the new slots and labels exist.
            SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(RefreshTables, false);            
        }

        protected override void onClearState() {
            base.onClearState();
            // Unsubscribing stops a later countdown tick from calling UpdateTime on a window that
            // is no longer shown.
            if (mActionEvent != null) {
                mActionEvent.OnUpdate -= UpdateTime;
                mActionEvent = null;
            }
            foreach (SpecialOfferSlot slot in mSlots)
                UnityEngine.Object.Destroy(slot.gameObject);
            mSlots.Clear();
        }

        public void SetOfferData(ActionEventNS.SpecialOffer offer) {            
            mSlots.Clear();

            // Exactly one of the two widget sets stays active: gold widgets when isRealMoney is
            // false, money widgets when it is true.
            for(int i = 0; i < goldPriceUI.Length; i++) {
                goldPriceUI[i].SetActive(!mActionEvent.isRealMoney);
            }
            for (int i = 0; i < moneyPriceUI.Length; i++) {
                moneyPriceUI[i].SetActive(mActionEvent.isRealMoney);
            }
            if(mActionEvent.isRealMoney) {
                FillFullPriceLabel(offer, fullPriceNumLabel, discountLabel);
            } else {
                FillFullPriceLabel(offer, fullPriceNumGoldLabel, discountGoldLabel);
            }

            UserResource[] resources = offer.GetGoods();
            foreach (UserResource res in resources) {
                SpecialOfferSlot slot = GameObjectUtils.AddChild<SpecialOfferSlot>(slotGrid.gameObject, slotPrefab, true, false);
                // The second argument tells the slot whether the resource is of type Tickets.
                slot.Show(res, res.type == UserResource.EType.Tickets);
                mSlots.Add(slot);
            }

            UpdatePanels();
        }

        /// <summary>
        /// Passes the new sorting order to each slot so its particles are layered with the window.
        /// </summary>
        public override void UpdatePanels(int sortingOrder) {
            base.UpdatePanels(sortingOrder);
            foreach (SpecialOfferSlot slot in mSlots) {
                slot.UpdateParticles(sortingOrder);
            }
        }

        public void BuyOffer() {
            // The button label's transform is handed to the purchase; ProceedOfferBuy gets the
            // result.
            mActionEvent.BuySpecialOffer(buyButtonLabel.transform, ProceedOfferBuy);
        }

        private void ProceedOfferBuy(bool success) {
            // A failed purchase leaves the window open so the player can retry.
            if (success) Close();
        }

        private void UpdateTime(int time) {
            // A run-out offer closes the window unless it is set to display always, in which case
            // only the timer is hidden.
            if(time < 1 && !mActionEvent.displayAlways) {
                Close();
                return;
            }
            if (time < 1) {
                timerTable.gameObject.SetActive(false);
            } else {
                timerTable.gameObject.SetActive(true);
                timerLabel.text = FCLocalization.instance.LocalizeTime(time, true);
                timerTable.Reposition();
            }
        }

        private void FillFullPriceLabel(ActionEventNS.SpecialOffer offer, UILabel fullPriceLabel, UILabel discountPercentLabel) {
            fullPriceLabel.text = " " + AddCurrency(offer.fakePrice);
            // The float cast avoids integer division; e.g. fakePrice 200 and realPrice 150 give 50
            // / 200 * 100 = 25, shown as "-25%".
            discountPercentLabel.text = "-" + System.Math.Round((float)(offer.fakePrice - offer.realPrice) / offer.fakePrice * 100) + "%";
        }

        private void LocalizeLabels() {
            // Both buy buttons get the same text, so the label shows correctly whichever widget
            // set is active.
            string buyButtonText = FCLocalization.instance.GetStr("ET_PRICE") + " " + AddCurrency(mActionEvent.realPrice);
            buyButtonLabel.text = buyButtonText;
            buyButtonGoldLabel.text = buyButtonText;
        }

        private string AddCurrency(int value) {
            if (mActionEvent.isRealMoney) {
                return StringUtils.ToDollarPrice(value);
            }
            return value.ToString();
        }

        private void RefreshTables() {
            timerTable.Reposition();
            slotGrid.Reposition();
            // Only the price table of the active currency is repositioned.
            if (mActionEvent.isRealMoney) {
                fakePriceTable.Reposition();
            } else {
                fakePriceGoldTable.Reposition();
            }
        }
    }
}
