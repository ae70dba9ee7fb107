/*
 * Checks item icons and UI widgets: the sliced frame fill, grey sprites, anchored sprites, group
 * tinting, the tk2d sprite widget, and the item views and item dialog drawn from the shop's
 * content. Atlas builds an in-memory atlas holding one sprite with 5-pixel borders. FrameQuads
 * fills a frame and keeps the first vertex of every four, one per quad. Tests that need shop items
 * start the game and wait for the data manager first, and the icon and dialog prefabs are
 * registered with Resources before they are loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemViewTests
{
	private static UIAtlas Atlas()
	{
		// The atlas holds a single 32x32 sprite named frame, with 5-pixel borders on every side,
		// over a 64x64 texture.
		UIAtlas atlas = new GameObject("atlas").AddComponent<UIAtlas>();
		atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored")) { mainTexture = new Texture2D(64, 64) };
		atlas.spriteList.Add(new UISpriteData { name = "frame", width = 32, height = 32, borderLeft = 5, borderRight = 5, borderTop = 5, borderBottom = 5 });
		return atlas;
	}

	/// <summary>The first corner of each quad FillSlicedSprite emits for a 100x100 frame whose centre
	/// rectangle is (30,20) 40x50, counted from the top left.</summary>
	private static (float, float)[] FrameQuads(UIBasicSprite.AdvancedType a_center)
	{
		FillSlicedSprite frame = new GameObject("frame").AddComponent<FillSlicedSprite>();
		frame.atlas = Atlas();
		frame.spriteName = "frame";
		frame.width = 100;
		frame.height = 100;
		frame.centerType = a_center;
		frame.centerPos = new Rect(30, 20, 40, 50);
		BetterList<Vector3> verts = new BetterList<Vector3>();
		frame.OnFill(verts, new BetterList<Vector2>(), new BetterList<Color32>());
		// Each quad is four vertices, so 100 vertices give 25 quads.
		return Enumerable.Range(0, verts.size / 4).Select(q => (verts[q * 4].x, verts[q * 4].y)).ToArray();
	}

	[Fact]
	public void FillSlicedSpriteBandsFollowTheSetCentre()
	{
		(float, float)[] quads = FrameQuads(UIBasicSprite.AdvancedType.Sliced);
		// Five columns by five rows. The frame is centred, so its left edge is -50, the centre's
		// left edge is -50 + 30 = -20 and its right edge is -20 + 40 = 20. From the top at 50, the
		// centre runs from 50 - 20 = 30 down to 30 - 50 = -20, and the borders then inset each
		// edge by 5.
		Assert.Equal(25, quads.Length);
		// Side strips up to the centre rectangle, then the sprite's 5-pixel borders.
		Assert.Equal(new[] { -50f, -20f, -15f, 15f, 20f }, quads.Select(q => q.Item1).Distinct());
		Assert.Equal(new[] { -50f, -20f, -15f, 25f, 30f }, quads.Select(q => q.Item2).Distinct());
	}

	[Fact]
	public void FillSlicedSpriteInvisibleCentreLeavesOnlyTheMiddleBandEmpty()
	{
		(float, float)[] quads = FrameQuads(UIBasicSprite.AdvancedType.Invisible);
		// An invisible centre drops only the quad starting at (-15, -15), leaving 24 quads.
		Assert.Equal(24, quads.Length);
		Assert.DoesNotContain((-15f, -15f), quads);
		Assert.Contains((-20f, -20f), quads);
	}

	[Fact]
	public void GreySpritesDrawWithTheGreyShader()
	{
		UISpriteGrey grey = new GameObject("grey").AddComponent<UISlicedSpriteGrey>();
		grey.atlas = Atlas();
		// Setting Simple still reads back as Sliced. The shader is the grey one, and the material
		// draws the atlas's texture.
		grey.type = UIBasicSprite.Type.Simple;
		Assert.Equal("Unlit/Transparent Grey", grey.shader.name);
		Assert.Same(grey.atlas.texture, grey.material.mainTexture);
		Assert.Equal(UIBasicSprite.Type.Sliced, grey.type);
	}

	[Fact]
	public void CustomAnchoredSpriteKeepsItsOffsetsAndMinimumWidth()
	{
		UIWidget parent = new GameObject("parent").AddComponent<UIWidget>();
		parent.width = 300;
		parent.height = 200;
		CustomAnchoredUISprite sprite = NGUITools.AddChild(parent.gameObject).AddComponent<CustomAnchoredUISprite>();
		sprite.SetAnchor(parent.gameObject);
		// Each anchor lies 10 outside the parent, so 300x200 becomes 320x220. At a parent width of
		// 50 the sprite would be 70 wide, but it stays at its minimum of 100.
		Assert.Equal(new[] { -10, 10, 10, -10 }, new[] { sprite.leftAnchor, sprite.rightAnchor, sprite.topAnchor, sprite.bottomAnchor }.Select(a => a.absolute));
		Assert.Equal(320, sprite.width);
		Assert.Equal(220, sprite.height);

		parent.width = 50;
		sprite.UpdateAnchors();
		Assert.Equal(100, sprite.width);
	}

	[Fact]
	public void Tk2dGroupTintTintsEverySpriteBelowIt()
	{
		GameObject root = new GameObject("tinted");
		tk2dSprite pink = NGUITools.AddChild(root).AddComponent<tk2dSprite>();
		pink.color = new Color(1f, 0.5f, 1f, 1f);
		tk2dSprite deep = NGUITools.AddChild(NGUITools.AddChild(root)).AddComponent<tk2dSprite>();
		Tk2dGroupTint tint = root.AddComponent<Tk2dGroupTint>();
		// One frame runs before the tint changes, and another applies the change.
		EngineHost.Frame();

		tint.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		EngineHost.Frame();
		// The tint multiplies each sprite's own colour: pink (1, 0.5, 1) times 0.5 gives (0.5,
		// 0.25, 0.5). The nested sprite, starting at white, takes the tint as it is, at any depth.
		Assert.Equal(new Color(0.5f, 0.25f, 0.5f, 1f), pink.color);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), deep.color);
	}

	/// <summary>Starts the game and runs until its content (the sprite collections' index and the
	/// shop's catalogue) is in.</summary>
	private static void StartWithContent()
	{
		GameHost.Start();
		Assert.True(EngineHost.RunUntil(() => GameModel.instance.dataManager.inited, 10));
	}

	/// <summary>An icon prefab as item views and the item dialog take it: a tk2d sprite drawn
	/// through a widget, never enabled itself.</summary>
	private static GameObject IconPrefab()
	{
		Resources.RegisterPrefab("ItemIcon", "tk2dSprite", "TK2DSpriteWidget");
		return Resources.Load<GameObject>("ItemIcon");
	}

	private static ItemView ShowDress(GameObject a_holder, Vector2? a_maxSize)
	{
		return ItemView.ShowItemIcon(Shop.Instance.GetClothById(103), a_holder, IconPrefab(), new Vector3(200f, 200f, 1f), 1, a_maxSize);
	}

	[Fact]
	public void ShowItemIconDrawsAClipAndLayeredParts()
	{
		StartWithContent();
		ItemsEditorSlot slot = new GameObject("slot").AddComponent<ItemsEditorSlot>();
		slot.IconHolder = new GameObject("holder");
		slot.IconPrefab = IconPrefab();
		GameObject holder = new GameObject("holder");
		// A collection loaded already draws at once, before a listener could hear OnAllItemsDrawn.
		ItemView[] views = { slot.SetItem(new ItemResourceData("cloth_101", null)), ShowDress(holder, null) };

		// Waits up to 5 seconds for both views to finish drawing.
		Assert.True(EngineHost.RunUntil(() => views.All(v => !v.drawingInProgress), 5));
		Assert.Equal("cloth_101", slot.IconHolder.GetComponentInChildren<tk2dSprite>().GetCurrentSpriteDef().name);
		tk2dSprite[] layers = holder.GetComponentsInChildren<tk2dSprite>();
		// Dress 103 draws as two parts, cloth_103 and cloth_103_back, in that child order.
		Assert.Equal(new[] { "cloth_103", "cloth_103_back" }, layers.Select(s => s.GetCurrentSpriteDef().name));
		// The part's x, y and z slot (2 is in front of 1), and its rotation.
		Assert.Equal(new Vector3(0f, 0f, -10.1f), layers[0].transform.localPosition);
		Assert.Equal(new Vector3(16f, 0f, -10f), layers[1].transform.localPosition);
		Assert.Equal(10f, layers[1].transform.localRotation.eulerAngles.z, 3);
	}

	[Fact]
	public void ItemViewShrinksToItsMaximumSizeButNeverEnlarges()
	{
		StartWithContent();
		// Each 64-unit part is scaled by 100 / 200 * 4 = 2 and drawn at 200, so 25600 square; the
		// second sits 16 to the right: 25616 x 25600 in all.
		foreach ((Vector2 max, float scale) in new[] { (new Vector2(50f, 100f), 400f * 50f / 25616f), (new Vector2(30000f, 30000f), 400f) })
		{
			// For the 50x100 limit the width binds, because 50 / 25616 is smaller than 100 /
			// 25600, giving a scale of 400 * 50 / 25616, about 0.78. The 30000 limit exceeds the
			// icon, so the scale stays at 400 and does not grow.
			GameObject holder = new GameObject("holder");
			ItemView view = ShowDress(holder, max);
			Assert.True(EngineHost.RunUntil(() => !view.drawingInProgress, 5));
			foreach (tk2dSprite layer in holder.GetComponentsInChildren<tk2dSprite>())
			{
				Assert.Equal(scale, layer.scale.x * layer.transform.localScale.x, 3);
				Assert.Equal(scale, layer.scale.y * layer.transform.localScale.y, 3);
			}
		}
	}

	private static ItemDialog Dialog()
	{
		Resources.RegisterPrefab("ItemDialog", "ItemDialog");
		ItemDialog dialog = Object.Instantiate(Resources.Load<GameObject>("ItemDialog")).GetComponent<ItemDialog>();
		foreach (UIGrid table in new[] { dialog.statsTable, dialog.bonusTable, dialog.colorTable, dialog.styleTable })
		{
			// The four tables are placed under tablesRoot, and the arrows and parameter prefab are
			// supplied before the dialog is used.
			table.transform.SetParent(dialog.tablesRoot, false);
		}
		dialog.arrows = new[] { new GameObject("down"), new GameObject("up") };
		dialog.tk2dParamPrefab = IconPrefab().GetComponent<tk2dSprite>();
		return dialog;
	}

	[Fact]
	public void ItemDialogClosesOnTheSameItemADragOrATapElsewhere()
	{
		StartWithContent();
		ItemDialog dialog = Dialog();
		Item dress = Shop.Instance.GetClothById(103);
		UIScrollView list = new GameObject("list").AddComponent<UIScrollView>();
		dialog.Init(list);
		// As the screen holding both joins them.
		ItemDialogTapListener listener = new GameObject("listener").AddComponent<ItemDialogTapListener>();
		listener.OnOtherClicked += dialog.ForceClose;

		// Another item, then the same one again, while the icons still load.
		dialog.Show(Vector3.up, Shop.Instance.GetClothById(101));
		dialog.Show(Vector3.up, dress);
		dialog.Show(Vector3.up, dress);
		// Showing the item that is already open closes the dialog. After 101, then the dress, then
		// the dress again, the dialog is closed, and its collider stays off once the icons load.
		Assert.False(dialog.IsOpen());
		EngineHost.RunFrames(3);
		Assert.False(dialog.dialogCollider.enabled);

		dialog.Show(Vector3.up, dress);
		EngineHost.RunFrames(3);
		// Opened again and loaded, the collider is on, and a drag start on the list closes the
		// dialog.
		Assert.True(dialog.dialogCollider.enabled);
		list.onDragStarted();
		Assert.False(dialog.IsOpen());

		dialog.Show(Vector3.up, dress);
		// The first click after Show leaves the dialog open; only the second click closes it.
		UICamera.onClick(null);
		Assert.True(dialog.IsOpen());
		UICamera.onClick(null);
		Assert.False(dialog.IsOpen());
	}

	[Fact]
	public void Tk2dSpriteWidgetDrawsItsSpriteWithTheShaderAskedFor()
	{
		GameObject go = new GameObject("icon");
		// Built inactive so the sprite, widget and texture are all in place before the object is
		// enabled.
		go.SetActive(false);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<TK2DSpriteWidget>();
		tk2dSpriteFromTexture build = go.AddComponent<tk2dSpriteFromTexture>();
		build.texture = new Texture2D(64, 32) { name = "t" };
		build.ForceBuild();
		go.transform.localScale = new Vector3(2f, 2f, 1f);
		go.SetActive(true);
		TK2DSpriteWidget widget = go.GetComponent<TK2DSpriteWidget>();
		Assert.Equal("Unlit/Transparent Colored", widget.shader.name);
		// Changing shaderType swaps the shader at once.
		widget.shaderType = TK2DSpriteWidget.EShaderType.Grey;
		Assert.Equal("Unlit/Transparent Grey", widget.shader.name);

		BetterList<Vector3> verts = new BetterList<Vector3>();
		widget.OnFill(verts, new BetterList<Vector2>(), new BetterList<Color32>());
		// A 64x32 texture at 64 pixels a unit, the object's scale of 2 moved onto the sprite.
		Assert.Equal(new[] { new Vector3(-1f, -0.5f), new Vector3(-1f, 0.5f), new Vector3(1f, 0.5f), new Vector3(1f, -0.5f) }, verts.ToArray());
		// The width reads 2, which is 64 pixels at 64 pixels a unit times the scale of 2.
		Assert.Equal(2, widget.width);
	}
}
