namespace winSystem
{
	/// <summary>
	/// How the windows that WinManager registers are kept: destroyed after closing (to save memory)
	/// or kept for the next showing.
	/// </summary>
	public class WindowToRegister
	{
		public static bool destroyAfterClosing { get; private set; }

		public static void SetOptionDestroyAfterClosing(bool a_destroy)
		{
			destroyAfterClosing = a_destroy;
		}
	}
}
