using UnityEngine;

namespace DropItems
{
	/// <summary>
	/// Where flying drops land: on the storage button when one is registered, else at its own
	/// place. It shows while drops fly and plays its catch animation for each one that lands.
	/// </summary>
	public class StorageItemCatcher : MonoBehaviour
	{
		public Animation catchAnimation;

		private Vector3 mDefaultPosition;

		public void Init()
		{
			mDefaultPosition = transform.position;
			Hide();
		}

		public Vector3 GetPosition()
		{
			return transform.position;
		}

		public void SetPosition(Vector3 a_position)
		{
			transform.position = a_position;
		}

		public void ResetPosition()
		{
			transform.position = mDefaultPosition;
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void CatchResource()
		{
			catchAnimation.Play();
		}
	}
}
