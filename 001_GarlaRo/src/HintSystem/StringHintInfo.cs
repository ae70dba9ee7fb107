namespace HintSystem
{
	/// <summary>
	/// A hint's text and how many seconds it stays up.
	/// </summary>
	public class StringHintInfo
	{
		public readonly string text;
		public readonly float showTime;

		public StringHintInfo(string a_text, float a_showTime)
		{
			text = a_text;
			showTime = a_showTime;
		}
	}
}
