/*
 * Builds an Item's icon under a holder object from one or more tk2d sprites and reports when all
 * of them have been drawn. The constructor clears the holder and creates sprites, either from a
 * single clip name or from the item's part list. Each sprite stays hidden until the
 * CollectionManager draw callback shows it and removes it from the wait list. Once construction is
 * done and no sprites are waiting, the combined bounds are fitted into the optional maximum size
 * and OnAllItemsDrawn is raised. Reset cancels any draws still pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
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
    /// With null data it returns early, leaving the holder untouched and mInited false, so
    /// OnAllItemsDrawn is never raised.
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
        GameObjectUtils.ClearChildren(a_iconHolder);
        this.TryToDrawAll(a_iconHolder, a_iconPrefab, a_startDepth);
        // A draw callback that arrives before this point cannot raise the event early; the check
        // on the next line catches the case where every draw has already finished.
        this.mInited = true;
        this.CheckAllItemsDrawEnd();
    }

    public static ItemView ShowItemIcon(Item a_item, GameObject a_iconHolder, GameObject a_iconPrefab, Vector3 a_iconScale, int a_startDepth = 1, Vector2? a_maxItemSize = null)
    {
        // A missing max size becomes Vector2.zero, which NormalizeItemScale treats as no limit.
        return new ItemView(a_item, a_iconHolder, a_iconPrefab, a_iconScale, a_startDepth, (!a_maxItemSize.HasValue) ? Vector2.zero : a_maxItemSize.Value);
    }

    /// <summary>
    /// A subscriber added after ShowItemIcon returns misses the event if every draw finished during
    /// construction.
    /// </summary>
    public event Action<ItemView> OnAllItemsDrawn;

    public bool drawingInProgress
    {
        get
        {
            // False after Reset as well, since Reset sets the list to null.
            return this.mWaitSprites != null && this.mWaitSprites.Count > 0;
        }
    }

    private void TryToDrawAll(GameObject a_iconHolder, GameObject a_iconPrefab, int a_startDepth)
    {
        this.mViews = new List<Transform>();

        // The source is picked in this order: a non-empty, non-zero icon clip; otherwise the item
        // name when there are no parts; otherwise one sprite per part.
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
                string clip = this.mData.resourse.parts[i].clip;
                // A part's iconClip overrides its clip; a part with neither still adds a null
                // entry, so mViews holds one entry per part.
                if (!string.IsNullOrEmpty(this.mData.resourse.parts[i].iconClip))
                {
                    clip = this.mData.resourse.parts[i].iconClip;
                }
                if (string.IsNullOrEmpty(clip))
                {
                    this.mViews.Add(null);
                }
                else
                {
                    // The sprite keeps mIconScale from SetIcon, so the transform gets the part
                    // scale divided by it, times MAGIC_SCALE: a part scale of 2 over an icon scale
                    // of 200 gives 0.01, then 0.04.
                    Vector3 partScale = new Vector3(this.mData.resourse.parts[i].iconScale[0] / this.mIconScale.x, this.mData.resourse.parts[i].iconScale[1] / this.mIconScale.y, this.mData.resourse.parts[i].iconScale[2] / this.mIconScale.z);
                    partScale *= MAGIC_SCALE;
                    GameObject iconObj = this.SetIcon(a_iconHolder, a_iconPrefab, clip, this.mIconScale);
                    Transform iconTransform = iconObj.transform;
                    iconTransform.localScale = partScale;
                    // Local z comes from GetIconZ of the third iconPos value: 1 gives -10 and 3
                    // gives -10.2.
                    iconTransform.localPosition = new Vector3(this.mData.resourse.parts[i].iconPos[0], this.mData.resourse.parts[i].iconPos[1], GetIconZ(this.mData.resourse.parts[i].iconPos[2]));
                    iconTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, this.mData.resourse.parts[i].iconRotation));
                    this.mViews.Add(iconTransform);
                    // Depth is the truncated third iconPos value plus the start depth plus the
                    // part index, so 2, 1 and 0 give 3.
                    SetWidgetDepth(iconObj, (int)this.mData.resourse.parts[i].iconPos[2] + a_startDepth + i);
                }
            }
        }
    }

    private Rect GetAllViewBounds()
    {
        Rect result = default(Rect);
        if (this.mViews != null)
        {
            for (int i = 0; i < this.mViews.Count; i++)
            {
                Transform view = this.mViews[i];
                if (view != null)
                {
                    tk2dBaseSprite sprite = view.GetComponent<tk2dBaseSprite>();
                    if (sprite != null)
                    {
                        Rect spriteBounds = GetSpriteBounds(sprite);
                        RectHelper.Scale(ref spriteBounds, view.localScale.x, view.localScale.y);
                        // Size comes from the sprite bounds times the transform scale, but the
                        // rect's origin is replaced by the view's local position before the rects
                        // are joined.
                        spriteBounds.x = view.localPosition.x;
                        spriteBounds.y = view.localPosition.y;
                        result = RectHelper.JoinRects(spriteBounds, result);
                    }
                }
            }
        }
        return result;
    }

    private void NormalizeItemScale(Vector2 maxItemSize)
    {
        // A zero max size means no limit, and bounds with zero area also skip scaling, which
        // avoids dividing by zero.
        if (!Mathf.Approximately(maxItemSize.sqrMagnitude, 0f))
        {
            Rect allViewBounds = this.GetAllViewBounds();
            if (!Mathf.Approximately(RectHelper.GetArea(allViewBounds), 0f))
            {
                Vector2 fitFactors = new Vector2(maxItemSize.x / allViewBounds.width, maxItemSize.y / allViewBounds.height);
                // Icons are never enlarged: bounds of 200x100 in a 100x100 limit give factors 0.5
                // and 1, so the smaller factor, 0.5, halves every sprite's x and y scale.
                if (fitFactors.x > 1f && fitFactors.y > 1f)
                {
                    return;
                }
                float factor = Mathf.Min(fitFactors.x, fitFactors.y);
                for (int i = 0; i < this.mViews.Count; i++)
                {
                    Transform view = this.mViews[i];
                    if (view != null)
                    {
                        tk2dBaseSprite sprite = view.GetComponent<tk2dBaseSprite>();
                        if (sprite != null)
                        {
                            // Only sprite scale changes; positions and transform scales are left
                            // as they are, so part offsets do not shrink.
                            sprite.scale = new Vector3(sprite.scale.x * factor, sprite.scale.y * factor, sprite.scale.z);
                        }
                    }
                }
            }
        }
    }

    public void Reset()
    {
        if (this.mWaitSprites != null)
        {
            foreach (tk2dBaseSprite spr in this.mWaitSprites)
            {
                // Each sprite still waiting is cancelled in CollectionManager before the list is
                // dropped.
                CollectionManager.CancelSprite(spr);
            }
            this.mWaitSprites = null;
        }
    }

    /// <summary>
    /// Returns the current sprite definition's bounds flattened to 2D and scaled by the sprite's
    /// own scale, or an empty rect when there is no definition.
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
        RectHelper.Scale(ref rect, scale.x, scale.y);
        return rect;
    }

    private static void SetWidgetDepth(GameObject a_iconObj, int a_widgetDepth)
    {
        TK2DSpriteWidget widget = a_iconObj.GetComponent<TK2DSpriteWidget>();
        if (widget != null)
        {
            widget.depth = a_widgetDepth;
        }
    }

    private void SetIconWithClipName(GameObject a_iconHolder, GameObject a_iconPrefab, string a_clip, int startDepth)
    {
        GameObject iconObj = this.SetIcon(a_iconHolder, a_iconPrefab, a_clip, this.mIconScale);
        iconObj.layer = a_iconHolder.layer;
        // A single-clip icon takes the holder's layer, sits at local z -1 and gets a depth one
        // above the start depth.
        iconObj.transform.localPosition = Vector3.back;
        SetWidgetDepth(iconObj, startDepth + 1);
        mViews.Add(iconObj.transform);
    }

    private GameObject SetIcon(GameObject a_iconHolder, GameObject a_iconPrefab, string a_clip, Vector3 a_spriteScale)
    {
        GameObject iconObj = NGUITools.AddChild(a_iconHolder, a_iconPrefab);
        tk2dSprite sprite = iconObj.GetComponent<tk2dSprite>();
        iconObj.name = a_clip;
        sprite.scale = a_spriteScale;
        // The icon stays hidden until OnIconDrawEnd activates it, and it joins the wait list
        // before DrawImage so that a callback during DrawImage finds it there.
        iconObj.SetActive(false);
        if (this.mWaitSprites == null)
        {
            this.mWaitSprites = new List<tk2dBaseSprite>();
        }
        this.mWaitSprites.Add(sprite);
        CollectionManager.DrawImage(sprite, a_clip, this.OnIconDrawEnd, false);
        return iconObj;
    }

    private void OnIconDrawEnd(tk2dBaseSprite sprite)
    {
        sprite.gameObject.SetActive(true);
        this.mWaitSprites.Remove(sprite);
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

    private static float GetIconZ(float a_value)
    {
        return -10f - (a_value - 1f) / 10f;
    }

    private static float GetConfigZ(float a_value)
    {
        return -10f * a_value - 99f;
    }
}
