using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A table that measures each child with CalculateRelativeWidgetBounds, which a subclass may do its
/// own way: it lays them out downward in rows of `columns` cells (one row when 0), each cell as
/// wide as its column's widest child and as tall as its row's tallest, with `padding` on every
/// side, and puts the block's pivot at its origin.
/// </summary>
public class UITableWithPivot : UITable
{
	public override void Reposition()
	{
		repositionNow = false;
		List<Transform> children = GetChildList();
		int cols = columns > 0 ? columns : Mathf.Max(children.Count, 1);
		Bounds[] bounds = new Bounds[children.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[(children.Count + cols - 1) / cols];
		for (int i = 0; i < children.Count; i++)
		{
			bounds[i] = CalculateRelativeWidgetBounds(children[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x + padding.x * 2f);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y + padding.y * 2f);
		}
		float width = 0f;
		float height = 0f;
		foreach (float w in colWidth)
		{
			width += w;
		}
		foreach (float h in rowHeight)
		{
			height += h;
		}
		Vector2 pivotOffset = NGUIMath.GetPivotOffset(pivot);
		float x = -pivotOffset.x * width;
		float y = -(pivotOffset.y - 1f) * height;
		for (int i = 0; i < children.Count; i++)
		{
			children[i].localPosition = new Vector3(x + padding.x - bounds[i].min.x, y - padding.y - bounds[i].max.y, children[i].localPosition.z);
			x += colWidth[i % cols];
			if (i % cols == cols - 1)
			{
				x = -pivotOffset.x * width;
				y -= rowHeight[i / cols];
			}
		}
		SaveCalls.Call(onReposition);
	}

	protected virtual Bounds CalculateRelativeWidgetBounds(Transform a_child)
	{
		return NGUIMath.CalculateRelativeWidgetBounds(a_child);
	}
}
