/*
 * Keeps the most recently parsed A/B test JSON and returns each named test's integer value. It
 * returns the caller's default before any parse, after Reset, or when the key is missing.
 */
using SimpleJSON;

public class ABTests : IDataContainer
{
	public enum E_TestTypes
	{
		BANK,
		QUEST_TUTORIAL,
        SOCIAL_WINDOW
	}
	
	private JSONNode mTestsJson;
	
	public void ParseABTests(JSONNode json)
	{
		mTestsJson = json;
	}
	
	public int GetTest(E_TestTypes name, int defaultValue)
	{
		return GetTest(name.ToString(), defaultValue);
	}
	
	public int GetTest(string name, int defaultValue)
	{
		if(mTestsJson != null && JsonUtils.HasKey(mTestsJson, name))
		{
			return mTestsJson[name].AsInt;
		}
		return defaultValue;
	}

	public void Reset()
	{
		mTestsJson = null;
	}
}
