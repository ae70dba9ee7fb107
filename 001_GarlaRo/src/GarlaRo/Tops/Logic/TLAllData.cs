using System.Collections.Generic;

namespace GarlaRo.Tops.Logic
{
	/// <summary>
	/// The tops' tabs, in the server's order.
	/// </summary>
	public class TLAllData
	{
		readonly List<TLCategoryPair> mCategories = new List<TLCategoryPair>();

		public IList<TLCategoryPair> allCategories
		{
			get { return mCategories.AsReadOnly(); }
		}

		public void AddCategory(TLCategoryPair a_category)
		{
			mCategories.Add(a_category);
		}

		public void ResetAll()
		{
			mCategories.Clear();
		}

		public TLCategoryPair GetCategoryByPanelIconName(string a_panelIcon)
		{
			return mCategories.Find(c => c.panelIcon == a_panelIcon);
		}

		/// <summary>
		/// The first challenge, or null.
		/// </summary>
		public TLChallengeCategory GetCurrentChallenge()
		{
			return mCategories.Find(c => c.isChallenge) as TLChallengeCategory;
		}
	}
}
