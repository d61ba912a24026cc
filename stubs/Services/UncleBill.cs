// Stand-in for the billing and store service (PriveLio.Store.UncleBill): nothing is bought. IsRich (the player paid
// to remove ads) is false unless a test sets it; OpenStore only counts and logs that the store page was asked for;
// Purchase answers unpaid.
using System;
using UnityEngine;

namespace PriveLio.Store
{
	public static class UncleBill
	{
		public static bool IsRich { get; set; }

		public static int StoreOpened { get; private set; }

		public static void OpenStore(object store, bool newStore)
		{
			StoreOpened++;
			Debug.Log("UncleBill.OpenStore");
		}

		public static void Purchase(string productId, Action<bool> done)
		{
			Debug.Log("UncleBill.Purchase " + productId + " unpaid");
			if (done != null) done(false);
		}
	}
}
