using UnityEngine;

/// <summary>
/// Adapts ColorGroup to NGUI widgets by reading and writing each widget's color.
/// </summary>
public class NGUIColorGroup : ColorGroup<UIWidget>
{
	public NGUIColorGroup(GameObject a_container) : base(a_container)
	{
	}

	protected override void setColor(UIWidget a_widget, Color a_color)
	{
		a_widget.color = a_color;
	}

	protected override Color getColor(UIWidget a_widget)
	{
		return a_widget.color;
	}
}
