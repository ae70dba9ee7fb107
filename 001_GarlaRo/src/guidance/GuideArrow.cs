using UnityEngine;

namespace guidance
{
	/// <summary>
	/// An arrow that points the player at a control; it shows while its object is active.
	/// </summary>
	public class GuideArrow : MonoBehaviour
	{
	}
}
