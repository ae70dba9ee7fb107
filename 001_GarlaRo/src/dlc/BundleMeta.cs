using System;
using SimpleJSON;

namespace dlc
{
	/// <summary>
	/// One bundle of the server's list: its category, download size, and whether the first session
	/// needs it, for one sex (sex true: male) or for both (sex null).
	/// </summary>
	public class BundleMeta
	{
		public enum ECategory
		{
			Tk2dColl,
			Common
		}

		public readonly string name;
		public readonly ECategory category;
		public readonly long size;
		public readonly bool firstSession;
		public readonly bool? sex;

		public BundleMeta(string a_name, JSONNode a_json)
		{
			name = a_name;
			category = (ECategory)Enum.Parse(typeof(ECategory), a_json["category"].Value);
			size = a_json["size"].AsLong;
			firstSession = a_json["firstSession"].AsBool;
			string sexTag = a_json["sex"].Value;
			sex = sexTag == "m" ? true : sexTag == "f" ? false : (bool?)null;
		}
	}
}
