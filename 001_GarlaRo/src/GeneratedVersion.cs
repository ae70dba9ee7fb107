/// <summary>
/// Holds fixed build identification constants; being const, each value is compiled directly into
/// any code that reads it.
/// </summary>
public static class GeneratedVersion {
    public const int COUNTER = 339;
    public const string INFO = "rc";
    public const string READABLE_VERSION = "2.6.25";
    public const string DATE = "04.Apr.2017";
    public const string MACHINE_NAME = "Builder’s Mac mini";
    public const string BUNDLE_ID = "com.ixvevik.garlaro";
}
