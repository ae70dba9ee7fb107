using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A camera that the player drags sideways: kept between its bounds, with the objects that pan
/// with it (a parallax layer) moved by its position times their coefficient.
/// </summary>
public class MovingCamera : MonoBehaviour
{
	public float minPosX = -5f;
	public float maxPosX = 5f;

	protected Transform _trans;

	private readonly Dictionary<Transform, float> mPanningOrigins = new Dictionary<Transform, float>();

	protected virtual void Awake()
	{
		_trans = transform;
	}

	public virtual void LateUpdate()
	{
		Vector3 pos = _trans.localPosition;
		pos.x = Mathf.Clamp(pos.x, minPosX, maxPosX);
		_trans.localPosition = pos;
	}

	/// <summary>
	/// Each object stands where it was first seen when the camera is at x 0, and moves a_coef
	/// times as far as the camera from there.
	/// </summary>
	protected void MovePanningObjects(Transform[] a_objects, float a_coef)
	{
		foreach (Transform panningObject in a_objects)
		{
			float originX;
			if (!mPanningOrigins.TryGetValue(panningObject, out originX))
			{
				originX = panningObject.localPosition.x;
				mPanningOrigins.Add(panningObject, originX);
			}
			Vector3 pos = panningObject.localPosition;
			pos.x = originX + _trans.localPosition.x * a_coef;
			panningObject.localPosition = pos;
		}
	}
}
