namespace guidance
{
	/// <summary>
	/// A command run inside another one, which starts it and clears it; it reports its end through
	/// the callback it was made with.
	/// </summary>
	public abstract class NestedCommand
	{
		public abstract void Start();

		public abstract void Clear();
	}
}
