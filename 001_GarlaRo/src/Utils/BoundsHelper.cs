using UnityEngine;

/// <summary>
/// Flattening of 3D bounds.
/// </summary>
public static class BoundsHelper
{
	/// <summary>
	/// The bounds seen along z: from min x, y over the x, y size.
	/// </summary>
	public static Rect ToRect2D(Bounds a_bounds)
	{
		return new Rect(a_bounds.min.x, a_bounds.min.y, a_bounds.size.x, a_bounds.size.y);
	}
}
