/*
 * Holds inspector references: two text assets, a directory object, an editor slot and item groups.
 */
using System;
using UnityEngine;
public class ItemsManager : MonoBehaviour
{
    public TextAsset collInfo;

    public TextAsset collPath;

    public UnityEngine.Object configDirectory;

    public ItemsEditorSlot Slot;

    public ItemGroup[] Groups;
}
