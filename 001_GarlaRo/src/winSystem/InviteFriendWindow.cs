using System.Collections.Generic;
using System.Linq;
using Social;

namespace winSystem
{
	/// <summary>
	/// Inviting friends: the network's friends who do not play yet, a slot each with its toggle
	/// (the info's friend starts on); the invite goes to those that are on.
	/// </summary>
	public class InviteFriendWindow : BaseWindow
	{
		public InviteFriendSlot slotPrefab;
		public UIGrid slotsContainer;

		private readonly List<InviteFriendSlot> mSlots = new List<InviteFriendSlot>();

		public override EType windowType
		{
			get { return EType.InviteFriendWindow; }
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			SNInviteFriend selected = ((InviteWindowInfo)a_info).friendToSelect;
			GameObjectUtils.ClearChildren(slotsContainer.gameObject);
			mSlots.Clear();
			foreach (SNInviteFriend friend in Singleton<SNManager>.instance.network.allInviteFriends)
			{
				InviteFriendSlot slot = slotsContainer.gameObject.AddChild(slotPrefab);
				slot.Init(friend, friend == selected);
				mSlots.Add(slot);
			}
			slotsContainer.Reposition();
		}

		/// <summary>
		/// With no friend on, nothing is sent.
		/// </summary>
		public void OnInviteClick()
		{
			string[] tokens = mSlots.Where(s => s.toggle.value).Select(s => s.friend.inviteToken).ToArray();
			if (tokens.Length == 0)
			{
				return;
			}
			FCLocalization localization = FCLocalization.instance;
			Singleton<SNManager>.instance.network.InviteFriends(tokens, localization.GetStr("ET_SOCIAL_INVITE_TITLE"), localization.GetStr("ET_SOCIAL_INVITE_MESSAGE"));
			Close();
		}
	}
}
