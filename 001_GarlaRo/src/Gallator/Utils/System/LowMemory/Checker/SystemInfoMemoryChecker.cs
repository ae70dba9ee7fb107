/*
 * Reads Unity's SystemInfo.systemMemorySize once, in the constructor, and maps it to a memory
 * level. That level is cached for the object's lifetime, so later changes in the device's reported
 * memory are not seen.
 */
using UnityEngine;

namespace Gallator.Utils.System.LowMemory.Checker
{
    public class SystemInfoMemoryChecker : ILowMemoryChecker
    {
        private const int BELOW_NORMAL_MEMORY_THRESHOLD = 512;
        private const int NORMAL_THRESHOLD = 768;
        private const int HIGH_THRESHOLD = 1024;

        private EMemoryLevel mMemoryLevel;

        public SystemInfoMemoryChecker()
        {
            int systemMemory = SystemInfo.systemMemorySize;
            // Each test is a strict greater-than, so a value equal to a threshold falls to the
            // level below: 2048 gives High, 1024 gives Normal, 768 gives BelowNormal, and 512 or
            // less gives Low.
            if (systemMemory > HIGH_THRESHOLD)
            {
                mMemoryLevel = EMemoryLevel.High;
            }
            else if (systemMemory > NORMAL_THRESHOLD)
            {
                mMemoryLevel = EMemoryLevel.Normal;
            }
            else if (systemMemory > BELOW_NORMAL_MEMORY_THRESHOLD)
            {
                mMemoryLevel = EMemoryLevel.BelowNormal;
            }
            else
            {
                mMemoryLevel = EMemoryLevel.Low;
            }
        }

        public EMemoryLevel memoryLevel
        {
            get
            {
                return mMemoryLevel;
            }
        }
    }
}
