using System;
using UnityEngine;

/// <summary>
/// Tells when its widget comes into the clip area of its panel (a scroll view's) and when it
/// leaves it, checked each frame.
/// </summary>
public class ScrollVisibilityListener : MonoBehaviour
{
	public UIWidget widget;

	public event Action<ScrollVisibilityListener> OnBecomeVisible;
	public event Action<ScrollVisibilityListener> OnBecomeInvisible;

	public bool isVisible { get; private set; }

	private void LateUpdate()
	{
		bool wasVisible = isVisible;
		ForceUpdate();
		if (isVisible != wasVisible)
		{
			SaveCalls.Call(isVisible ? OnBecomeVisible : OnBecomeInvisible, this);
		}
	}

	/// <summary>
	/// Checks the visibility now, without the events.
	/// </summary>
	public void ForceUpdate()
	{
		UIPanel panel = widget.panel;
		Vector3[] w = (Vector3[])widget.worldCorners.Clone();
		Vector3[] p = panel != null ? panel.worldCorners : w;
		isVisible = widget.gameObject.activeInHierarchy && w[0].x < p[2].x && w[2].x > p[0].x && w[0].y < p[2].y && w[2].y > p[0].y;
	}
}
