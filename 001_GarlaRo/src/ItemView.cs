using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
/// <summary>
/// Builds an item icon under a holder from one clip or from layered sprite parts, loads every
/// sprite asynchronously, and raises OnAllItemsDrawn once all have arrived and been shrunk to fit.
/// </summary>
public class ItemView
{
    private const float MAGIC_SCALE = 4f;

    private readonly Item mData;

    private readonly Vector2 mMaxSize;

    private readonly Vector3 mIconScale;

    private List<Transform> mViews;

    private bool mInited;

    private List<tk2dBaseSprite> mWaitSprites = new List<tk2dBaseSprite>();

    /// <summary>
    /// With null data nothing is drawn and mInited stays false, so OnAllItemsDrawn never fires for
    /// that view.
    /// </summary>
    private ItemView(Item a_data, GameObject a_iconHolder, GameObject a_iconPrefab, Vector3 a_iconScale, int a_startDepth, Vector2 a_maxItemSize)
    {
        if (a_data == null)
        {
            return;
        }
        this.mData = a_data;
        this.mIconScale = a_iconScale;
        this.mMaxSize = a_maxItemSize;
        a_iconHolder.SetActive(true);
        // The holder is cleared first so icons from a previous item never stay mixed into the new
        // one.
        GameObjectUtils.ClearChildren(a_iconHolder);
        this.TryToDrawAll(a_iconHolder, a_iconPrefab, a_startDepth);
        // mInited is set only after every load has been queued, so a sprite that finishes
        // synchronously cannot fire the completion early with a partial list.
        this.mInited = true;
        // Covers the case where every load finished during TryToDrawAll, or nothing was queued at
        // all.
        this.CheckAllItemsDrawEnd();
    }

    public static ItemView ShowItemIcon(Item a_item, GameObject a_iconHolder, GameObject a_iconPrefab, Vector3 a_iconScale, int a_startDepth = 1, Vector2? a_maxItemSize = null)
    {
        // A missing size limit becomes zero, which NormalizeItemScale treats as "no limit".
        return new ItemView(a_item, a_iconHolder, a_iconPrefab, a_iconScale, a_startDepth, (!a_maxItemSize.HasValue) ? Vector2.zero : a_maxItemSize.Value);
    }

    public event Action<ItemView> OnAllItemsDrawn;

    /// <summary>
    /// True while any sprite load is still pending; false after Reset, because the list becomes
    /// null.
    /// </summary>
    public bool drawingInProgress
    {
        get
        {
            return this.mWaitSprites != null && this.mWaitSprites.Count > 0;
        }
    }

