using System;

/// <summary>
/// A group of items as the items editor (ItemsManager) lists them.
/// </summary>
[Serializable]
public class ItemGroup
{
}
