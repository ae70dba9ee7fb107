/// <summary>
/// A piece of house furniture that crafts items from resources.
/// </summary>
public class Furniture
{
	/// <summary>
	/// A resource that a craft takes.
	/// </summary>
	public class ResourceInfo_t
	{
	}
}
