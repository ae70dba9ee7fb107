/*
 * Shows a popup for one item beside a given position. Show records the item and fills the stat,
 * bonus, colour and style grids, and colour and style icons are drawn asynchronously and tracked
 * in spritesInProgress. CheckUpdate is re-queued on the EventDispatcher until every draw has
 * reported back. Only then does UpdateDialogView size the background to the content, place the
 * popup below or above the point, start the Show animation and arm a 3-second auto-close. A
 * non-null mSelectedItem is the open state, and Close clears it from the timer, ForceClose, a
 * repeated Show of the same item or a drag on the scroll view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(UIPanel))]
public class ItemDialog : MonoBehaviour
{
    private const float TK2D_SCALE = 285f;
    private const float PARAM_SCALE = 0.65f;

    private const int STATS_SLOT_SIZE = 96;
    private const int SEPARATOR_OFFSET = 15;

    private const int DIALOG_OFFSET = 40;

    private const int HIDE_PANEL_OFFSET = 5;

    public UISprite back;

    public Transform tablesRoot;
    public UIGrid statsTable;
    public UIGrid bonusTable;
    public UIGrid colorTable;
    public UIGrid styleTable;
    public Transform statsTableSeparator;
    public ItemDialogParam paramPrefab;
    public Collider dialogCollider;

    public tk2dSprite tk2dParamPrefab;
    public GameObject[] arrows = new GameObject[2];

    private Item mSelectedItem = null;
    private Transform mBackTransform;
    private Transform mStatsTableTransform;
    private Transform mColorTableTransform;
    private Transform mTransf;
    /// <summary>
    /// Counts only how many of the first four stats are shown, and ShowSetParams uses it to shift
    /// the colour grid.
    /// </summary>
    private int mStatsCount = 0;

    private Animator animator = null;
    private UIPanel panel = null;

    private UIScrollView mScrollView = null;


    /// <summary>
    /// Holds icons whose DrawImage has not yet called OnSpriteDrawn, and the popup is revealed only
    /// once it is empty.
    /// </summary>
    private List<tk2dBaseSprite> spritesInProgress = new List<tk2dBaseSprite>();

    
    private void Awake()
    {
        // The collider stays off until the popup is laid out and animating in, and Close turns it
        // off again.
        dialogCollider.enabled = false;
        animator = GetComponent<Animator>();
        panel = GetComponent<UIPanel>();

        mBackTransform = back.transform;

        mTransf = transform;
        mTransf.position = new Vector3(mTransf.position.x, mTransf.position.y + HIDE_PANEL_OFFSET, mTransf.position.z);

        mStatsTableTransform = statsTable.transform;
        mColorTableTransform = colorTable.transform;
    }

    public event Action OnClose;

    public void Init(UIScrollView scrollView)
    {
        // The previous scroll view is detached first so only the current one can force-close the
        // popup, and null only detaches.
        if (mScrollView != null)
            mScrollView.onDragStarted -= ForceClose;

        mScrollView = scrollView;

        if (mScrollView != null)
            mScrollView.onDragStarted += ForceClose;
    }

    void OnDestroy()
    {
        // Cancels a pending auto-close so the timer keeps no call to Close after destruction.
        Singleton<Timer>.instance.Remove(Close); 

        if (mScrollView != null)
            mScrollView.onDragStarted -= ForceClose;
    }

    public void Show(Vector3 position, Item a_item)
    {

        // Showing the item that is already open acts as a toggle and closes it.
        if ( mSelectedItem == a_item){
            ForceClose();
            return;
        }
        // Cancels the auto-close left by a previous item so it cannot close this one early.
        Singleton<Timer>.instance.Remove(Close);
        // An earlier item with nothing to show turned the dialog off.
        gameObject.SetActive(true);
        // Placed HIDE_PANEL_OFFSET below the target during layout, and OnUpdateDataFinished adds
        // the offset back after UpdateDialogPosition has moved it.
        mTransf.position = new Vector3(position.x, position.y - HIDE_PANEL_OFFSET, position.z);
        panel.alpha = 1;

        mSelectedItem = a_item;
        animator.ResetTrigger("Reset");
        UpdateData();
    }

    /// <summary>
    /// As the last step of the reveal, alpha is set to 0 right before the Show animation starts,
    /// taps are enabled and the 3-second auto-close starts.
    /// </summary>
    private void OnUpdateDataFinished()
    {
        mTransf.position = new Vector3(mTransf.position.x, mTransf.position.y + HIDE_PANEL_OFFSET, mTransf.position.z);
        panel.alpha = 0;
        dialogCollider.enabled = true;
        StartShowAnim();
        Singleton<Timer>.instance.AddDelayCall(Close, 3f);
    }

    private void StartShowAnim()
    {
        animator.ResetTrigger("Reset");
        animator.SetBool("Show", true);
    }

    public bool IsOpen()
    {
        return mSelectedItem != null;
    }

    private void Close()
    {
        // Close runs once per opening: the timer, ForceClose and a scroll drag can all reach it,
        // but OnClose is raised only while an item is set.
        if (mSelectedItem == null)
            return;

        mSelectedItem = null;

        animator.SetBool("Show", false);
        animator.SetTrigger("Reset");
        dialogCollider.enabled = false;
        
        SaveCalls.Call(OnClose);
    }

    public void ForceClose()
    {
        Singleton<Timer>.instance.Remove(Close);
        Close();
    }

    private void ShowStats(Item a_cloth)
    {
        GameObjectUtils.ClearChildren(statsTable.transform);
        GameObjectUtils.ClearChildren(bonusTable.transform);

        // Stats 0 to 3 go to the main grid and stats 4 and 5 to the bonus grid, and ShowParam
        // decides which of them appear.
        mStatsCount = 0;
        const int itemsInfoCount = 6;
        for(int i = 0; i < itemsInfoCount; i++)
        {
            if (i < 4)
                ShowParam(a_cloth, i, statsTable);
            else
                ShowParam(a_cloth, i, bonusTable);
        }

        statsTable.Reposition();
        bonusTable.Reposition();
    }

    private void ShowParam(Item a_cloth, int index, UIGrid paramContainer)
    {
        // An empty or "0" value makes no row and does not raise mStatsCount.
        if (a_cloth.stats[index] != string.Empty && a_cloth.stats[index] != "0")
        {
            ItemDialogParam param = GameObjectUtils.AddChild<ItemDialogParam>(paramContainer.gameObject, paramPrefab);
            TransformUtils.SetScaleXY(param.transform, PARAM_SCALE);
            string paramName = string.Empty;
            switch (index)
            {
                case 0:
                    mStatsCount++;
                    paramName = "liter-K_phone";
                    break;
                case 1:
                    mStatsCount++;
                    paramName = "liter-I_phone";
                    break;
                case 2:
                    mStatsCount++;
                    paramName = "liter-C_phone";
                    break;
                case 3:
                    mStatsCount++;
                    paramName = "icon_lightning";
                    break;
                // Any shown bonus turns on the separator that UpdateData hid.
                case 4:
                    paramName = "heart-purple_phone";
                    statsTableSeparator.gameObject.SetActive(true);
                    break;
                case 5:
                    paramName = "coin_silver_phone";
                    statsTableSeparator.gameObject.SetActive(true);
                    break;
            }

            string valueText = string.Empty;

            // Percent values get a plus sign, so "15%" shows as "+15%" while "3" stays "3". The
            // string is non-empty here, so reading its last character is in range.
            if (a_cloth.stats[index][a_cloth.stats[index].Length - 1] == '%')
            {
                valueText = "+" + a_cloth.stats[index];
            }
            else
                valueText = a_cloth.stats[index];

            param.Show(paramName, valueText);
        }
    }

    private void ShowSetParams()
    {
        // The icons of an item shown before are cleared below, drawn or not, so none is waited on.
        spritesInProgress.Clear();
        GameObjectUtils.ClearChildren(colorTable.transform);
        GameObjectUtils.ClearChildren(styleTable.transform);

        CheckAndShowParams(mSelectedItem.colorIds, colorTable, E_ParamType.Color);
        CheckAndShowParams(mSelectedItem.styleIds, styleTable, E_ParamType.Style);
        // Style icons need the separator as well.
        if (mSelectedItem.styleIds.Length > 0)
            statsTableSeparator.gameObject.SetActive(true);
        // blocksCount is mStatsCount / 2 rounded up, and the colour grid moves left by
        // STATS_SLOT_SIZE for each block past the first. Three stats give 2 blocks and a shift of
        // 96, while 0 or 1 stats give no shift.
        int oddBlock;
        if (mStatsCount % 2 != 0)
            oddBlock = 1;
        else
            oddBlock = 0;
        int blocksCount = oddBlock + mStatsCount / 2;
        float newPos = mStatsTableTransform.localPosition.x - STATS_SLOT_SIZE * ((blocksCount > 0 ? blocksCount - 1 : 0));
        mColorTableTransform.localPosition = new Vector3(newPos, mColorTableTransform.localPosition.y, mColorTableTransform.localPosition.z);
    }

    private void UpdateDialogView()
    {
        panel.alpha = 1;

        CalculateBounds();
        // Runs after CalculateBounds has moved tablesRoot, so the separator follows the table's
        // new x plus SEPARATOR_OFFSET.
        statsTableSeparator.localPosition = new Vector3(tablesRoot.localPosition.x + SEPARATOR_OFFSET, statsTableSeparator.localPosition.y, statsTableSeparator.localPosition.z);

        UpdateDialogPosition();

        OnUpdateDataFinished();
    }

    private void UpdateData()
    {
        // The separator starts hidden each time, and ShowParam and ShowSetParams turn it on when
        // bonuses or styles appear.
        statsTableSeparator.gameObject.SetActive(false);
        ShowStats(mSelectedItem);
        ShowSetParams();

        // Layout is never done inline: CheckUpdate runs on a later dispatcher call and repeats
        // until every icon has been drawn.
        SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(CheckUpdate, false);
    }

    private void CalculateBounds()
    {
        panel.alpha = 1;
        // Only widgets whose own object is active count, so hidden grids add nothing, and with no
        // widget left the whole popup is deactivated.
        UIWidget[] widgets = tablesRoot.GetComponentsInChildren<UIWidget>();
        widgets = removeInactiveWidgets(widgets);

        if (widgets.Length == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        Vector3[] corners = CalculateCorners(widgets, tablesRoot);

        // The background takes the content's width and height plus its border on both sides.
        back.width = (int)(corners[3].x - corners[1].x + back.border.x + back.border.z);
        back.height = (int)(corners[1].y - corners[3].y + back.border.y + back.border.w);

        // Centres the content in the background. With content from (0,-100) to (200,0), borders of
        // 10 and back at (0,0), back becomes 220x120, before is (100,-50), after is (110,-60) and
        // tablesRoot is set to (10,-10).
        Vector2 before = new Vector2(corners[0].x + (corners[2].x - corners[0].x) / 2.0f, corners[0].y + (corners[2].y - corners[0].y) / 2.0f);
        Vector2 after = new Vector2(mBackTransform.localPosition.x + back.width / 2, mBackTransform.localPosition.y - back.height / 2);

        // The position is assigned rather than adjusted because the corners are measured in
        // tablesRoot's own space.
        tablesRoot.localPosition = new Vector3(after.x - before.x, after.y - before.y, tablesRoot.localPosition.z);
    }

    private void UpdateDialogPosition()
    {
        // Show placed the popup HIDE_PANEL_OFFSET below the target, so this tests whether the
        // target y is at or above zero. If so, the popup drops by DIALOG_OFFSET with arrows[0];
        // otherwise it rises by its height plus DIALOG_OFFSET with arrows[1].
        if (mTransf.position.y + HIDE_PANEL_OFFSET >= 0)
        {
            mTransf.localPosition = new Vector3(mTransf.localPosition.x, mTransf.localPosition.y - DIALOG_OFFSET, mTransf.localPosition.z);
            arrows[0].SetActive(true);
            arrows[1].SetActive(false);
        }
        else
        {
            mTransf.localPosition = new Vector3(mTransf.localPosition.x, mTransf.localPosition.y + back.height + DIALOG_OFFSET, mTransf.localPosition.z);
            arrows[0].SetActive(false);
            arrows[1].SetActive(true);
        }
        panel.alpha = 1;
        panel.Refresh();
    }

    private Vector3[] CalculateCorners(UIWidget[] widgets, Transform t)
    {
        if (widgets.Length == 0)
        {
            return null;
        }

        Bounds bounds = new Bounds();
        Matrix4x4 toLocal = t.worldToLocalMatrix;

        for (int i = 0; i < widgets.Length; ++i)
        {
            Vector3[] local = widgets[i].worldCorners;

            for (int j = 0; j < 4; ++j)
            {
                local[j] = toLocal.MultiplyPoint3x4(local[j]);

                // The box starts at the first corner, because growing the default Bounds would
                // always include the origin.
                if (i == 0 && j == 0)
                {
                    bounds = new Bounds(local[j], Vector3.zero);
                }
                else
                {
                    bounds.Encapsulate(local[j]);
                }
            }
        }
        Vector3 min = bounds.min;
        Vector3 max = bounds.max;
        float z = Mathf.Min(min.z, max.z);
        // The corners run min-min, min-max, max-max, max-min, and CalculateBounds relies on this
        // order.
        Vector3[] corners = new Vector3[]{
			new Vector3(min.x, min.y, z),
			new Vector3(min.x, max.y, z),
			new Vector3(max.x, max.y, z),
			new Vector3(max.x, min.y, z)};

        return corners;
    }

    private UIWidget[] removeInactiveWidgets(UIWidget[] widgets)
    {
        List<UIWidget> activeWidgets = new List<UIWidget>();
        for (int i = 0; i < widgets.Length; i++)
        {
            if (widgets[i].gameObject.activeSelf)
            {
                activeWidgets.Add(widgets[i]);
            }
        }
        return activeWidgets.ToArray();
    }

    private void CheckAndShowParams(int[] a_ids, UIGrid a_container, E_ParamType a_type)
    {
        // An empty id list hides its grid, so that grid adds no widgets to the bounds.
        if (a_ids.Length == 0)
        {
            MakeActiveAndClear(a_container, false);
        }
        else
        {
            MakeActiveAndClear(a_container, true);

            for (int i = 0; i < a_ids.Length; i++)
            {
                // Depth counts down, so with 3 ids the icons get depths 3, 2 and 1.
                ShowIcon(a_ids[i], a_container, a_type, a_ids.Length - i);
            }

            a_container.Reposition();
        }
    }

    private void ShowIcon(int paramId, Component container, E_ParamType paramType, int depth)
    {
        Shop.param_t param;
        switch (paramType)
        {
            case E_ParamType.Color:
                param = Shop.Instance.GetColorById(paramId);
                break;
            case E_ParamType.Style:
                param = Shop.Instance.GetStyleById(paramId);
                break;
            case E_ParamType.Set:
                param = Shop.Instance.GetSetById(paramId);
                break;
            default:
                Debug.LogException(new Exception("Unknown style parameter"));
                param = new Shop.param_t();
                break;
        }

        // A param without an icon adds nothing and is not waited on.
        if (param.icon != string.Empty)
        {
            tk2dSprite icon = GameObjectUtils.AddChild<tk2dSprite>(container.gameObject, tk2dParamPrefab);
            icon.scale = new Vector3(TK2D_SCALE, TK2D_SCALE, 1);
            // Registered before DrawImage so that a callback made during the call can still find
            // and remove it.
            spritesInProgress.Add(icon);
            CollectionManager.DrawImage(icon, param.icon, OnSpriteDrawn);

            UIWidget widget = icon.GetComponent<UIWidget>();
            widget.depth = depth;
            widget.MakePixelPerfect();
        }
    }

    private void OnSpriteDrawn(tk2dBaseSprite sprite)
    {
        spritesInProgress.Remove(sprite);
        // Each finished draw queues another check, so the last one to finish triggers the reveal.
        SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(CheckUpdate, false);
    }

    /// <summary>
    /// If any draw never reports back, the popup is never revealed and the timer never starts. A
    /// popup closed while its icons draw is not revealed.
    /// </summary>
    private void CheckUpdate()
    {
        if (mSelectedItem == null)
        {
            return;
        }
        if (spritesInProgress.Count == 0)
        {
            UpdateDialogView();
        }
        else
        {
            // Draws are still pending, so the check runs again on a later dispatcher call.
            SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(CheckUpdate, false);
        }
    }

    private void MakeActiveAndClear(Component a_container, bool a_activate)
    {
        a_container.gameObject.SetActive(a_activate);
        GameObjectUtils.ClearChildren(a_container.gameObject);
    }

    private enum E_ParamType
    {
        Color,
        Style,
        Set
    }
}
