/*
 * After base setup, adds an idle icon effect when animations are enabled and the prefab is set.
 */
using UnityEngine;

public class TrainingGoldSlotAnimation : TrainingSlotAnimation
{
	public GameObject iconIdleFxRoot;
	public GameObject iconIdleFxPrefab;
	
	protected override void Init()
	{
		base.Init();
		if (Settings.animationsEnabled && iconIdleFxPrefab != null)
			GameObjectUtils.AddChild(iconIdleFxRoot, iconIdleFxPrefab, true, true);
	}
}
