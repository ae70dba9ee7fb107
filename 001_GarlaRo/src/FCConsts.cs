using UnityEngine;


/// <summary>
/// buildTag is a static field, not a const, so it can be reassigned at runtime.
/// </summary>
public static class FCConsts
{
    /// <summary>
    /// Package name uniquely defining the app on the mobile platform
    /// </summary>
    public const string PACKAGE_NAME = "com.ixvevik.garlaro";

    /// <summary>
    /// Android market URL
    /// </summary>
    public const string APP_MARKET_URL = "market://details?id=com.ixvevik.garlaro";

    /// <summary>
    /// The build tag contains date and internal build number relative the started release
    /// build tag format is {date} {release type: alpha, beta, rc(release candidate), release, prod} {internal build number}
    /// </summary>
    public static string buildTag = "04.Apr.2017 rc " + 339;
}
