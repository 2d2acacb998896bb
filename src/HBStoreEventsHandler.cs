/*
 * Subscribes handlers to the Soomla store's static Events when constructed, so this instance's
 * methods run whenever the store raises purchase, refund, equip, balance, billing or restore
 * events. Most handlers only write a debug log line tagged "SOOMLA IAP BUY". The refund and
 * purchase-cancelled handlers also call GameControllerScript.saveFullVersion(0), and they are the
 * only ones here that touch game state. Nothing here unsubscribes, so the handlers stay attached
 * for as long as the static events exist.
 */
using Soomla;

public class HBStoreEventsHandler
{
	/// <summary>
	/// Each += binds a delegate to this instance, and the static events keep it reachable.
	/// Constructing a second handler makes every event call both instances.
	/// </summary>
	public HBStoreEventsHandler()
	{
			/** Event Handling **/
			Events.OnMarketPurchase += onMarketPurchase;
			Events.OnMarketRefund += onMarketRefund;
			Events.OnItemPurchased += onItemPurchased;
			Events.OnGoodEquipped += onGoodEquipped;
			Events.OnGoodUnEquipped += onGoodUnequipped;
			Events.OnGoodUpgrade += onGoodUpgrade;
			Events.OnBillingSupported += onBillingSupported;
			Events.OnBillingNotSupported += onBillingNotSupported;
			Events.OnMarketPurchaseStarted += onMarketPurchaseStarted;
			Events.OnItemPurchaseStarted += onItemPurchaseStarted;
			Events.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
			Events.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
			Events.OnGoodBalanceChanged += onGoodBalanceChanged;
			Events.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
			Events.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
			Events.OnRestoreTransactions += onRestoreTransactions;
			Events.OnStoreControllerInitialized += onStoreControllerInitialized;
			/** Event Handling **/
	}

	/**
		 * Event Handlers
		 */
		
		public void onMarketPurchase(PurchasableVirtualItem pvi){
				UnityEngine.Debug.Log("SOOMLA IAP BUY onMarketPurchase");
		}
		
		public void onMarketRefund(PurchasableVirtualItem pvi){
				
				// A refund passes 0 to saveFullVersion, and what that value means is decided
				// inside GameControllerScript.
				GameControllerScript.saveFullVersion(0);
				UnityEngine.Debug.Log("SOOMLA IAP BUY onMarketRefund");
		}
		
		public void onItemPurchased(PurchasableVirtualItem pvi){
				UnityEngine.Debug.Log("SOOMLA IAP BUY onItemPurchased");
				
		}
	
		public void onGoodEquipped(EquippableVG good){
				UnityEngine.Debug.Log("SOOMLA IAP BUY onGoodEquipped");
				
		}
	
		public void onGoodUnequipped(EquippableVG good){
				UnityEngine.Debug.Log("SOOMLA IAP BUY onGoodUnequipped");
				
		}
	
		public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
		{
				UnityEngine.Debug.Log("SOOMLA IAP BUY onGoodUpgrade");
				
		}
	
		public void onBillingSupported()
		{
				UnityEngine.Debug.Log("SOOMLA IAP BUY onBillingSupported");
				
		}
	
		public void onBillingNotSupported()
		{
				UnityEngine.Debug.Log("SOOMLA IAP BUY onBillingNotSupported");
				
		}
	
		public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
		{
				UnityEngine.Debug.Log("SOOMLA IAP BUY onMarketPurchaseStarted");
				
		}
	
		public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
		{
				UnityEngine.Debug.Log("SOOMLA IAP BUY onItemPurchaseStarted");
				
		}
	
		public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
		{
			// A cancelled purchase stores the same 0 as a refund, so either event leaves the saved
			// full-version value at 0.
			GameControllerScript.saveFullVersion(0);
				UnityEngine.Debug.Log("SOOMLA IAP BUY onMarketPurchaseCancelled");
				
		}
	
		public void onUnexpectedErrorInStore(string message)
		{
				UnityEngine.Debug.Log("SOOMLA IAP BUY onUnexpectedErrorInStore");
				
		}
	
		public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
		{
				UnityEngine.Debug.Log("SOOMLA IAP BUY onCurrencyBalanceChanged");
				
		}
	
		public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
		{
				UnityEngine.Debug.Log("SOOMLA IAP BUY onGoodBalanceChanged");
				
		}
	
		public void onRestoreTransactionsStarted()
		{
				UnityEngine.Debug.Log("SOOMLA IAP BUY onRestoreTransactionsStarted");
				
		}
	
		/// <summary>
		/// This is the only handler that neither logs nor acts, and the success flag it receives is
		/// ignored.
		/// </summary>
		public void onRestoreTransactions(bool success)
		{
				
		}
	
		public void onStoreControllerInitialized()
		{
				UnityEngine.Debug.Log("SOOMLA IAP BUY onStoreControllerInitialized");
				
		}
}
