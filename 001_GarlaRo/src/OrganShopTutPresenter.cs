/// <summary>
/// Configures the organ shop for character creation. It replaces the operations object from the
/// base constructor with OrganShopTutOperations, shows only the top panel's close button, returns
/// to "CharacterCreation" and labels continue with "ET_NEXT". On load it notifies
/// CharacterCreationPresenter and statistics, and continue goes to "ClothShop/shopTut". Statistics,
/// slot info and the close window stay hidden.
/// </summary>
public class OrganShopTutPresenter : OrganShopPresenter
{
    public OrganShopTutPresenter(InitData data) : base(data)
    {
        mShopOperations = new OrganShopTutOperations(player, mUserItems, IsTryedTab, OnNewTabCall, GetItemsInGroup, GetDisplayedItems);
        mShopOperations.OnNeedUpdate += OnUpdateCall;

        SingleSceneBehaviour<TopPanel>.instance.HideAllComponentsExceptCloseButton();
    }

    public override string returnScene
    {
        get { return "CharacterCreation"; }
    }

    public override bool showStatisticsButton
    {
        get { return false; }
    }

    public override bool characterCreationMode
    {
        get { return true; }
    }

    public override string continueButtonLabel
    {
        get { return "ET_NEXT"; }
    }

	public override bool showCloseWindow
	{
		get{return false;}
	}

    public override string shopBackSuffix
    {
        get { return "_salon"; }
    }

    public override ShopPresenter.EState GetState()
    {
        return EState.OrganShopTut;
    }

    public override void OnSceneLoadFinish()
    {
        CharacterCreationPresenter.instance.EnterOrganShop();

        Statistics.StatisticsEvent.OnFirstSessionSalonShowed();
    }

    public override void ContinueButtonPress()
    {
		Singleton<SceneTeleporter>.instance.GoByShortcut("ClothShop/shopTut", true, true);
    }

    public override bool GetNeedShowSlotInfoButton()
    {
        return false;
    }
}
