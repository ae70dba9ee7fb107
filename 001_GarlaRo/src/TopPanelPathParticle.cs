/*
 * Adds one instance of the effect prefab under fxRoot on each AddFX call, but only while
 * animations are enabled in settings.
 */
using UnityEngine;

public class TopPanelPathParticle : MonoBehaviour
{
    public GameObject fxRoot;
    public GameObject fxPrefab;

    public void AddFX()
    {
        if (Settings.animationsEnabled)
        {
            GameObjectUtils.AddChild(fxRoot, fxPrefab, true, true);
        }
    }
}
