using UnityEngine;

/// <summary>
/// The player's main stats. The order is the skills' order (K, I, C), then the house design.
/// </summary>
public static class StatType
{
	public enum EMain
	{
		Strength,
		Intellect,
		Style,
		HouseDesign
	}

	private static readonly string[] ICONS = { "stat_beauty", "stat_intellect", "stat_style", "stat_house_design" };
	private static readonly Color[] HEADERS = { new Color32(236, 94, 160, 255), new Color32(74, 144, 226, 255), new Color32(155, 89, 182, 255), new Color32(96, 186, 70, 255) };

	public static string GetIcon(EMain a_type)
	{
		return ICONS[(int)a_type];
	}

	/// <summary>
	/// The colour of a stat's headers.
	/// </summary>
	public static Color GetHeader(EMain a_type)
	{
		return HEADERS[(int)a_type];
	}
}
