using System.Collections.Generic;
using SimpleJSON;

namespace ItemsTrySystem
{
	/// <summary>
	/// What the player tried on of each show-room set, by set id.
	/// </summary>
	public class ShowRoomSetsTry
	{
		private Dictionary<int, TryedItems> mSets = new Dictionary<int, TryedItems>();

		/// <summary>
		/// Replaces the sets with {setId: tried items, as TryedItems.Parse reads them}.
		/// </summary>
		public void Parse(JSONNode a_json)
		{
			Clear();
			JSONClass sets = a_json.AsObject;
			if (sets == null)
			{
				return;
			}
			foreach (KeyValuePair<string, JSONNode> set in sets)
			{
				TryedItems items = new TryedItems();
				items.Parse(set.Value);
				mSets[int.Parse(set.Key)] = items;
			}
		}

		/// <summary>
		/// Null for a set that was not tried.
		/// </summary>
		public TryedItems GetTryedSetData(int a_setId)
		{
			TryedItems items;
			mSets.TryGetValue(a_setId, out items);
			return items;
		}

		public void Clear()
		{
			mSets.Clear();
		}
	}
}
