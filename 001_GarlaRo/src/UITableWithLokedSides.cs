/// <summary>
/// A table that MinMaxButton lays out again after swapping its slots.
/// </summary>
public class UITableWithLokedSides : UITable
{
}
