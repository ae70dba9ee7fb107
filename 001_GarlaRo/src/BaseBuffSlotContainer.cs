/*
 * Builds and maintains a scrollable list of buff slots, either as a shop or as a storage view.
 * Init records the mode, lets the subclass prepare, wires an optional drag controller, and then
 * calls Refill, which rebuilds every slot from the subclass's item list sorted by level and id.
 * UpdateSlots refreshes the counts shown by existing slots, and in storage mode it drops slots
 * whose stock has reached zero. The drag controller shows and hides slots by their index in
 * m_Slots, so that list must stay in step with the controller's copy. ScrollTo springs the panel
 * toward a slot and can run a one-shot callback when the motion ends.
 */
using System;
using System.Collections.Generic;
using GarlaRo.BuffShop;
using Slots;
using UnityEngine;



public abstract class BaseBuffSlotContainer : MonoBehaviour
{
    protected const int STORAGE_SHRINK_SIZE = 50;

    /// <summary>
    /// Passed into each slot's data at FillSlots, so it must be set before Refill runs.
    /// </summary>
    [HideInInspector] public IBuffAction buffActionHandler;
    public BaseBuffShopSlot slotPrefab;
    public BaseBuffSlotContent slotContentPrefab;
    public GameObject slotContainer;
    public UIPanel slicedPanel;
    public UIScrollView srollView;
    /// <summary>
    /// Holds the live slots in display order; indices here are the ones the drag controller reports
    /// to OnSlotShow and OnSlotHide.
    /// </summary>
    protected List<BaseBuffShopSlot> m_Slots;

    private BuffInfoAnimationController mInfoAnimController;
    private bool inited;
    private event Action mScrollCallback;
    private DragPanelController mDragPanelController;
    public abstract string storageButtonLabelKey { get; }
    public abstract Action storageButtonAction { get; }

    /// <summary>
    /// Does nothing until Init has run. With refill set, every slot is rebuilt first; the refresh
    /// pass then runs over the new slots.
    /// </summary>
    public void UpdateSlots(bool refill = false)
    {
        if (!inited)
        {
            return;
        }

        if (refill)
        {
            Refill();
        }

        List<BaseBuffShopSlot> slotsToRemove = new List<BaseBuffShopSlot>();

        foreach (var slot in m_Slots)
        {
            // UpdateData returns the slot's remaining stock, which decides removal below.
            var itemsCount = slot.UpdateData();

            // Empty slots are removed only in storage mode. In the shop, a zero count just means
            // the item is not owned yet.
            if (! canBuy && itemsCount == 0)
            {
                slotsToRemove.Add(slot);
            }
        }

        // Removal happens in a second pass because removing from m_Slots inside the foreach above
        // would throw InvalidOperationException.
        foreach (var slot in slotsToRemove)
        {
            // Unity destroys objects at the end of the frame, so the slot is hidden first so that
            // it disappears at once.
            slot.gameObject.SetActive(false);
            Destroy(slot.gameObject);
            m_Slots.Remove(slot);
        }

        onFinishUpdate();
    }

    public void Init(bool canBuy, bool canOpenShow, IBuffAction buffActionHandler)
    {
        mInfoAnimController = new BuffInfoAnimationController();

        // The mode flags are set before onStartInit so subclasses can read canBuy and canOpenShow
        // there.
        this.canBuy = canBuy;
        this.buffActionHandler = buffActionHandler;
        this.canOpenShow = canOpenShow;

        onStartInit();

        // Without a sliced panel, no drag controller is made, and slots are never shown or hidden
        // by scrolling.
        if (slicedPanel != null)
        {
            mDragPanelController = new DragPanelController();
            mDragPanelController.Init(slicedPanel, srollView);
            mDragPanelController.OnSlotShow += OnSlotShow;
            mDragPanelController.OnSlotHide += OnSlotHide;
        }

        // The list and the inited flag must exist before Refill, which returns early when inited
        // is false.
        m_Slots = new List<BaseBuffShopSlot>();
        inited = true;
        Refill();
        onFinishInit();
    }

    protected abstract void onStartInit();

    protected abstract void onFinishInit();

    protected abstract void onFinishUpdate();

    protected abstract bool isNeedShow(Item data);

    protected abstract List<Item> getAllItems(bool isShop);

    protected bool canOpenShow { get; private set; }
    protected bool canBuy { get; private set; }

    public virtual string emptyTabLabel
    {
        get
        {
            return "ET_EMPTY_STORAGE";
        }
    }

