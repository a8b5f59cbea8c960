/*
 * Connects Unibill billing events to the game's InappPurchaseListener. Start subscribes to the
 * ready, restore, failure and purchase events and then initialises Unibiller. When the biller
 * reports success, AddIapData copies each store item's id and prices into the online list and into
 * InAppData's price maps, and then hands the list to the listener. A completed purchase is decoded
 * from its JSON receipt, verified by product id and purchase token, and reported as a success or
 * shown as the piracy popup. Restore results are passed on, and the restore globals are reset
 * three seconds later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SecureData;
using Unibill;
using Unibill.Impl;
using ZalreLia;
using ZalreLia.Utilities;
using ZalreLia.Billing;

// This class listens to the cross-platform native functions related to Unibill_IAP and handles the callbacks
public class Unibill_IAP_EventListener : MonoBehaviour
{

	//===============================================================
	private InappPurchaseListener m_inappPurchaseListener;

	/// <summary>
	/// These lists are created in Start and cleared only on the first price query.
	/// </summary>
	public List<OnlineInappData> m_InappOnlineDataList;
	public List<string> m_restoreProductsIds;
	public List<string> m_restoreConsumableProductsIds;

	//===============================================================

	private bool isBillerReady;
	private string purchasedItemId;
	private bool isAuthentic;
	private UnibillState UnibillState;
	
	//================================================================

	void Start()
	{
		m_InappOnlineDataList = new List<OnlineInappData>();
		m_restoreProductsIds = new List<string>();
		m_restoreConsumableProductsIds = new List<string>();

		// A child named "inapp_purchase_listener" must exist under this object, or the
		// GetComponent call fails.
		m_inappPurchaseListener = gameObject.transform.Find ("inapp_purchase_listener").GetComponent<InappPurchaseListener> ();
		// If the inventory resource is missing, Start returns before subscribing, so billing is
		// never initialised and no callbacks arrive.
		if (Resources.Load("unibillInventory.json") == null) {
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			return;
		}

		
		// Handlers are attached before Initialise, so a ready event raised during initialisation
		// is still received.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		
		Unibiller.Initialise(null);
	}
	private void onBillerReady(UnibillState state)
	{

		this.UnibillState = state;
		// SUCCESS_WITH_ERRORS also counts as ready. On other states, global billing availability
		// is only set to false when BILLER_INITIALISE_FAILED is among the errors; other failures
		// leave the flag unchanged.
		if (state == UnibillState.SUCCESS || state == UnibillState.SUCCESS_WITH_ERRORS) {
			isBillerReady = true;
			Globals.IsBillingAvailable = true;

		} else {
			isBillerReady = false;
			for (int i = 0; i < Unibiller.Errors.Length; i++) {
				if (Unibiller.Errors[i] == UnibillError.BILLER_INITIALISE_FAILED) {
					Globals.IsBillingAvailable = false;
					break;
				}
			}
		}
		if (state == UnibillState.SUCCESS || state == UnibillState.SUCCESS_WITH_ERRORS) {
			AddIapData();
		}

	}
	private void onTransactionsRestored(bool success)
	{
		Debug.Log("Unibill_IAP : Transactions restored. isRestoreInProgress == " + success);
		// The restore is passed on only if it succeeded, was started by the restore button, and
		// has a non-negative count.
		if (success && Globals.bRestorePressed && Globals.iRestoreCount >= 0) {
			m_inappPurchaseListener.Unibill_RestoreAndroidTransactions(m_restoreProductsIds,Globals.iRestoreCount);
		}
		// Reset three seconds later whether or not the restore succeeded, so purchase callbacks
		// arriving in that window are still counted as restores.
		Invoke("ResetRestoreVariables",3f);
	}
	private void ResetRestoreVariables()
	{
		Globals.bRestorePressed = false;
		Globals.iRestoreCount = 0;
	}
	void onPurchased(PurchaseEvent e)
	{

		purchasedItemId = e.PurchasedItem.Id;
		
		Debug.Log("Unibill_IAP : Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Unibill_IAP : Receipt: " + e.Receipt);
		Debug.Log("Unibill_IAP : TransactionId: " + e.TransactionId);
		Debug.Log("Unibill_IAP : PurchaseType: " + e.PurchasedItem.PurchaseType);
		
		Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));

		bool result = false;
		// While a restore is running, each purchase callback raises the count that
		// onTransactionsRestored later passes to the listener.
		if (Globals.bRestorePressed)
		{
			Globals.iRestoreCount++;
		}

		// The receipt is an outer JSON object whose "json" entry holds an inner JSON string. A
		// receipt without "json" produces no report to the listener at all.
		var Result = (Dictionary<string, object>)Unibill.Impl.MiniJSON.jsonDecode(e.Receipt);
		if (Result.ContainsKey ("json"))
		{
			var innerJson = (Dictionary<string, object>) Unibill.Impl.MiniJSON.jsonDecode(Result ["json"].ToString());

			if (Globals.gRGAEnable) {
				
				if (innerJson.ContainsKey ("transactionId") && innerJson.ContainsKey ("packageName") && innerJson.ContainsKey ("productId")) {
					// The analytics value joins three fields with semicolons: transactionId "t1",
					// packageName "p" and productId "x" give "t1;p;x".
					String receiptData = innerJson ["transactionId"].ToString ().Trim () + ";" +
						innerJson ["packageName"].ToString ().Trim () + ";" +
						innerJson ["productId"].ToString ().Trim ();
					RalletecMobileAnalyticsManager.getInstance ().SendEvent ("Store_Receipt", receiptData, string.Empty, string.Empty, string.Empty);
				}
			}
			// Verification and reporting only happen when the inner receipt has a purchase token.
			if (innerJson.ContainsKey ("purchaseToken"))
			{
				if(UnityEngine.Debug.isDebugBuild)
				{
					UnityEngine.Debug.Log("purchaseToken >>"+innerJson["purchaseToken"].ToString().Trim());
				}

				PurchaseDetails purchaseDetails = new PurchaseDetails();

				if (innerJson.ContainsKey ("purchaseToken")) {
					purchaseDetails.purchaseToken = innerJson ["purchaseToken"].ToString ().Trim();

				}

				CheckReceipt onResult = new CheckReceipt(e.PurchasedItem.Id,m_inappPurchaseListener);
				ZalreLiaLogs.Log("Unibill_IAP purchaseDetails.purchaseToken:- "+purchaseDetails.purchaseToken);
				// Only CONSUMABLE maps to a consumable purchase type; every other value is treated
				// as non-consumable.
				RGPurchaseType purchaseType = SecureData.InAppData.Instance.getConsumableType(e.PurchasedItem.Id)==SecureData.eInAppConsumableTypes.CONSUMABLE?RGPurchaseType.CONSUMABLE:RGPurchaseType.NON_CONSUMABLE;
				// Verification is synchronous: its result decides right here between reporting a
				// purchase and showing the piracy popup.
				bool bcheckResult = IAPVerificationManager.IsReceiptValidAndroid(e.PurchasedItem.Id,purchaseDetails.purchaseToken,e.TransactionId,purchaseType);

				ZalreLiaLogs.Log("Unibill_IAP bcheckResult:- "+bcheckResult);

				if(bcheckResult){

					// A success reports quantity 1, the item's currency and local price, and the
					// user's spent total, and passes both receipts.
					m_inappPurchaseListener.PurchasedSucceeded(e.PurchasedItem.Id,1, e.PurchasedItem.isoCurrencySymbol, Convert.ToDouble(e.PurchasedItem.priceInLocalCurrency), Convert.ToDouble(Globals.UserSpentMoney),e.PurchasedItem.Id, 1,e.PurchasedItem.receipt,e.Receipt);
				} else{

					m_inappPurchaseListener.PiracyPopUp();

				}
			}


		}

	}

	void onCancelled(PurchasableItem item)
	{
		m_inappPurchaseListener.PurchaseCancelled("purchase_failed");
	}

	/// <summary>
	/// An invalid signature is treated as piracy and a user cancel as a cancellation; any other
	/// reason is reported as a failure.
	/// </summary>
	void onFailed(PurchaseFailedEvent item)
	{
		if (item.Reason == PurchaseFailureReason.SIGNATURE_INVALID) { 
			ZalreLiaLogs.Log("Unibill_IAP :- SIGNATURE INVALID");
			m_inappPurchaseListener.PiracyPopUp();
		}
		else if (item.Reason == PurchaseFailureReason.USER_CANCELLED) { 
			ZalreLiaLogs.Log("Unibill_IAP :- USER CANCELLED");
			m_inappPurchaseListener.PurchaseCancelled("purchase_failed");
		}
		else {
			ZalreLiaLogs.Log("Unibill_IAP :- Purchase Failed");
			m_inappPurchaseListener.PurchaseFailed("purchase_failed");
		}
	}

	//==============================================================================================

	void AddIapData()
	{
		// Clear locally saved package data only in case of first query being made.
		if (InappPurchase.bFirstQuery)
		{
			m_InappOnlineDataList.Clear();
			m_restoreProductsIds.Clear();
			m_restoreConsumableProductsIds.Clear();

			InappPurchase.bFirstQuery = false;
		}

		// Each store item becomes an OnlineInappData. Whether a repeated item is skipped depends
		// on how OnlineInappData defines equality.
		foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
		{
			OnlineInappData data;
			data = new OnlineInappData();
			data.m_InappID = item.Id;
			data.m_Price = item.localizedPriceString;
			data.currency_code = item.isoCurrencySymbol;
			data.m_PriceInDecimal = item.priceInLocalCurrency.ToString();
			if (!m_InappOnlineDataList.Contains (data)) {
				m_InappOnlineDataList.Add (data);
			}

		}
		// Both price maps are cleared and refilled from the whole list each time, keyed by item
		// id.
		SecureData.InAppData.Instance.m_OnlinePrice.Clear();
		SecureData.InAppData.Instance.m_OnlinePriceInDecimal.Clear();
		foreach(OnlineInappData Data in m_InappOnlineDataList)
		{
			SecureData.InAppData.Instance.m_OnlinePrice.Add(Data.m_InappID,Data.m_Price);
			SecureData.InAppData.Instance.m_OnlinePriceInDecimal.Add(Data.m_InappID,Data.m_PriceInDecimal);
		}


		// The currency symbol is the first item's price with its digits removed. For "$1.99",
		// GetdigitFromString gives "1.99", and the remainder is "$". If no digits are found, the
		// whole price string is used.
		if (m_InappOnlineDataList.Count > 0)
		{
			OnlineInappData data1 = m_InappOnlineDataList[0];
			string currencySymbol = GetdigitFromString (data1.m_Price);
			string text = data1.m_Price;
			InAppScreen.currencySymbol = string.IsNullOrEmpty (currencySymbol) ? text : text.Replace (currencySymbol, string.Empty);
		}

		if (m_InappOnlineDataList != null) {
			m_inappPurchaseListener.InAppDataReceived (m_InappOnlineDataList);
		}
	}
	/// <summary>
	/// Keeps digits, dots and commas in their original order, but drops a dot that comes before
	/// anything has been kept. For "Rs.1,200.00", the letters and the first dot are dropped, giving
	/// "1,200.00".
	/// </summary>
	private static string GetdigitFromString(string str)
	{
		char[] nums = { '.', ',', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
		char[] arrSTr = str.ToCharArray();
		string numStr = string.Empty;
		foreach (char item in arrSTr)
		{
			foreach (char num in nums)
			{
				if (num.Equals(item))
				{
					if (string.IsNullOrEmpty(numStr) && item.Equals('.'))
					{
						continue;
					}
					numStr += item.ToString();
				}
			}
		}
		return numStr;
	}


	/// <summary>
	/// Holds a product id and the listener. Its result callback reports a success with zero
	/// quantity and no price details, or shows the piracy popup.
	/// </summary>
	private class CheckReceipt
	{

		internal string productId="";
		internal InappPurchaseListener m_inappPurchaseListener;
		internal CheckReceipt(string productId,InappPurchaseListener m_inappPurchaseListener)
		{
			this.productId=productId;
			this.m_inappPurchaseListener=m_inappPurchaseListener;
		}
		internal void OnReceiptCheckResult(bool result)
		{
			externDeclarations.NativeLog(productId+" OnReceiptCheckResult>>"+result);
			ZalreLiaLogs.Log("Unibill_IAP bcheckResult:- "+result);
			if(result)
			{
				m_inappPurchaseListener.PurchasedSucceeded(productId,0, null, 0, 0,null, 0,null,null);
			}
			else{
				
				m_inappPurchaseListener.PiracyPopUp();
				
			}
		}

	}

}
