using System.Globalization;
using System.Xml;

/// <summary>
/// A pack of consumables sold as one, as item-pack promotions list them.
/// </summary>
public class PackItem : Consumable
{
	/// <summary>
	/// The percentage off, as the catalogue's discount gives it.
	/// </summary>
	public float discount { get; set; }

	/// <summary>
	/// The store's product (bankCard) the pack is bought as; empty for none.
	/// </summary>
	public string bankCard { get; set; }

	public override void Parse(XmlElement a_xml)
	{
		base.Parse(a_xml);
		float percent;
		float.TryParse(a_xml.GetAttribute("discount"), NumberStyles.Float, CultureInfo.InvariantCulture, out percent);
		discount = percent;
		bankCard = a_xml.GetAttribute("bankCard");
	}
}
