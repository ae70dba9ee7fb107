/*
 * Configures ShopPresenter as the clothing shop used in character creation. It swaps in
 * ClothShopTutOperations, returns to "BeautyShop/salonTut", labels continue with "ET_TUTOR_START",
 * hides statistics, slot info and the close window, and reports the Tutorial state.
 */
using CaveMiniGame;
using UnityEngine;
using winSystem;


public class ClothShopTutPresenter : ShopPresenter
{
    public ClothShopTutPresenter(InitData data) : base(data)
    {
        mShopOperations = new ClothShopTutOperations(player, mUserItems, IsTryedTab, OnNewTabCall);
        mShopOperations.OnNeedUpdate += OnUpdateCall;

        // Of the top panel, only the close button remains visible while this presenter exists.
        SingleSceneBehaviour<TopPanel>.instance.HideAllComponentsExceptCloseButton();
    }

    public override string returnScene
    {
        get { return "BeautyShop/salonTut"; }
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
        get { return "ET_TUTOR_START"; }
    }

	public override bool showCloseWindow
	{
		get{return false;}
	}

    public override ShopPresenter.EState GetState()
    {
        return EState.Tutorial;
    }

    /// <summary>
    /// On load, CharacterCreationPresenter is told the cloth shop was entered and the first-session
    /// shop statistic is logged.
    /// </summary>
    public override void OnSceneLoadFinish()
    {
		CharacterCreationPresenter.instance.EnterClothShop();

        Statistics.StatisticsEvent.OnFirstSessionShopShowed();
    }

    public override void ContinueButtonPress()
    {
		// Clicks are locked until the scene unloads, then the chosen appearance is dispatched.
		ResourceSingletonBehaviour<PermanentWindows>.instance.LockClicksUntilSceneUnloading();
		GameEventsDispatcher.DispatchAppearanceChosen();
    }

    public override bool GetNeedShowSlotInfoButton()
    {
        return false;
    }
}
