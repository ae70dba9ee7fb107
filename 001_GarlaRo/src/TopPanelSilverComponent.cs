/// <summary>
/// Shows the user's coin count as silver in the top panel; clicking it opens the silver section of
/// the buff shop.
/// </summary>
public class TopPanelSilverComponent : TopPanelOneValueComponent
{
    public void OnClick()
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut("BuffShop/silver");
    }

    protected override UserResource.EType getType()
    {
        return UserResource.EType.Silver;
    }

    protected override int getRealValue()
    {
        return Singleton<User>.instance.coin;
    }
}
