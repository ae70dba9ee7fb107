using System;

namespace winSystem
{
	/// <summary>
	/// Buying energy for the show it is opened from.
	/// </summary>
	public class BuyEnergyWinInfo : BaseWindowInfo
	{
		public readonly int showId;

		public BuyEnergyWinInfo(int a_showId)
		{
			showId = a_showId;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.BuyEnergy; }
		}
	}

	/// <summary>
	/// The update prompt: its picture's address, its lines, and whether the update is a must.
	/// </summary>
	public class UpdateGameWindowInfo : BaseWindowInfo
	{
		public readonly string imgUrl;
		public readonly bool updateNow;
		public readonly string[] info;

		public UpdateGameWindowInfo(string a_imgUrl, bool a_updateNow, string[] a_info)
		{
			imgUrl = a_imgUrl;
			updateNow = a_updateNow;
			info = a_info;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.UpdateGameWindow; }
		}
	}

	/// <summary>
	/// The help window, or the support window when isSupport is set.
	/// </summary>
	public class HelpWindowInfo : BaseWindowInfo
	{
		public readonly bool isSupport;

		public HelpWindowInfo(bool a_isSupport)
		{
			isSupport = a_isSupport;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.HelpWindow; }
		}
	}

	/// <summary>
	/// Selling an item for silver; the button runs onButtonClick.
	/// </summary>
	public class SellItemWindowInfo : BaseWindowInfo
	{
		public readonly int silver;
		public readonly Action onButtonClick;

		public SellItemWindowInfo(int a_silver, Action a_onButtonClick)
		{
			silver = a_silver;
			onButtonClick = a_onButtonClick;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.SellItemWindow; }
		}
	}

	/// <summary>
	/// Buying a closed shop: its picture, price and index.
	/// </summary>
	public class BuyClosedShopWindowInfo : BaseWindowInfo
	{
		public readonly string imgUrl;
		public readonly int price;
		public readonly int shopIndex;

		public BuyClosedShopWindowInfo(string a_imgUrl, int a_price, int a_shopIndex)
		{
			imgUrl = a_imgUrl;
			price = a_price;
			shopIndex = a_shopIndex;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.BuyClosedShopWindow; }
		}
	}

	/// <summary>
	/// The window that sells a house item.
	/// </summary>
	public class HSSellWindow : BaseWindow
	{
		/// <summary>
		/// The price, the message, and what selling does.
		/// </summary>
		public class HSSellWindowInfo : BaseWindowInfo
		{
			public readonly int price;
			public readonly string message;
			public readonly Action sell;

			public HSSellWindowInfo(int a_price, string a_message, Action a_sell)
			{
				price = a_price;
				message = a_message;
				sell = a_sell;
			}

			public override BaseWindow.EType windowType
			{
				get { return BaseWindow.EType.HSSellWindow; }
			}
		}
	}
}
