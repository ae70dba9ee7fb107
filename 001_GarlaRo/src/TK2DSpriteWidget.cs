/*
 * Shows a tk2d sprite as an NGUI widget instead of through the sprite's own renderer. On enable it
 * hides the renderer and sprite, moves the transform scale into the sprite, and subscribes to
 * sprite changes. Each change resizes the widget from the sprite bounds. A new collection or
 * shader type removes the widget from its panel. OnFill emits the sprite's quads in a reordered
 * corner order.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(tk2dBaseSprite))]
[ExecuteInEditMode]
public class TK2DSpriteWidget: UIWidget
{
	public enum EShaderType
	{
		Simple,
		Grey,
		HSB,
		Solid,
	}
	/// <summary>
	/// Shared by all instances and built on the first shader read; a shader that Shader.Find cannot
	/// locate is stored as null.
	/// </summary>
	static Dictionary<EShaderType,Shader> s_Shaders;
	[HideInInspector,SerializeField]EShaderType m_ShaderType;
	tk2dBaseSprite m_Sprite;
	string m_CollectionName;
	Rect m_ViewRect;

	static void initShaders()
	{
		s_Shaders = new Dictionary<EShaderType,Shader>();
		s_Shaders.Add(EShaderType.Simple, Shader.Find("Unlit/Transparent Colored"));
		s_Shaders.Add(EShaderType.Grey, Shader.Find("Unlit/Transparent Grey"));
		s_Shaders.Add(EShaderType.HSB, Shader.Find("Unlit/Transparent HSB"));
		s_Shaders.Add(EShaderType.Solid, Shader.Find("Unlit/Transparent Solid"));
	}

	public override Material material {
		get {
			if (m_Sprite == null)
				return null;
			var sprite = m_Sprite.GetCurrentSpriteDef();
			if (sprite == null)
				return null;
			return sprite.material;
		}
		set {}
	}

	public override Shader shader {
		get {
			if (s_Shaders == null)
				initShaders();
			// Every enum value is added in initShaders, so the lookup always finds its key.
			return s_Shaders[m_ShaderType];
		}
		set {}
	}

	public override int minWidth { 
		get {
			return 0;
		}
	}
	
	public override int minHeight { 
		get {
			return 0; 
		}
	}

	/// <summary>
	/// Corners start at the sprite-bounds origin, in the order bottom-left, top-left, top-right,
	/// bottom-right.
	/// </summary>
	public override Vector3[] localCorners {
		get {
			float x0 = m_ViewRect.xMin;
			float y0 = m_ViewRect.yMin;
			
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			
			mCorners[0] = new Vector3(x0, y0);
			mCorners[1] = new Vector3(x0, y1);
			mCorners[2] = new Vector3(x1, y1);
			mCorners[3] = new Vector3(x1, y0);
			
			return mCorners; 
		}
	}

	public override Vector3[] worldCorners {
		get {
			// Transforms the shared corner array in place, so a localCorners result held earlier
			// is overwritten.
			mCorners = localCorners;
			var trans = cachedTransform;
			for (int i = 0; i < 4; i++)
				mCorners[i] = trans.TransformPoint(mCorners[i]);
			return mCorners;
		}
	}

	public EShaderType shaderType {
		get {
			return m_ShaderType;
		}
		set {
			if (m_ShaderType != value) {
				m_ShaderType = value;
				RemoveFromPanel();
			}
		}
	}

	protected override void OnEnable() 
	{
		if (m_Sprite == null) {
			GetComponent<Renderer>().enabled = false;
			m_Sprite = GetComponent<tk2dBaseSprite>();
			m_Sprite.enabled = false;
			var trans = transform;
			// For example, localScale (2,2,1) with sprite scale (1,1,1) becomes sprite scale
			// (2,2,1) and localScale one.
			if (trans.localScale != Vector3.one) {
				m_Sprite.scale = Vector3.Scale(trans.localScale, m_Sprite.scale);
				trans.localScale = Vector3.one;
			}
			m_Sprite.SpriteChanged += onSpriteChanged;
		}
		// Runs on every enable, not only the first, so size and collection are refreshed.
		onSpriteChanged(m_Sprite);
		base.OnEnable();
	}

	void onSpriteChanged(tk2dBaseSprite sprite)
	{
		updateSize();
		MarkAsChanged();
		var name = getCollectionName();
		if (m_CollectionName != name) {
			m_CollectionName = name;
			RemoveFromPanel();
		}
	}

	void updateSize()
	{
		if (m_Sprite == null)
			return;
		m_ViewRect = ItemView.GetSpriteBounds(m_Sprite);
		// The cast truncates, so a bounds width of 10.7 gives a width of 10.
		width = (int)m_ViewRect.width;
		height = (int)m_ViewRect.height;
	}

	string getCollectionName()
	{
		if (m_Sprite == null)
			return null;
		var collection = m_Sprite.Collection; 
		if (collection == null)
			return null;
		return collection.spriteCollectionName;
	}

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		var def = m_Sprite.GetCurrentSpriteDef();
		if (def == null)
			return;
		var positions = def.positions;
		var texCoords = def.uvs;
		var scale = m_Sprite.scale;
		var color = this.color * m_Sprite.color;
		// Alpha is finalAlpha times sprite alpha, replacing the alpha from the product above.
		color.a = finalAlpha * m_Sprite.color.a;

		// Each group of four tk2d vertices is reordered; the group at i=4 emits vertices 4, 6, 7,
		// 5.
		int[] indices = new int[]{ 0, 2, 3, 1 };
		for (int i = 0; i < positions.Length; i += 4) {
			for (int j = 0; j < indices.Length; j++) {
				int ind = indices[j] + i;
				verts.Add(Vector3.Scale(positions[ind], scale));
				uvs.Add(texCoords[ind]);
				cols.Add(color);
			}
		}
	}
}
