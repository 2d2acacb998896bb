// Stand-in for the Soomla store (billing, answers unpaid): the item types the store events carry,
// each known by its ItemId.
namespace Soomla
{
	public class PurchasableVirtualItem
	{
		public PurchasableVirtualItem (string itemId)
		{
			ItemId = itemId;
		}

		public string ItemId { get; private set; }
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood (string itemId) : base (itemId)
		{
		}
	}

	public class EquippableVG : VirtualGood
	{
		public EquippableVG (string itemId) : base (itemId)
		{
		}
	}

	public class UpgradeVG : VirtualGood
	{
		public UpgradeVG (string itemId) : base (itemId)
		{
		}
	}

	public class VirtualCurrency
	{
		public VirtualCurrency (string itemId)
		{
			ItemId = itemId;
		}

		public string ItemId { get; private set; }
	}
}
