/*
 * Static entry points for opening the game's windows and modal dialogs. Each public method builds
 * the matching window info, sometimes after checking a condition or reading settings. It then
 * passes the info through Show to the WinManager singleton, which handles the display. Message
 * boxes are assembled from ModalDialogButtonData and ModalDialogInfo. Most other windows need only
 * a type or a few constructor arguments.
 */
using System;

namespace winSystem {
    public static class WinHelper {
        private static Action gl;

        /// <summary>
        /// Shows a single green button tagged ET_OK with no action.
        /// </summary>
        public static void ShowInfoMessage(string aTextTag) {
            ShowInfoMessageWithAction(aTextTag, "ET_OK", null);
        }

        /// <summary>
        /// This overload colours both buttons green and passes false for localized to the full
        /// overload.
        /// </summary>
        public static void ShowInfoMessageWithAction(string aTextTag, string aButTag, Action aOnButClick, string aButTag2 = "", Action aOnButClick2 = null, bool errorWindow = false) {
            ShowInfoMessageWithAction(aTextTag, aButTag, aOnButClick, ModalDialogButtonData.EColor.Green, aButTag2, aOnButClick2, ModalDialogButtonData.EColor.Green, false, errorWindow);
        }

        public static void ShowInfoMessageWithAction(string aTextTag, string aButTag, Action aOnButClick, ModalDialogButtonData.EColor color1, string aButTag2 = "", Action aOnButClick2 = null, ModalDialogButtonData.EColor color2 = ModalDialogButtonData.EColor.Green, bool localized = false, bool errorWindow = false) {
            var btn1        = new ModalDialogButtonData(
                aButTag,
                aOnButClick,
                true,
                color1
            );
            // The second button is created only when its action is non-null, since a tag alone is
            // not enough. ShowInfoMessage therefore ends up with one button.
            ModalDialogButtonData btn2 = null;
            if (aOnButClick2 != null) {
                btn2        = new ModalDialogButtonData(
                    aButTag2,
                    aOnButClick2,
                    true,
                    color2
                );
            }

            ModalDialogInfo info            = new ModalDialogInfo(
                aTextTag,
                btn1,
                btn2,
                localized,
                errorWindow
            );
            Show(info);
        }

        public static void ShowExitWindow() {
            // No comes first, is green and has no action. Yes is red and calls Application.Quit.
            ModalDialogButtonData noBtn = new ModalDialogButtonData("ET_NO", null, true, ModalDialogButtonData.EColor.Green);
            ModalDialogButtonData yesBtn = new ModalDialogButtonData("ET_YES",
                                                                    UnityEngine.Application.Quit,
                                                                    false,
                                                                    ModalDialogButtonData.EColor.Red);
            ModalDialogInfo info        = new ModalDialogInfo("ET_QUIT_QUESTION", noBtn, yesBtn);
            Show(info);
        }

        public static void ShowAchievements(Player a_player, bool a_isUser) {
            Show(new AchievementsInfo(
                     a_player,
                     a_isUser
                     ));
        }

        public static void ShowBuyEnergyWindow(int showId) {
            Show(new BuyEnergyWinInfo(showId));
        }

        /// <summary>
        /// Passes the amount, the currency flag and the buy request straight to the NotEnoughMoney
        /// window info.
        /// </summary>
        public static void NotEnoughMoney(int moneyAmmo, bool isGold, RequestFormat buyRequestFormat) {
            Show(new NotEnoughMoney.Info(moneyAmmo, isGold, buyRequestFormat));
        }

        public static void OpenInbox() {
            // Windows that need no data use EmptyWindowInfo with just their type.
            Show(new EmptyWindowInfo(BaseWindow.EType.Inbox, true));
        }

        public static void ShowDailyBonus() {
            Show(new EmptyWindowInfo(BaseWindow.EType.DailyBonus, true));
        }

        public static void ShowStorage() {
            Show(new EmptyWindowInfo(BaseWindow.EType.StorageWindow, true));
        }

        public static void ShowInviteWindow(Social.SNInviteFriend aFriendToSelect) {
            // Outside social network mode, the invite request becomes a social connect prompt.
            // That prompt may in turn fall back to the coming-soon message.
            if (Singleton<Social.SNManager>.instance.socialNetworkMode) {
                Show(new InviteWindowInfo(aFriendToSelect));
            } else {
                ShowSocialConnectWindow(true);
            }
        }

        public static void ShowWinShowWindow(bool showPostButton) {
            Show(new WinShowWindowInfo(
                     showPostButton
                     ));
        }

