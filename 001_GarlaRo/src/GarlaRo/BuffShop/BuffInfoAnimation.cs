using UnityEngine;

namespace GarlaRo.BuffShop
{
	/// <summary>
	/// Keeps one slot of a list showing its info side: a slot turning to its info turns the
	/// previous one back.
	/// </summary>
	public class BuffInfoAnimationController
	{
		private BuffInfoAnimation mInfoShown;

		/// <summary>
		/// The list's slots are made anew.
		/// </summary>
		public void Reset()
		{
			mInfoShown = null;
		}

		internal void OnSwitched(BuffInfoAnimation a_animation)
		{
			if (!a_animation.infoShown)
			{
				if (mInfoShown == a_animation)
				{
					mInfoShown = null;
				}
				return;
			}
			BuffInfoAnimation previous = mInfoShown;
			mInfoShown = a_animation;
			if (previous != null && previous != a_animation)
			{
				previous.RunSwitchAnimation();
			}
		}
	}

	/// <summary>
	/// Turns a buff slot between its main side (the item) and its info side.
	/// </summary>
	public class BuffInfoAnimation : MonoBehaviour
	{
		public GameObject mainContent;
		public GameObject infoContent;

		private BuffInfoAnimationController mController;

		public bool infoShown { get; private set; }

		/// <summary>
		/// The slot starts on its main side.
		/// </summary>
		public void Init(BuffInfoAnimationController a_controller)
		{
			mController = a_controller;
			SetSide(false);
		}

		public void RunSwitchAnimation()
		{
			SetSide(!infoShown);
			mController.OnSwitched(this);
		}

		private void SetSide(bool a_info)
		{
			infoShown = a_info;
			mainContent.SetActive(!a_info);
			infoContent.SetActive(a_info);
		}
	}
}
