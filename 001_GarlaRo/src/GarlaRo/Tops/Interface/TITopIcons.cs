using UnityEngine;

namespace GarlaRo.Tops.Interface
{
	/// <summary>
	/// A category's icon beside its description.
	/// </summary>
	public class TITopIcons : MonoBehaviour
	{
		public UISprite icon;

		public void ShowIcon(string a_iconName)
		{
			icon.spriteName = a_iconName;
		}
	}
}
