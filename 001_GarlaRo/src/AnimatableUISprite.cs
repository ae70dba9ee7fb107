/*
 * Copies the public color field onto the UISprite on the same object each frame, also in edit
 * mode, so the color can be animated; Awake first takes the sprite's own color.
 */
using UnityEngine;
[ExecuteInEditMode]
public class AnimatableUISprite : MonoBehaviour
{
    private UISprite sprite;

    public Color color = Color.white;

    private void Awake()
    {
        sprite = GetComponent<UISprite>();
        if (sprite != null)
        {
            color = sprite.color;
        }
    }

    private void Update()
    {
        if (sprite != null && sprite.color != color)
        {
            sprite.color = color;
        }
    }
}
