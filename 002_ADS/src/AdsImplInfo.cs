/*
 * Empty info type accepted by IAdsImplementation.Init; it carries no data itself.
 */
namespace ADS
{
	using UnityEngine;

	public class AdsImplInfo
	{
	}
}
