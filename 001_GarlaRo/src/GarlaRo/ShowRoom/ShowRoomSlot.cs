/*
 * One scroll slot for a clothing set in the show room, made of a main view and two bottom views:
 * closedView while the set is inactive and openedView while it is the presenter's active set.
 * SetData binds the slot to a ShowRoomSlotData, subscribes to the presenter's events, and sets the
 * state by comparing activeSetId with the slot's setId. A state change closes the other bottom
 * view and fills the active one with the set's items. A click toggles the set through the
 * presenter, which then notifies every bound slot. The state starts as None, so GetActiveBotView
 * returns null until SetData has run.
 */
using System;
using System.Linq;
using UnityEngine;

using GarlaRo.Shop.Slots;
using GarlaRo.Navigation;

namespace GarlaRo.ShowRoom
{
    public class ShowRoomSlot : Slots.BaseSlotContent
    {
        public enum E_SlotState
        {
            None,
            Closed,
            Opened
        }

        public ShowRoomSlotMainView mainView;
        public ShowRoomSlotOpenedBotView openedView;
        public ShowRoomSlotClosedBotView closedView;
        public Transform hintRoot;
        public UIPanel itemSlotsPanel;

        /// <summary>
        /// None until the first SetData; afterwards always Closed or Opened.
        /// </summary>
        E_SlotState state;

        bool mIsActive;
        ShowRoomSlotData mSlotdata;

        bool isLocked { get { return mSlotdata.itemsData.isLocked; } }

        public event Action OnDisableContent;

        /// <summary>
        /// The forced state update has to come before UpdateContent and the drawer registration,
        /// because both go through GetActiveBotView, which is null while the state is None.
        /// </summary>
        public override void SetData (Slots.BaseSlotData data)
        {
            // A reused slot lets go of its earlier set's presenter first.
            if (mSlotdata != null)
                OnDestroy();
            mSlotdata = data as ShowRoomSlotData;
            openedView.Init(mSlotdata.presenter, mSlotdata.itemInfoDialog);
            mSlotdata.presenter.OnActiveSetIdChange += OnUpdateActiveSet;
            mSlotdata.presenter.OnSetsTryed += UpdateStatsInClosedView;
            mSlotdata.presenter.OnItemTry += OnItemTry;
            OnUpdateActiveSet(true);

            mainView.SetData(mSlotdata.setId, OwnClothCount(), mSlotdata.itemsData.items.Count, isLocked);
            UpdateContent();

            mSlotdata.presenter.TryToRegisterLoadableObject(GetActiveBotView().data.botDrawer);
        }

        /// <summary>
        /// Unsubscribes from the presenter of the bound data; SetData also calls this before
        /// binding new data.
        /// </summary>
        void OnDestroy()
        {
            mSlotdata.presenter.OnActiveSetIdChange -= OnUpdateActiveSet;
            mSlotdata.presenter.OnSetsTryed -= UpdateStatsInClosedView;
            mSlotdata.presenter.OnItemTry -= OnItemTry;
        }

        void OnUpdateActiveSet()
        {
            OnUpdateActiveSet(false);
        }

        /// <summary>
        /// force redraws even when the state is the same, e.g. a reused slot bound to another set
        /// that stays Closed.
        /// </summary>
        void OnUpdateActiveSet(bool force)
        {
            mIsActive = mSlotdata.presenter.activeSetId == mSlotdata.setId;
            SetState((mIsActive ? E_SlotState.Opened : E_SlotState.Closed), force);
        }

        void SetState(E_SlotState newState, bool force=false)
        {
            // Without force, a repeated state is ignored, so only real open or close transitions
            // repopulate the views.
            if(!force && state == newState)
                return;

            state = newState;
            GetNonActiveBotView().Close();
            GetActiveBotView().SetItems(mSlotdata.itemsData.items, mSlotdata.presenter.GetUserItems(), mSlotdata.itemsData.unlockLevel, mSlotdata.itemsData.isLocked);
        }

        public override void UpdateContent()
        {
            mainView.UpdateData(OwnClothCount(), mSlotdata.itemsData.items.Count, isLocked);
            GetActiveBotView().UpdateView(mSlotdata.itemsData.items, mSlotdata.presenter.GetUserItems());
        }

        public override void OnContentUpdated ()
        {
            UpdatePositionTweener();
        }

        void UpdatePositionTweener()
        {
            // Copies the opened view's width-tween duration and curve onto the parent's
            // TweenPosition, when there is one, so both tweens share timing.
            TweenPosition tw = transform.parent.GetComponent<TweenPosition>();

            if(tw != null)
            {
                tw.duration = GetWidthTweener().duration;
                tw.animationCurve = GetWidthTweener().animationCurve;
            }
        }

        int OwnClothCount()
        {
            // Counts the set's items the player owns; e.g. owning 2 of 5 gives the main view 2 and
            // 5.
            int count = 0;

            for (int i = 0; i < mSlotdata.itemsData.items.Count; i++)
            {
                if (User.instance.playerData.HasItem(mSlotdata.itemsData.items[i].id))
                    count++;
            }

            return count;
        }

        public void OnSlotClick()
        {
            // Clicking the open slot sends -1 and closes it. Any other click opens this set; since
            // the presenter holds one activeSetId, any other open slot closes.
            mSlotdata.presenter.SetActiveSet(mIsActive ? -1 : mSlotdata.setId);
        }

        public bool IsActive()
        {
            // Reads state, which matches mIsActive after each OnUpdateActiveSet.
            return state == E_SlotState.Opened;
        }

        public int GetClosedWidht()
        {
            return closedView.targetWidth;
        }

        public int GetOpenedWidth()
        {
            return openedView.targetWidth;
        }

        public TweenWidth GetWidthTweener()
        {
            return openedView.data.widthTweener;
        }

        public int GetUnlockLevel()
        {
            return mSlotdata.itemsData.unlockLevel;
        }

        public override void DisableContent()
        {
            GetActiveBotView().Disable();
            SaveCalls.Call(OnDisableContent);
        }

        ShowRoomSlotBaseBotView GetActiveBotView()
        {
            switch(state)
            {
                case E_SlotState.Closed:

                    return closedView;

                case E_SlotState.Opened:

                    return openedView;

                default:
                    return null;
            }
        }

        ShowRoomSlotBaseBotView GetNonActiveBotView()
        {
            switch(state)
            {
                case E_SlotState.Closed:

                    return openedView;

                case E_SlotState.Opened:

                    return closedView;

                default:
                    return null;
            }
        }

        void UpdateStatsInClosedView()
        {
            if(state == E_SlotState.Closed)
                closedView.DrawStats(mSlotdata.itemsData.items[0].setId);
        }

        void OnItemTry(Item item)
        {
            // Only the opened view reacts to tried items; closed slots ignore them.
            if(state == E_SlotState.Opened)
                openedView.UpdateBotSelection(item);
        }

        public void UpdatePanelAnchors()
        {
            itemSlotsPanel.UpdateAnchors();
        }

        public void OnAnimationEnd()
        {
            GetActiveBotView().OnAnimationEnd();
        }
    }
}
