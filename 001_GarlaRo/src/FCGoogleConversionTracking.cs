/// <summary>
/// Reports game milestones as ad conversions. Init must run before any game event fires, because
/// each handler uses the reporter it creates. Init also subscribes the three handlers and turns on
/// automated usage reporting under the conversion id. Each handler reports its own label as
/// repeatable: the tutorial and level-up handlers send a value of "0", and the purchase handler
/// sends the price.
/// </summary>
public class FCGoogleConversionTracking
{
    private const string CONVERSION_ID = "YOUR_CONVERSION_ID";
    private const string LABEL_TUTORIAL = "YOUR_TUTORIAL_LABEL";
    private const string LABEL_LEVELUP = "YOUR_LEVELUP_LABEL";
    private const string LABEL_PURCHASE = "YOUR_PURCHASE_LABEL";

	private const int EVENT_LEVEL_INDEX = 5;

	private static GoogleConversionTracking.IReporter sReporter;

	public static void Init()
    {
        sReporter = GoogleConversionTracking.Factory.CreateReporter();
		GameEventsDispatcher.OnLevelUp += OnLevelUp;
		GameEventsDispatcher.OnAllTutorialsComplete += OnTutorialComplete;
		GameEventsDispatcher.OnPurchaseComplete += OnPurchaseComplete;
		sReporter.EnableAutomatedUsageReportingWithConversionID(CONVERSION_ID);
    }

	private static void OnLevelUp(int index)
	{
		// Only the level-up whose index equals EVENT_LEVEL_INDEX (5) is reported, so indexes 4 or
		// 6 send nothing.
		if (index == EVENT_LEVEL_INDEX)
			sReporter.ReportWithConversionID(CONVERSION_ID, LABEL_LEVELUP, "0", isRepeatable: true);
	}

	private static void OnTutorialComplete()
	{
		sReporter.ReportWithConversionID(CONVERSION_ID, LABEL_TUTORIAL, "0", isRepeatable: true);
	}

	private static void OnPurchaseComplete(string currencyCode, float priceValue)
	{
		sReporter.ReportWithConversionID(CONVERSION_ID, LABEL_PURCHASE, priceValue.ToString(), isRepeatable: true);
	}
}
