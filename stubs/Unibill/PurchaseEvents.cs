// Stand-in for the Unibill billing library's namespace Unibill (purchase events, product definitions) and its bundled Unibill.Impl.MiniJSON.
namespace Unibill
{
	public enum PurchaseFailureReason
	{
		USER_CANCELLED,
		SIGNATURE_INVALID,
		DUPLICATE_TRANSACTION
	}

	public class ProductDefinition
	{
		public string Id;
		public PurchaseType Type;

		public ProductDefinition(string id, PurchaseType type)
		{
			Id = id;
			Type = type;
		}
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem;
		public bool IsNewPurchase;
		public string Receipt;
		public string TransactionId;

		public PurchaseEvent(PurchasableItem item, bool isNewPurchase, string receipt, string transactionId)
		{
			PurchasedItem = item;
			IsNewPurchase = isNewPurchase;
			Receipt = receipt;
			TransactionId = transactionId;
		}
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem;
		public PurchaseFailureReason Reason;
		public string Message;

		public PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason, string message)
		{
			PurchasedItem = item;
			Reason = reason;
			Message = message;
		}

		public override string ToString()
		{
			return PurchasedItem + ": " + Reason + " (" + Message + ")";
		}
	}
}

namespace Unibill.Impl
{
	public static class MiniJSON
	{
		// Objects decode to Dictionary<string, object>, arrays to List<object>; null when the text is no JSON.
		public static object jsonDecode(string json)
		{
			return global::MiniJSON.MiniJSON.Decode(json, false);
		}
	}
}
