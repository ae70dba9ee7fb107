/*
 * Configures ShopPresenter for the regular clothing shop. It uses a BaseShopOperations whose
 * OnNeedUpdate refreshes the view, returns to "ChooseShop", shows the statistics and slot info
 * buttons, shows no close window and reports the Buy state.
 */
using UnityEngine;


public class ClothShopPresenter : ShopPresenter
{
    public ClothShopPresenter(InitData data) : base(data)
    {
        mShopOperations = new BaseShopOperations(player, mUserItems, IsTryedTab, OnNewTabCall);
        mShopOperations.OnNeedUpdate += OnUpdateCall;
    }

    public override string returnScene
    {
        get { return "ChooseShop"; }
    }

    public override bool showStatisticsButton
    {
        get { return true; }
    }

	public override bool showCloseWindow
	{
		get{return false;}
	}

    public override ShopPresenter.EState GetState()
    {
        return EState.Buy;
    }

    public override bool GetNeedShowSlotInfoButton()
    {
        return true;
    }
}
