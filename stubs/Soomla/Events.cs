// Stand-in for the Soomla store (billing, answers unpaid): the store events. They are public static
// delegates, so the scripts subscribe with += and -= and a test may raise one itself; each starts
// with an empty handler, so raising it never meets null.
using System;

namespace Soomla
{
	public static class Events
	{
		public static Action OnBillingSupported = delegate { };
		public static Action OnBillingNotSupported = delegate { };
		public static Action OnStoreControllerInitialized = delegate { };
		public static Action<string> OnUnexpectedErrorInStore = delegate { };

		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem> OnItemPurchased = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };

		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action<bool> OnRestoreTransactions = delegate { };

		public static Action<EquippableVG> OnGoodEquipped = delegate { };
		public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
	}
}
