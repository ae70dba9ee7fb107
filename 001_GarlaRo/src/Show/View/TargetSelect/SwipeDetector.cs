using System;
using UnityEngine;

/// <summary>
/// Turns a horizontal drag on its collider into a page swipe: dragging left asks for the next
/// page (OnMoveRight), dragging right for the previous one (OnMoveLeft).
/// </summary>
public class SwipeDetector : MonoBehaviour
{
	/// <summary>
	/// The shortest drag, in pixels, that counts as a swipe.
	/// </summary>
	public float minSwipeDistance = 50f;

	public event Action OnMoveLeft;
	public event Action OnMoveRight;

	private float mDragX;

	private void OnPress(bool a_pressed)
	{
		if (a_pressed)
		{
			mDragX = 0f;
		}
		else if (mDragX <= -minSwipeDistance)
		{
			SaveCalls.Call(OnMoveRight);
		}
		else if (mDragX >= minSwipeDistance)
		{
			SaveCalls.Call(OnMoveLeft);
		}
	}

	private void OnDrag(Vector2 a_delta)
	{
		mDragX += a_delta.x;
	}
}
