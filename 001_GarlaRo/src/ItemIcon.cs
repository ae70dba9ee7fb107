/*
 * Abstract base for item icons: subclasses set up in onInit from Awake and refresh in onUpdate
 * whenever SetData assigns m_Item.
 */
using UnityEngine;


public abstract class ItemIcon : MonoBehaviour
{
    protected Item m_Item;
        
    void Awake()
    {
        onInit();
    }

    public void SetData(Item item)
    {
        m_Item = item;

        onUpdate();
    }

    protected abstract void onInit();
    protected abstract void onUpdate();
}
