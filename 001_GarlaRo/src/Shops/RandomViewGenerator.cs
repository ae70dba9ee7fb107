using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Random looks for the player's character, from the catalogue's items of the player's sex.
/// </summary>
public class RandomViewGenerator
{
	private static readonly Item.E_ItemType[] SINGLE_VIEW_TYPES =
	{
		Item.E_ItemType.EIT_HAIR, Item.E_ItemType.EIT_EYES, Item.E_ItemType.EIT_LIPS, Item.E_ItemType.EIT_SKIN,
		Item.E_ItemType.EIT_TOP, Item.E_ItemType.EIT_BOTTOM, Item.E_ItemType.EIT_SHOES
	};

	/// <summary>
	/// The ids to pick from, by item type.
	/// </summary>
	protected Dictionary<Item.E_ItemType, List<int>> _randomItemsIds;

	/// <summary>
	/// A first look: one item of each body part, skin and basic cloth that the player's sex has
	/// from the first level, picked at random.
	/// </summary>
	public int[] GenerateRandomCustomizableSingleView()
	{
		bool sex = Singleton<User>.instance.playerData.sex;
		_randomItemsIds = SINGLE_VIEW_TYPES.ToDictionary(t => t, t => new List<int>());
		foreach (Item item in Shop.Instance.IterateAllCloth().Concat(Shop.Instance.IterateAllOrgans()))
		{
			List<int> ids;
			if (item.sex == sex && item.visible && item.level <= 1 && _randomItemsIds.TryGetValue(item.type, out ids))
			{
				ids.Add(item.id);
			}
		}
		ShuffleAllItems();
		return _randomItemsIds.Values.Where(ids => ids.Count > 0).Select(ids => ids[0]).ToArray();
	}

	protected void ShuffleAllItems()
	{
		foreach (List<int> ids in _randomItemsIds.Values)
		{
			ArrayHelper.Shuffle(ids);
		}
	}
}
