using Scene.History;
using UnityEngine;
using winSystem;

/// <summary>
/// The scene of the clothes shops ("ClothShop/&lt;tab&gt;/&lt;shop id&gt;"), the house's wardrobe
/// ("ClothShop/wardrobe") and of the beauty salon
/// ("BeautyShop/salon"), and their tutorials of the character's creation ("BeautyShop/salonTut",
/// "ClothShop/shopTut"). The back button goes to the shop's return scene; the salon first asks,
/// with its close window, about the tried items to pay for.
/// </summary>
public class ShopSceneLogic : ObjectsLoadingManager, IPushableViewController, ISHObject
{
	private const string BACK_SPRITE = "shop_back";
	private const string SALON_TUT_STATE = "salonTut";
	private const string SHOP_TUT_STATE = "shopTut";
	private const string WARDROBE_STATE = "wardrobe";

	public ShopItemsView itemsView;
	public ItemIcon iconPrefab;
	public ShopCloseWindow closeWindow;
	public UnlockWindow unlockWindow;
	public BucketInfo bucketInfo;
	public UISprite background;
	public GameObject continueButton;
	public UILabel continueLabel;
	public GameObject statisticsButton;
	public GameObject setsInfo;

	private ShopPresenter mPresenter;
	private CloseShopPresenter mCloseShopPresenter;
	private string mState = string.Empty;

	protected override void OnSceneLoadFinish()
	{
		Singleton<SceneTeleporter>.instance.OnSceneHistoryObjectLoaded(this);
		mPresenter = CreatePresenter();
		unlockWindow.Init(mPresenter);
		if (mPresenter.showCloseWindow)
		{
			mCloseShopPresenter = new CloseShopPresenter(mPresenter, iconPrefab, null, false, mPresenter.player);
			closeWindow.SetPresenter(mCloseShopPresenter);
			closeWindow.OnExit += Leave;
		}
		if (mPresenter.showBucketInfo)
		{
			bucketInfo.Init(true);
			bucketInfo.OnBucketPress += () => mPresenter.OpenTab(TabsContent.TRYED_TAB);
		}
		else
		{
			bucketInfo.gameObject.SetActive(false);
		}
		background.spriteName = BACK_SPRITE + mPresenter.shopBackSuffix;
		continueButton.SetActive(mPresenter.characterCreationMode);
		continueLabel.text = Singleton<FCLocalization>.instance.GetStr(mPresenter.continueButtonLabel);
		statisticsButton.SetActive(mPresenter.showStatisticsButton);
		setsInfo.SetActive(mPresenter.showSetsInfo);
		itemsView.Init(mPresenter);
		itemsView.OpenNewTab();
		mPresenter.OnSceneLoadFinish();
		mainPartFinished = true;
	}

	private ShopPresenter CreatePresenter()
	{
		Player player = Singleton<User>.instance.playerData;
		if (Application.loadedLevelName == SceneData.E_Name.BeautyShop.ToString())
		{
			InitData salon = new InitData(player, iconPrefab, new OrganTabsContent(), 0, 0);
			return mState == SALON_TUT_STATE ? new OrganShopTutPresenter(salon) : new OrganShopPresenter(salon);
		}
		if (mState == SHOP_TUT_STATE)
		{
			return new ClothShopTutPresenter(new InitData(player, iconPrefab, new TabsContent(TabsContent.CLOTH_GROUPS), 1, 0));
		}
		if (mState == WARDROBE_STATE)
		{
			return new WardrobePresenter(new InitData(player, iconPrefab, new TabsContent(TabsContent.CLOTH_GROUPS), 0, 0));
		}
		string[] tabAndShop = mState.Split('/');
		return new ClothShopPresenter(new InitData(player, iconPrefab, new TabsContent(TabsContent.CLOTH_GROUPS), int.Parse(tabAndShop[1]), int.Parse(tabAndShop[0])));
	}

	public void OnContinueClick()
	{
		mPresenter.ContinueButtonPress();
	}

	private void OnDestroy()
	{
		closeWindow.OnExit -= Leave;
	}

	private void Leave()
	{
		Singleton<SceneTeleporter>.instance.GoByShortcut(mPresenter.returnScene, false, false);
	}

	public void WillPopCurrensScene()
	{
		if (mCloseShopPresenter == null || !mCloseShopPresenter.TryToClose())
		{
			Leave();
		}
	}

	/// <summary>
	/// The shop leaves for its own return scene, not for the history's.
	/// </summary>
	public bool ShouldPopCurrentScene()
	{
		return false;
	}

	public void DidPopCurrensScene()
	{
	}

	void ISHObject.ApplyState(SHData a_state, bool a_sceneStart)
	{
		mState = a_state.data;
	}

	/// <summary>
	/// A clothes shop is saved with its open tab.
	/// </summary>
	SHData ISHObject.GetCurrentState()
	{
		return new SHData(mPresenter is ClothShopPresenter ? mPresenter.tabIndex + "/" + mPresenter.shopId : mState);
	}
}
