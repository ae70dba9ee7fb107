using System.Xml;

/// <summary>
/// A consumable of the shop's catalogue: used up rather than worn.
/// </summary>
public class Consumable : Item
{
	/// <summary>
	/// Sold as a pack (a &lt;pack&gt; element) rather than on its own.
	/// </summary>
	public bool isPack { get; private set; }

	/// <summary>
	/// Marked new in the catalogue (new="1").
	/// </summary>
	public bool newItem { get; private set; }

	/// <summary>
	/// How many hours a used buff lasts; 0 for none.
	/// </summary>
	public int duration { get; private set; }

	public override void Parse(XmlElement a_xml)
	{
		base.Parse(a_xml);
		isPack = a_xml.Name == "pack";
		newItem = a_xml.GetAttribute("new") == "1";
		int hours;
		int.TryParse(a_xml.GetAttribute("duration"), out hours);
		duration = hours;
	}

	/// <summary>
	/// How many of the first four stats (K, I, C, energy) the item changes.
	/// </summary>
	public int GetStatsCount()
	{
		int count = 0;
		for (int i = 0; i < 4; i++)
		{
			if (!StringUtils.IsEmptyOrZero(stats[i]))
			{
				count++;
			}
		}
		return count;
	}
}
