/// <summary>
/// Runs the crafting that the craft window shows.
/// </summary>
public class CraftPresenter
{
}
