// Stand-in for NGUI (global namespace): rectangles, widgets, sprites, labels, textures and atlases.
// Nothing is drawn: widgets keep their size, colour, depth, pivot and content, and anchors move
// and resize them in their parent's space.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One side of an anchor: a point between the target's two matching sides
	/// (relative 0..1) plus a pixel offset.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	protected Vector3[] mCorners = new Vector3[4];
	protected bool mStarted;

	public Transform cachedTransform { get { return transform; } }

	public GameObject cachedGameObject { get { return gameObject; } }

	/// <summary>Corners in the object's own space: bottom-left, top-left, top-right, bottom-right.</summary>
	public abstract Vector3[] localCorners { get; }

	/// <summary>The same corners in world space.</summary>
	public virtual Vector3[] worldCorners
	{
		get
		{
			Vector3[] local = localCorners;
			for (int i = 0; i < 4; i++)
			{
				mCorners[i] = cachedTransform.TransformPoint(local[i]);
			}
			return mCorners;
		}
	}

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	/// <summary>Anchors every side to the target's matching side.</summary>
	public void SetAnchor(GameObject go)
	{
		SetAnchor(go, 0, 0, 0, 0);
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		UpdateAnchors();
	}

	/// <summary>Anchors are applied on every update, so nothing cached needs resetting.</summary>
	public void ResetAnchors()
	{
	}

	public void UpdateAnchors()
	{
		if (isAnchored)
		{
			OnAnchor();
		}
	}

	protected virtual void OnEnable()
	{
		if (mStarted)
		{
			OnInit();
		}
	}

	protected virtual void Start()
	{
		mStarted = true;
		OnInit();
	}

	protected virtual void Update()
	{
		UpdateAnchors();
		OnUpdate();
	}

	protected virtual void OnInit()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	protected virtual void OnAnchor()
	{
	}

	/// <summary>Where an anchor points, along one axis of the given space: between the sides of
	/// its target's rectangle (or at the target's position when it has no UIRect), plus the offset.</summary>
	protected static float AnchorValue(AnchorPoint anchor, Transform relativeTo, bool horizontal)
	{
		UIRect rect = anchor.target.GetComponent<UIRect>();
		Vector3[] points = rect != null ? rect.worldCorners : new[] { anchor.target.position };
		float min = float.MaxValue;
		float max = float.MinValue;
		foreach (Vector3 w in points)
		{
			Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(w) : w;
			min = Mathf.Min(min, horizontal ? p.x : p.y);
			max = Mathf.Max(max, horizontal ? p.x : p.y);
		}
		return Mathf.LerpUnclamped(min, max, anchor.relative) + anchor.absolute;
	}
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth;
	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	private UIPanel mPanel;

	/// <summary>When set, a BoxCollider on the object follows the widget's rectangle.</summary>
	public bool autoResizeBoxCollider;

	public int width { get { return mWidth; } set { SetSize(Mathf.Max(value, minWidth), mHeight); } }

	public int height { get { return mHeight; } set { SetSize(mWidth, Mathf.Max(value, minHeight)); } }

	private void SetSize(int w, int h)
	{
		if (w != mWidth || h != mHeight)
		{
			mWidth = w;
			mHeight = h;
			MarkAsChanged();
		}
	}

	public virtual int minWidth { get { return 2; } }

	public virtual int minHeight { get { return 2; } }

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				MarkAsChanged();
			}
		}
	}

	/// <summary>The widget's alpha times its panel's.</summary>
	public float finalAlpha { get { return panel != null ? mColor.a * panel.finalAlpha : mColor.a; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>The pivot as a fraction of the size: (0,0) bottom-left, (1,1) top-right.</summary>
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponentInParent<UIPanel>();
			}
			return mPanel;
		}
		set { mPanel = value; }
	}

	public virtual Material material { get { return null; } set { } }

	public virtual Texture mainTexture { get { return material != null ? material.mainTexture : null; } set { } }

	public virtual Shader shader { get { return material != null ? material.shader : null; } set { } }

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 d = drawingDimensions;
			mCorners[0] = new Vector3(d.x, d.y);
			mCorners[1] = new Vector3(d.x, d.w);
			mCorners[2] = new Vector3(d.z, d.w);
			mCorners[3] = new Vector3(d.z, d.y);
			return mCorners;
		}
	}

	/// <summary>The rectangle in local space: left, bottom, right, top.</summary>
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	public virtual void MarkAsChanged()
	{
		BoxCollider box = autoResizeBoxCollider ? GetComponent<BoxCollider>() : null;
		if (box != null)
		{
			Vector4 d = drawingDimensions;
			box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, box.center.z);
			box.size = new Vector3(d.z - d.x, d.w - d.y, box.size.z);
		}
	}

	/// <summary>Rounds the position to whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	public void RemoveFromPanel()
	{
		mPanel = null;
	}

	/// <summary>Fills the geometry buffers; nothing calls it since nothing is drawn.</summary>
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}

	/// <summary>Places the sides that have a target; an axis anchored on one side only keeps its size.</summary>
	protected override void OnAnchor()
	{
		Transform t = cachedTransform;
		Vector4 d = drawingDimensions;
		Vector3 pos = t.localPosition;
		float lt = pos.x + d.x;
		float bt = pos.y + d.y;
		float rt = pos.x + d.z;
		float tt = pos.y + d.w;
		bool l = leftAnchor.target != null && leftAnchor.target != t;
		bool r = rightAnchor.target != null && rightAnchor.target != t;
		bool b = bottomAnchor.target != null && bottomAnchor.target != t;
		bool u = topAnchor.target != null && topAnchor.target != t;
		lt = l ? AnchorValue(leftAnchor, t.parent, true) : (r ? AnchorValue(rightAnchor, t.parent, true) - mWidth : lt);
		rt = r ? AnchorValue(rightAnchor, t.parent, true) : lt + mWidth;
		bt = b ? AnchorValue(bottomAnchor, t.parent, false) : (u ? AnchorValue(topAnchor, t.parent, false) - mHeight : bt);
		tt = u ? AnchorValue(topAnchor, t.parent, false) : bt + mHeight;
		width = Mathf.RoundToInt(rt - lt);
		height = Mathf.RoundToInt(tt - bt);
		Vector2 po = pivotOffset;
		t.localPosition = new Vector3(lt + po.x * mWidth, bt + po.y * mHeight, pos.z);
	}
}

