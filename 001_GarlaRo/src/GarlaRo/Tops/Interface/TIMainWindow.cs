/*
 * Drives the tops main window. Tabs choose a category pair, a two-way toggle chooses its first or
 * second category, and the scroll view lists that category's players through the slots controller.
 * Init wires up the presenter, the toggle and the tab panel, then opens the restored tab. Each tab
 * or toggle change goes through UpdateScrollView, which shows the category if it is loaded;
 * otherwise it shows a loading indicator, asks the pair to load and waits for OnCategoryLoaded.
 */
using Game.Character;
using UnityEngine;
using GarlaRo.Tops.Logic;

namespace GarlaRo.Tops.Interface
{
	public class TIMainWindow : MonoBehaviour
	{
		const string KEY_TITLE_CHALLENGE = "ET_TOPS_TITLE_CHALLENGE";
		const string KEY_TITLE_GLOBAL = "ET_TOPS_TITLE_GLOBAL";
		
		public GameObject 							loadingPointsPrefab;
		public GameObject 							loadingPointsParent;
		public TabPanel								tabsPanelPrefab;
		public UIGrid								tabsIconsPrefab;
		public GameObject							tabParent;
		
		public UILabel								title;
		public TIToggleController					toggleController;
		
		public GameObject							allScrollView;
		
		public TISlotsController					slotsController;
		
		public GameObject 							visitButton;
		
		public botDrawerSystem.PlayerBotDrawer		playerBotDrawer;
		
		public LocalizationObject					locObject;
		
		TLAllData				_allData;
		
		TIBaseCategoryPresenter					_presenter;
		
		TabPanel								_tabsPanel;
		TITabIcons								_tabIcons;
		
		/// <summary>
		/// The pair whose load the window is waiting on; at most one is subscribed at a time.
		/// </summary>
		TLCategoryPair							_waitCategoryPair;

		/// <summary>
		/// The player id from scene history. It is used once, when the first loaded category is
		/// shown, and then cleared.
		/// </summary>
		string									_savedPlayerID;
		
		public  void Init(TLAllData allData,
						  TIBaseCategoryPresenter presenter,
						  string tabNameOrTabIndex,
						  string savedPlayerID,
						  bool isFirstTab)
		{
			_allData = allData;
			_presenter = presenter;
			_presenter.OnNewSlotSelected += OnNewSlotSelected;
			_savedPlayerID = savedPlayerID;
			
			GameObjectUtils.AddChild(loadingPointsParent, loadingPointsPrefab, true, false);
			toggleController.isFirstTab = isFirstTab;
			
			toggleController.OnFirstToggleSelected += OnFirstToggleSelected;
			toggleController.OnSecondToggleSelected += OnSecondToggleSelected;
			toggleController.OnEmptySecondToggleClick += OnEmptySecondToggleClick;

			_tabsPanel = GameObjectUtils.AddChild<TabPanel>(tabParent, tabsPanelPrefab, true, false);
			_tabsPanel.Init(tabsIconsPrefab);
			
			
			_tabIcons = _tabsPanel.GetTabsInstance().GetComponent<TITabIcons>();

			_tabsPanel.OnNewIndex += OnNewTabIndex;
			// The tab icons are filled with all categories before the saved tab is looked up and
			// opened.
			_tabIcons.UpdateIcons(_allData.allCategories, presenter);
			_tabsPanel.ResetIcons();
			int tabIndex;
			// A numeric string is used as the index directly, so "2" opens tab 2. Any other string
			// is looked up as a tab name, and a name that is not found opens tab 0.
			if (!int.TryParse(tabNameOrTabIndex, out tabIndex))
			{
				tabIndex = _tabIcons.GetTabIndex(tabNameOrTabIndex);
				if (tabIndex < 0)
				{
					tabIndex = 0;
				}
			}
			
			_tabsPanel.OpenTab(tabIndex, true);
		}
		
		public int activeTabIndex
		{
			get
			{
				// Before Init there is no tab panel, so the index reads as 0.
				if (_tabsPanel == null)
				{
					return 0;
				}
				return _tabsPanel.iconIndex;
			}
		}

		public bool isFirstTab
		{
			get
			{
				return toggleController.isFirstTab;
			}
		}
		
		public string selectedPlayerID
		{
			get
			{
				if (_presenter == null)
				{
					return null;
				}
				if (_presenter.selectedSlot == null)
				{
					return null;
				}
				return _presenter.selectedSlot.player.playerData.id;
			}
		}
		
