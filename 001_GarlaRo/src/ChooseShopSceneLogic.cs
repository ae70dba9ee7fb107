/*
 * Runs the shop selection scene. Start wires the bucket button, the close-shop presenter, the
 * close and unlock windows and the shop-bought event, then lays out the door locks and gives each
 * door its shop id. Clicking a door enters that clothing shop if it is opened for the user and
 * otherwise opens its unlock window. When a lock needs unlocking, the camera scrolls to its door
 * and every lock's Unlock runs once the scroll ends. Exiting clears tried items locally and by
 * request before dismissing the scene.
 */
using UnityEngine;
using GarlaRo.Navigation;
using Slots;
using winSystem;
using House.Shop;
using House;
using SoundsSystem;

public class ChooseShopSceneLogic : MonoBehaviour, IPushableViewController 
{
	public DoorLock[] DoorLocks;
	public ChooseShopDoorHolder[] Doors;
	public ChooseShopButtonBehavier ButBehaviourObject;
	public Camera DragCamera;
	public ItemIcon iconPrefab;
	public BucketInfo bucketInfo;
	public ShopCloseWindow closeWindow;
	public UnlockWindow unlockWindow;
	
	private const string SCROLLER_TAG = "CameraScroller";
		
	private CloseShopPresenter mCloseShopPresenter;
	private bool mShouldPop = true;
	
	private void Start()
	{
		bucketInfo.Init(false);
		bucketInfo.OnBucketPress += OnBucketPress;
		
		mCloseShopPresenter = new CloseShopPresenter(null, iconPrefab, OnBucketPress, true, Singleton<User>.instance.playerData);
		closeWindow.SetPresenter(mCloseShopPresenter);
		closeWindow.OnExit += OnExit;
		BuyClosedShopWindow.OnShopWasBought += ShowDoorLocks;
		unlockWindow.Init(mCloseShopPresenter);
		
		ShowDoorLocks();
		for(int i = 0; i < Doors.Length; i++)
		{
			// Shop ids are 1-based: Doors[0] is shop 1, matching IsShopOpened(i + 1) and the
			// ClothShop shortcut.
			Doors[i].Init(i + 1, OnDoorClick, DragCamera);
		}
	}
	
	private void MoveCamera(string targetName)
	{
		var scrollerObject = GameObject.FindWithTag(SCROLLER_TAG);
        var cameraScroller = scrollerObject.GetComponent<CameraScroller>();
		cameraScroller.ScrollTo(targetName, OnCameraMoveFinish);
	}
	
	private void OnCameraMoveFinish()
	{
		for(int i = 0; i < DoorLocks.Length; i++)
		{
			DoorLocks[i].Unlock();
		}
	}
	
	private void OnDestroy()
	{
		closeWindow.OnExit -= OnExit;
		BuyClosedShopWindow.OnShopWasBought -= ShowDoorLocks;
	}

	private void OnExit()
	{
		Singleton<User>.instance.ClearTriedItems();
		SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.clearTriedItems, null);
		Singleton<SceneTeleporter>.instance.TryDismissActiveScene();
	}
	
	public GameObject GetLastOpenedDoor(bool a_needColliderObject)
	{
		// Falls back to the first door when no shop is opened; the highest opened shop wins, e.g.
		// shops 1 and 3 opened gives Doors[2].
		int lastOpenedIndex = 0;
		for (int i = 0; i < Doors.Length; i++)
		{
			if (Singleton<User>.instance.IsShopOpened(i + 1))
			{
				lastOpenedIndex = i;
			}
		}
		
		if(a_needColliderObject)
			return Doors[lastOpenedIndex].dragCameraObj.gameObject;
		
		return Doors[lastOpenedIndex].gameObject;
	}	
	
	/// <summary>
	/// DoorLocks[i] guards Doors[i + 1], which is shop id i + 2, so shop 1 has no lock. The default
	/// of -1 matches no shop, so only a call carrying a bought shop's id force-unlocks one.
	/// </summary>
	private void ShowDoorLocks(int shopId = -1)
	{
		string scrollTargetName = string.Empty;
		for(int i =0; i < DoorLocks.Length; i++)
		{
			DoorLocks[i].Init(Settings.shopsOpenLevels[i+2], DragCamera);
			
			if(DoorLocks[i].needUnclok)
			{
				// When several locks need unlocking, the last one's door becomes the scroll
				// target.
				scrollTargetName = Doors[i+1].name;
			}
			
			if(Singleton<User>.instance.IsShopBought(i+2))
			{
				// The shop just bought plays its unlock, while any other bought shop simply hides
				// its lock.
				if(i+2 == shopId)
				{
					DoorLocks[i].ForceUnlock();
				}
				else
				{
					DoorLocks[i].gameObject.SetActive(false);
				}
				
			}
		}
		
		if(!StringUtils.IsEmptyOrZero(scrollTargetName))
		{
			MoveCamera(scrollTargetName);
		}
		
	}
	
	private void OnDoorClick(int index)
	{
		if (Singleton<User>.instance.IsShopOpened(index))
		{
			SoundHelper.PlayInteractSound(E_InteractEvents.button_click);
			// Example: index 3 gives "ClothShop/0/3"; the index is then remembered for the bucket
			// shortcut.
			string shortcut = "ClothShop" + "/0/" + index;
			Singleton<SceneTeleporter>.instance.GoByShortcut(shortcut, false, false);
			Settings.sLastVisitedShop = index;
		}
		else
		{
			SoundHelper.PlayInteractSound(E_InteractEvents.wrong_click);
			ButBehaviourObject.OpenUnlockShopWindow(index);
		}
	}
	
	private void OnBucketPress()
	{
		string shortcut = "ClothShop" + "/6/" +  Settings.sLastVisitedShop;
		Singleton<SceneTeleporter>.instance.GoByShortcut(shortcut, false, false);
	}
	
	public void WillPopCurrensScene()
	{
		// A true result from TryToClose makes ShouldPopCurrentScene return false;
		// DidPopCurrensScene sets the flag back to true.
		mShouldPop = !mCloseShopPresenter.TryToClose();
	}
	
	public bool ShouldPopCurrentScene()
	{
		return mShouldPop; 
	}
	
	public void DidPopCurrensScene()
	{
		mShouldPop = true;
	}
}
