/*
 * A resource view that does nothing: change animations fly toward the top panel itself, and deltas
 * are ignored.
 */
using UnityEngine;

public class TopPanelMockResourceView : ITopPanelResourceView
{
    public Transform targetTransform
    {
        get
        {
            return TopPanel.instance.transform;
        }
    }

    public void AddDelta(int delta)
    {
    }

    public void OnStartAnimation(int delta)
    {
    }
}
