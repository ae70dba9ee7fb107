using System;

namespace GarlaRo.Tops.Logic
{
	/// <summary>
	/// A tab of the tops: two rankings of one category, shown one at a time by the toggle. The
	/// second is null when the tab has none.
	/// </summary>
	public abstract class TLCategoryPair
	{
		public readonly string name;
		public readonly string panelIcon;
		public readonly TLCategory firstCategory;
		public readonly TLCategory secondCategory;

		readonly TLBaseCategoryLoader mLoader;

		public event Action<TLCategory> OnCategoryLoaded;

		protected TLCategoryPair(string a_name, TLBaseCategoryLoader a_loader, string a_panelIcon, TLCategory a_first, TLCategory a_second)
		{
			name = a_name;
			mLoader = a_loader;
			panelIcon = a_panelIcon;
			firstCategory = a_first;
			secondCategory = a_second;
		}

		public abstract bool isChallenge { get; }

		/// <summary>
		/// OnCategoryLoaded tells when the ranking is in.
		/// </summary>
		public void LoadCategory(bool a_isFirst)
		{
			mLoader.LoadCategory(this, a_isFirst);
		}

		internal void RaiseCategoryLoaded(TLCategory a_category)
		{
			SaveCalls.Call(OnCategoryLoaded, a_category);
		}
	}

	/// <summary>
	/// A rating of all players and, on a real social network, of the player's friends.
	/// </summary>
	public class TLGlobalCategory : TLCategoryPair
	{
		public TLGlobalCategory(string a_name, TLBaseCategoryLoader a_loader, string a_panelIcon, TLCategoryDesc a_desc, bool a_hasRealTops)
			: base(a_name, a_loader, a_panelIcon, new TLCategory(a_desc), a_hasRealTops ? new TLCategory(a_desc) : null)
		{
		}

		public override bool isChallenge
		{
			get { return false; }
		}
	}

	/// <summary>
	/// A challenge: the current one's ranking and, once one has ended, the previous one's.
	/// </summary>
	public class TLChallengeCategory : TLCategoryPair
	{
		public TLChallengeCategory(string a_name, TLBaseCategoryLoader a_loader, string a_panelIcon, TLChallengeCategoryDesc a_current, TLChallengeCategoryDesc a_previous)
			: base(a_name, a_loader, a_panelIcon, new TLCategory(a_current), a_previous != null ? new TLCategory(a_previous) : null)
		{
		}

		public override bool isChallenge
		{
			get { return true; }
		}
	}
}
