using System;
using System.Collections.Generic;
using SimpleJSON;

namespace ItemsTrySystem
{
	/// <summary>
	/// The items the player tried on and the buffs that trying gave: a count per colour and per
	/// style, and the set buffs of each item.
	/// </summary>
	public class TryedItems
	{
		/// <summary>
		/// A plain delegate field: ItemsTryFasade raises it from outside.
		/// </summary>
		public Action OnUpdate;

		public TryedItems()
		{
			colorBuffs = new Dictionary<int, int>();
			styleBuffs = new Dictionary<int, int>();
			setBuffs = new Dictionary<int, List<User.setBuff_t>>();
			tryedItemsIds = new int[0];
		}

		public int[] tryedItemsIds { get; private set; }
		public Dictionary<int, int> colorBuffs { get; private set; }
		public Dictionary<int, int> styleBuffs { get; private set; }
		public Dictionary<int, List<User.setBuff_t>> setBuffs { get; private set; }

		/// <summary>
		/// Replaces everything with {items: [ids], colors: {id: count}, styles: {id: count},
		/// sets: {itemId: [{set, bonus}]}} and raises OnUpdate.
		/// </summary>
		public void Parse(JSONNode a_json)
		{
			Clear();
			JSONNode items = a_json["items"];
			tryedItemsIds = new int[items.Count];
			for (int i = 0; i < tryedItemsIds.Length; i++)
			{
				tryedItemsIds[i] = items[i].AsInt;
			}
			ParseCounts(a_json["colors"], colorBuffs);
			ParseCounts(a_json["styles"], styleBuffs);
			JSONClass sets = a_json["sets"].AsObject;
			if (sets != null)
			{
				foreach (KeyValuePair<string, JSONNode> item in sets)
				{
					List<User.setBuff_t> buffs = new List<User.setBuff_t>();
					foreach (JSONNode buff in item.Value.Childs)
					{
						buffs.Add(new User.setBuff_t { setId = buff["set"].AsInt, bonus = buff["bonus"].AsInt });
					}
					setBuffs[int.Parse(item.Key)] = buffs;
				}
			}
			SaveCalls.Call(OnUpdate);
		}

		public void Clear()
		{
			tryedItemsIds = new int[0];
			colorBuffs.Clear();
			styleBuffs.Clear();
			setBuffs.Clear();
		}

		private static void ParseCounts(JSONNode a_json, Dictionary<int, int> a_counts)
		{
			JSONClass counts = a_json.AsObject;
			if (counts == null)
			{
				return;
			}
			foreach (KeyValuePair<string, JSONNode> pair in counts)
			{
				a_counts[int.Parse(pair.Key)] = pair.Value.AsInt;
			}
		}
	}
}
