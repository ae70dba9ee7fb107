/*
 * Swaps one slot object for another when its configured trigger fires. Send shows the target slot,
 * hides the owner slot, repositions whichever grid or tables are set, then sends OnPackOpen to the
 * target. Each input handler is an NGUI event message and acts only while the component is enabled
 * and the trigger matches.
 */
using UnityEngine;

public class MinMaxButton : MonoBehaviour
{

	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick
	}

    public GameObject target;
    public string functionName;
    public Trigger trigger;
    public bool includeChildren;

    bool mStarted;
    bool mHighlighted;
    public GameObject targetSlot;
    public GameObject ownerSlot;

    public UIGrid repositionGrid;
    public UITable repositionTable;
    public UITableWithLokedSides repositionTableWithLokedSides;

    void Start()
    {
        mStarted = true;
    }

    void OnEnable()
    {
        // After Start, re-enabling re-applies the hover state, so a mouse-out trigger can fire if
        // the pointer left while the component was disabled.
        if (mStarted && mHighlighted)
            OnHover(UICamera.IsHighlighted(gameObject));
    }

    void OnHover(bool isOver)
    {
        if (enabled)
        {
            if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))
                Send();
            mHighlighted = isOver;
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
                Send();
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
            Send();
    }

    void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick)
            Send();
    }

    void Send()
    {
        targetSlot.SetActive(true);
        ownerSlot.SetActive(false);
        if (repositionGrid != null)
        {
            repositionGrid.Reposition();
        }
        if (repositionTable != null) {
            repositionTable.Reposition();
        }
        if (repositionTableWithLokedSides != null)
        {
            repositionTableWithLokedSides.Reposition();
        }
        targetSlot.SendMessage("OnPackOpen");
    }
}
