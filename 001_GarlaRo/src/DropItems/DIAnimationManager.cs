/*
 * Plays the flight of dropped items toward the storage button. AddAnimation places a new
 * DIAnimationObject over the source icons, converting position and scale from the source camera
 * into permanentCamera. The first running animation subscribes OnUpdate to the EventDispatcher and
 * shows the storage catcher; when the last one finishes or TerminateAllAnimations runs, both are
 * undone. The storage button's transform and camera are registered separately and read whenever
 * the catcher is positioned. Init must run before AddAnimation, since it creates the list and sets
 * the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DropItems {
	public class DIAnimationManager : MonoBehaviour {
		public Camera        permanentCamera;
		public StorageItemCatcher      storageItemCatcher;
		public Transform     animationHolder;
		public DIAnimationObject animObjectPrefab;

		static		DIAnimationManager	sInstance;
		List<DIAnimationObject> mActiveAnimations;
		List<DIAnimationObject>	mAnimationToDelete;
		Camera				mStorageCamera; // One of cameras - which is actual now
		Transform           mRegisteredStorageTransf;

		/// <summary>
		/// Null until Init has run.
		/// </summary>
		public static DIAnimationManager instance {
			get {
				return sInstance;
			}
		}

		public void Init() {
			mActiveAnimations = new List<DIAnimationObject> ();
			sInstance = this;

			storageItemCatcher.Init();
		}

		public void RegisterStorageButton(Transform storageTransf, Camera storageCamera) {
			mRegisteredStorageTransf = storageTransf;
			mStorageCamera = storageCamera;
            UpdateStorageItemCatcherPosition();
		}

		/// <summary>
		/// Clears the registration whichever transform is passed; the catcher goes back to
		/// ResetPosition when the next batch of animations starts.
		/// </summary>
		public void UnregisterStorageButton(Transform storageTransf) {
			mRegisteredStorageTransf = null;
			mStorageCamera = null;
		}

		void UpdateStorageItemCatcherPosition()
		{
			if(mRegisteredStorageTransf != null)
			{
				var pos = TransformUtils.ConvertPoint(mRegisteredStorageTransf.position, mStorageCamera, permanentCamera);
                storageItemCatcher.SetPosition (pos);
			}
			else
			{
                storageItemCatcher.ResetPosition();
			}
		}

		public void TerminateAllAnimations ()
		{
			// Returning early avoids unsubscribing and hiding the catcher when nothing is running.
			if( mActiveAnimations.Count == 0 )
			{
				return;
			}
			foreach (var anim in mActiveAnimations) {
				DestroyAnimObject(anim);
			}

			mActiveAnimations.Clear ();
			OnFinishAnimations ();
		}

		public void AddAnimation(Transform viewParent, bool cloneObjects, Camera viewCamera = null) {
			// Camera lookup order: the argument, then a Camera among viewParent's parents, then
			// the object tagged MainCamera; if all fail the animation is not created.
			if (viewCamera == null) {
				viewCamera = GameObjectUtils.FindComponentInParents<Camera>(viewParent);
				if (viewCamera == null) {
					var mainCameraObj = GameObject.FindGameObjectWithTag("MainCamera");
					if (mainCameraObj != null) viewCamera = mainCameraObj.GetComponent<Camera>();
					if (viewCamera == null) {
						DebugUtils.LogException("[DIAnimationManager] can't find camera for object: " + viewParent.name);
						return;
					}
				}
			}

			var animObject = GameObjectUtils.AddChild<DIAnimationObject>(animationHolder.gameObject, animObjectPrefab, true, true);
			var t = animObject.transform;

			t.position = TransformUtils.ConvertPoint(viewParent.position, viewCamera, permanentCamera);
			// The source's world scale is made relative to animationHolder and then corrected for
			// zoom: with permanentCamera size 5 and view camera size 10, the scale is halved so
			// the icons keep their size on screen.
			var animScale = viewParent.lossyScale;
            animScale.x /= animationHolder.lossyScale.x;
            animScale.y /= animationHolder.lossyScale.y;
			animScale *= permanentCamera.orthographicSize / viewCamera.orthographicSize;
			animScale.z = 1f;
			t.localScale = animScale;

			mActiveAnimations.Add(animObject);
			// OnStartAnimations runs before animObject.Init so the first animation flies toward
			// the catcher's freshly updated position.
			if(mActiveAnimations.Count == 1) {
				OnStartAnimations();
			}
			animObject.Init(viewParent, cloneObjects, storageItemCatcher.GetPosition());
		}

		void OnStartAnimations() {			
			UpdateStorageItemCatcherPosition();
			EventDispatcher.instance.OnUpdate += OnUpdate;
			storageItemCatcher.Show();
		}

		void OnFinishAnimations() {
			EventDispatcher.instance.OnUpdate -= OnUpdate;
			storageItemCatcher.Hide();
		}

		void OnUpdate() {
			// Walking backwards keeps indices valid while finished entries are removed; each
			// finished one also calls CatchResource on the catcher.
			for (int i = mActiveAnimations.Count - 1; i >= 0; i--) {
				if (mActiveAnimations[i].UpdateAnimation()) {
					DestroyAnimObject(mActiveAnimations[i]);
					mActiveAnimations.RemoveAt(i);
                    storageItemCatcher.CatchResource();
				}
			}
			if (mActiveAnimations.Count == 0) {
				OnFinishAnimations();
			}
		}

		void DestroyAnimObject(DIAnimationObject animObject)
		{
            // Deactivating first hides the object at once, because Destroy only takes effect at
            // the end of the frame.
            animObject.gameObject.SetActive(false);
			GameObject.Destroy(animObject.gameObject);
		}
	}
}
