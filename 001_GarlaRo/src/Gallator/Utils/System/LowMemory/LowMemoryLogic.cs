/*
 * Decides whether the app runs in a low-memory environment, and shows a warning after a suspected
 * memory crash. Init creates the crash detector and the SystemInfo-based checker. It then forwards
 * app pause and quit events to the detector. Until Init runs there is no checker, so memoryLevel
 * reports Low and isLowMemoryEnvironment is true.
 */
using UnityEngine;
using Gallator.Utils.System.LowMemory.Checker;

namespace Gallator.Utils.System.LowMemory
{
    public static class LowMemoryLogic
    {
        public static bool isLowMemoryEnvironment
        {
            get
            {
                // Compares by the enum's underlying values, so every level declared before Normal
                // counts as low memory.
                return memoryLevel < EMemoryLevel.Normal;
            }
        }

        public static EMemoryLevel memoryLevel
        {
            get
            {
                if (mMemoryChecker == null)
                {
                    // Before Init there is no checker, so this fallback makes code that runs early
                    // behave as on a low-memory device.
                    return EMemoryLevel.Low;
                }

                return mMemoryChecker.memoryLevel;
            }
        }

        private const string LOW_MEMORY_LOCALIZATION_KEY = "ET_LOW_MEMORY_WARNING";
        private static ILowMemoryChecker mMemoryChecker;
        private static MemoryCrashDetector mMemoryCrashDetector;

        public static void Init()
        {
            mMemoryCrashDetector = new MemoryCrashDetector();
            SetupMemoryChecker();

            SingletonBehaviour<EventDispatcher>.instance.OnAppPaused += OnApplicationPause;
            SingletonBehaviour<EventDispatcher>.instance.OnAppQuit += OnApplicationQuit;
        }

        private static void SetupMemoryChecker()
        {
            mMemoryChecker = new SystemInfoMemoryChecker();
        }

        public static void ShowMessageIfNeeded()
        {
            if (IsMessageNeeded())
            {
                Statistics.StatisticsEvent.OnOutOfMemoryAlertShown();
                winSystem.WinHelper.ShowInfoMessage(LOW_MEMORY_LOCALIZATION_KEY);
            }
        }

        private static bool IsMessageNeeded()
        {
            // Needs both a low-memory level and a crash on the previous launch. It reads the
            // detector created in Init, so Init must come first.
            return isLowMemoryEnvironment && mMemoryCrashDetector.hadCrashOnPreviousLaunch;
        }

        private static void OnApplicationPause(bool pause)
        {
            mMemoryCrashDetector.OnApplicationPause(pause);
        }

        private static void OnApplicationQuit()
        {
            // Quitting is passed to the detector as a pause, so both exit paths reach it the same
            // way.
            mMemoryCrashDetector.OnApplicationPause(true);
        }
    }
}
