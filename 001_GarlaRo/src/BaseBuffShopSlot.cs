using Slots;
using UnityEngine;

namespace Slots
{
	/// <summary>
	/// A slot of a scrolled list that can tell where it is drawn: its widget, or null when it has
	/// none.
	/// </summary>
	public interface IBaseSlot
	{
		UIWidget GetWidget();
	}
}

/// <summary>
/// A slot of the storage window's lists, filled from its slot data. Hidden, a slot keeps its place
/// and its objects but draws none of its widgets.
/// </summary>
public abstract class BaseBuffShopSlot : MonoBehaviour, IBaseSlot
{
	protected Transform mTransf;

	public abstract void Init(BaseBuffShopSlotData slotData);

	/// <summary>
	/// Refreshes what may have changed; returns how many of the item the player owns.
	/// </summary>
	public abstract int UpdateData();

	public abstract UIWidget GetWidget();

	public virtual void Show()
	{
		SetWidgetsEnabled(true);
	}

	public void Hide()
	{
		SetWidgetsEnabled(false);
	}

	private void SetWidgetsEnabled(bool a_enabled)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.enabled = a_enabled;
		}
	}
}
