/*
 * Reports this button's transform and camera to DIAnimationManager while enabled and withdraws
 * them on disable, except while the application is quitting.
 */
using UnityEngine;
using DropItems;

public class StorageButton : MonoBehaviour {
	public Camera storageCamera;
	Transform mTrasf;

	void OnEnable() {
		mTrasf = transform;
		if(null != DIAnimationManager.instance) {
			DIAnimationManager.instance.RegisterStorageButton(mTrasf, storageCamera);
		}
	}

	void OnDisable() {
		if (EventDispatcher.appQuitting) return;
		if (null != DIAnimationManager.instance) {
			DIAnimationManager.instance.UnregisterStorageButton(mTrasf);
		}
	}
}
