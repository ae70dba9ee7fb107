using System.Collections.Generic;

namespace GarlaRo.Tops.Logic
{
	/// <summary>
	/// Loads the rankings. A ranking already loading is not asked for again, so each answer has its
	/// one ranking to fill.
	/// </summary>
	public abstract class TLBaseCategoryLoader
	{
		readonly Dictionary<TLCategory, TLCategoryPair> mLoading = new Dictionary<TLCategory, TLCategoryPair>();

		public void LoadCategory(TLCategoryPair a_pair, bool a_isFirst)
		{
			TLCategory category = a_isFirst ? a_pair.firstCategory : a_pair.secondCategory;
			if (mLoading.ContainsKey(category))
			{
				return;
			}
			mLoading.Add(category, a_pair);
			LoadCategoryInternal(category, a_pair.name, a_pair.isChallenge, a_isFirst);
		}

		protected abstract void LoadCategoryInternal(TLCategory category, string categoryName, bool isChallenge, bool isFirst);

		/// <summary>
		/// Marks the category loaded and tells its pair.
		/// </summary>
		protected void OnCategoryLoadComplete(TLCategory a_category)
		{
			a_category.MarkAsLoaded();
			TLCategoryPair pair;
			if (mLoading.TryGetValue(a_category, out pair))
			{
				mLoading.Remove(a_category);
				pair.RaiseCategoryLoaded(a_category);
			}
		}
	}
}