		void OnDestroy()
		{
			// Unsubscribing stops the presenter, and a category still loading, from calling into a
			// destroyed window.
			if (_presenter != null)
			{
				_presenter.OnNewSlotSelected -= OnNewSlotSelected;
				_presenter = null;
			}
			if(_waitCategoryPair != null)
			{
				_waitCategoryPair.OnCategoryLoaded -= OnCategoryLoaded;
				_waitCategoryPair = null;
			}
		}
		
		public void OnVisitButtonClick()
		{
			if (_presenter == null)
			{
				return;
			}
			var slotData = _presenter.selectedSlot;
			if (slotData == null)
			{
				return;
			}
			_presenter.VisitPlayer(slotData.player);
		}
		
		void OnNewSlotSelected(TISlotData slotData)
		{
			bool isValid = (slotData != null);
			// The visit button shows only for another player's slot, while the drawer shows for
			// any selected slot.
			visitButton.SetActive(isValid && !slotData.isUser);
			playerBotDrawer.gameObject.SetActive(isValid);
			if (isValid)
			{
				playerBotDrawer.BindPlayer(slotData.player.playerData);
			}
		}
		
		void OnNewTabIndex(int index)
		{
			TLCategoryPair categoryPair = GetCurrentCategoryPair();
			string key = categoryPair.isChallenge ? KEY_TITLE_CHALLENGE : KEY_TITLE_GLOBAL;
			locObject.SetLabelKey (string.Empty, title, key);

			toggleController.Changelabels(categoryPair);
			UpdateScrollView();
		}

		void OnFirstToggleSelected()
		{
			UpdateScrollView();
		}
		
		void OnSecondToggleSelected()
		{
			UpdateScrollView();
		}
		
		void OnEmptySecondToggleClick()
		{
			_presenter.OnEmptyCategoryClick(GetCurrentCategoryPair());
		}

		void UpdateScrollView()
		{
			if(_waitCategoryPair != null)
			{
				_waitCategoryPair.OnCategoryLoaded -= OnCategoryLoaded;
				_waitCategoryPair = null;
			}
			
			_presenter.Reset();
			TLCategoryPair categoryPair = GetCurrentCategoryPair();
			TLCategory category = GetCurrentCategory(categoryPair);
			if(category.loaded)
			{
				loadingPointsParent.SetActive(false);
				allScrollView.SetActive(true);
				// The delta footer is hidden only for a global category on its second toggle.
				bool alwaysHideFooter = (!categoryPair.isChallenge)
										&& (!toggleController.isFirstTab);
				_presenter.showDeltaView = !alwaysHideFooter;
				slotsController.Show(category, _presenter, categoryPair.isChallenge, _savedPlayerID);
				_savedPlayerID = null;
				// If no slot ended up selected, the hide path is called directly, because Reset
				// raises no event when the selection was already null.
				if(_presenter.selectedSlot == null)
				{
					OnNewSlotSelected(null);
				}
			}
			else
			{
				loadingPointsParent.SetActive(true);
				allScrollView.SetActive(false);
				
				_waitCategoryPair = categoryPair;
				_waitCategoryPair.OnCategoryLoaded += OnCategoryLoaded;
				// The pair is subscribed before LoadCategory, so a load that completes within the
				// call still reaches OnCategoryLoaded.
				categoryPair.LoadCategory(toggleController.isFirstTab);
			}
		}
		
		void OnCategoryLoaded(TLCategory category)
		{
			// A loaded category is applied only if it is the one the current toggle wants from the
			// awaited pair; any other category is logged and ignored.
			if(category == GetCurrentCategory(_waitCategoryPair))
			{
				UpdateScrollView();
			}
			else
			{
				UnityEngine.Debug.LogWarning("[TIMainWindow] the other category loaded. Ignore it.");
			}
		}
		
		TLCategoryPair GetCurrentCategoryPair()
		{
			// The active tab's icon name is the key that finds its category pair in the tops data.
			TITabIcon activeTabIcon = _tabsPanel.GetIcon(_tabsPanel.iconIndex).GetComponent<TITabIcon>();
			return _allData.GetCategoryByPanelIconName(activeTabIcon.iconName);
		}
		
		TLCategory GetCurrentCategory(TLCategoryPair categoryPair)
		{
			return toggleController.isFirstTab ?
					 categoryPair.firstCategory : categoryPair.secondCategory;
		}

		TLCategory GetOtherCategory(TLCategoryPair categoryPair)
		{
			return toggleController.isFirstTab ? 
					categoryPair.secondCategory : categoryPair.firstCategory ;
		}
	}
}
