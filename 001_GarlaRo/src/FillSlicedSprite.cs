/*
 * Draws an NGUI sliced sprite whose bordered frame wraps a movable inner rectangle inside the
 * widget instead of the widget's own edges. The serialized centre rect and centre scale feed
 * updateCenter, which writes the scaled working rect and marks the widget changed. It runs from
 * the centrePos setter, OnInit, Reset, and OnUpdate whenever the scale differs from the last one
 * applied. OnFill turns that rect into six cut positions per axis with matching UVs and emits a
 * 5x5 quad grid.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Custom UISprite with filled shapes.
/// </summary>

[ExecuteInEditMode]
public class FillSlicedSprite : UISprite
{
	/// <summary>
	/// Since we ignoring width and height of widget - we need to store internal values.
	/// </summary>
	[HideInInspector, SerializeField]
	protected Rect	m_CenterPos		= new Rect(0, 0, 0, 0);
	[HideInInspector, SerializeField]
	protected float		mCenterScale= 1f;
	/// <summary>
	/// Scale last applied by updateCenter; it is not serialized, so after load it is 0 and differs
	/// from any nonzero mCenterScale until updateCenter runs.
	/// </summary>
	protected float		mLastCenterScale	= 0f;
	
	/// <summary>
	/// Always reports Sliced, and the setter ignores the assigned value and stores Sliced, so the
	/// fill type cannot be changed.
	/// </summary>
	public override Type type
	{
		get
		{
			return Type.Sliced;
		}
		set
		{
			base.type = Type.Sliced;
		}
	}
	
	public Rect centerPos
	{
		get { return m_CenterPos; }
		set
		{
			if (m_CenterPos != value)
			{
				m_CenterPos = value;
				updateCenter();
			}
		}
	}
	
	private Rect	mOuterUV		= new Rect();
	private Rect	mInnerUV		= new Rect();
	private Rect    mCurrentCenterPos = new Rect();
	/// <summary>
	/// Reusable cut buffers; OnFill overwrites every x and y entry before reading it, so no
	/// per-fill allocation is needed.
	/// </summary>
	private Vector3[]	m_TempPos		= new Vector3[6];
	private Vector2[]	m_TempUVs		= new Vector2[6];
	
	protected override void OnInit()
	{
		mCurrentCenterPos = new Rect();
		type		= Type.Sliced;
		base.OnInit();
		updateCenter();
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate();

		// The centre rect's setter rebuilds the centre itself; a change of scale rebuilds it here.
		if( !Mathf.Approximately(mLastCenterScale, mCenterScale))
		{
			updateCenter();
		}
	}
	
	/// <summary>
	/// Fill the buffers.
	/// </summary>
	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		// With no texture, or no sprite found by name, nothing is added to the buffers.
		Texture tex = mainTexture;
		if (tex == null) return;
		
		if (mSprite == null)
			mSprite = atlas.GetSprite(spriteName);
		if (mSprite == null) return;
		
		Rect widgetRect = new Rect(0, 0, width, height);
		Rect innerRect = mCurrentCenterPos;
		RectHelper.Clamp(widgetRect, ref innerRect);

		Vector4 depass;
		// depass holds the gaps from each widget edge to the inner rect: x left, y top, z right, w
		// bottom. Example: width 100 and an inner rect from x 20 to 70 give depass.x 20 and
		// depass.z 30.
		depass.x = innerRect.xMin - widgetRect.xMin;
		depass.y = widgetRect.yMax - innerRect.yMax;
		depass.z = widgetRect.xMax - innerRect.xMax;
		depass.w = innerRect.yMin - widgetRect.yMin;
		
		mOuterUV.Set(mSprite.x, mSprite.y, mSprite.width, mSprite.height);
		// The inner UV rect is the sprite rect shrunk by its four borders in atlas pixels, then
		// converted to texture coordinates.
		mInnerUV.Set(mSprite.x+mSprite.borderLeft, mSprite.y+mSprite.borderTop, mSprite.width-mSprite.borderLeft-mSprite.borderRight, mSprite.height-mSprite.borderBottom-mSprite.borderTop);
		
		mOuterUV = NGUIMath.ConvertToTexCoords(mOuterUV, tex.width, tex.height);
		mInnerUV = NGUIMath.ConvertToTexCoords(mInnerUV, tex.width, tex.height);
		
		var localSize = drawingDimensions;
		var borders = border * atlas.pixelSize;
		
		// One texel in UV units, e.g. 1/512 for a 512-pixel texture, used to inset the outer UVs.
		var pixelAdjust = new Vector2(1f / tex.width, 1f / tex.height);
		
		// Sides
		m_TempPos[0].x = localSize.x;
		m_TempPos[0].y = localSize.y;
		m_TempPos[5].x = localSize.z;
		m_TempPos[5].y = localSize.w;
		
		// Cuts run outer edge, inner rect edge, inner edge plus border, then mirrored from the
		// right; continuing the example with drawingDimensions 0 to 100 and 5-unit borders, x
		// becomes 0, 20, 25, 65, 70, 100.
		m_TempPos[1].x = m_TempPos[0].x + depass.x;
		m_TempPos[2].x = m_TempPos[1].x + borders.x;
		
		m_TempPos[4].x = m_TempPos[5].x - depass.z;
		m_TempPos[3].x = m_TempPos[4].x - borders.z;
		
		m_TempUVs[0].x = mOuterUV.xMin + pixelAdjust.x;
		// Entries 0 and 1 share one UV, as do 4 and 5, so the band between the widget edge and the
		// inner rect stretches a single texel column taken one texel inside the sprite edge.
		m_TempUVs[1].x = mOuterUV.xMin + pixelAdjust.x; //left
		m_TempUVs[2].x = mInnerUV.xMin;
		m_TempUVs[3].x = mInnerUV.xMax;
		m_TempUVs[4].x = mOuterUV.xMax - pixelAdjust.x; //right
		m_TempUVs[5].x = mOuterUV.xMax - pixelAdjust.x;
		
		// Rows follow the same pattern, offset from the bottom of drawingDimensions by depass.y
		// and from the top by depass.w, then by the bottom and top borders.
		m_TempPos[1].y = m_TempPos[0].y + depass.y;
		m_TempPos[2].y = m_TempPos[1].y + borders.y;
		m_TempPos[4].y = m_TempPos[5].y - depass.w;
		m_TempPos[3].y = m_TempPos[4].y - borders.w;
		
		m_TempUVs[0].y = mOuterUV.yMin + pixelAdjust.y;
		m_TempUVs[1].y = mOuterUV.yMin + pixelAdjust.y; //bottom
		m_TempUVs[2].y = mInnerUV.yMin;
		m_TempUVs[3].y = mInnerUV.yMax;
		m_TempUVs[4].y = mOuterUV.yMax - pixelAdjust.y; //top
		m_TempUVs[5].y = mOuterUV.yMax - pixelAdjust.y;
		
		
		var col = color;
		col.a = finalAlpha;
		Color32 c = atlas.premultipliedAlpha ? NGUITools.ApplyPMA(col) : col;
		
		// Five columns by five rows give 25 quads and 100 vertices, or 24 quads when centerType is
		// Invisible.
		for (int x = 0; x < 5; ++x)
		{
			int x2 = x + 1;
			
			for (int y = 0; y < 5; ++y)
			{
				// With an invisible centre, the middle band (2,2) is skipped.
				if (centerType == AdvancedType.Invisible && x == 2 && y == 2) continue;
				
				int y2 = y + 1;
				
				verts.Add(new Vector3(m_TempPos[x].x, m_TempPos[y].y));
				verts.Add(new Vector3(m_TempPos[x].x, m_TempPos[y2].y));
				verts.Add(new Vector3(m_TempPos[x2].x, m_TempPos[y2].y));
				verts.Add(new Vector3(m_TempPos[x2].x, m_TempPos[y].y));
				
				uvs.Add(new Vector2(m_TempUVs[x].x, m_TempUVs[y].y));
				uvs.Add(new Vector2(m_TempUVs[x].x, m_TempUVs[y2].y));
				uvs.Add(new Vector2(m_TempUVs[x2].x, m_TempUVs[y2].y));
				uvs.Add(new Vector2(m_TempUVs[x2].x, m_TempUVs[y].y));
				
				cols.Add(c);
				cols.Add(c);
				cols.Add(c);
				cols.Add(c);
			}
		}
	}
	
	/// <summary>
	/// Proper methdo to sliced image.
	/// </summary>
	private void oldOnFill( BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols )
	{
		// Sizes the mesh from the transform's local scale, clamped at zero, rather than from width
		// and height.
		Vector3 localSize = cachedTransform.localScale;
		localSize.x = Mathf.Max(0, localSize.x);
		localSize.y = Mathf.Max(0, localSize.y);
		
		Rect widgetRect = new Rect(0, 0, localSize.x, localSize.y);
		Rect innerRect = mCurrentCenterPos;
		RectHelper.Clamp(widgetRect, ref innerRect);
		
		
		Vector2[]	inner 	= new Vector2[6];
		Vector2[]	uv		= new Vector2[6];
			
		
		Texture tex = mainTexture;	
		
		inner[0] 	= Vector2.zero;
		inner[1]	= Vector2.zero;
		inner[2]	= Vector2.zero;
			
		inner[3]	= new Vector2(1,-1);
		inner[4] 	= new Vector2(1,-1);
		inner[5]	= new Vector2(1,-1);
		
		if (tex != null) {
			var pixelSize = atlas.pixelSize;
			
			float borderLeft = (mInnerUV.xMin - mOuterUV.xMin) * pixelSize;
			float borderRight = (mOuterUV.xMax - mInnerUV.xMax) * pixelSize;
			float borderTop = (mInnerUV.yMax - mOuterUV.yMax) * pixelSize;
			float borderBottom = (mOuterUV.yMin - mInnerUV.yMin) * pixelSize;
			
			float innerLeft = innerRect.xMin * pixelSize;
			float innerRight = (localSize.x - innerRect.xMax) * pixelSize;
			float innerTop = (-innerRect.yMin) * pixelSize;
			float innerBottom = -(localSize.y - innerRect.yMax) * pixelSize;
			
			Vector2 innerNorm = new Vector2(innerLeft /localSize.x, innerTop / localSize.y);
			Vector2 endInnerNorm = new Vector2(innerRight /localSize.x, innerBottom / localSize.y);


			Vector2 normSize = new Vector2(localSize.x / tex.width, localSize.y / tex.height);
			
			Vector2 borderLeftTopNorm = new Vector2( borderLeft / normSize.x, borderTop / normSize.y);
			Vector2 borderRightDestNorm = new Vector2( borderRight / normSize.x, borderBottom / normSize.y);
			
			//side support
			borderLeftTopNorm += innerNorm;
			borderRightDestNorm += endInnerNorm;


			// Cuts here are fractions of the widget, x from 0 to 1 and y from 0 down to -1, with
			// gap plus border measured in from each side.
			inner[0].x = 0f;
			inner[1].x = innerNorm.x;
			inner[2].x = borderLeftTopNorm.x;
			inner[3].x = 1 - borderRightDestNorm.x;
			inner[4].x = 1 - endInnerNorm.x;
			inner[5].x = 1f;

			inner[0].y = 0f;
			inner[1].y = innerNorm.y;
			inner[2].y = borderLeftTopNorm.y;
			inner[3].y = -1 - borderRightDestNorm.y;
			inner[4].y = -1 - endInnerNorm.y;
			inner[5].y = -1f;
			
			Vector2 innerPixelSupport = new Vector2( 1f / tex.width, 1f / tex.height);
			
			uv[0] = new Vector2( mOuterUV.xMin + innerPixelSupport.x, mOuterUV.yMax - innerPixelSupport.y);
			uv[1] = new Vector2( mOuterUV.xMin + innerPixelSupport.x, mOuterUV.yMax - innerPixelSupport.y);
			uv[2] = new Vector2 (mInnerUV.xMin, mInnerUV.yMax);
			uv[3] = new Vector2 (mInnerUV.xMax, mInnerUV.yMin);
			uv[4] = new Vector2( mOuterUV.xMax - innerPixelSupport.x, mOuterUV.yMin + innerPixelSupport.y);
			uv[5] = new Vector2( mOuterUV.xMax - innerPixelSupport.x, mOuterUV.yMin + innerPixelSupport.y);
		} else
		{
			for(int xIdx = 0; xIdx < 6; ++xIdx)
			uv[xIdx] = Vector2.zero;
		}
		
		Color32 col = atlas.premultipliedAlpha ? NGUITools.ApplyPMA(color) : color;
        for( int ix = 0; ix < 5; ++ix )
		{
            int ixP = ix + 1;
            for (int iy = 0; iy < 5; ++iy)
            {
				int iyP = iy+1;
				
                verts.Add(new Vector3(inner[ixP].x, inner[iy].y, 0));
                verts.Add(new Vector3(inner[ixP].x, inner[iyP].y, 0));
                verts.Add(new Vector3(inner[ix].x, inner[iyP].y, 0));
                verts.Add(new Vector3(inner[ix].x, inner[iy].y, 0));
				
				uvs.Add(new Vector2( uv[ixP].x, uv[iy].y));
				uvs.Add(new Vector2( uv[ixP].x, uv[iyP].y));
				uvs.Add(new Vector2( uv[ix].x, uv[iyP].y));
				uvs.Add(new Vector2( uv[ix].x, uv[iy].y));
			
				cols.Add(col);
				cols.Add(col);
				cols.Add(col);
				cols.Add(col);
            }
        }
	}
	
	private void updateCenter()
	{
		// Scales the rect about its centre. Example: m_CenterPos (10, 20, 40, 30) with scale 2
		// gives width 80, height 60, x 10 - 20 = -10 and y 20 - 15 = 5, keeping the midpoint at
		// (30, 35).
		mCurrentCenterPos.width = m_CenterPos.width * mCenterScale;
		mCurrentCenterPos.height = m_CenterPos.height * mCenterScale;
		mCurrentCenterPos.x = m_CenterPos.x - ( mCurrentCenterPos.width - m_CenterPos.width) / 2f;
		mCurrentCenterPos.y = m_CenterPos.y - ( mCurrentCenterPos.height - m_CenterPos.height) / 2f;

		mLastCenterScale = mCenterScale;
		// Recording the scale stops OnUpdate from calling updateCenter again until mCenterScale
		// changes; MarkAsChanged gets the mesh refilled with the new rect.
		MarkAsChanged();
	}
	
	public void Reset()
	{
		mCenterScale = 1f;
		updateCenter();
	}
}
