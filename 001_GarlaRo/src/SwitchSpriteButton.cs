/*
 * Cycles through its objects on click: Awake activates the first, and each click hides the current
 * object and shows the next, wrapping back to index 0.
 */
using UnityEngine;

public class SwitchSpriteButton : MonoBehaviour
{
    public GameObject[] sprites;

    int mIndex;

    void Awake()
    {
        sprites[mIndex].gameObject.SetActive(true);
    }

    void OnClick()
    {
        sprites[mIndex].gameObject.SetActive(false);

        IncrementIndexCircular();

        sprites[mIndex].gameObject.SetActive(true);
    }

    void IncrementIndexCircular()
    {
        ++mIndex;

        if (mIndex >= sprites.Length)
            mIndex = 0;
    }
}
