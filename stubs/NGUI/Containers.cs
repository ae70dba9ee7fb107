// Stand-in for NGUI (global namespace): panels, scroll views, the root, layouts (grid, table),
// buttons, toggles, progress bars and the input camera. Layouts set their children's local
// positions; scrolling moves the panel and its clip offset; input comes from the host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIPanel : UIRect
{
	private float mAlpha = 1f;

	public int sortingOrder;
	public int startingRenderQueue = 3000;

	/// <summary>The clip rectangle: centre x, y and size z, w. A zero size means no clipping.</summary>
	public Vector4 baseClipRegion { get; set; }

	public Vector2 clipOffset { get; set; }

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	/// <summary>The alpha times the alpha of the panels above.</summary>
	public float finalAlpha
	{
		get
		{
			UIPanel above = cachedTransform.parent != null ? cachedTransform.parent.GetComponentInParent<UIPanel>() : null;
			return above != null ? mAlpha * above.finalAlpha : mAlpha;
		}
	}

	/// <summary>The visible rectangle in the panel's space: the clip region moved by the clip offset.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, size.x, size.y);
		}
	}

	/// <summary>The clip size, or the screen in the root's virtual pixels when nothing clips.</summary>
	public Vector2 GetViewSize()
	{
		if (baseClipRegion.z > 0f && baseClipRegion.w > 0f)
		{
			return new Vector2(baseClipRegion.z, baseClipRegion.w);
		}
		UIRoot root = GetComponentInParent<UIRoot>();
		float h = root != null ? root.activeHeight : Screen.height;
		return new Vector2(Screen.height > 0 ? h * Screen.width / Screen.height : h, h);
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 c = finalClipRegion;
			float x0 = c.x - c.z * 0.5f;
			float y0 = c.y - c.w * 0.5f;
			mCorners[0] = new Vector3(x0, y0);
			mCorners[1] = new Vector3(x0, y0 + c.w);
			mCorners[2] = new Vector3(x0 + c.z, y0 + c.w);
			mCorners[3] = new Vector3(x0 + c.z, y0);
			return mCorners;
		}
	}

	/// <summary>Nothing is drawn, so there is nothing to rebuild.</summary>
	public void Refresh()
	{
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical
	}

	public Movement movement = Movement.Horizontal;
	public Action onDragStarted;
	public Action onDragFinished;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	/// <summary>The content's bounds in the scroll view's space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }

	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	/// <summary>Moves the panel and shifts the clip offset back, so the view stays put and the content moves.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		panel.clipOffset -= new Vector2(relative.x, relative.y);
	}

	/// <summary>Shows the content at the given fractions: x 0 left, 1 right; y 0 top, 1 bottom.
	/// Content smaller than the view sits at its top-left.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null)
		{
			sp.enabled = false;
		}
		Bounds b = bounds;
		if (b.size == Vector3.zero)
		{
			return;
		}
		Vector4 clip = panel.finalClipRegion;
		float left = b.min.x + clip.z * 0.5f;
		float top = b.max.y - clip.w * 0.5f;
		float dx = Mathf.Lerp(left, Mathf.Max(left, b.max.x - clip.z * 0.5f), x) - clip.x;
		float dy = Mathf.Lerp(top, Mathf.Min(top, b.min.y + clip.w * 0.5f), y) - clip.y;
		MoveRelative(new Vector3(canMoveHorizontally ? -dx : 0f, canMoveVertically ? -dy : 0f, 0f));
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	/// <summary>Moves the content back so that the view stays inside it (content smaller than the
	/// view goes to its top-left); with instant false a SpringPanel does it. Returns whether it moved.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		if (b.size == Vector3.zero)
		{
			return false;
		}
		Vector4 clip = panel.finalClipRegion;
		float sx = canMoveHorizontally ? Constrain(b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, false) : 0f;
		float sy = canMoveVertically ? Constrain(b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, true) : 0f;
		if (sx * sx + sy * sy < 0.0001f)
		{
			return false;
		}
		if (instant)
		{
			MoveRelative(new Vector3(-sx, -sy, 0f));
		}
		else
		{
			SpringPanel.Begin(gameObject, transform.localPosition - new Vector3(sx, sy, 0f), 13f);
		}
		return true;
	}

	private static float Constrain(float contentMin, float contentMax, float viewMin, float viewMax, bool alignMax)
	{
		if (contentMax - contentMin < viewMax - viewMin)
		{
			return alignMax ? contentMax - viewMax : contentMin - viewMin;
		}
		return viewMin < contentMin ? contentMin - viewMin : (viewMax > contentMax ? contentMax - viewMax : 0f);
	}
}

