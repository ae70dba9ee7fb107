/*
 * One flying drop: Init takes the icons from a source transform, cloned or moved, and builds a
 * spline from the current position to the catcher's position, bending through a random middle
 * point. Each frame the manager calls UpdateAnimation, which places the object along the spline at
 * animationProgress and reports whether OnAnimationComplete has been reached.
 */
using System.Linq;
using UnityEngine;

namespace DropItems {
	public class DIAnimationObject : MonoBehaviour {
		const float ANIMATION_TIME = 0.5f;
		const float MIDDLE_POINT_HALF_COEF = 0.11f;
        const float MIDDLE_START_COEF = 0.39f;
        const float MIDDLE_END_COEF = 0.61f;
		public float		animationProgress; // From 0 to 1
		public Animation	pickupAnimation;
		public Transform	iconHolder;

		bool				mAnimationComplete;
		Transform			mTrans;
        float				mAnimationTime;
        iTween.CRSpline      mSpline;

        public void Init(Transform iconsParent, bool cloneObjects, Vector3 finalPosition) {
			var parentGo = gameObject; 
			mTrans = transform;

			// The start point takes the target's z before the spline is built, so the flight keeps
			// that depth at both ends.
			TransformUtils.SetPosZ(mTrans, finalPosition.z);
            mSpline = CreateSpline(mTrans.position, finalPosition);

			// Without cloning, icons are moved out of iconsParent and take this object's layer; the
			// children are listed first, because moving one shifts the others' indices.
			foreach (Transform child in iconsParent.Cast<Transform>().ToArray()) {
				if (cloneObjects) {
					GameObjectUtils.AddChild<Transform>(iconHolder.gameObject, child, false, true);
				} else {
                    child.SetParent(iconHolder, false);
                    child.gameObject.layer = parentGo.layer;
				}
			}
			GameObjectUtils.SwitchActive(parentGo);
			pickupAnimation.Play ();
		}

		/// <summary>
		/// Returns true once completion has been flagged; the manager then destroys this object.
		/// </summary>
		public bool UpdateAnimation() {
			Animate ();
			return	mAnimationComplete;
		}

		void OnAnimationComplete() {
			mAnimationComplete = true;
		}

		void Animate() {
            // animationProgress is the spline parameter: 0 is the start, 1 the catcher.
            mTrans.position = mSpline.Interp(animationProgress);
		}

        static iTween.CRSpline CreateSpline(Vector3 itemPosition, Vector3 finalPointPosition) {
            return new iTween.CRSpline(iTween.PathControlPointGenerator(PathMaker(itemPosition, finalPointPosition)));
        }

        /// <summary>
        /// The middle point lies a random 39 to 61 percent of the way along each axis separately;
        /// e.g. from (0,0) to (10,20) with 0.5 on both it is (5,10).
        /// </summary>
        static Vector3[] PathMaker(Vector3 itemPosition, Vector3 finalPointPosition) {
            Vector3[] path = new Vector3[3];
            path[0] = itemPosition;
            path[2] = finalPointPosition;

            path[1].x = Mathf.Lerp(path[0].x, path[2].x, Random.Range(MIDDLE_START_COEF, MIDDLE_END_COEF));
            path[1].y = Mathf.Lerp(path[0].y, path[2].y, Random.Range(MIDDLE_START_COEF, MIDDLE_END_COEF));
            return path;
        }
	}
}
