using UnityEngine;

/// <summary>
/// Sizing, joining and clamping of 2D rectangles.
/// </summary>
public static class RectHelper
{
	public static float GetArea(Rect a_rect)
	{
		return a_rect.width * a_rect.height;
	}

	/// <summary>
	/// Scales the rect about the origin, position and size alike; a negative factor mirrors it but
	/// keeps its size positive.
	/// </summary>
	public static void Scale(ref Rect a_rect, float a_x, float a_y)
	{
		float x0 = a_rect.xMin * a_x, x1 = a_rect.xMax * a_x;
		float y0 = a_rect.yMin * a_y, y1 = a_rect.yMax * a_y;
		a_rect = new Rect(Mathf.Min(x0, x1), Mathf.Min(y0, y1), Mathf.Abs(x1 - x0), Mathf.Abs(y1 - y0));
	}

	/// <summary>
	/// The smallest rect holding both; a rect with no area counts as empty and adds nothing.
	/// </summary>
	public static Rect JoinRects(Rect a_first, Rect a_second)
	{
		if (Mathf.Approximately(GetArea(a_second), 0f))
		{
			return a_first;
		}
		if (Mathf.Approximately(GetArea(a_first), 0f))
		{
			return a_second;
		}
		float xMin = Mathf.Min(a_first.xMin, a_second.xMin), yMin = Mathf.Min(a_first.yMin, a_second.yMin);
		return new Rect(xMin, yMin, Mathf.Max(a_first.xMax, a_second.xMax) - xMin, Mathf.Max(a_first.yMax, a_second.yMax) - yMin);
	}

	/// <summary>
	/// Moves each side of the rect inside the bounds: (-10,5,50,50) in (0,0,30,30) gives (0,5,30,25).
	/// </summary>
	public static void Clamp(Rect a_bounds, ref Rect a_rect)
	{
		float xMin = Mathf.Clamp(a_rect.xMin, a_bounds.xMin, a_bounds.xMax);
		float yMin = Mathf.Clamp(a_rect.yMin, a_bounds.yMin, a_bounds.yMax);
		float xMax = Mathf.Clamp(a_rect.xMax, a_bounds.xMin, a_bounds.xMax);
		float yMax = Mathf.Clamp(a_rect.yMax, a_bounds.yMin, a_bounds.yMax);
		a_rect = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}
}
