using System.Collections.Generic;

namespace GarlaRo.BuffShop.Packs
{
	/// <summary>
	/// What the buff shop's pack tab shows and sells: its packs, a bank card's price as the store
	/// shows it, and the purchase of a pack (false when it does not go ahead).
	/// </summary>
	public interface IPackBuffPresenter
	{
		IList<PackItem> GetAllTabItems();

		int GetRealStoreDisplayPrice(string bankCardID);

		bool TryBuyPack(PackItem item);
	}
}
