namespace winSystem
{
	/// <summary>
	/// Tells the player they found a raw in a friend's house, with the raw's picture (its first art
	/// part).
	/// </summary>
	public class CraftRawFoundWindow : BaseWindow
	{
		public UILabel messageLabel;
		public tk2dSprite icon;

		public override EType windowType
		{
			get { return EType.CraftRawFoundWindow; }
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			Item item = ((CraftRawFoundWindowInfo)a_info).item;
			messageLabel.text = FCLocalization.instance.GetStr("ET_RAW_FOUND");
			icon.gameObject.SetActive(item.resourse.HasParts());
			if (item.resourse.HasParts())
			{
				CollectionManager.DrawImage(icon, item.resourse.parts[0].clip);
			}
		}

		public class CraftRawFoundWindowInfo : BaseWindowInfo
		{
			public readonly Item item;

			public CraftRawFoundWindowInfo(Item a_item)
			{
				item = a_item;
			}

			public override EType windowType
			{
				get { return EType.CraftRawFoundWindow; }
			}
		}
	}
}