/// <summary>Moves a panel to a target local position over frames, keeping its view in place by
/// shifting the clip offset, then calls onFinished.</summary>
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	public Action onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected virtual void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
		bool done = (after - target).sqrMagnitude < 0.01f;
		transform.localPosition = done ? target : after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null)
		{
			p.clipOffset -= new Vector2(transform.localPosition.x - before.x, transform.localPosition.y - before.y);
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained
	}

	public Scaling scalingStyle = Scaling.Constrained;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>The screen height in virtual pixels.</summary>
	public int activeHeight
	{
		get { return scalingStyle == Scaling.Flexible ? Mathf.Clamp(Screen.height, minimumHeight, maximumHeight) : manualHeight; }
	}
}

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public Action onReposition;

	/// <summary>Set to lay the children out on the next update.</summary>
	public bool repositionNow { get; set; }

	/// <summary>The children to lay out (only the active ones when hideInactive), in layout order.</summary>
	public List<Transform> GetChildList()
	{
		return ChildList(transform, hideInactive, sorting);
	}

	internal static List<Transform> ChildList(Transform parent, bool hideInactive, Sorting sorting)
	{
		List<Transform> list = parent.Cast<Transform>().Where(t => !hideInactive || t.gameObject.activeSelf).ToList();
		switch (sorting)
		{
			case Sorting.Alphabetic:
				return list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
			case Sorting.Horizontal:
				return list.OrderBy(t => t.localPosition.x).ToList();
			case Sorting.Vertical:
				return list.OrderBy(t => -t.localPosition.y).ToList();
		}
		return list;
	}

	/// <summary>Places the children cell by cell from the origin (x right, y down), starting a new
	/// line after maxPerLine cells, then shifts them so that the block's pivot is at the origin.</summary>
	public virtual void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int line = maxPerLine > 0 ? maxPerLine : int.MaxValue;
		int lastCol = 0;
		int lastRow = 0;
		for (int i = 0; i < list.Count; i++)
		{
			int col = arrangement == Arrangement.Horizontal ? i % line : i / line;
			int row = arrangement == Arrangement.Horizontal ? i / line : i % line;
			lastCol = Math.Max(lastCol, col);
			lastRow = Math.Max(lastRow, row);
			list[i].localPosition = new Vector3(col * cellWidth, -row * cellHeight, list[i].localPosition.z);
		}
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		Shift(list, po.x * lastCol * cellWidth, (po.y - 1f) * lastRow * cellHeight);
		if (onReposition != null)
		{
			onReposition();
		}
	}

	internal static void Shift(List<Transform> list, float x, float y)
	{
		foreach (Transform t in list)
		{
			t.localPosition -= new Vector3(x, y, 0f);
		}
	}

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow)
		{
			Reposition();
		}
	}
}

public class UITable : UIWidgetContainer
{
	public int columns;
	public UIGrid.Sorting sorting = UIGrid.Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;
	public Action onReposition;

	public bool repositionNow { get; set; }

	public List<Transform> GetChildList()
	{
		return UIGrid.ChildList(transform, hideInactive, sorting);
	}

