// Stand-in for the company SDK's billing layer (ZalreLia.Billing): the IAP abstractions the game's
// RGUnibillManager builds on, the in-house billing client (no billing service here: it never
// initialises and every purchase fails) and receipt verification, which accepts only a receipt the
// billing stand-in itself issued for a test-paid purchase.
using System;
using System.Collections.Generic;
using ZalreLia.Utilities;

namespace ZalreLia.Billing
{
	public enum RGPurchaseType
	{
		Consumable,
		NonConsumable,
		Subscription,
		UNKNOWN,
		CONSUMABLE = Consumable,
		NON_CONSUMABLE = NonConsumable
	}

	public enum RGIAPErrorCodes
	{
		UNKNOWN,
		IAPInitFailed,
		IAPNotInitilaized,
		ITEM_ALREADY_PURCHASED,
		PURCHASE_PENDING,
		UNKWNOWN_EXCEPTION
	}

	[Serializable]
	public class SKUDetails
	{
		public string productId;
		public string title;
		public string description;
		public string price;
		public string priceWithLocalCurrencySymbol;
		public string priceCurrencyCode;
		public RGPurchaseType purchaseType;
		public bool isNewPurchase;
	}

	[Serializable]
	public class PurchaseDetails
	{
		public string productId;
		public string orderId;
		public string purchaseToken;
		public string developerPayload;
		public string originalJson;
		public bool isPurchased;
		public bool isNewPurchase;
		public RGPurchaseType purchaseType;
		public SKUDetails skuDetails;

		public override string ToString()
		{
			return "PurchaseDetails productId: " + productId + ", orderId: " + orderId + ", purchased: " + isPurchased + ", type: " + purchaseType;
		}
	}

	// Base of a billing plugin: the plugin reports back through the static On* methods.
	public abstract class IAPManager
	{
		protected static bool isAlreadyPurchaseQueryInProgress;

		private static readonly Dictionary<string, RGPurchaseType> s_productTypes = new Dictionary<string, RGPurchaseType>();
		private static readonly Dictionary<string, SKUDetails> s_skuDetails = new Dictionary<string, SKUDetails>();

		protected abstract void PurchaseProduct(string productId, RGPurchaseType purchaseType, string developerPayload = "");
		protected abstract Dictionary<string, PurchaseDetails> GetAlreadyPurchasedProducts(RGPurchaseType purchaseType);
		protected abstract PurchaseDetails IsItemAlreadyPurchased(string productId);
		protected abstract void RequestAlreadyPurchasedItems();
		protected abstract void ConsumeProduct(string productId, string purchaseToken, Action<PurchaseDetails, bool> callback);
		protected abstract string GetOpenedPromotedIAPItemName();

		protected virtual void PrintLog(string msg)
		{
			ZalreLiaLogs.Log("IAPManager()->> " + msg);
		}

		protected static void AddQueriedItemToDict(Dictionary<string, RGPurchaseType> productTypes)
		{
			if (productTypes == null)
			{
				return;
			}
			foreach (KeyValuePair<string, RGPurchaseType> pair in productTypes)
			{
				s_productTypes[pair.Key] = pair.Value;
			}
		}

		internal static RGPurchaseType GetPurchaseType(string productId)
		{
			RGPurchaseType type;
			return productId != null && s_productTypes.TryGetValue(productId, out type) ? type : RGPurchaseType.UNKNOWN;
		}

		protected static SKUDetails GetSKUDetails(string productId)
		{
			SKUDetails details;
			return productId != null && s_skuDetails.TryGetValue(productId, out details) ? details : null;
		}

		protected static void OnInitializationFinish(List<SKUDetails> items, RGIAPErrorCodes errorCode)
		{
			s_skuDetails.Clear();
			foreach (SKUDetails item in items)
			{
				s_skuDetails[item.productId] = item;
			}
			ZalreLiaLogs.Log("IAPManager.OnInitializationFinish()->>items: " + items.Count + ", error: " + errorCode);
		}

		protected static void OnPurchaseSuccess(PurchaseDetails details)
		{
			ZalreLiaLogs.Log("IAPManager.OnPurchaseSuccess()->>" + details);
		}

		protected static void OnPurchaseFailed(string productId, string message, RGIAPErrorCodes errorCode)
		{
			ZalreLiaLogs.Log("IAPManager.OnPurchaseFailed()->>" + productId + ": " + message + " (" + errorCode + ")");
		}

		protected static void OnTransactionsRestored(bool result)
		{
			ZalreLiaLogs.Log("IAPManager.OnTransactionsRestored()->>" + result);
		}
	}

	public class IAPController
	{
		private static IAPManager s_manager;

		protected static void Initialize(IAPManager manager)
		{
			s_manager = manager;
		}

		public static RGPurchaseType GetRGPurchaseType(string productId)
		{
			return IAPManager.GetPurchaseType(productId);
		}
	}

	// The in-house billing client; its service is not on this machine.
	public class RGInhouseIAPPlugin : IAPManager
	{
		public RGInhouseIAPPlugin(Dictionary<string, RGPurchaseType> productInfoDict)
		{
			AddQueriedItemToDict(productInfoDict);
			OnInitializationFinish(new List<SKUDetails>(), RGIAPErrorCodes.IAPNotInitilaized);
		}

		protected override void PurchaseProduct(string productId, RGPurchaseType purchaseType, string developerPayload = "")
		{
			OnPurchaseFailed(productId, "In-house billing is not initialized", RGIAPErrorCodes.IAPNotInitilaized);
		}

		protected override Dictionary<string, PurchaseDetails> GetAlreadyPurchasedProducts(RGPurchaseType purchaseType)
		{
			return new Dictionary<string, PurchaseDetails>();
		}

		protected override PurchaseDetails IsItemAlreadyPurchased(string productId)
		{
			return null;
		}

		protected override void RequestAlreadyPurchasedItems()
		{
			OnTransactionsRestored(false);
		}

		protected override void ConsumeProduct(string productId, string purchaseToken, Action<PurchaseDetails, bool> callback)
		{
			callback(null, false);
		}

		protected override string GetOpenedPromotedIAPItemName()
		{
			return null;
		}
	}

	public static class IAPVerificationManager
	{
		// Purchase tokens the billing stand-in (stubs/Unibill) issued for purchases a test made paid.
		internal static readonly HashSet<string> IssuedByBillingStandIn = new HashSet<string>();

		// Valid only for a token the billing stand-in issued; any other receipt fails.
		public static bool IsReceiptValidAndroid(string productId, string purchaseToken, string transactionId, RGPurchaseType purchaseType)
		{
			bool valid;
			lock (IssuedByBillingStandIn)
			{
				valid = !string.IsNullOrEmpty(purchaseToken) && IssuedByBillingStandIn.Contains(purchaseToken);
			}
			ZalreLiaLogs.Log("IAPVerificationManager.IsReceiptValidAndroid()->>" + productId + " (" + purchaseType + "): " + valid);
			return valid;
		}
	}
}
