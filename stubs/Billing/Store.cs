// Stand-in for the device store's in-app billing. No player is there to pay, so a purchase
// answers unpaid, unless the caller's own code paid for that product first with Pay.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class Store
	{
		private static readonly List<string> s_Paid = new List<string>();

		/// <summary>The player pays for the next purchase of the product.</summary>
		public static void Pay(string productId)
		{
			s_Paid.Add(productId);
		}

		/// <summary>Answers whether the player paid, with the store's receipt when they did.</summary>
		public static void Purchase(string productId, Action<bool, string> onDone)
		{
			bool paid = s_Paid.Remove(productId);
			onDone(paid, paid ? productId + ":" + Guid.NewGuid().ToString("N") : null);
		}
	}
}
