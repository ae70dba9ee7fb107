using UnityEngine;

/// <summary>
/// Building and clearing object hierarchies.
/// </summary>
public static class GameObjectUtils
{
	/// <summary>
	/// A copy of the prefab (an object or a component of one) under the parent; with inheritLayer
	/// the copy and its children take the parent's layer.
	/// </summary>
	public static T AddChild<T>(this GameObject a_parent, T a_prefab, bool worldPositionStays = false, bool inheritLayer = true) where T : Object
	{
		T copy = Object.Instantiate(a_prefab, a_parent.transform, worldPositionStays);
		if (inheritLayer)
		{
			GameObject go = copy as GameObject;
			SetLayerRecursively(go != null ? go.transform : ((Component)(Object)copy).transform, a_parent.layer);
		}
		return copy;
	}

	public static void SetLayerRecursively(Transform a_root, int a_layer)
	{
		a_root.gameObject.layer = a_layer;
		foreach (Transform child in a_root)
		{
			SetLayerRecursively(child, a_layer);
		}
	}

	public static void ClearChildren(GameObject a_parent)
	{
		ClearChildren(a_parent.transform);
	}

	/// <summary>
	/// The children leave the parent at once; they are destroyed at the end of the frame.
	/// </summary>
	public static void ClearChildren(Transform a_parent)
	{
		for (int i = a_parent.childCount - 1; i >= 0; i--)
		{
			Transform child = a_parent.GetChild(i);
			child.SetParent(null);
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// The first object of the name below a_root (depth first, inactive ones too), or null.
	/// </summary>
	public static Transform FindTransformByName(Transform a_root, string a_name)
	{
		foreach (Transform child in a_root)
		{
			Transform found = child.name == a_name ? child : FindTransformByName(child, a_name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The first T on the object or above it, or null.
	/// </summary>
	public static T FindComponentInParents<T>(Transform a_transform) where T : Component
	{
		for (Transform t = a_transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Deactivates and activates the object again, so its widgets take in their new children.
	/// </summary>
	public static void SwitchActive(GameObject a_go)
	{
		a_go.SetActive(false);
		a_go.SetActive(true);
	}
}
