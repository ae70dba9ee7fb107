// Stand-in for iTween (global namespace): the Catmull-Rom path helpers the game calls.
using UnityEngine;

public class iTween
{
	/// <summary>The path with a control point added before its start and after its end, mirroring
	/// the first and the last segment.</summary>
	public static Vector3[] PathControlPointGenerator(Vector3[] path)
	{
		Vector3[] points = new Vector3[path.Length + 2];
		System.Array.Copy(path, 0, points, 1, path.Length);
		points[0] = path[0] + (path[0] - path[1]);
		points[points.Length - 1] = path[path.Length - 1] + (path[path.Length - 1] - path[path.Length - 2]);
		return points;
	}

	/// <summary>A Catmull-Rom spline through the points but the first and the last, which only
	/// shape its ends.</summary>
	public class CRSpline
	{
		public Vector3[] pts;

		public CRSpline(params Vector3[] pts)
		{
			this.pts = pts;
		}

		/// <summary>The point at t, 0 (the start) to 1 (the end).</summary>
		public Vector3 Interp(float t)
		{
			int numSections = pts.Length - 3;
			int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
			float u = t * numSections - currPt;
			Vector3 a = pts[currPt];
			Vector3 b = pts[currPt + 1];
			Vector3 c = pts[currPt + 2];
			Vector3 d = pts[currPt + 3];
			return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
		}
	}
}
