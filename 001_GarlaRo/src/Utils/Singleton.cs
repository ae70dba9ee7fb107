/// <summary>
/// One shared instance of a plain class, created on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T sInstance;

	public static T instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new T();
			}
			return sInstance;
		}
	}
}
