using System.Collections.Generic;

namespace winSystem
{
	/// <summary>
	/// The inbox: the admin bonuses, then the friends' help, a slot each; claiming one takes it out.
	/// </summary>
	public class InboxWindow : BaseWindow
	{
		public InboxSlot slotPrefab;
		public UIGrid slotsContainer;

		public override EType windowType
		{
			get { return EType.Inbox; }
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			Singleton<Inbox>.instance.OnChange += ShowSlots;
			ShowSlots();
		}

		protected override void onClose()
		{
			Singleton<Inbox>.instance.OnChange -= ShowSlots;
		}

		/// <summary>
		/// A window destroyed while open, as on a restart, stops following the changes too.
		/// </summary>
		protected override void clear()
		{
			onClose();
		}

		private void ShowSlots()
		{
			GameObjectUtils.ClearChildren(slotsContainer.gameObject);
			Inbox inbox = Singleton<Inbox>.instance;
			foreach (KeyValuePair<string, UserResource> bonus in inbox.adminBonus.AllBonuses())
			{
				string id = bonus.Key;
				slotsContainer.gameObject.AddChild(slotPrefab).Init(string.Empty, bonus.Value, () => inbox.adminBonus.OnGetBonus(id));
			}
			foreach (FriendsHelp.SHelpFromFriend help in inbox.friendsHelp.AllHelpedFriends())
			{
				string socialId = help.friendSocialID;
				string name = Singleton<User>.instance.GetFriendBySocialID(socialId).name;
				slotsContainer.gameObject.AddChild(slotPrefab).Init(name, null, () => inbox.friendsHelp.RemoveHelpedFriend(socialId));
			}
			slotsContainer.Reposition();
		}
	}
}
