/*
 * House scene button handlers. The wardrobe button opens the wardrobe shop shortcut unless the
 * scene has a friend owner, and press and release swap the wardrobe sprite between open and
 * closed. Another handler shows storage, and one stops the quest help manager.
 */
using UnityEngine;
using House;
using House.Shop;
using QuestHelp;
using SoundsSystem;
using winSystem;

public class HouseButtonBehavier : MonoBehaviour 
{
	public HouseSceneLogic sceneLogic;
	public tk2dSprite wardrobeSprite;
	public RoomsController roomsController;
    public HSEditButton houseEditButton;
	
	private string _openedWardrobeSpriteName = "wardrobe_open";
	private string _closedWardrobeSpriteName = "wardrobe_closed";
	
	public void OpenWardrobeWindow()
    {
		if(sceneLogic.friendOwner != null) return;
		
		string shortcut = "ClothShop/wardrobe";
		Singleton<SceneTeleporter>.instance.GoByShortcut(shortcut);		
	}
	
	public void OnWardrobePress()
	{
		wardrobeSprite.SetSprite(_openedWardrobeSpriteName);
	}
	
	public void OnWardrobeReleased()
	{
		wardrobeSprite.SetSprite(_closedWardrobeSpriteName);
	}

	private void OpenStorageWindow(GameObject go)
	{
		WinHelper.ShowStorage();
	}

	private void CheckQuestHelp()
	{
		ResourceSingletonBehaviour<QHManager>.instance.Stop();
	}
}
