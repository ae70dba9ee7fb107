namespace winSystem
{
	/// <summary>
	/// Offers a guest to log in to the real social network. Once a token comes back, the game starts
	/// again as that network's user; without one, the login manager goes back to the guest network
	/// and says so.
	/// </summary>
	public class SocialConnectWindow : BaseWindow
	{
		private Social.SNLoginManager mLoginManager;

		public override EType windowType
		{
			get { return EType.SocialConnect; }
		}

		public void OnLoginClick()
		{
			if (mLoginManager == null)
			{
				mLoginManager = new Social.SNLoginManager();
				mLoginManager.LoginToRealNetwork(OnLoginComplete);
			}
		}

		private void OnLoginComplete(string a_token)
		{
			Close();
			if (!string.IsNullOrEmpty(a_token))
			{
				GameModel.RestartOnRealNetwork();
			}
		}

		protected override void onClearState()
		{
			if (mLoginManager != null)
			{
				mLoginManager.Dispose();
				mLoginManager = null;
			}
		}
	}
}
