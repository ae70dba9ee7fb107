/// <summary>
/// The clothes shops' looks: each shop's background, by the shop's index.
/// </summary>
public static class ShopSwitcher
{
	private const string BACK_SPRITE = "shop_back_";

	public static string GetBackSpriteName(int a_shopIndex)
	{
		return BACK_SPRITE + a_shopIndex;
	}
}
