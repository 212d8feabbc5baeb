// Stand-in for Prime31's Google billing plug-in: GoogleIABManager, the store's answers as events.
// The store never answers, so nothing is ever paid.
using System;
using System.Collections.Generic;

// The store never answers, so no event is ever raised.
#pragma warning disable CS0067

namespace Prime31
{
	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;
	}
}
