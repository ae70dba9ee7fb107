/*
 * Sets up the character-creation scene. It builds the city backdrop, gives the player a generated
 * outfit when nothing is equipped or an item's sex doesn't match, and shows the player in
 * NewPlayerView. After the scene's load event it shows the presenter's first dialog step.
 * Randomize and Customize change or edit the look. CreateCharacter blocks the view and dispatches
 * the appearance event that the request flow listens for.
 */
using UnityEngine;
using widget.PreloaderWidget;
using Statistics;

public class CharacterCreationSceneLogic : MonoBehaviour {
	public NewPlayerView newPlayerView;
	public GameObject viewBlocker;
	public GameObject cityViewPrefab;

	private string mBackSpriteName;
	private Player mPlayer;
	private RandomViewGenerator mViewGenerator;
	private FirstSessionCityView mCityView;

	private void Start() {
		mCityView = new FirstSessionCityView ();
		mCityView.Init (cityViewPrefab);
		mViewGenerator = new RandomViewGenerator ();
		mBackSpriteName = ShopSwitcher.GetBackSpriteName (0);
		mPlayer = Singleton<User>.instance.playerData;
		// The short-circuit means an empty outfit regenerates without looking up any items.
		if ((mPlayer.equipedItemsIds.Length == 0) || (!CheckItemsGender ())) {
			mPlayer.SetEquipedItems (mViewGenerator.GenerateRandomCustomizableSingleView ());
		}
		newPlayerView.Init (mBackSpriteName);
		newPlayerView.SetPlayer (mPlayer);
		Singleton<SceneTeleporter>.instance.OnSceneLoaded += OnSceneLoaded;
	}

	private void OnSceneLoaded() {
		Singleton<SceneTeleporter>.instance.OnSceneLoaded -= OnSceneLoaded;
		CharacterCreationPresenter.instance.StartCharacterCreation ();
	}

	private void OnDestroy() {
		if (mCityView != null) {
			mCityView.Dispose ();
			mCityView = null;
		}
	}

	public void Randomize() {
		// The player is passed to SetPlayer again, so the view rebinds to the new items.
		mPlayer.SetEquipedItems (mViewGenerator.GenerateRandomCustomizableSingleView ());
		newPlayerView.SetPlayer (mPlayer);
		StatisticsEvent.OnFirstSessionRandomViewClick ();
	}

	public void Customize() {
		string shortcut = "BeautyShop/salonTut";
		Singleton<SceneTeleporter>.instance.GoByShortcut (shortcut);
		StatisticsEvent.OnFirstSessionCustomViewClick ();
	}

	public void CreateCharacter() {
		LockView ();
		GameEventsDispatcher.DispatchAppearanceChosen ();
	}

	private void LockView() {
		viewBlocker.SetActive (true);
	}

	/// <summary>
	/// Returns false at the first item whose sex differs from the player's. An empty list returns
	/// true.
	/// </summary>
	private bool CheckItemsGender() {
		foreach (var itemId in mPlayer.equipedItemsIds) {
			Item item = Shop.Instance.GetItemById (itemId);
			if (item.sex != mPlayer.sex) {
				return false;
			}
		}
		return true;
	}
}
