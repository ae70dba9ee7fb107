using UnityEngine;

/// <summary>
/// A part of the top panel: a counter or a promotion's badge. baseWidget is what the panel's table
/// measures it by.
/// </summary>
public class TopPanelComponent : MonoBehaviour
{
	public UIWidget baseWidget;

	/// <summary>
	/// Taps reach the component through its collider.
	/// </summary>
	public virtual void SetClickEnable(bool a_value)
	{
		Collider clickCollider = GetComponent<Collider>();
		if (clickCollider != null)
		{
			clickCollider.enabled = a_value;
		}
	}

	public virtual void Enable()
	{
		gameObject.SetActive(true);
	}

	public virtual void Disable()
	{
		gameObject.SetActive(false);
	}
}
