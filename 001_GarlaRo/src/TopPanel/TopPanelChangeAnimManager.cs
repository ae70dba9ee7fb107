using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the animations between resource changes and the top panel's counters: at the counter a
/// label with the change rises (a spending sinks) while the counter takes the change's delta bit
/// by bit, and a gain from a place on the screen also sends path particles from there to the
/// counter. A type with no counter on the screen is shown at the panel itself.
/// </summary>
public class TopPanelChangeAnimManager : MonoBehaviour
{
	private class Change
	{
		public ITopPanelResourceView view;
		public ITopPanelChangeAnimation animation;
		public int delta;
		public int added;
		public Action onComplete;
	}

	/// <summary>
	/// Each next change of a list starts this part of a flight later.
	/// </summary>
	private const float NEXT_CHANGE_DELAY = 0.3f;

	public TopPanelFlyLabel flyLabelPrefab;
	public TopPanelPathAnimation pathAnimation;

	private readonly List<TopPanelResourceView> mViews = new List<TopPanelResourceView>();
	private readonly List<Change> mChanges = new List<Change>();

	public void RegisterResourceView(TopPanelResourceView a_view)
	{
		mViews.Add(a_view);
	}

	/// <summary>
	/// Changes still running for the view end without touching it.
	/// </summary>
	public void UnregisterResourceView(TopPanelResourceView a_view)
	{
		mViews.Remove(a_view);
		foreach (Change change in mChanges)
		{
			if (change.view == a_view)
			{
				change.view = new TopPanelMockResourceView();
			}
		}
	}

	/// <summary>
	/// Animates the resources in turn, gained at a_from (world space) when it is given;
	/// a_onComplete runs once the last has ended, at once when there is no top panel.
	/// </summary>
	public void Animate(Vector3? a_from, IList<UserResource> a_resources, bool a_useAditionalAnims, Action a_onComplete)
	{
		if (TopPanel.instance == null || a_resources.Count == 0)
		{
			SaveCalls.Call(a_onComplete);
			return;
		}
		int left = a_resources.Count;
		Action onEnded = () =>
		{
			if (--left == 0)
			{
				SaveCalls.Call(a_onComplete);
			}
		};
		for (int i = 0; i < a_resources.Count; i++)
		{
			Animate(a_from, a_resources[i], i * NEXT_CHANGE_DELAY, a_useAditionalAnims, onEnded);
		}
	}

	private void Animate(Vector3? a_from, UserResource a_resource, float a_percentDelay, bool a_useAditionalAnims, Action a_onComplete)
	{
		TopPanelResourceView counter = mViews.Find(v => v.type == a_resource.type);
		Change change = new Change { onComplete = a_onComplete };
		change.view = counter != null ? counter : (ITopPanelResourceView)new TopPanelMockResourceView();
		change.delta = counter != null ? int.Parse(a_resource.value) : 0;
		Vector3 to = change.view.targetTransform.position;

		TopPanelFlyLabel label = GameObjectUtils.AddChild(gameObject, flyLabelPrefab, false, true);
		label.transform.position = to;
		label.OnComplete += OnAnimationComplete;
		change.animation = label;
		mChanges.Add(change);

		if (a_useAditionalAnims && counter != null)
		{
			counter.OnStartBuffAnimation();
		}
		change.view.OnStartAnimation(change.delta);
		label.Animate(a_resource, change.delta, a_percentDelay);
		if (a_from.HasValue && counter != null && change.delta > 0)
		{
			pathAnimation.Terminate();
			pathAnimation.RunAnimation(a_from.Value, to, counter.iconName, change.delta);
		}
	}

	private void Update()
	{
		foreach (Change change in mChanges)
		{
			AddProgress(change, change.animation.animProgress);
		}
	}

	private void AddProgress(Change a_change, float a_progress)
	{
		int added = Mathf.RoundToInt(a_change.delta * a_progress);
		if (added != a_change.added)
		{
			a_change.view.AddDelta(added - a_change.added);
			a_change.added = added;
		}
	}

	private void OnAnimationComplete(ITopPanelChangeAnimation a_animation)
	{
		Change change = mChanges.Find(c => c.animation == a_animation);
		AddProgress(change, 1f);
		mChanges.Remove(change);
		Destroy(((Component)a_animation).gameObject);
		SaveCalls.Call(change.onComplete);
	}
}