	/// <summary>Lays the children out downward in rows of `columns` cells (one row when 0): each
	/// cell as wide as its column's widest child and as tall as its row's tallest (by their widgets'
	/// bounds), with `padding` on every side; then shifts them so that the block's pivot is at the origin.</summary>
	public virtual void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int cols = columns > 0 ? columns : Math.Max(list.Count, 1);
		Bounds[] bounds = list.Select(t => NGUIMath.CalculateRelativeWidgetBounds(t, t)).ToArray();
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[(list.Count + cols - 1) / cols];
		for (int i = 0; i < list.Count; i++)
		{
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x + padding.x * 2f);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y + padding.y * 2f);
		}
		float x = 0f;
		float y = 0f;
		for (int i = 0; i < list.Count; i++)
		{
			list[i].localPosition = new Vector3(x + padding.x - bounds[i].min.x, -y - padding.y - bounds[i].max.y, list[i].localPosition.z);
			x += colWidth[i % cols];
			if (i % cols == cols - 1)
			{
				x = 0f;
				y += rowHeight[i / cols];
			}
		}
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		UIGrid.Shift(list, po.x * colWidth.Sum(), (po.y - 1f) * rowHeight.Sum());
		if (onReposition != null)
		{
			onReposition();
		}
	}

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow)
		{
			Reposition();
		}
	}
}

public class UIButtonColor : UIWidgetContainer
{
	private GameObject mTweenTarget;
	private Color? mDefaultColor;

	public Color disabledColor = Color.grey;

	/// <summary>The object whose widget is tinted; the button's own object by default.</summary>
	public GameObject tweenTarget
	{
		get { return mTweenTarget != null ? mTweenTarget : gameObject; }
		set { mTweenTarget = value; }
	}

	/// <summary>The target widget's colour when first asked for.</summary>
	public Color defaultColor
	{
		get
		{
			if (mDefaultColor == null)
			{
				UIWidget w = tweenTarget.GetComponent<UIWidget>();
				mDefaultColor = w != null ? w.color : Color.white;
			}
			return mDefaultColor.Value;
		}
		set { mDefaultColor = value; }
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }
}

public class UIButton : UIButtonColor
{
	private bool mIsEnabled = true;

	/// <summary>Whether clicks are taken. Setting it also switches the collider, if any, and tints
	/// the target widget with the disabled or default colour.</summary>
	public override bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (mIsEnabled == value)
			{
				return;
			}
			Color tint = value ? defaultColor : disabledColor;
			mIsEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null)
			{
				c.enabled = value;
			}
			UIWidget w = tweenTarget.GetComponent<UIWidget>();
			if (w != null)
			{
				w.color = tint;
			}
		}
	}
}

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;

	/// <summary>Toggles that share a non-zero group are exclusive.</summary>
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool? mState;

	/// <summary>The state (startsActive until set). A new state runs onChange with current set;
	/// turning on turns off the others of the group.</summary>
	public bool value
	{
		get { return mState ?? startsActive; }
		set
		{
			if (value == this.value)
			{
				mState = value;
				return;
			}
			if (value && group != 0)
			{
				foreach (UIToggle other in FindObjectsOfType<UIToggle>())
				{
					if (other != this && other.group == group && other.value)
					{
						other.value = false;
					}
				}
			}
			mState = value;
			UIToggle before = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = before;
			}
		}
	}

	/// <summary>A tap turns it over.</summary>
	private void OnClick()
	{
		value = !value;
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private float mValue = 1f;

	/// <summary>The value, clamped to 0..1; a change runs onChange with current set.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue != v)
			{
				mValue = v;
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}

/// <summary>NGUI's event source. Nothing is raycast: the host raises input itself (the static
/// callbacks may be invoked directly).</summary>
public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		Always,
		BasedOnDelta
	}

	public class MouseOrTouch
	{
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	/// <summary>What the last raycast hit.</summary>
	public struct HitInfo
	{
		public Vector3 point;
	}

	public static Action<GameObject> onClick;
	public static Action<GameObject, Vector2> onDrag;

	/// <summary>The touch being processed; never null.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static HitInfo lastHit;
	public static GameObject hoveredObject;

	public static bool IsHighlighted(GameObject go)
	{
		return go != null && hoveredObject == go;
	}
}
