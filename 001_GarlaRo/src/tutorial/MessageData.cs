namespace tutorial
{
	/// <summary>
	/// The message a tutorial command shows with its view.
	/// </summary>
	public class MessageData
	{
	}
}
