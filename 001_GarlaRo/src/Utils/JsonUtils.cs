using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;

public class JsonUtils
{
	public static bool HasKey(JSONNode a_json, string a_key)
	{
		JSONClass jsonObject = a_json as JSONClass;
		return jsonObject != null && jsonObject[a_key] != null;
	}

	/// <summary>
	/// A value as JSON: strings, numbers and bools as themselves, lists as arrays.
	/// </summary>
	public static JSONNode ToJson(object a_value)
	{
		if (a_value is JSONNode)
		{
			return (JSONNode)a_value;
		}
		if (a_value is string)
		{
			return new JSONData((string)a_value);
		}
		if (a_value is bool)
		{
			return new JSONData((bool)a_value);
		}
		if (a_value is int || a_value is long || a_value is short || a_value is byte)
		{
			return new JSONData(System.Convert.ToInt64(a_value));
		}
		if (a_value is float || a_value is double)
		{
			return new JSONData(System.Convert.ToDouble(a_value));
		}
		if (a_value is IEnumerable)
		{
			JSONArray array = new JSONArray();
			foreach (object item in (IEnumerable)a_value)
			{
				array.Add(ToJson(item));
			}
			return array;
		}
		return new JSONData(a_value == null ? null : a_value.ToString());
	}

	/// <summary>
	/// The key's value when the object has it; otherwise false.
	/// </summary>
	public static bool TryGetValue(JSONNode a_json, string a_key, out JSONNode a_value)
	{
		a_value = HasKey(a_json, a_key) ? a_json[a_key] : null;
		return a_value != null;
	}

	/// <summary>
	/// The key's value when the object has it; otherwise the default.
	/// </summary>
	public static string GetValue(JSONNode a_json, string a_key, string a_default)
	{
		return HasKey(a_json, a_key) ? a_json[a_key].Value : a_default;
	}

	public static bool IsArray(JSONNode a_json)
	{
		return a_json is JSONArray;
	}

	public static JSONNode CreateObject()
	{
		return new JSONClass();
	}

	/// <summary>
	/// The items as a JSON array's text: quoted as strings (escaped too if asked), else as JSON
	/// text of their own.
	/// </summary>
	public static string MakeJsonArray(IList<string> a_items, bool a_quote, bool a_escape)
	{
		StringBuilder sb = new StringBuilder("[");
		for (int i = 0; i < a_items.Count; i++)
		{
			string item = a_escape ? a_items[i].Replace("\\", "\\\\").Replace("\"", "\\\"") : a_items[i];
			sb.Append(i > 0 ? "," : string.Empty).Append(a_quote ? "\"" + item + "\"" : item);
		}
		return sb.Append(']').ToString();
	}

	public static string MakeJsonArray<T>(IEnumerable<T> a_items, bool a_quote)
	{
		List<string> items = new List<string>();
		foreach (T item in a_items)
		{
			items.Add(System.Convert.ToString(item, System.Globalization.CultureInfo.InvariantCulture));
		}
		return MakeJsonArray(items, a_quote, false);
	}
}
