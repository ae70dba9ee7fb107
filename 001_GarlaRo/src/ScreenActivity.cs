/*
 * Asks an Android Java helper to keep the screen on or let it sleep. Calls are compiled away
 * unless SA_ENABLED is defined.
 */
using UnityEngine;
using System.Diagnostics;

public static class ScreenActivity
{
    [Conditional("SA_ENABLED")]
    public static void SetKeepScreenOn(bool value)
    {
        AndroidJavaClass flagManager = new AndroidJavaClass("com.ixvevik.garlaro.ScreenFlagManager");
        // The flag is passed as an int: 1 for on, 0 for off.
        flagManager.CallStatic("SetKeepScreenOn", value ? 1 : 0);
    }
}
