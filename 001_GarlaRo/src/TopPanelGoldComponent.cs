/// <summary>
/// Shows the user's gold in the top panel; clicking it opens the gold section of the buff shop.
/// </summary>
public class TopPanelGoldComponent : TopPanelOneValueComponent
{
    public void OnClick()
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut("BuffShop/gold");
    }

    protected override UserResource.EType getType()
    {
        return UserResource.EType.Gold;
    }

    protected override int getRealValue()
    {
        return Singleton<User>.instance.gold;
    }
}
