/// <summary>
/// Extends ShopItemsView with a colours view and a skin colour view and passes the presenter to
/// both, with the skin view getting it cast to OrganShopPresenter, or null. Tab opens go only to
/// the colours view, and slot updates go to both.
/// </summary>
public class OrganShopItemsView : ShopItemsView
{
    public ShopColorsView shopColorsView;
    public SkinColorView skinColorView;

    public override void Init(ShopPresenter shopPresenter)
    {
        base.Init(shopPresenter);

        shopColorsView.Init(shopPresenter);
        skinColorView.Init(shopPresenter as OrganShopPresenter);
    }

    public override void OpenNewTab()
    {
        base.OpenNewTab();
        shopColorsView.OpenNewTab();
    }

    public override void UpdateSlots(bool onlySelection)
    {
        base.UpdateSlots(onlySelection);

        shopColorsView.UpdateSlots(onlySelection);
        skinColorView.UpdateSlots(onlySelection);
    }
}
