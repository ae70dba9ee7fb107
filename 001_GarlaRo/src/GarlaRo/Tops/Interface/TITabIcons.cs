using System.Collections.Generic;
using GarlaRo.Tops.Logic;
using UnityEngine;

namespace GarlaRo.Tops.Interface
{
	/// <summary>
	/// The tab icons' grid: one icon per category, in order. Icons already in the grid are used
	/// first, copies of iconPrefab after them; the icons left over are hidden.
	/// </summary>
	[RequireComponent(typeof(UIGrid))]
	public class TITabIcons : MonoBehaviour
	{
		public TITabIcon iconPrefab;

		public void UpdateIcons(IList<TLCategoryPair> a_categories, TIBaseCategoryPresenter a_presenter)
		{
			List<TITabIcon> icons = new List<TITabIcon>(GetComponentsInChildren<TITabIcon>(true));
			for (int i = 0; i < a_categories.Count; i++)
			{
				if (i == icons.Count)
				{
					icons.Add(gameObject.AddChild(iconPrefab, false, true));
				}
				icons[i].Show(a_categories[i]);
			}
			for (int i = 0; i < icons.Count; i++)
			{
				icons[i].gameObject.SetActive(i < a_categories.Count);
			}
		}

		/// <summary>
		/// The index among the shown icons of the icon of that name, or -1.
		/// </summary>
		public int GetTabIndex(string a_iconName)
		{
			return GetComponent<UIGrid>().GetChildList().FindIndex(t => t.GetComponent<TITabIcon>().iconName == a_iconName);
		}
	}

	/// <summary>
	/// A tab's icon: the category's panel icon, on a toggle that opens the tab.
	/// </summary>
	[RequireComponent(typeof(UIToggle))]
	public class TITabIcon : MonoBehaviour
	{
		public UISprite icon;

		public string iconName { get; private set; }

		public void Show(TLCategoryPair a_category)
		{
			iconName = a_category.panelIcon;
			icon.spriteName = iconName;
		}
	}
}
