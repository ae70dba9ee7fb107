using SimpleJSON;

public class JsonUtils
{
	public static bool HasKey(JSONNode a_json, string a_key)
	{
		JSONClass obj = a_json as JSONClass;
		return obj != null && obj[a_key] != null;
	}
}
