using UnityEngine;

/// <summary>
/// Draws one of the game's characters (the show host, the coach…) as a single sprite.
/// </summary>
public class CharacterDrawer : MonoBehaviour
{
	public tk2dSprite sprite;

	/// <summary>
	/// The sprite is the name followed by the mood and the variant: "pers_showman" and "_sad_big"
	/// draw "pers_showman_sad_big".
	/// </summary>
	public void ShowCharacter(string a_name, string a_mood, string a_variant)
	{
		CollectionManager.DrawImage(sprite, a_name + a_mood + a_variant);
	}
}
