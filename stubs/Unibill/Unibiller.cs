// Stand-in for the Unibill billing library's global types (Unibiller, PurchasableItem, PurchaseType, UnibillState, UnibillError): the store answers unpaid; only a test's own call pays a purchase.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Unibill;

/// <summary>
/// Initialise loads the items from the inventory resource and then applies each definition's
/// purchase type. Looking up an unknown id creates a blank item. Every callback is posted through
/// NextFrame, so it runs a frame later. A paid purchase stores a JSON receipt on the item, raises
/// its count and fires both completion events.
/// </summary>
public enum PurchaseType
{
	Consumable,
	NonConsumable,
	Subscription
}

public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}

public enum UnibillError
{
	BILLER_INITIALISE_FAILED
}

public class PurchasableItem
{
	public string Id;
	public PurchaseType PurchaseType;
	// No store is reached: the local prices are those of the inventory (Resources/unibillInventory.json).
	public string localizedTitle = string.Empty;
	public string localizedDescription = string.Empty;
	public string description = string.Empty;
	public string localizedPriceString = string.Empty;
	public string isoCurrencySymbol = string.Empty;
	public decimal priceInLocalCurrency;
	public string receipt;

	public string name
	{
		get { return Id; }
	}

	public override string ToString()
	{
		return Id;
	}
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseDeferred;

	public static UnibillError[] Errors = new UnibillError[0];
	public static bool Initialised;

	private static readonly Dictionary<string, PurchasableItem> s_Items = new Dictionary<string, PurchasableItem>();
	private static readonly Dictionary<string, int> s_PurchaseCounts = new Dictionary<string, int>();
	private static readonly HashSet<string> s_PaidForTest = new HashSet<string>();

	public static PurchasableItem[] AllPurchasableItems
	{
		get { return new List<PurchasableItem>(s_Items.Values).ToArray(); }
	}

	// Stand-in only, for tests: the next purchase of this product is paid. Nothing in the game or host calls it.
	public static void PayNextPurchaseForTest(string productId)
	{
		s_PaidForTest.Add(productId);
	}

	public static void Initialise(List<ProductDefinition> products)
	{
		UnityEngine.TextAsset inventory = UnityEngine.Resources.Load<UnityEngine.TextAsset>("unibillInventory.json");
		foreach (PurchasableItem stored in inventory != null ? JsonConvert.DeserializeObject<List<PurchasableItem>>(inventory.text) : new List<PurchasableItem>())
		{
			s_Items[stored.Id] = stored;
		}
		if (products != null)
		{
			foreach (ProductDefinition p in products)
			{
				GetPurchasableItemById(p.Id).PurchaseType = p.Type;
			}
		}
		NextFrame.Post(delegate
		{
			Initialised = true;
			onBillerReady?.Invoke(UnibillState.SUCCESS);
		});
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		if (!s_Items.TryGetValue(id, out item))
		{
			item = new PurchasableItem { Id = id };
			s_Items[id] = item;
		}
		return item;
	}

	public static int GetPurchaseCount(string id)
	{
		int count;
		s_PurchaseCounts.TryGetValue(id, out count);
		return count;
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		return GetPurchaseCount(item.Id);
	}

	public static void initiatePurchase(string productId, string developerPayload)
	{
		initiatePurchase(GetPurchasableItemById(productId), developerPayload);
	}

	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		if (!s_PaidForTest.Remove(item.Id))
		{
			NextFrame.Post(() => onPurchaseFailed?.Invoke(new PurchaseFailedEvent(item, PurchaseFailureReason.USER_CANCELLED, "Purchase cancelled")));
			return;
		}
		string transactionId = Guid.NewGuid().ToString("N");
		string token = Guid.NewGuid().ToString("N");
		string json = JsonConvert.SerializeObject(new Dictionary<string, object>
		{
			{ "orderId", transactionId },
			{ "productId", item.Id },
			{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
			{ "purchaseToken", token },
			{ "developerPayload", developerPayload ?? string.Empty }
		});
		item.receipt = JsonConvert.SerializeObject(new Dictionary<string, object> { { "json", json }, { "developerPayload", developerPayload ?? string.Empty } });
		// The purchase token is added to the IAPVerificationManager set of tokens issued here,
		// under a lock on that set itself.
		lock (ZalreLia.Billing.IAPVerificationManager.IssuedByBillingStandIn)
		{
			ZalreLia.Billing.IAPVerificationManager.IssuedByBillingStandIn.Add(token);
		}
		s_PurchaseCounts[item.Id] = GetPurchaseCount(item.Id) + 1;
		PurchaseEvent e = new PurchaseEvent(item, true, item.receipt, transactionId);
		NextFrame.Post(delegate
		{
			onPurchaseComplete?.Invoke(item);
			onPurchaseCompleteEvent?.Invoke(e);
		});
	}

	public static void restoreTransactions()
	{
		NextFrame.Post(() => onTransactionsRestored?.Invoke(true));
	}
}