    /// <summary>
    /// Order of choice: the explicit icon clip, then the item name when there are no parts, then
    /// each part laid out by its own position, scale and rotation.
    /// </summary>
    private void TryToDrawAll(GameObject a_iconHolder, GameObject a_iconPrefab, int a_startDepth)
    {
        this.mViews = new List<Transform>();

        if (!StringUtils.IsEmptyOrZero(this.mData.resourse.icon))
        {
            this.SetIconWithClipName(a_iconHolder, a_iconPrefab, this.mData.resourse.icon, a_startDepth);
        }
        else if (this.mData.resourse.parts == null)
        {
            if (this.mData.name != null)
            {
                this.SetIconWithClipName(a_iconHolder, a_iconPrefab, this.mData.name, a_startDepth);
            }
        }
        else
        {
            for (int i = 0; i < this.mData.resourse.parts.Length; i++)
            {
                string text = this.mData.resourse.parts[i].clip;
                if (!string.IsNullOrEmpty(this.mData.resourse.parts[i].iconClip))
                {
                    text = this.mData.resourse.parts[i].iconClip;
                }
                // A null entry keeps mViews aligned with the parts array by index; the bounds and
                // scaling loops skip nulls.
                if (string.IsNullOrEmpty(text))
                {
                    this.mViews.Add(null);
                }
                else
                {
                    // Part scale is divided by the sprite scale and then multiplied by MAGIC_SCALE
                    // (4). Example: part scale 100 with icon scale 200 gives 0.5 * 4 = 2.
                    Vector3 vector = new Vector3(this.mData.resourse.parts[i].iconScale[0] / this.mIconScale.x, this.mData.resourse.parts[i].iconScale[1] / this.mIconScale.y, this.mData.resourse.parts[i].iconScale[2] / this.mIconScale.z);
                    vector *= 4f;
                    GameObject gameObject = this.SetIcon(a_iconHolder, a_iconPrefab, text, this.mIconScale);
                    Transform transform = gameObject.transform;
                    transform.localScale = vector;
                    transform.localPosition = new Vector3(this.mData.resourse.parts[i].iconPos[0], this.mData.resourse.parts[i].iconPos[1], GetIconZ(this.mData.resourse.parts[i].iconPos[2]));
                    transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, this.mData.resourse.parts[i].iconRotation));
                    this.mViews.Add(transform);
                    // Depth adds the part's z slot, the start depth and the index, so later parts
                    // draw above earlier ones that share a slot.
                    SetWidgetDepth(gameObject, (int)this.mData.resourse.parts[i].iconPos[2] + a_startDepth + i);
                }
            }
        }
    }

    /// <summary>
    /// Joins the scaled bounds of every drawn sprite into one rect, with each rect's origin set to
    /// the part's local position. Returns an empty rect when nothing is drawn.
    /// </summary>
    private Rect GetAllViewBounds()
    {
        Rect result = default(Rect);
        if (this.mViews != null)
        {
            for (int i = 0; i < this.mViews.Count; i++)
            {
                Transform transform = this.mViews[i];
                if (!(transform == null))
                {
                    tk2dBaseSprite component = transform.GetComponent<tk2dBaseSprite>();
                    if (!(component == null))
                    {
                        Rect spriteBounds = GetSpriteBounds(component);
                        global::RectHelper.Scale(ref spriteBounds, transform.localScale.x, transform.localScale.y);
                        spriteBounds.x = transform.localPosition.x;
                        spriteBounds.y = transform.localPosition.y;
                        result = global::RectHelper.JoinRects(spriteBounds, result);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Shrinks every sprite by a single factor so the whole icon fits maxItemSize and keeps its
    /// aspect ratio. A zero limit or a zero-area bounds leaves the scale as it is.
    /// </summary>
    private void NormalizeItemScale(Vector2 maxItemSize)
    {
        if (!Mathf.Approximately(maxItemSize.sqrMagnitude, 0f))
        {
            Rect allViewBounds = this.GetAllViewBounds();
            if (!Mathf.Approximately(global::RectHelper.GetArea(allViewBounds), 0f))
            {
                Vector2 v = new Vector2(maxItemSize.x / allViewBounds.width, maxItemSize.y / allViewBounds.height);
                // The icon is never enlarged; it is left alone only when it is strictly smaller on
                // both axes.
                if (v.x > 1f && v.y > 1f)
                {
                    return;
                }
                // Example: limit 100x100 and bounds 200x50 give factors 0.5 and 2, so every sprite
                // is scaled by 0.5.
                float num = Mathf.Min(v.x, v.y);
                for (int i = 0; i < this.mViews.Count; i++)
                {
                    Transform transform = this.mViews[i];
                    if (!(transform == null))
                    {
                        tk2dBaseSprite component = transform.GetComponent<tk2dBaseSprite>();
                        if (!(component == null))
                        {
                            // Z is left as it is, so layer ordering does not change.
                            component.scale = new Vector3(component.scale.x * num, component.scale.y * num, component.scale.z);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cancels pending loads and sets the list to null, so drawingInProgress reports false
    /// afterwards.
    /// </summary>
    public void Reset()
    {
        if (this.mWaitSprites != null)
        {
            using (List<tk2dBaseSprite>.Enumerator enumerator = this.mWaitSprites.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    tk2dBaseSprite spr = enumerator.Current;
                    CollectionManager.CancelSprite(spr);
                }
            }
            this.mWaitSprites = null;
        }
    }

    /// <summary>
    /// Bounds of the current sprite definition, scaled by the sprite's own scale; empty when there
    /// is no definition yet.
    /// </summary>
    public static Rect GetSpriteBounds(tk2dBaseSprite sprite)
    {
        tk2dSpriteDefinition currentSpriteDef = sprite.GetCurrentSpriteDef();
        if (currentSpriteDef == null)
        {
            return default(Rect);
        }
        Rect rect = BoundsHelper.ToRect2D(currentSpriteDef.GetBounds());
        Vector3 scale = sprite.scale;
        global::RectHelper.Scale(ref rect, scale.x, scale.y);
        return rect;
    }

    private static void SetWidgetDepth(GameObject a_iconObj, int a_widgetDepth)
    {
        TK2DSpriteWidget component = a_iconObj.GetComponent<TK2DSpriteWidget>();
        if (component != null)
        {
            component.depth = a_widgetDepth;
        }
    }

    private void SetIconWithClipName(GameObject a_iconHolder, GameObject a_iconPrefab, string a_clip, int startDepth)
    {
        GameObject gameObject = this.SetIcon(a_iconHolder, a_iconPrefab, a_clip, this.mIconScale);
        gameObject.layer = a_iconHolder.layer;
        gameObject.transform.localPosition = Vector3.back;
        SetWidgetDepth(gameObject, startDepth + 1);
        mViews.Add(gameObject.transform);
    }

    /// <summary>
    /// The object stays inactive until its image arrives, so no blank or stale frame is shown. It
    /// is queued in mWaitSprites before DrawImage, because the callback may run at once.
    /// </summary>
    private GameObject SetIcon(GameObject a_iconHolder, GameObject a_iconPrefab, string a_clip, Vector3 a_spriteScale)
    {
        GameObject gameObject = NGUITools.AddChild(a_iconHolder, a_iconPrefab);
        tk2dSprite component = gameObject.GetComponent<tk2dSprite>();
        gameObject.name = a_clip;
        component.scale = a_spriteScale;
        gameObject.SetActive(false);
        if (this.mWaitSprites == null)
        {
            this.mWaitSprites = new List<tk2dBaseSprite>();
        }
        this.mWaitSprites.Add(component);
        CollectionManager.DrawImage(component, a_clip, new Action<tk2dBaseSprite>(this.OnIconDrawEnd), false);
        return gameObject;
    }

    /// <summary>
    /// Assumes mWaitSprites is not null; after Reset the list is null.
    /// </summary>
    private void OnIconDrawEnd(tk2dBaseSprite sprite)
    {
        sprite.gameObject.SetActive(true);
        bool flag = this.mWaitSprites.Remove(sprite);
        this.CheckAllItemsDrawEnd();
    }

    private void CheckAllItemsDrawEnd()
    {
        if (this.mInited && this.mWaitSprites.Count == 0)
        {
            this.NormalizeItemScale(this.mMaxSize);
            SaveCalls.Call<ItemView>(this.OnAllItemsDrawn, this);
        }
    }

    /// <summary>
    /// Maps a part's z slot to a local z just in front of -10. Example: slot 1 gives -10, and slot
    /// 3 gives -10.2.
    /// </summary>
    private static float GetIconZ(float a_value)
    {
        return -10f - (a_value - 1f) / 10f;
    }

    private static float GetConfigZ(float a_value)
    {
        return -10f * a_value - 99f;
    }
}
