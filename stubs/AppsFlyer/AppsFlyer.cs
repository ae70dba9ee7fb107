// Stand-in for the AppsFlyer attribution SDK (class AppsFlyer): writes each call with its values
// to the log; the AppsFlyer id is made on the first ask, as the SDK makes one on install.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
	private static string sUserId;

	public static void setCustomerUserID(string id)
	{
		Debug.Log("AppsFlyer: setCustomerUserID " + id);
	}

	public static void trackAppLaunch()
	{
		Debug.Log("AppsFlyer: trackAppLaunch");
	}

	public static void setCurrencyCode(string currencyCode)
	{
		Debug.Log("AppsFlyer: setCurrencyCode " + currencyCode);
	}

	public static void trackEvent(string eventName, string eventValue)
	{
		Debug.Log("AppsFlyer: trackEvent " + eventName + " " + eventValue);
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Debug.Log("AppsFlyer: trackRichEvent " + eventName + " " + string.Join(" ", eventValues.Select(p => p.Key + "=" + p.Value)));
	}

	public static string GetUserId()
	{
		if (sUserId == null)
		{
			sUserId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + new System.Random().Next();
		}
		Debug.Log("AppsFlyer: GetUserId " + sUserId);
		return sUserId;
	}
}
