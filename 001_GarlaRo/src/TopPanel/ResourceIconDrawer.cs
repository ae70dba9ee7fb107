using UnityEngine;

/// <summary>
/// Draws a resource's icon: the given sprite, or the type's own ("icon_gold" for gold).
/// </summary>
public class ResourceIconDrawer : MonoBehaviour
{
	public UISprite icon;

	public void ShowData(UserResource a_resource, int a_depth, string a_spriteName = null)
	{
		icon.spriteName = a_spriteName ?? "icon_" + a_resource.type.ToString().ToLowerInvariant();
		icon.depth = a_depth;
		icon.MakePixelPerfect();
	}
}
