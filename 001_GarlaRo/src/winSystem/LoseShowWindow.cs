/*
 * Window shown after a lost show. It displays the experience reward from the current TVShow and
 * the sad showman character in a big or small variant, and reports which of its two buttons closed
 * it.
 */
using System;
using winSystem;

namespace winSystem
{
    public class LoseShowWindow : BaseWindow
    {
        public UILabel ExpRewardLabel;
        public UnityEngine.GameObject characterDrawerContainer;
        public CharacterDrawer characterDrawerPrefab;

        CharacterDrawer characterDrawer;
        public Action OnCloseBtn;
        public Action OnNewShowBtn;
        public bool bigCharacter = true;

        public override BaseWindow.EType windowType
        {
            get { return BaseWindow.EType.LoseShowWindow; }
        }

        public override bool CanBeClosedWithBackButton() { return false; }

        protected override void onShow(BaseWindowInfo info)
        {
            // The drawer is added under the container on the first show and kept for the next ones.
            if (characterDrawer == null)
                characterDrawer = GameObjectUtils.AddChild<CharacterDrawer>(characterDrawerContainer, characterDrawerPrefab, true, true);
            // The reward is read from TVShow each time the window is shown and prefixed with a
            // plus sign, e.g. 25 becomes "+25".
            ExpRewardLabel.text = "+"+Singleton<ShowLogic.TVShow>.instance.expReward;
            // bigCharacter picks the variant suffix passed to ShowCharacter.
            if (bigCharacter)
            {
                characterDrawer.ShowCharacter("pers_showman", "_sad_big", string.Empty);
            }
            else
            {
                characterDrawer.ShowCharacter("pers_showman", "_sad_small", string.Empty);
            }
        }

        void OnDisable()
        {
        }

        public void CloseWindow()
        {
            // The window closes before the listener is told which button was pressed.
            Close();
            SaveCalls.Call(OnCloseBtn);
        }

        public void StartNewShow()
        {
            Close();
            SaveCalls.Call(OnNewShowBtn);
        }
    }
}
