/*
 * Supplies game-specific text, the current user and navigation actions to the generic leaderboard
 * presenter.
 */
using GarlaRo.Tops.Interface;
using GarlaRo.Tops.Logic;

namespace GarlaRo.Tops.Game
{
    public class TGCategoryPresenter : TIBaseCategoryPresenter
    {
        public override string LocalizeTime(int seconds)
        {
            return Singleton<FCLocalization>.instance.LocalizeTime(seconds, true);
        }

        public override string LocalizePlayers(int playerNum)
        {
            // The "%PlayerNum%" placeholder is replaced by the count, so 12 gives the localized
            // text containing "12".
            string value = Singleton<FCLocalization>.instance.GetStr("ET_TOPS_CHALLENGE_PLAYERS_NUM");
            return value.Replace("%PlayerNum%", playerNum.ToString());
        }

        public override Player user
        {
            get { return Singleton<User>.instance.playerData; }
        }

        public override void OnEmptyCategoryClick(TLCategoryPair categoryPair)
        {
            // The social-connect window opens only for non-challenge (friends) categories, and
            // only while the user is not on a real social network.
            if (!categoryPair.isChallenge && !Singleton<Social.SNManager>.instance.network.isRealNetwork)
            {
                winSystem.WinHelper.ShowSocialConnectWindow(false);
            }
        }

        public override void VisitPlayer(TLPlayer player)
        {
            HouseSceneLogic.GoToSpecialOwner(player.playerData);
        }
    }
}