public class UILabel : UIWidget
{
	private string mText = "";

	/// <summary>The text; never null.</summary>
	public string text
	{
		get { return mText; }
		set
		{
			string v = value ?? "";
			if (mText != v)
			{
				mText = v;
				MarkAsChanged();
			}
		}
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Filled
	}

	public enum AdvancedType
	{
		Invisible,
		Sliced
	}

	protected Type mType = Type.Simple;
	protected float mFillAmount = 1f;

	public AdvancedType centerType = AdvancedType.Sliced;

	public virtual Type type
	{
		get { return mType; }
		set
		{
			mType = value;
			MarkAsChanged();
		}
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			mFillAmount = Mathf.Clamp01(value);
			MarkAsChanged();
		}
	}

	/// <summary>Slice borders: left, bottom, right, top.</summary>
	public virtual Vector4 border { get { return Vector4.zero; } set { } }
}

/// <summary>One sprite of an atlas, in pixels of the atlas texture.</summary>
public class UISpriteData
{
	public string name = "Sprite";
	public int x;
	public int y;
	public int width;
	public int height;
	public int borderLeft;
	public int borderRight;
	public int borderTop;
	public int borderBottom;

	/// <summary>Made up by the atlas because no sprite of that name was registered.</summary>
	internal bool placeholder;
}

public class UIAtlas : MonoBehaviour
{
	private Material mMaterial;
	private List<UISpriteData> mSprites = new List<UISpriteData>();
	private float mPixelSize = 1f;
	private UIAtlas mReplacement;

	/// <summary>Another atlas to use instead of this one; every member then reads it.</summary>
	public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }

	public Material spriteMaterial
	{
		get { return mReplacement != null ? mReplacement.spriteMaterial : mMaterial; }
		set { mMaterial = value; }
	}

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	public List<UISpriteData> spriteList
	{
		get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
		set { mSprites = value ?? new List<UISpriteData>(); }
	}

	public float pixelSize
	{
		get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; }
		set { mPixelSize = value; }
	}

	public bool premultipliedAlpha
	{
		get { return spriteMaterial != null && spriteMaterial.shader != null && (spriteMaterial.shader.name ?? "").Contains("Premultiplied"); }
	}

	/// <summary>The sprite of that name; an unknown name gets a blank 2x2 sprite, so every name exists.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (mReplacement != null)
		{
			return mReplacement.GetSprite(name);
		}
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		UISpriteData found = mSprites.Find(s => s != null && s.name == name);
		if (found == null)
		{
			found = new UISpriteData { name = name, width = 2, height = 2, placeholder = true };
			mSprites.Add(found);
		}
		return found;
	}
}

public class UISprite : UIBasicSprite
{
	private UIAtlas mAtlas;
	private string mSpriteName = "";
	protected UISpriteData mSprite;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			mAtlas = value;
			mSprite = null;
			MarkAsChanged();
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			mSpriteName = value ?? "";
			mSprite = null;
			MarkAsChanged();
		}
	}

	public UISpriteData GetAtlasSprite()
	{
		if (mSprite == null && mAtlas != null)
		{
			mSprite = mAtlas.GetSprite(mSpriteName);
		}
		return mSprite;
	}

	public override Vector4 border
	{
		get
		{
			UISpriteData sp = GetAtlasSprite();
			return sp == null ? Vector4.zero : new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
		}
		set { }
	}

	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }

	public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } set { } }

	/// <summary>A simple or filled sprite takes its sprite's size; the atlas's blank placeholder
	/// sprites have no real size, so they leave it alone.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && !sp.placeholder && (type == Type.Simple || type == Type.Filled))
		{
			width = Mathf.RoundToInt(sp.width * mAtlas.pixelSize);
			height = Mathf.RoundToInt(sp.height * mAtlas.pixelSize);
		}
	}
}

public class UITexture : UIBasicSprite
{
	private Texture mTexture;

	public override Texture mainTexture
	{
		get { return mTexture; }
		set
		{
			mTexture = value;
			MarkAsChanged();
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mainTexture != null && type == Type.Simple)
		{
			width = mainTexture.width;
			height = mainTexture.height;
		}
	}
}

public class UI2DSprite : UIBasicSprite
{
	private Sprite mSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set
		{
			mSprite = value;
			MarkAsChanged();
		}
	}

	public override Texture mainTexture { get { return mSprite != null ? mSprite.texture : null; } set { } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mSprite != null && type == Type.Simple)
		{
			width = Mathf.RoundToInt(mSprite.rect.width);
			height = Mathf.RoundToInt(mSprite.rect.height);
		}
	}
}
