public static class StringUtils
{
	public static T ParseEnum<T>(string a_value)
	{
		return (T)System.Enum.Parse(typeof(T), a_value);
	}

	/// <summary>
	/// A price in cents as dollars: 499 is "$4.99".
	/// </summary>
	public static string ToDollarPrice(int a_cents)
	{
		return "$" + (a_cents / 100m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
	}

	public static void SetNullToEmpty(ref string a_value)
	{
		if (a_value == null)
		{
			a_value = string.Empty;
		}
	}

	/// <summary>
	/// True for null, "" and "0".
	/// </summary>
	public static bool IsEmptyOrZero(this string a_value)
	{
		return string.IsNullOrEmpty(a_value) || a_value == "0";
	}

	/// <summary>
	/// "hh:mm:ss" ("mm:ss" under an hour unless a_showZeroHours), after the days with their short
	/// name: 90061 with "d" is "1d 01:01:01".
	/// </summary>
	public static string TimeToString(int a_seconds, string a_daysShort, bool a_showZeroHours)
	{
		System.TimeSpan t = System.TimeSpan.FromSeconds(a_seconds);
		string time = t.Hours > 0 || t.Days > 0 || a_showZeroHours ? t.ToString(@"hh\:mm\:ss") : t.ToString(@"mm\:ss");
		return t.Days > 0 ? t.Days + a_daysShort + " " + time : time;
	}
}
