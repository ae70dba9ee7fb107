// Stand-in for Google's conversion tracking plug-in (class GoogleConversionTracking): its reporter
// writes each report to the log.
using UnityEngine;

public static class GoogleConversionTracking
{
	public interface IReporter
	{
		void EnableAutomatedUsageReportingWithConversionID(string conversionId);

		void ReportWithConversionID(string conversionId, string label, string value, bool isRepeatable);
	}

	public class ReporterFactory
	{
		public IReporter CreateReporter()
		{
			return new Reporter();
		}
	}

	private class Reporter : IReporter
	{
		public void EnableAutomatedUsageReportingWithConversionID(string conversionId)
		{
			Debug.Log("GoogleConversionTracking: automated usage reporting " + conversionId);
		}

		/// <summary>
		/// This only logs the report, whereas the plug-in's reporter sends it to Google.
		/// </summary>
		public void ReportWithConversionID(string conversionId, string label, string value, bool isRepeatable)
		{
			Debug.Log("GoogleConversionTracking: report " + conversionId + " " + label + " " + value + " repeatable " + isRepeatable);
		}
	}

	public static readonly ReporterFactory Factory = new ReporterFactory();
}
