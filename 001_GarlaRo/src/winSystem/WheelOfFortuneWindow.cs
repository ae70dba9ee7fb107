using UnityEngine;

namespace winSystem
{
	/// <summary>
	/// The wheel of fortune: its sectors and the spins left. A spin turns the wheel until the won
	/// sector stops under the pawl (a tap while it turns slows it down at once); then the other
	/// sectors dim and the prize dialog shows the prize, awarded when the dialog closes. With no
	/// spins left the spin button is off and a spin is refused.
	/// </summary>
	public class WheelOfFortuneWindow : BaseWindow
	{
		private const float DIMMED_SHADING = 0.5f;

		public WheelRotation wheel;
		public WheelOfFortunePriseDialog priseDialog;
		public UIButton spinButton;
		public UILabel spinsLabel;

		private WheelSectors mSectors;
		private bool mSpinning;

		protected override void init()
		{
			mSectors = wheel.GetComponent<WheelSectors>();
			wheel.OnWheelStop += OnWheelStop;
			priseDialog.OnClose += OnPrizeTaken;
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			priseDialog.gameObject.SetActive(false);
			mSectors.UpdateSectors();
			UpdateSpins();
		}

		public void OnSpinClick()
		{
			if (mSpinning)
			{
				wheel.Slowdown();
			}
			else if (Singleton<WheelData>.instance.Spin(OnSpun))
			{
				mSpinning = true;
			}
		}

		private void OnSpun(bool a_done)
		{
			mSpinning = a_done;
			if (a_done)
			{
				mSectors.UpdateSectors();
				wheel.SetRandomDeviation(mSectors.GetRandomDeviation());
				wheel.BeginRotate(mSectors.GetSlotAngle(Singleton<WheelData>.instance.winIndex));
			}
			UpdateSpins();
		}

		private void OnWheelStop()
		{
			WheelData data = Singleton<WheelData>.instance;
			mSectors.StartAnimation();
			mSectors.sectorsShading = DIMMED_SHADING;
			priseDialog.Show(data.GetSlotData(data.winIndex));
		}

		private void OnPrizeTaken()
		{
			Singleton<WheelData>.instance.TakePrize();
			mSectors.sectorsShading = 1f;
			mSpinning = false;
			UpdateSpins();
		}

		private void UpdateSpins()
		{
			int spins = Singleton<WheelData>.instance.spins;
			spinsLabel.text = spins.ToString();
			spinButton.isEnabled = mSpinning || spins > 0;
		}
	}
}
