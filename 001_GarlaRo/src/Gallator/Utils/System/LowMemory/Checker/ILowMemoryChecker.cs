namespace Gallator.Utils.System.LowMemory.Checker
{
	/// <summary>
	/// The device's memory, from least to most.
	/// </summary>
	public enum EMemoryLevel
	{
		Low,
		BelowNormal,
		Normal,
		High
	}

	/// <summary>
	/// Tells how much memory the device has.
	/// </summary>
	public interface ILowMemoryChecker
	{
		EMemoryLevel memoryLevel { get; }
	}
}
