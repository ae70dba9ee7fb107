/*
 * After Init, sends errors, exceptions and failed asserts from Unity's log as crash reports. It
 * skips messages starting with a listed prefix and stacks containing a listed entry. Each distinct
 * pair of stack and message is sent at most once per set created by Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogListener
{

    // message prefixes to ignore.
    static string[] notNeedToSendExceptionsMessageStart = new string[] {	"Closing file /storage/", 
		"[EGL] Unable to acquire context", 
		"Exception: Billing service unavailable on device", 
		"Exception: [BankBehavior] QueryInventoryFailed", 
		"Exception: Error checking for billing v3 support", 
		"Exception: [dlc.LoadingBundle] load timout", 
		"Assertion failed on expression: 'm_InstanceID != InstanceID_None'"  };

	static string[] notNeedToSendExceptionStack = new string[] {"UISprite.MakePixelPerfect"};


    private static HashSet<string> s_Stacks;

    static Application.LogCallback cc;

    public static void Init()
    {
        s_Stacks = new HashSet<string>();
        // The set is created before subscribing because handleLog adds to it.
        Application.logMessageReceived += handleLog;
    }

    private static void handleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert)
        {
            if (NeedToSend(logString, stackTrace))
            {
                // Add returns false for a pair already seen, so repeats are dropped; an error
                // logged every frame with the same stack is sent only once.
                if (s_Stacks.Add(stackTrace + logString))
                {
                    SingletonBehaviour<RequestBehaviour>.instance.SendCrashReport(logString, stackTrace);
                }
            }
        }
    }
	
	static bool NeedToSend(string logString, string stackTrace){
		for(int i = 0; i < notNeedToSendExceptionsMessageStart.Length; i++){
			if(logString.StartsWith(notNeedToSendExceptionsMessageStart[i])){
				return false;
			}
		}
		
		for(int i = 0; i < notNeedToSendExceptionStack.Length; i++){
			if(stackTrace.Contains(notNeedToSendExceptionStack[i])){
				return false;
			}
		}
		
		return true;
	}
}
