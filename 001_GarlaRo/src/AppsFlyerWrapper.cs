/*
 * Reports app launches, real-network logins and purchases to AppsFlyer. The constructor sets the
 * device's unique identifier as the customer ID, records a launch and subscribes to static game
 * events. Dispose unsubscribes and clears the cached state, so a wrapper should be disposed before
 * another is created, or each event would be reported once per live wrapper.
 */
using System.Collections.Generic;
using System.Globalization;
using Communication;
using FCCommon;
using System;

public class AppsFlyerWrapper : IDisposable
{
    public AppsFlyerWrapper()
    {
        AppsFlyer.setCustomerUserID(UnityEngine.SystemInfo.deviceUniqueIdentifier);
        AppsFlyer.trackAppLaunch();
        GameEventsDispatcher.OnPurchaseComplete += OnPurchaseComplete;
        GameEventsDispatcher.OnUserLoginIn += OnUserLoginIn;
    }

    public void Dispose()
    {
        GameEventsDispatcher.OnPurchaseComplete -= OnPurchaseComplete;
        GameEventsDispatcher.OnUserLoginIn -= OnUserLoginIn;
        mCurrencyCodeIsSet = false;
        mUserID = null;
    }

    /// <summary>
    /// Only the first currency code in a wrapper's lifetime is passed on; later calls are ignored
    /// until Dispose resets the flag.
    /// </summary>
    public void SetCurrencyCode(string currency)
    {
        if(mCurrencyCodeIsSet)
            return;

        AppsFlyer.setCurrencyCode(currency);
        mCurrencyCodeIsSet = true;
    }

    private void OnUserLoginIn(bool realSocialNetwork)
    {
        if(realSocialNetwork)
        {
            AppsFlyer.trackEvent("af_login", string.Empty);
        }
    }

    private void OnPurchaseComplete(string currencyCode, float priceValue)
    {
        var prms = new Dictionary<string, string>();
        prms.Add("af_currency", currencyCode);
        // Invariant culture keeps the decimal point a dot, so 4.99 is sent as "4.99" and not as
        // "4,99" on locales that use a comma.
        prms.Add("af_revenue", priceValue.ToString(CultureInfo.InvariantCulture));
        prms.Add("af_quantity", "1");
        AppsFlyer.trackRichEvent("af_purchase", prms);
    }

    public string GetUserID()
    {
        // The ID is fetched once and then cached; a null or empty result is fetched again on the
        // next call.
        if(string.IsNullOrEmpty(mUserID))
        {
            mUserID = AppsFlyer.GetUserId();
        }

        return mUserID;
    }

    private bool mCurrencyCodeIsSet;
    private string mUserID;
}
