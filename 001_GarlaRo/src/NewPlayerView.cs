/*
 * Shows a player through a bot drawer that Awake creates as a child on this view's layer.
 * SetPlayer stores the result of Clone rather than the passed player, so UpdateView's item changes
 * go to that stored object. Each change rebinds the drawer.
 */
using UnityEngine;
using newShop;
using botDrawerSystem;

public class NewPlayerView : MonoBehaviour {

	private PlayerBotDrawer mBotDrawer;
	private Player mPlayer;

	public PlayerBotDrawer botDrawerPrefab;
	public GameObject botDrawerContainer;
	public tk2dSprite backSprite;

	private void Awake () {
		mBotDrawer = GameObjectUtils.AddChild<PlayerBotDrawer>(botDrawerContainer, botDrawerPrefab, true, false);
		GameObjectUtils.SetLayerRecursively (mBotDrawer.transform, gameObject.layer);
	}

	public Player player {
		get { return mPlayer; }
	}

	public PlayerBotDrawer drawer {
		get { return mBotDrawer; }
	}

	public void Init(string backSpriteName) {
		backSprite.SetSprite (backSpriteName);
	}

	public void SetPlayer(Player newPlayer) {
		mPlayer = newPlayer.Clone ();
		UpdateBot ();
	}

	public void UpdateView(string backSpriteName, int[] view) {
		mPlayer.SetEquipedItems (view);
		backSprite.SetSprite (backSpriteName);
		UpdateBot ();
	}

	private void UpdateBot() {
		mBotDrawer.BindPlayer (mPlayer);
	}
}
