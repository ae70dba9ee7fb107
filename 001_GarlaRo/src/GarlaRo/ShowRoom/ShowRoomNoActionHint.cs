/*
 * Shows a hint over the show-room slot that is in the center, once no set has been opened for
 * WAIT_TIME. It hides the hint when the scroll view starts a drag or when a set opens. Init hooks
 * the presenter's active-set event and the scroll view's drag start. While activeSetId is -1, it
 * arms a Timer delay call to EnableHint. Each hide removes any pending call and arms a new one
 * while no set is open, so every drag restarts the wait. The hint object is made on first use and
 * then reused.
 */
using System.Collections.Generic;
using UnityEngine;

using GarlaRo.Shop.Slots;
using GarlaRo.Navigation;

namespace GarlaRo.ShowRoom
{
    public class ShowRoomNoActionHint : MonoBehaviour
    {
        public GameObject hintPrefab;
        public UIScrollView scrollView;

        Transform mTransf;
        GameObject mHintInst;
        Transform mHintInstTransf;
        ShowRoomPresenter mPresenter;
        ShowRoomSlot mSlotWithHint;
        ShowRoomSlotsViewController mSlotsController;

        /// <summary>
        /// Delay passed to every Timer.AddDelayCall for EnableHint.
        /// </summary>
        const float WAIT_TIME = 5;

        /// <summary>
        /// Must run before any callback here, since EnableHint and the hide path read the presenter
        /// and slots controller stored here.
        /// </summary>
        public void Init(ShowRoomPresenter presenter, ShowRoomSlotsViewController slotsController)
        {
            mPresenter = presenter;
            mPresenter.OnActiveSetIdChange += OnActiveSetIdChange;
            mTransf = transform;
            mSlotsController = slotsController;

            if(mPresenter.activeSetId == -1)
                Timer.instance.AddDelayCall(EnableHint, WAIT_TIME);

            scrollView.onDragStarted += DisableHint;
        }

        void OnDestroy()
        {
            scrollView.onDragStarted -= DisableHint;
            Timer.instance.Remove(EnableHint);
        }

        void EnableHint()
        {
            ShowRoomSlot slotInCenter = mSlotsController.GetSlotInCenter();

            // With no slot in the center, DisableHint keeps the hint hidden and, while no set is
            // open, schedules another try after the same wait.
            if(slotInCenter != null)
            {
                CreateHint();
                Vector3 p = slotInCenter.hintRoot.position;
                // Only x and y come from the slot's hintRoot; the hint keeps its own z.
                mHintInstTransf.position = new Vector3(p.x, p.y, mHintInstTransf.position.z);
                mHintInst.SetActive(true);
            }
            else
                DisableHint();
        }
            
        void OnActiveSetIdChange()
        {
            // Opening a set hides the hint, and the -1 check inside DisableHint then skips
            // rescheduling. Closing the set starts a fresh wait.
            if(mPresenter.activeSetId != -1)
                DisableHint(true);
            else
            {
                // Removing first keeps a single pending EnableHint call instead of stacking one
                // per change.
                Timer.instance.Remove(EnableHint);
                Timer.instance.AddDelayCall(EnableHint, WAIT_TIME);
            }   
        }

        void DisableHint()
        {
            DisableHint(false);
        }

        /// <summary>
        /// Hides the instance if one exists, drops the pending call, and rearms it only while
        /// activeSetId is -1.
        /// </summary>
        void DisableHint(bool activeSlotChanged)
        {
            if(mHintInst != null)
            {
                // Puts the hint back under this object's transform.
                mHintInstTransf.parent = mTransf;
                mHintInst.SetActive(false);
            }

            Timer.instance.Remove(EnableHint);

            if(mPresenter.activeSetId == -1)
                Timer.instance.AddDelayCall(EnableHint, WAIT_TIME);
        }

        void CreateHint()
        {
            // The prefab is instantiated only once; later shows reuse this instance.
            if(mHintInst == null)
            {
                mHintInst = GameObjectUtils.AddChild(gameObject, hintPrefab, true, false);
                mHintInstTransf = mHintInst.transform;
            }
        }
    }
}
