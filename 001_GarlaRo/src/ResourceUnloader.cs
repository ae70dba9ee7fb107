/*
 * Calls Unity's Resources.UnloadUnusedAssets, either at once or deferred through EventDispatcher.
 * Weak requests are only counted, and every eighth one schedules a deferred unload.
 */
using UnityEngine;

public static class ResourceUnloader
{
    private const int WEAK_UNLOAD_REQUEST_THRESHOLD = 7;
    private static int sWeakUnloadRequestCounter;

    public static void UnloadUnusedAssets(bool instant = false)
    {
        if(instant)
        {
            CallUnloadUnusedAssets();
        }
        else
        {
            SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(CallUnloadUnusedAssets, true);
        }
    }

    public static void WeakUnloadRequestCall()
    { 
        sWeakUnloadRequestCounter++;
        // The check is strictly greater than 7, so the eighth weak request since the last unload
        // schedules one.
        if(sWeakUnloadRequestCounter > WEAK_UNLOAD_REQUEST_THRESHOLD)
        {
            sWeakUnloadRequestCounter = 0;
            SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(CallUnloadUnusedAssets, true);
        }
    }

    private static void CallUnloadUnusedAssets()
    {
        // Any unload, instant or deferred, restarts the count of weak requests.
        sWeakUnloadRequestCounter = 0;
        Resources.UnloadUnusedAssets();
    }
}
