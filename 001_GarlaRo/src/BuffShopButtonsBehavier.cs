/*
 * Declares an empty component with no fields or behaviour.
 */
using GarlaRo.Packs;
using UnityEngine;

public class BuffShopButtonsBehavier : MonoBehaviour
{
}
