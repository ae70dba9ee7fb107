using UnityEngine;

/// <summary>
/// Keeps the error that ends in a restart, so the next run can tell why it restarted.
/// </summary>
public class RestartErrorKeeper
{
	public enum EErrorType
	{
		ClientError,
		HttpError,
		LoadBundleError
	}

	public class SErrorData
	{
		public EErrorType type { get; private set; }
		public string info { get; private set; }

		public SErrorData(EErrorType a_type, string a_info)
		{
			type = a_type;
			info = a_info;
		}

		public void SetErrType(EErrorType a_type)
		{
			type = a_type;
		}
	}

	private const string PREFS_KEY = "restart_error";

	public static void AddRestartErrorInfo(SErrorData a_data)
	{
		PlayerPrefs.SetString(PREFS_KEY, a_data.type + ": " + a_data.info);
		PlayerPrefs.Save();
		Debug.Log("[RestartErrorKeeper] " + a_data.type + ": " + a_data.info);
	}

	public static void AddRestartErrorInfo(EErrorType a_type, string a_info)
	{
		AddRestartErrorInfo(new SErrorData(a_type, a_info));
	}
}