    /// <summary>
    /// The call returns silently if no slot has this id or the list is empty. A pending callback
    /// from an earlier call is replaced, not chained.
    /// </summary>
    public void ScrollTo(int buffId, Action callback = null)
    {
        var nextSlot = GetBuffSlotById(buffId);
        if (nextSlot == null || m_Slots.Count == 0)
        {
            return;
        }

        mScrollCallback = callback;
        float strength = 15f;

        // Distance is measured in world space from the first slot. Example: first slot at y 2,
        // target at y -1, panel scale 0.5, giving 3 / 0.5 = 6 local units added to the panel's y.
        float distance = m_Slots[0].transform.position.y - nextSlot.position.y;

        UIScrollView scrollView = slicedPanel.GetComponent<UIScrollView>();
        var cachedTransform = slicedPanel.cachedTransform;
        distance /= cachedTransform.lossyScale.y;

        var newPos = cachedTransform.localPosition;
        newPos.y += distance;

        SpringPanel panel = SpringPanel.Begin(scrollView.panel.cachedGameObject, newPos, strength);
        // The callback stored above fires from ScrollFinished once the spring settles.
        panel.onFinished = ScrollFinished;
    }

    public virtual void OnActivate()
    {
    }

    public virtual void OnDeactivate()
    {
    }

    /// <summary>
    /// mDragPanelController exists only when slicedPanel was set at Init, and Init may not have run.
    /// </summary>
    private void OnDestroy()
    {
        if (mDragPanelController != null)
        {
            mDragPanelController.OnDestroy();
            mDragPanelController.OnSlotShow -= OnSlotShow;
            mDragPanelController.OnSlotHide -= OnSlotHide;
        }

        mScrollCallback = null;
    }

    /// <summary>
    /// Rebuilds every slot from scratch: old children and slots are cleared and the info-animation
    /// state is reset before new items are fetched.
    /// </summary>
    private void Refill()
    {
        if (!inited)
        {
            return;
        }
        GameObjectUtils.ClearChildren(slotContainer);
        m_Slots.Clear();
        mInfoAnimController.Reset();

        // In shop mode, the shop's items are requested; otherwise storage items are requested.
        List<Item> buffDatas = getAllItems(canBuy);

        buffDatas.Sort(sortConsumables);

        FillSlots(buffDatas);

        // The slots are copied into an IBaseSlot list for the drag controller, in the same order
        // as m_Slots, so both share indices.
        var slots = new List<IBaseSlot>();
        for (var i = 0; i < m_Slots.Count; i++)
        {
            slots.Add(m_Slots[i]);
        }

        if (slicedPanel != null)
        {
            mDragPanelController.SetSlots(slots);
        }
    }

    /// <summary>
    /// Skips items the subclass rejects. In shop mode, it also skips items whose level is above the
    /// player's level. Each slot's GameObject is named after the item id, which GetBuffSlotById
    /// later matches on.
    /// </summary>
    protected virtual void FillSlots(List<Item> buffDatas)
    {
        foreach (Item item in buffDatas)
        {
            if (!isNeedShow(item))
            {
                continue;
            }

            if (canBuy && item.level > Singleton<User>.instance.playerData.level)
            {
                continue;
            }

            var slot = GameObjectUtils.AddChild<BaseBuffShopSlot>(slotContainer, slotPrefab, true, true);
            slot.gameObject.name = item.id.ToString();
            slot.Init(
                new BuffSlotData(
                    item as Consumable,
                    slotContentPrefab,
                    canBuy
                        ? BuffSlot.E_State.Shop
                        : BuffSlot.E_State.Storage,
                    buffActionHandler,
                    mInfoAnimController));
            m_Slots.Add(slot);

            onAddSlot(slot);
        }
    }

    public bool HasItemsToShow(bool isShop)
    {
        return getAllItems(isShop).Count > 0;
    }

    public bool IsEmpty()
    {
        return m_Slots == null || m_Slots.Count == 0;
    }

    // override to add some actions
    protected virtual void onAddSlot(BaseBuffShopSlot slot)
    {
    }

    /// <summary>
    /// Orders items by ascending level, then by ascending id. Example: two level-3 items with ids 7
    /// and 2 come out as 2, then 7.
    /// </summary>
    private static int sortConsumables(Item a_one, Item a_two)
    {
        int res = a_one.level.CompareTo(a_two.level);
        if (res == 0)
        {
            return a_one.id.CompareTo(a_two.id);
        }
        return res;
    }

    private void OnSlotShow(int i)
    {
        m_Slots[i].Show();
    }

    private void OnSlotHide(int i)
    {
        m_Slots[i].Hide();
    }

    /// <summary>
    /// Finds a slot by comparing its GameObject name to the id as text, which relies on the naming
    /// done in FillSlots. It returns null if nothing matches.
    /// </summary>
    private Transform GetBuffSlotById(int buffId)
    {
        foreach (var buffSlot in m_Slots)
        {
            if (buffSlot.gameObject.name.Equals(buffId.ToString()))
            {
                return buffSlot.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Runs the stored callback at most once and then clears it, so a later spring finish does not
    /// call it again.
    /// </summary>
    private void ScrollFinished()
    {
        if (mScrollCallback != null)
        {
            SaveCalls.Call(mScrollCallback);
            mScrollCallback = null;
        }
    }
}
