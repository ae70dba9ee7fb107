using House;
using House.Shop;
using UnityEngine;

/// <summary>
/// The house: the user's own ("House"), or a friend's or a ranked player's being visited
/// ("friendHome/&lt;player id&gt;"). Shows the owner's rooms; in a visited house, the items left
/// there to pick up, and no edit button.
/// </summary>
public class HouseSceneLogic : MonoBehaviour
{
	private const string FRIEND_HOME = "friendHome/";

	public RoomsController roomsController;
	public HSEditButton editButton;
	public DropItems.House.DIHouseSceneController drops;

	private static Player sSpecialOwner;

	public Player friendOwner { get; private set; }

	/// <summary>
	/// Visits the house of a player who need not be a friend.
	/// </summary>
	public static void GoToSpecialOwner(Player a_owner)
	{
		sSpecialOwner = a_owner;
		Singleton<SceneTeleporter>.instance.GoByShortcut(FRIEND_HOME + a_owner.id);
	}

	private void Start()
	{
		Scene.History.SHData state = Singleton<SceneTeleporter>.instance.curScene.state;
		if (state != null)
		{
			friendOwner = sSpecialOwner != null && sSpecialOwner.id == state.data ? sSpecialOwner : Singleton<User>.instance.friends.Find(f => f.id == state.data);
		}
		roomsController.Init((friendOwner ?? Singleton<User>.instance.playerData).playerHouse);
		editButton.gameObject.SetActive(friendOwner == null);
		if (friendOwner != null)
		{
			drops.Init(Singleton<User>.instance.dropItemsData);
			drops.OnFriendVisiting(friendOwner.systemId);
		}
	}
}
