/*
 * Abstract factory whose subclasses supply the AdColony ads implementation and its info object.
 */
namespace ADS
{
	using UnityEngine;

	public abstract class AdsImplFactory
	{
		public abstract IAdsImplementation GetAdColonyAds();

		public abstract AdColonyAdsInfo CreateInfoForAdColony();
	}
}
