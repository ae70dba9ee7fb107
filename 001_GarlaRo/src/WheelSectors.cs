/*
 * Owns the wheel's sector slots. It fills them with prize data, dims every sector except the
 * winner, and can rebuild the slots evenly spaced from a prefab. Sector i sits at +step*i, so the
 * angle from GetSlotAngle is the wheel rotation that brings sector i to where sector 0 started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WheelSectors : MonoBehaviour
{
    public WheelOfFortuneSlot SectorPrefab;
    public int                SectorNum;
    public WOFSlotFXManager   slotFxManager;

    /// <summary>
    /// Filled lazily by UpdateSectors or rebuilt by EditorUpdate. Update needs it to be set.
    /// </summary>
    private List<WheelOfFortuneSlot> m_Sectors;
    private float                    m_AngleStep;
    private Transform                mTransf;
    /// <summary>
    /// Other code sets this to dim the sectors, and Update applies any change on the next frame.
    /// </summary>
    public float sectorsShading = 1f;
    private float sectorsOldShading = 1f;

    private void FillSlots() {
        mTransf = transform;
        m_Sectors = new List<WheelOfFortuneSlot>();
        // The order of children defines the slot indices passed to GetSlotData.
        foreach (Transform child in mTransf) {
            WheelOfFortuneSlot sector = child.GetComponent<WheelOfFortuneSlot>();
            m_Sectors.Add(sector);
        }
        m_AngleStep =  360.0f/SectorNum;
    }
    public void UpdateSectors()
    {
        if (m_Sectors == null) {
            FillSlots();
        }
        for (int i = 0; i < m_Sectors.Count; i++)
        {
            m_Sectors[i].Show(Singleton<WheelData>.instance.GetSlotData(i));
        }
        sectorsShading = 1f;
    }

    /// <summary>
    /// One full sector width.
    /// </summary>
    public float GetRandomDeviation()
    {
        return m_AngleStep * 1.0f;
    }

    /// <summary>
    /// The result is the step times the index, negated; for example, 8 sectors and index 3 give
    /// -135 degrees.
    /// </summary>
    public float GetSlotAngle(int index)
    {
        int pinIndex  = index ;
        float rotation = m_AngleStep * pinIndex;
        return -rotation;
    }

    public void StartAnimation() {
        // A negative winIndex means there is no winner, so no select animation plays.
        if (Singleton<WheelData>.instance.winIndex > -1) {
            slotFxManager.PlaySelectAnim();
        }
    }

    void Update() {
        if (sectorsShading != sectorsOldShading) {
            for (int i = 0; i < m_Sectors.Count; i++) {
                // The winning sector is skipped so it stays at full colour while the others dim.
                if (Singleton<WheelData>.instance.winIndex == i) continue;
                m_Sectors[i].UpdateShading(sectorsShading);
            }
            sectorsOldShading = sectorsShading;
        }
    }

    /// <summary>
    /// Context-menu command. It destroys all children, instantiates SectorNum prefabs at the
    /// wheel's centre, and rotates each one step further than the last. A zero or negative
    /// SectorNum leaves the wheel empty.
    /// </summary>
    [ContextMenu("RecreateSlots")]
    protected void EditorUpdate ()
    {
        m_Sectors = new List<WheelOfFortuneSlot>();
        GameObjectUtils.ClearChildren(transform);
        if(SectorNum <= 0)
            return;
        while (m_Sectors.Count < SectorNum)
        {
            WheelOfFortuneSlot sector = Instantiate(SectorPrefab);
            sector.transform.parent = transform;
            sector.transform.localPosition = Vector3.zero;
            sector.transform.localScale = Vector3.one;
            m_Sectors.Add(sector);
        }

        m_AngleStep = 360.0f/SectorNum;

        for (int i = 0; i < SectorNum; i++)
        {
            m_Sectors[i].transform.localRotation = Quaternion.Euler(0, 0, m_AngleStep * i);
        }
    }
}
