// Stand-in for the Soomla store (billing, answers unpaid): restoring finds nothing to restore and
// reports success.
namespace Soomla
{
	public static class StoreController
	{
		public static void RestoreTransactions ()
		{
			Events.OnRestoreTransactionsStarted ();
			Events.OnRestoreTransactions (true);
		}
	}
}
