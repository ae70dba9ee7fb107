using System.Collections.Generic;

/// <summary>
/// The house's wardrobe ("ClothShop/wardrobe"): the clothes the player owns, from every shop, to
/// put on; the back button goes home.
/// </summary>
public class WardrobePresenter : ClothShopPresenter
{
	public WardrobePresenter(InitData data) : base(data)
	{
	}

	public override string returnScene
	{
		get { return "House"; }
	}

	public override List<Item> GetItemsInGroup(string group)
	{
		return Shop.Instance.GetAllItemsByGroup(group).FindAll(i => IsOwn(i) && i.sex == player.sex);
	}
}
