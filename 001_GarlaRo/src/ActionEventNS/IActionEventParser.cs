using SimpleJSON;

namespace ActionEventNS
{
	/// <summary>
	/// Makes one kind of promotion from its entry in the server's list.
	/// </summary>
	public interface IActionEventParser
	{
		ActionEvent Parse(JSONNode json);
	}
}
