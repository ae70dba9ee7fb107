using Utils;

namespace GarlaRo.Tops.Logic
{
	/// <summary>
	/// What a category shows about itself: title, description (line breaks as \n), its icon and
	/// the icon of its score.
	/// </summary>
	public class TLCategoryDesc
	{
		public readonly string title;
		public readonly string description;
		public readonly string icon;
		public readonly string ratingIcon;

		public TLCategoryDesc(string a_title, string a_description, string a_icon, string a_ratingIcon)
		{
			title = a_title;
			description = a_description;
			icon = a_icon;
			ratingIcon = a_ratingIcon;
		}
	}

	/// <summary>
	/// A challenge's description: its prizes and the time left until it ends (0 for an ended one).
	/// </summary>
	public class TLChallengeCategoryDesc : TLCategoryDesc
	{
		public readonly TLCategoryAwardDesc awardDesc;
		public readonly TimeMark currentChallengeTime;

		public TLChallengeCategoryDesc(TLCategoryDesc a_desc, TLCategoryAwardDesc a_awardDesc, int a_timeRemain)
			: base(a_desc.title, a_desc.description, a_desc.icon, a_desc.ratingIcon)
		{
			awardDesc = a_awardDesc;
			currentChallengeTime = new TimeMark(a_timeRemain);
		}
	}

	/// <summary>
	/// A challenge's prizes in gold: the first place's, how many places win one, and all of them.
	/// </summary>
	public class TLCategoryAwardDesc
	{
		public readonly int firstPlace;
		public readonly int winningPlacesCount;
		public readonly int awardPool;

		public TLCategoryAwardDesc(int a_firstPlace, int a_winningPlacesCount, int a_awardPool)
		{
			firstPlace = a_firstPlace;
			winningPlacesCount = a_winningPlacesCount;
			awardPool = a_awardPool;
		}
	}
}
