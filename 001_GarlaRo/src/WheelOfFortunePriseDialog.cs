/*
 * Shows the prize won on the fortune wheel and hands it over when the dialog is closed. Show
 * converts the winning slot into a prize, fills the icon and label for that prize type, and opens
 * the dialog. Close saves the share choice, may post the win, and animates the prize into the top
 * panel. The dialog is hidden and OnClose raised only when that animation finishes. Show must run
 * before Close, since Close reads the slot and prize that Show stores.
 */
using UnityEngine;
using System;

public class WheelOfFortunePriseDialog : MonoBehaviour
{
    private static readonly Vector3 ICON_SCALE = new Vector3(300, 300, 1f);
    private static readonly Vector2 MAX_ITEM_SIZE = new Vector2(150, 100);

    /// <summary>
    /// Settings key for the share toggle state, kept between showings: Show loads it and Close
    /// saves it.
    /// </summary>
    private const string KEY_TOGGLE = "WheelOfFortunePriseDialog.shareToggle";

    public UILabel         ammoLabel;

    public UISprite        icon;

    public GameObject      iconHolder;

    public TK2DSpriteWidget iconPrefab;

    public Transform       priseAnimationStartPoint;

    public UIButton        getRewardButton;

    public tk2dSprite      jackpotIconPrefab;
    public tk2dSprite      spinTicketsIconPrefab;

    public UIToggle shareToggle;

    /// <summary>
    /// mSlotResource keeps the raw slot value, which is used for the share post. mPrize is what
    /// ConvertIntoPrize returns, and it is what gets animated to the player.
    /// </summary>
    private UserResource   mSlotResource;
    private UserResource   mPrize;

    public event Action OnClose;

    public void Show(WheelData.Slot winSlot)
    {
        SoundsSystem.SoundHelper.PlayInteractSound(SoundsSystem.E_InteractEvents.take_prize);

        ShareSettingsHelper.SetToggleValue(KEY_TOGGLE, shareToggle);

        // Close disables this button, so it is turned back on for each new showing.
        getRewardButton.enabled = true;

        gameObject.SetActive(true);

        mSlotResource = winSlot.value;
        mPrize        = mSlotResource.ConvertIntoPrize();

        switch(mPrize.type)
        {
        case UserResource.EType.Gold:
            icon.spriteName = "coin_gold_phone";
            ammoLabel.text = mPrize.value;
            ammoLabel.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
            iconHolder.gameObject.SetActive(false);
            break;
        case UserResource.EType.Tickets:
            GameObjectUtils.ClearChildren(iconHolder.gameObject);
            icon.spriteName = "icon_ticket";
            ammoLabel.text = mPrize.value;
            ammoLabel.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
            iconHolder.gameObject.SetActive(false);
            break;
        case UserResource.EType.Item:
            icon.gameObject.SetActive(false);
            // int.Parse throws on a value that is not a whole number, so an Item prize must carry
            // a numeric shop id.
            int id = int.Parse(mPrize.value);
            GameObjectUtils.ClearChildren(iconHolder.gameObject);
            Item itemPrize = Shop.Instance.GetItemById(id);
            if (itemPrize != null) {
                ItemView.ShowItemIcon(itemPrize, iconHolder, iconPrefab.gameObject, ICON_SCALE, 1, MAX_ITEM_SIZE);
                ammoLabel.text = itemPrize.label;
            } else {
                Debug.LogException(new Exception("[WheelOfFortunePriseDialog] unknown prise id: " + id));
            }
            break;
        case UserResource.EType.Silver:
            icon.spriteName = "coin_silver_phone";
            ammoLabel.text = mPrize.value;
            ammoLabel.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
            iconHolder.gameObject.SetActive(false);
            break;
        case UserResource.EType.WheelSpins:
            icon.gameObject.SetActive(false);
            GameObjectUtils.ClearChildren(iconHolder.gameObject);
            GameObjectUtils.AddChild<tk2dSprite>(iconHolder.gameObject, spinTicketsIconPrefab, true);
            iconHolder.gameObject.SetActive(true);
            ammoLabel.text = mPrize.value;
            ammoLabel.gameObject.SetActive(true);
            break;
        // For any other prize type the dialog closes at once. The share step and the reward
        // animation still run with the converted prize.
        default:
            Close();
            break;

        }
    }

    public void Close()
    {
        // The button is disabled before anything else so a second press cannot repeat the share
        // and the animation while the first animation runs.
        getRewardButton.enabled = false;

        ShareSettingsHelper.SaveToggleValue(KEY_TOGGLE, shareToggle);
        if (shareToggle.value)
        {
            Singleton<ViralsInfo>.instance.SendViral(
                ViralsInfo.E_Viral_Type.win_wheel_fortune,
                ViralsInfo.E_Viral_Post_Type.PostImageDialog,
                null,
                false,
                new string[] { mSlotResource.type.ToString() + "," + mSlotResource.value }
                );
        }

        // The callback fires when the prize reaches the panel, and hiding the dialog waits for it.
        TopPanelChangeAnimHelper.AnimUserResource(
            priseAnimationStartPoint,
            mPrize,
            OnResourceAnimationComplete
        );
    }

    private void OnResourceAnimationComplete()
    {
        // The dialog stays visible during the whole animation and is hidden only here, just before
        // OnClose listeners are told.
        gameObject.SetActive(false);

        SaveCalls.Call(OnClose);
    }
}
