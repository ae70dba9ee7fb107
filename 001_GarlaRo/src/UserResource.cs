using System;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;

/// <summary>
/// An amount of one of the player's resources, as the server writes it (a reward, a bonus).
/// </summary>
public class UserResource
{
	public enum EType
	{
		None,
		Gold,
		Silver,
		Tickets,
		MaxEnergy,
		Exp,
		Level,
		Beauty,
		Intelligence,
		Style,
		HouseDesign,
		Item,
		Jackpot,
		WheelSpins,
		Undefined
	}

	public EType type { get; private set; }
	public string value { get; private set; }

	/// <summary>
	/// The amount: the value as a number; an item (its value is the item's id) counts one.
	/// </summary>
	public float delta
	{
		get
		{
			float amount;
			return type == EType.Item ? 1f : float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out amount) ? amount : 0f;
		}
	}

	public UserResource(EType a_type, string a_value)
	{
		type = a_type;
		value = a_value;
	}

	/// <summary>
	/// The type of a server name, any case: "gold" gives Gold, an unknown name None.
	/// </summary>
	public static EType FindType(string a_name)
	{
		EType type;
		if (string.IsNullOrEmpty(a_name) || !Enum.TryParse(a_name, true, out type) || !Enum.IsDefined(typeof(EType), type))
		{
			return EType.None;
		}
		return type;
	}

	/// <summary>
	/// A resource for each "name": value pair ({"gold": 5}); null for no object.
	/// </summary>
	public static List<UserResource> ParseKeyValuePairs(JSONClass a_json)
	{
		if (a_json == null)
		{
			return null;
		}
		List<UserResource> resources = new List<UserResource>();
		foreach (KeyValuePair<string, JSONNode> pair in a_json)
		{
			resources.Add(new UserResource(FindType(pair.Key), pair.Value.Value));
		}
		return resources;
	}

	/// <summary>
	/// What the player gets for the resource: a jackpot is paid in gold, anything else is its own
	/// prize.
	/// </summary>
	public UserResource ConvertIntoPrize()
	{
		return type == EType.Jackpot ? new UserResource(EType.Gold, value) : this;
	}
}
