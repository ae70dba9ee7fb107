/*
 * Restarts a slot's animation and toggles its progress effect. When animations are enabled and the
 * prefabs are set, Start instantiates the icon and progress effects.
 */
using UnityEngine;

public class TrainingSlotAnimation : BaseFXManager {
	public Animation animationInstance;
	
	public GameObject iconFxRoot;
	public GameObject iconFxPrefab;
	
	public GameObject progressFxRoot;
	public GameObject progressFxPrefab;
	
	public UISlider progressBar;
	
	void Start()
	{
		Init();
	}

	protected virtual void Init()
	{
		if (Settings.animationsEnabled) {
			if (iconFxPrefab != null) {
				GameObject iconFxInstance = GameObjectUtils.AddChild(iconFxRoot, iconFxPrefab, true, true);
				NormalizeName(iconFxInstance);
			}

			// The child count check keeps a second progress effect from being added under a root
			// that already has one.
			if (progressFxPrefab != null && progressFxRoot.transform.childCount == 0) {
	            GameObjectUtils.AddChild(progressFxRoot, progressFxPrefab, true, true);
			}
		}
	}

	public void Play()
	{
		animationInstance.Stop();
		animationInstance.Play();
	}
	
	public virtual void EnableProgressFX()
	{
		//no effect if no improving progress
		if (progressBar.value == 0)
			return;
		
		// Switching off then on restarts the effect, even when the root was already active.
		progressFxRoot.SetActive(false);
		progressFxRoot.SetActive(true);

		
	}
	
	public virtual void DisableProgressFX()
	{
		progressFxRoot.SetActive(false);
	}

}
