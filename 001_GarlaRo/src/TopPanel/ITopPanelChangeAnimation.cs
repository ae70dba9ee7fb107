using System;

/// <summary>
/// An animation that carries a resource change to its top-panel counter.
/// </summary>
public interface ITopPanelChangeAnimation
{
	event Action<ITopPanelChangeAnimation> OnComplete;

	/// <summary>
	/// From 0 at the start to 1 at the end.
	/// </summary>
	float animProgress { get; }
}
