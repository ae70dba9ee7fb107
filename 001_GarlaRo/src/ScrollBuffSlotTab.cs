/*
 * When activated, anchors a rect between the top and bottom anchors and anchors the panel to that
 * rect. It then schedules one scroll reset, which restricts the view to its bounds and resets its
 * position.
 */
using UnityEngine;

public class ScrollBuffSlotTab : BuffSlotTab
{
	public UIScrollView     scrollView;
	public Transform		topAnchor;
	public Transform		bottomAnchor;
	public UIRect			panelRectForAnchor;
	public UIRect			rectForAnchor;
	
	protected override void onActivate()
	{
		base.onActivate();
		rectForAnchor.topAnchor.Set(topAnchor, 0f, 0f);
		rectForAnchor.bottomAnchor.Set(bottomAnchor, 0f, 0f);
		panelRectForAnchor.SetAnchor(rectForAnchor.gameObject);
		
		SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(resetScroll);
	}
	
	void resetScroll()
	{
		scrollView.RestrictWithinBounds(true);
        scrollView.ResetPosition();
	}
}
