/*
 * Memory checker that always reports the lowest level, Low.
 */
namespace Gallator.Utils.System.LowMemory.Checker
{
    public class DummyMemoryChecker : ILowMemoryChecker
    {
        public EMemoryLevel memoryLevel
        {
            get
            {
                return EMemoryLevel.Low;
            }
        }
    }
}
