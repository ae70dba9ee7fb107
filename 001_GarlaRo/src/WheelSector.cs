/*
 * Holds the slot views belonging to one wheel sector.
 */
using UnityEngine;

public class WheelSector : MonoBehaviour
{
    public WheelOfFortuneSlot[] Slots;
}
