/// <summary>
/// The orders the shops list their items in.
/// </summary>
public static class ItemsCustomSort
{
	/// <summary>
	/// By level, then gold and silver price, then id; the player's own items first if
	/// a_ownedFirst.
	/// </summary>
	public static int SortItems(Item a, Item b, bool a_ownedFirst)
	{
		Player player = Singleton<User>.instance.playerData;
		int order = a_ownedFirst ? player.HasItem(b.id).CompareTo(player.HasItem(a.id)) : 0;
		if (order == 0)
		{
			order = a.level.CompareTo(b.level);
		}
		if (order == 0)
		{
			order = a.goldPrice.CompareTo(b.goldPrice);
		}
		if (order == 0)
		{
			order = a.silverPrice.CompareTo(b.silverPrice);
		}
		return order != 0 ? order : a.id.CompareTo(b.id);
	}

	/// <summary>
	/// The body parts the player wears first, then as SortItems.
	/// </summary>
	public static int SortOrgans(Item a, Item b, Player a_player)
	{
		int order = a_player.Equiped(b.id).CompareTo(a_player.Equiped(a.id));
		return order != 0 ? order : SortItems(a, b, false);
	}
}
