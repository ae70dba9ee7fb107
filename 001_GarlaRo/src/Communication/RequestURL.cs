using System;

namespace Communication
{
	/// <summary>
	/// The game server's address, taken from the settings that ServerURLInitializer fetched.
	/// </summary>
	public static class RequestURL
	{
		private const string KEY_SERVER_URL = "serverURL";

		public static Action OnInitComplete;

		public static string serverURL { get; private set; }

		public static bool serverURLInitialized
		{
			get { return !string.IsNullOrEmpty(serverURL); }
		}

		/// <summary>
		/// Takes the address from the fetched settings; without settings the address stays unknown.
		/// </summary>
		public static void Init()
		{
			SimpleJSON.JSONNode config = ServerURLInitializer.configData;
			serverURL = config == null ? null : config[KEY_SERVER_URL].Value;
			if (serverURLInitialized)
			{
				SaveCalls.Call(OnInitComplete);
			}
		}
	}
}