        public static void ShowLoseShowWindow() {
            Show(new EmptyWindowInfo(BaseWindow.EType.LoseShowWindow, true));
        }

        public static void ShowShopCloseWindow() {
            Show(new EmptyWindowInfo(BaseWindow.EType.ClothShopCloseWindow, true));
        }

        public static void ShowUnlockWindow(Item item) {
            Show(new UnlockWindowInfo(
                item
            ));
        }

        public static void ShowUpdateGameWindow(string imgUrl, bool updateNow, params string[] info) {
            Show(new UpdateGameWindowInfo(
                     imgUrl,
                     updateNow,
                     info
                     ));
        }

        /// <summary>
        /// Shows the help window in its non-support form; ShowSupportWindow opens the support form.
        /// </summary>
        public static void ShowHelpWindow() {
            ShowHelpWindow(false);
        }

        public static void ShowHelpWindow(bool isSupport) {
            Show(new HelpWindowInfo(
                     isSupport
                     ));
        }

        public static void ShowSupportWindow() {
            ShowHelpWindow(true);
        }

        public static void ShowRateUsWindow() {
            Show(new EmptyWindowInfo(BaseWindow.EType.RateUsWindow, true));
        }

        public static void ShowSocialConnectWindow(bool showComingSoonIfNeeded) {
            // When real network login is unavailable, the coming-soon message appears only if the
            // caller asked for it. Otherwise nothing opens.
            if (Singleton<Social.SNManager>.instance.canLoginToRealNetwork) {
                Show(new EmptyWindowInfo(BaseWindow.EType.SocialConnect, true));
            } else if (showComingSoonIfNeeded) {
                ShowComingSoonWindow();
            }
        }

        public static void ShowComingSoonWindow() {
            ShowInfoMessage("ET_WILL_BE_AVAILABLE_SOON");
        }

        public static void ShowSpeedUpShowWindow(ShowLogic.MainShowPresenter showPresenter) {
            Show(
                new SpeedUpShowWindowInfo(
                    showPresenter
                )
            );
        }

        public static void ShowNews(UserNews news) {
            // Nothing opens when the news has nothing to show.
            if (news.hasSomethingToShow) {
                Show(
                    new NewsWindowInfo(
                        news
                        )
                    );
            }
        }

        public static void ShowCraft(Furniture device, UserResource craftItem, Furniture.ResourceInfo_t[] resources, CraftPresenter craftPresenter) {
            Show(new CraftWindowInfo(device,
                                     craftItem,
                                     resources,
                                     craftPresenter));
        }

        public static void ShowRoomUnlockWindow(PlayerRoom.E_RoomTypes type, PlayerHouse.RoomInfo_t roomInfo) {
            Show(
                new RoomUnlockWindowInfo(
                    type,
                    roomInfo
                )
            );
        }

        public static void ShowPurchaseResultWindow(bool success, UserResource[] buyingResources) {
            Show(
                new PurchaseResultWindowInfo(
                    success,
                    buyingResources
                )
            );
        }

        public static void ShowSellItemWindow(int silverAmmount, Action OnButtonClick) {
            Show(new SellItemWindowInfo(
                     silverAmmount,
                     OnButtonClick
                     ));
        }

        public static void ShowHSSellWindow(int price, string message, System.Action sell) {
            Show(new HSSellWindow.HSSellWindowInfo(
                     price,
                     message,
                     sell));
        }

        public static void ShowRawFoundWindow(Item item) {
            Show(new CraftRawFoundWindow.CraftRawFoundWindowInfo(item));
        }

        public static void ShowSettingsWindow() {
            Show(new EmptyWindowInfo(
                     BaseWindow.EType.SettingsWindow,
                     true
                     ));
        }

        public static void ShowSwithLocaleWindow() {
            Show(new EmptyWindowInfo(BaseWindow.EType.SwitchLocaleWindow, true, true));
        }

        public static void OpenUnlockShopWindow(int index) {
            // A sex value of true picks image 0 and false picks image 1 from the shop entry at
            // index. The price comes from the same entry, so index must be valid in
            // Settings.shopsInfo.
            bool gender                     = Singleton<User>.instance.playerData.sex;
            int genderNum                   = gender ? 0 : 1;
            string url                      = Settings.shopsInfo[index].img[genderNum];
            int requestPrice                = Settings.shopsInfo[index].price;
            var inf                         = new BuyClosedShopWindowInfo(url, requestPrice, index);

            Show(inf);
        }

        /// <summary>
        /// Every helper reaches WinManager through this single method.
        /// </summary>
        static private void Show(BaseWindowInfo info) {
            Singleton<WinManager>.instance.ShowWindow(info);
        }
    }
}
