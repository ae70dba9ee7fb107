/*
 * Draws one wheel sector's prize and dims it on request. Show clears the icon holder and picks a
 * sprite, label or generated icon by resource type. It then rebuilds the list of widgets with
 * their original colours and restores full brightness. UpdateShading multiplies those stored
 * colours by a factor, so repeated dimming never compounds. Item icons may finish drawing later,
 * and in that case the widget list is rebuilt again when ItemView reports it is done.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WheelOfFortuneSlot : MonoBehaviour
{
    public UISprite  icon;

    public UILabel   ammoLabel;

    public GameObject iconHolder;

    public GameObject iconPrefab;
    public tk2dSprite jackpotIconPrefab;
    public tk2dSprite spinTicketsIconPrefab;

    /// <summary>
    /// Maps each shaded widget to its undimmed colour. The shading factor is always applied to
    /// these stored values, never to the current colour.
    /// </summary>
    private Dictionary<UIWidget, Color> mUiSprites;
    private Transform mTransf;
    private WOFSlotFXManager mFxManager;
    /// <summary>
    /// The last factor applied. It starts at 1, which matches undimmed widgets.
    /// </summary>
    private float mOldShading = 1f;

    static readonly Vector3 ITEM_SCALE = new Vector3(200, 200, 1f);
    /// <summary>
    /// Buff items use a smaller icon scale than other items (125 against 200).
    /// </summary>
    static readonly Vector3 BUFF_SCALE = new Vector3(125, 125, 1f);
    static readonly Vector3 HOLDER_SCALE = new Vector3(1f, 1f, 1f);
    static readonly Vector2 MAX_SIZE = new Vector2(100, 80);

    /// <summary>
    /// Nothing is done when the factor matches the last one applied. Each colour channel is scaled,
    /// so an original (0.8, 0.6, 0.4) at 0.5 becomes (0.4, 0.3, 0.2). The three-argument Color
    /// constructor sets alpha to 1.
    /// </summary>
    public void UpdateShading(float shading) {
        if (shading != mOldShading) {
            foreach(KeyValuePair<UIWidget, Color> sprite in mUiSprites) {
                sprite.Key.color = new Color(sprite.Value.r * shading, sprite.Value.g * shading, sprite.Value.b * shading);
            }
            mOldShading = shading;
        }
    }
    /// <summary>
    /// Rebuilt after every change of children, because icons added by Show bring new widgets that
    /// must be shaded too. A widget already listed keeps its stored original colour, as its current
    /// one may be dimmed.
    /// </summary>
    private void FillSpritesLists() {
        if (mTransf == null) {
            mTransf        = transform;
        }
        Dictionary<UIWidget, Color> oldColors = mUiSprites;
        mUiSprites = new Dictionary<UIWidget, Color>();
        UIWidget[] uiSprites = mTransf.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < uiSprites.Length; i++) {
            // Widgets on an object named Pin1 are left out, so shading never changes them.
            if (uiSprites[i].gameObject.name == "Pin1") continue;
            Color color;
            if (oldColors == null || !oldColors.TryGetValue(uiSprites[i], out color)) {
                color = uiSprites[i].color;
            }
            mUiSprites.Add(uiSprites[i], color);
        }
    }
    public void Show(WheelData.Slot slot)
    {
        // Earlier icons are removed first so that a slot reused for a new prize does not show
        // both.
        GameObjectUtils.ClearChildren(iconHolder);

        switch (slot.value.type)
        {
        case UserResource.EType.Silver:
            icon.spriteName = "coin_silver_phone";
            ammoLabel.text = slot.value.value;
            ammoLabel.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
            iconHolder.gameObject.SetActive(false);
            break;
        case UserResource.EType.Gold:
            icon.spriteName = "coin_gold_phone";
            ammoLabel.text = slot.value.value;
            ammoLabel.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
            iconHolder.gameObject.SetActive(false);
            break;
        case UserResource.EType.Tickets:
            icon.spriteName = "icon_ticket";
            ammoLabel.text = slot.value.value;
            ammoLabel.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
            iconHolder.gameObject.SetActive(false);
            break;
        case UserResource.EType.Item:
            icon.gameObject.SetActive(false);
            ammoLabel.gameObject.SetActive(false);
            // int.Parse throws if the value is not a whole number.
            int id = int.Parse(slot.value.value);
            Item item = Shop.Instance.GetItemById(id);
            if (item != null) {
                ItemView itemView = ItemView.ShowItemIcon(item, iconHolder, iconPrefab, item.type == Item.E_ItemType.EIT_BUFFS ? BUFF_SCALE : ITEM_SCALE, 1, MAX_SIZE);
                // While the icon is still drawing, its widgets do not exist yet, so the list is
                // refilled once drawing ends. If drawing is already done, the handler runs at
                // once.
                if (itemView.drawingInProgress) {
                    itemView.OnAllItemsDrawn += OnAllItemsDrawn;
                } else {
                    OnAllItemsDrawn(itemView);
                }
            } else {
                Debug.LogException(new Exception("[WheelOfFurtuneSlot] unknown item id: " + id));
            }
            iconHolder.transform.localScale = HOLDER_SCALE;
            break;
        case UserResource.EType.Jackpot:
            icon.gameObject.SetActive(false);
            ammoLabel.gameObject.SetActive(false);
            GameObjectUtils.AddChild<tk2dSprite>(iconHolder.gameObject, jackpotIconPrefab, false);
            iconHolder.gameObject.SetActive(true);
            break;
        case UserResource.EType.WheelSpins:
            icon.gameObject.SetActive(false);
            GameObjectUtils.AddChild<tk2dSprite>(iconHolder.gameObject, spinTicketsIconPrefab, false);
            iconHolder.gameObject.SetActive(true);
            ammoLabel.text = slot.value.value;
            ammoLabel.gameObject.SetActive(true);
            break;
        }
        // Refilling here picks up the widgets just added. UpdateShading(1f) then restores full
        // colour if the slot was dimmed before.
        FillSpritesLists();
        UpdateShading(1f);
    }

    void OnAllItemsDrawn(ItemView itemView) {
        // The handler unsubscribes itself so a later Show does not leave handlers stacked on the
        // same view.
        itemView.OnAllItemsDrawn -= OnAllItemsDrawn;
        FillSpritesLists();
    }
}
