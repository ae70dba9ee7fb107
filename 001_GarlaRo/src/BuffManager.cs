using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The buffs working on the player, as the server last sent them.
/// </summary>
public class BuffManager
{
	private readonly List<User.Buff> mBuffs = new List<User.Buff>();

	/// <summary>
	/// Reads an array of {id, ammo, endIn (seconds left)}.
	/// </summary>
	public void Parse(JSONNode a_json)
	{
		mBuffs.Clear();
		for (int i = 0; i < a_json.Count; i++)
		{
			mBuffs.Add(new User.Buff(a_json[i]["id"].AsInt, a_json[i]["ammo"].AsInt, a_json[i]["endIn"].AsInt));
		}
	}

	/// <summary>
	/// The buffs whose time is not up yet.
	/// </summary>
	public List<User.Buff> GetActiveBuffs()
	{
		return mBuffs.FindAll(b => b.isActive);
	}

	public void Reset()
	{
		mBuffs.Clear();
	}
}
