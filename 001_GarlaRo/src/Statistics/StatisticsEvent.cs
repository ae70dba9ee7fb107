/*
 * Gives each tracked moment a parameterless method that sends one fixed event name to the
 * StatisticsManager singleton, so callers never spell the names themselves. The methods keep no
 * state, and every call reports one event. The bundle-loading methods come in start and finish
 * pairs, and the start event should be sent first.
 */
namespace Statistics
{
	/// <summary>
	/// The game's statistics events, reported through StatisticsManager.
	/// </summary>
	public static class StatisticsEvent
	{
		/// <summary>
		/// This reports on every call; nothing here stops repeats, so each caller decides how often
		/// the alert is counted.
		/// </summary>
		public static void OnOutOfMemoryAlertShown()
		{
			ResourceSingletonBehaviour<StatisticsManager>.instance.Track("out_of_memory_alert_shown");
		}

		public static void OnFirstSessionStartLoadBundles()
		{
			ResourceSingletonBehaviour<StatisticsManager>.instance.Track("first_session_start_load_bundles");
		}

		public static void OnFirstSessionFinishLoadBundles()
		{
			ResourceSingletonBehaviour<StatisticsManager>.instance.Track("first_session_finish_load_bundles");
		}

		public static void OnFirstSessionStartLoadTutorBundles()
		{
			ResourceSingletonBehaviour<StatisticsManager>.instance.Track("first_session_start_load_tutor_bundles");
		}

		public static void OnFirstSessionFinishLoadTutorBundles()
		{
			ResourceSingletonBehaviour<StatisticsManager>.instance.Track("first_session_finish_load_tutor_bundles");
		}

		public static void OnFirstSessionRandomViewClick()
		{
			ResourceSingletonBehaviour<StatisticsManager>.instance.Track("first_session_random_view_click");
		}

		public static void OnFirstSessionCustomViewClick()
		{
			ResourceSingletonBehaviour<StatisticsManager>.instance.Track("first_session_custom_view_click");
		}

		public static void OnFirstSessionSalonShowed()
		{
			ResourceSingletonBehaviour<StatisticsManager>.instance.Track("first_session_salon_showed");
		}

		public static void OnFirstSessionShopShowed()
		{
			ResourceSingletonBehaviour<StatisticsManager>.instance.Track("first_session_shop_showed");
		}
	}
}
