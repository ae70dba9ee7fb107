using UnityEngine;

/// <summary>
/// Setting parts of a transform, and moving points between cameras.
/// </summary>
public static class TransformUtils
{
	/// <summary>
	/// The world point that sits in the target orthographic camera's view where the point sits in
	/// the source camera's; z stays.
	/// </summary>
	public static Vector3 ConvertPoint(Vector3 a_point, Camera a_from, Camera a_to)
	{
		Vector3 offset = (a_point - a_from.transform.position) * (a_to.orthographicSize / a_from.orthographicSize);
		Vector3 result = a_to.transform.position + offset;
		result.z = a_point.z;
		return result;
	}

	public static void SetPosY(Transform a_transform, float a_y)
	{
		Vector3 pos = a_transform.localPosition;
		pos.y = a_y;
		a_transform.localPosition = pos;
	}

	/// <summary>
	/// Back to its parent's origin: no offset, rotation or scale.
	/// </summary>
	public static void Reset(Transform a_transform)
	{
		a_transform.localPosition = Vector3.zero;
		a_transform.localRotation = Quaternion.identity;
		a_transform.localScale = Vector3.one;
	}

	public static void SetPosZ(Transform a_transform, float a_z)
	{
		Vector3 pos = a_transform.position;
		pos.z = a_z;
		a_transform.position = pos;
	}

	/// <summary>
	/// The rotation around the view axis, in degrees.
	/// </summary>
	public static void SetRotation2D(Transform a_transform, float a_angle)
	{
		a_transform.localRotation = Quaternion.Euler(0f, 0f, a_angle);
	}

	public static void SetScaleXY(Transform a_transform, float a_scale)
	{
		a_transform.localScale = new Vector3(a_scale, a_scale, a_transform.localScale.z);
	}

	public static void SetScaleXY(Transform a_transform, float a_x, float a_y)
	{
		a_transform.localScale = new Vector3(a_x, a_y, a_transform.localScale.z);
	}

	/// <summary>
	/// Mirrors the transform along x and y as asked, and shows it unmirrored along the other.
	/// </summary>
	public static void Flip(Transform a_transform, bool a_flipX, bool a_flipY)
	{
		Vector3 scale = a_transform.localScale;
		scale.x = Mathf.Abs(scale.x) * (a_flipX ? -1f : 1f);
		scale.y = Mathf.Abs(scale.y) * (a_flipY ? -1f : 1f);
		a_transform.localScale = scale;
	}
}
