namespace winSystem
{
	/// <summary>
	/// A player's achievements; isUser tells the player's own from another's.
	/// </summary>
	public class AchievementsInfo : BaseWindowInfo
	{
		public readonly Player player;
		public readonly bool isUser;

		public AchievementsInfo(Player a_player, bool a_isUser)
		{
			player = a_player;
			isUser = a_isUser;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.Achievements; }
		}
	}

	/// <summary>
	/// Inviting friends, with one of them chosen (or none).
	/// </summary>
	public class InviteWindowInfo : BaseWindowInfo
	{
		public readonly Social.SNInviteFriend friendToSelect;

		public InviteWindowInfo(Social.SNInviteFriend a_friendToSelect)
		{
			friendToSelect = a_friendToSelect;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.InviteFriendWindow; }
		}
	}

	/// <summary>
	/// Unlocking an item.
	/// </summary>
	public class UnlockWindowInfo : BaseWindowInfo
	{
		public readonly Item item;

		public UnlockWindowInfo(Item a_item)
		{
			item = a_item;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.UnlockWindow; }
		}
	}

	/// <summary>
	/// The news to show.
	/// </summary>
	public class NewsWindowInfo : BaseWindowInfo
	{
		public readonly UserNews news;

		public NewsWindowInfo(UserNews a_news)
		{
			news = a_news;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.NewsWindow; }
		}
	}

	/// <summary>
	/// Crafting an item on a piece of furniture from its resources.
	/// </summary>
	public class CraftWindowInfo : BaseWindowInfo
	{
		public readonly Furniture device;
		public readonly UserResource craftItem;
		public readonly Furniture.ResourceInfo_t[] resources;
		public readonly CraftPresenter presenter;

		public CraftWindowInfo(Furniture a_device, UserResource a_craftItem, Furniture.ResourceInfo_t[] a_resources, CraftPresenter a_presenter)
		{
			device = a_device;
			craftItem = a_craftItem;
			resources = a_resources;
			presenter = a_presenter;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.CraftWindow; }
		}
	}

	/// <summary>
	/// The result of a purchase and what was bought.
	/// </summary>
	public class PurchaseResultWindowInfo : BaseWindowInfo
	{
		public readonly bool success;
		public readonly UserResource[] resources;

		public PurchaseResultWindowInfo(bool a_success, UserResource[] a_resources)
		{
			success = a_success;
			resources = a_resources;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.PurchaseResultWindow; }
		}
	}

	/// <summary>
	/// The window that tells the player the amount they lack, and its currency.
	/// </summary>
	public class NotEnoughMoney : BaseWindow
	{
		public UILabel amountLabel;
		public UILabel currencyLabel;

		public override EType windowType
		{
			get { return EType.NotEnoughMoney; }
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			Info info = (Info)a_info;
			amountLabel.text = info.amount.ToString();
			currencyLabel.text = Singleton<FCLocalization>.instance.GetStr(info.isGold ? "ET_SO_GOLD" : "ET_SO_SILVER");
		}

		/// <summary>
		/// The missing amount, whether it is gold, and the purchase to send once paid.
		/// </summary>
		public class Info : BaseWindowInfo
		{
			public readonly int amount;
			public readonly bool isGold;
			public readonly RequestFormat buyRequest;

			public Info(int a_amount, bool a_isGold, RequestFormat a_buyRequest)
			{
				amount = a_amount;
				isGold = a_isGold;
				buyRequest = a_buyRequest;
			}

			public override BaseWindow.EType windowType
			{
				get { return BaseWindow.EType.NotEnoughMoney; }
			}
		}
	}
}
