/// <summary>
/// What a buff slot's buttons do: each returns whether the purchase or use went ahead.
/// </summary>
public interface IBuffAction
{
	bool BuyItem(Consumable item, BuffSlot buffSlot);

	bool UseItem(Consumable item, BuffSlot buffSlot);
}
