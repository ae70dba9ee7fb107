using UnityEngine;

/// <summary>
/// Base of the views that spawn effect prefabs under their roots.
/// </summary>
public abstract class BaseFXManager : MonoBehaviour
{
	/// <summary>
	/// A spawned effect takes its prefab's name: "JobStartFX(Clone)" becomes "JobStartFX".
	/// </summary>
	protected void NormalizeName(GameObject a_effect)
	{
		a_effect.name = a_effect.name.Replace("(Clone)", string.Empty);
	}
}
