using UnityEngine;

/// <summary>
/// Where a change animation flies to, and what takes the change's delta on the way.
/// </summary>
public interface ITopPanelResourceView
{
	Transform targetTransform { get; }

	void AddDelta(int delta);

	void OnStartAnimation(int delta);
}
