// Stand-in for the Soomla store (billing, answers unpaid): buying always ends cancelled a frame later, as a
// market answers after the call, and an
// item is owned only when a test marked it so.
using System.Collections.Generic;

namespace Soomla
{
	public static class StoreInventory
	{
		static readonly Dictionary<string, PurchasableVirtualItem> items = new Dictionary<string, PurchasableVirtualItem> ();
		static readonly HashSet<string> owned = new HashSet<string> ();

		/// <summary>Starts a market purchase of the item, which the stand-in market cancels on the next frame.</summary>
		public static void BuyItem (string itemId)
		{
			PurchasableVirtualItem item = GetItem (itemId);
			Events.OnMarketPurchaseStarted (item);
			UnityEngine.Host.NextFrame (() => Events.OnMarketPurchaseCancelled (item));
		}

		/// <summary>False unless a test marked the item owned with SetOwnedForTests.</summary>
		public static bool NonConsumableItemExists (string itemId)
		{
			return owned.Contains (itemId);
		}

		/// <summary>For tests: marks a non-consumable item owned or not owned.</summary>
		public static void SetOwnedForTests (string itemId, bool isOwned)
		{
			if (isOwned)
				owned.Add (itemId);
			else
				owned.Remove (itemId);
		}

		/// <summary>The one item object for an id, made on first use.</summary>
		internal static PurchasableVirtualItem GetItem (string itemId)
		{
			PurchasableVirtualItem item;
			if (!items.TryGetValue (itemId, out item)) {
				item = new PurchasableVirtualItem (itemId);
				items[itemId] = item;
			}
			return item;
		}
	}
}
