using UnityEngine;
using System.Collections.Generic;
using ZalreLia.Utilities;
using Unibill;
using UnityEngine.UI;
using UnibillPurchaseType = global::PurchaseType;
#if UNITY_IOS
using UnityEngine.iOS;
#endif
namespace ZalreLia.Billing
{
    public class RGUnibillManager : IAPManager
    {
        #region Static params
        internal static RGUnibillManager _instance;
        private static Dictionary<string, PurchaseDetails> alreadyPurchasedIdsRequested = new Dictionary<string, PurchaseDetails>();
        private static bool isPurchaseInProgress = false;
        #endregion

        #region Monobehaviour callbacks
        protected internal RGUnibillManager(Dictionary<string, RGPurchaseType> productIdDict = null)
        {
            IAPManager.AddQueriedItemToDict(productIdDict);
            Unibiller.onBillerReady -= onBillerReady;
            Unibiller.onTransactionsRestored -= onTransactionsRestored;
            Unibiller.onPurchaseFailed -= onFailed;
            Unibiller.onPurchaseCompleteEvent -= onPurchaseCompleteEvent;
            Unibiller.onPurchaseDeferred -= onDeferred;
            Unibiller.onPurchaseComplete -= onPurchaseComplete;
            ManageIAPLogger();
            PrintLog("Initializing Start");

            _instance = this;
            if (Resources.Load("unibillInventory.json") == null)
            {
                Debug.LogError("You must define your purchasable inventory within the inventory editor!");
                return;
            }
            Unibiller.onBillerReady += onBillerReady;
            Unibiller.onTransactionsRestored += onTransactionsRestored;
            Unibiller.onPurchaseFailed += onFailed;
            Unibiller.onPurchaseCompleteEvent += onPurchaseCompleteEvent;
            Unibiller.onPurchaseDeferred += onDeferred;
            Unibiller.onPurchaseComplete += onPurchaseComplete;

            Unibiller.Initialise(GetProductIds(productIdDict));
            PrintLog("Initializing End");
        }
        #endregion

        #region Private methods
        private List<ProductDefinition> GetProductIds(Dictionary<string, RGPurchaseType> productIdList)
        {
            List<ProductDefinition> productDefinitions = new List<ProductDefinition>();

            if (productIdList != null)
            {
                foreach (var pair in productIdList)
                {
                    productDefinitions.Add(new ProductDefinition(pair.Key, GetUnibillPurchasedType(pair.Value)));
                }
            }
            return productDefinitions;
        }
        #endregion


        #region Delegate methods to handle unibill callbacks and managing IAPManager delegates

        #region Plugin methods
        protected override void PurchaseProduct(string productId, RGPurchaseType purchaseType, string developerPayload = "")
        {
            //To handle the case where item is in purchase, once the task is done. while deferred state of purchase neither failed nor purchased is called so manualy setting the false flag
            isAlreadyPurchaseQueryInProgress = false;
            if (Unibiller.Initialised)
            {
                PurchasableItem purchaseItem = Unibiller.GetPurchasableItemById(productId);
                //We don't need to save the state of already purchased item if purchase is in-progress because we will restore the purcharsed items on game restart.
                isPurchaseInProgress = true;             
                Unibiller.initiatePurchase(purchaseItem, developerPayload);
            }
            else
            {
                PrintLog("Unibill is not initialized");
                IAPManager.OnPurchaseFailed(productId, "Unibill is not initialized", RGIAPErrorCodes.IAPNotInitilaized);
            }
        }

        protected override Dictionary<string, PurchaseDetails> GetAlreadyPurchasedProducts(RGPurchaseType purchaseType)
        {
            return null;
        }

        protected override PurchaseDetails IsItemAlreadyPurchased(string productId)
        {
            return null;
        }

        protected override void RequestAlreadyPurchasedItems()
        {
            Unibiller.restoreTransactions();
        }

        protected override void ConsumeProduct(string productId, string purchaseToken, System.Action<PurchaseDetails, bool> callback)
        {
            PurchaseDetails details = new PurchaseDetails();

            details.productId = productId;
            details.purchaseToken = purchaseToken;
            details.isPurchased = true;
            details.skuDetails = GetSKUDetails(productId);

            callback(details, true);
        }
        #endregion

        #region extra data method
        private void onBillerReady(UnibillState state)
        {
            PrintLog("onBillerReady: " + state.ToString());
            List<SKUDetails> itemList = new List<SKUDetails>();

            if (state != UnibillState.CRITICAL_ERROR)
            {
                foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
                {
                    SKUDetails skuDetail = ConvertToIAPItem(item, false);
                    itemList.Add(skuDetail);
                }
            }
            else
            {
                PrintLog("Not able to fetch IAP items");
            }

            RGIAPErrorCodes errorCodes = RGIAPErrorCodes.UNKNOWN;
            switch (state)
            {
                case UnibillState.SUCCESS_WITH_ERRORS:
                    errorCodes = RGIAPErrorCodes.IAPInitFailed;
                    break;
                case UnibillState.CRITICAL_ERROR:
                    errorCodes = RGIAPErrorCodes.IAPNotInitilaized;
                    break;
            }
            IAPManager.OnInitializationFinish(itemList, errorCodes);
        }

        private void onPurchaseComplete(PurchasableItem item)
        {
            PrintLog("onPurchaseComplete: " + item.ToString());
        }

        private void onPurchaseCompleteEvent(PurchaseEvent purchaseEvent)
        {
            PrintLog("onPurchaseCompleteEvent: " + purchaseEvent.PurchasedItem.Id);

            ZalreLiaLogs.Log("onPurchaseCompleteEvent()->>isAlreadyPurchaseQueryInProgress" + isAlreadyPurchaseQueryInProgress);
            ZalreLiaLogs.Log("onPurchaseCompleteEvent()->>isPurchaseInProgress" + isPurchaseInProgress);
            if (purchaseEvent.PurchasedItem.PurchaseType == UnibillPurchaseType.NonConsumable)
            {
                isPurchaseInProgress = true;
            }
            //When Query for already Purchase Item is in Progress.
            if (purchaseEvent.PurchasedItem.PurchaseType == UnibillPurchaseType.Subscription &&
                alreadyPurchasedIdsRequested.ContainsKey(purchaseEvent.PurchasedItem.Id) && !isPurchaseInProgress)
            {
                ZalreLiaLogs.Log("onPurchaseCompleteEvent()->> find already purchased Item, Now calling callback for ID: " + purchaseEvent.PurchasedItem.Id);

                PurchaseDetails details = ConvertToIAPItemWithPurchaseDetails(purchaseEvent);
                details.isPurchased = true;
                alreadyPurchasedIdsRequested[purchaseEvent.PurchasedItem.Id] = details;

                ZalreLiaLogs.Log("RGUnibillIAPManager.onPurchaseCompleteEvent()->>Querying end for Item: " + purchaseEvent.PurchasedItem.Id);
            }
            else if (isPurchaseInProgress)
            {
                PurchaseDetails details = ConvertToIAPItemWithPurchaseDetails(purchaseEvent);
                IAPManager.OnPurchaseSuccess(details);
                isPurchaseInProgress = false;
            }
        }

        private void onFailed(PurchaseFailedEvent failedEvent)
        {
            PrintLog("onFailed: " + failedEvent.ToString());
            if (failedEvent.PurchasedItem.PurchaseType == UnibillPurchaseType.NonConsumable)
            {
                isPurchaseInProgress = true;
            }
            if (alreadyPurchasedIdsRequested.ContainsKey(failedEvent.PurchasedItem.Id) &&
                failedEvent.PurchasedItem.PurchaseType == UnibillPurchaseType.Subscription && !isPurchaseInProgress)
            {
                ZalreLiaLogs.Log("onFailed()->> find already purchased Item, Now calling callback for ID: " + failedEvent.PurchasedItem.Id);

                PurchaseDetails details = new PurchaseDetails();
                details.productId = failedEvent.PurchasedItem.Id;
                details.purchaseType = GetRGPurchaseType(failedEvent.PurchasedItem.PurchaseType);
                details.isPurchased = false;
                alreadyPurchasedIdsRequested[failedEvent.PurchasedItem.Id] = details;

                ZalreLiaLogs.Log("RGUnibillIAPManager.onPurchaseCompleteEvent()->>Querying end for Item: " + failedEvent.PurchasedItem.Id);
            }
            else if (isPurchaseInProgress)
            {
                string message = string.Format("Message: {0}, Reason: {1}", failedEvent.Message, failedEvent.Reason);
                RGIAPErrorCodes errorCodes = RGIAPErrorCodes.UNKWNOWN_EXCEPTION;

                if(failedEvent.Reason == PurchaseFailureReason.DUPLICATE_TRANSACTION)
                {
                    errorCodes = RGIAPErrorCodes.ITEM_ALREADY_PURCHASED;
                }

                IAPManager.OnPurchaseFailed(failedEvent.PurchasedItem.Id, message, errorCodes);
                isPurchaseInProgress = false;
            }
        }

        private void onDeferred(PurchasableItem item)
        {
            PrintLog("onDeferred: " + item.ToString());
            isPurchaseInProgress = false;
            IAPManager.OnPurchaseFailed(item.Id, RGIAPErrorCodes.PURCHASE_PENDING.ToString(), RGIAPErrorCodes.PURCHASE_PENDING);
        }

        private void onTransactionsRestored(bool result)
        {
            PrintLog("onTransactionRestored: " + result);
            if (isAlreadyPurchaseQueryInProgress)
            {
                IAPManager.isAlreadyPurchaseQueryInProgress = false;
                alreadyPurchasedIdsRequested.Clear();
            }
            else
            {
                IAPManager.OnTransactionsRestored(result);
            }
        }
        #endregion

        #region MApping Methods
        private PurchaseDetails ConvertToIAPItemWithPurchaseDetails(PurchaseEvent purchaseEvent)
        {
            PurchasableItem purchaseItem = purchaseEvent.PurchasedItem;
            PurchaseDetails details = GetPurchaseDetails(purchaseEvent);
            details.skuDetails = ConvertToIAPItem(purchaseItem, purchaseEvent.IsNewPurchase);

            return details;
        }

        private SKUDetails ConvertToIAPItem(PurchasableItem item, bool isNewPurchase)
        {
            SKUDetails itemToReturn = new SKUDetails();

            //Product Id
            itemToReturn.productId = item.Id;

            //Description
            itemToReturn.description = item.description;

            //Title
            itemToReturn.title = item.localizedTitle;

            //Description
            itemToReturn.description = item.localizedDescription;

            //Price
            itemToReturn.price = System.Convert.ToString (item.priceInLocalCurrency);

            //Price including Symbol
            itemToReturn.priceWithLocalCurrencySymbol = item.localizedPriceString;

            //CurrencyType
            itemToReturn.priceCurrencyCode = item.isoCurrencySymbol;

            //PurchaseType
            itemToReturn.purchaseType = GetRGPurchaseType(item.PurchaseType);

            //If newly purchsed Item
            itemToReturn.isNewPurchase = isNewPurchase;

            return itemToReturn;
        }

        private PurchaseDetails GetPurchaseDetails(PurchaseEvent purchaseEvent)
        {
            PurchaseDetails details = new PurchaseDetails();
            if (purchaseEvent != null)
            {
                switch (DeviceInfoManager.GetPlatform())
                {
                    case Plateform.Android:
                        //Call when event is for purchase
                        {
                            Dictionary<string, object> receiptDict = Json.Deserialize(purchaseEvent.PurchasedItem.receipt) as Dictionary<string, object>;
                            if (receiptDict != null)
                            {
                                string json = Util.GetStringFromJson(receiptDict, "json", string.Empty);
                                PrintLog("GetPurchaseDetails()->>receipt: " + json);
                                if (!string.IsNullOrEmpty(json))
                                {
                                    json = json.Replace("\\", string.Empty);
                                    details = JsonUtility.FromJson<PurchaseDetails>(json);
                                    if (details != null)
                                    {
                                        details.developerPayload = Util.GetStringFromJson(receiptDict, "developerPayload", string.Empty);
                                        details.orderId = purchaseEvent.TransactionId;
                                        details.originalJson = purchaseEvent.Receipt;
                                    }
                                }
                            }
                        }
                        break;
                    case Plateform.iOS:
                        details = new PurchaseDetails();
                        details.productId = purchaseEvent.PurchasedItem.Id;
                        details.purchaseToken = purchaseEvent.PurchasedItem.receipt;
                        details.orderId = purchaseEvent.TransactionId;
                        break;
                }
            }
            else
            {
                PrintLog("GetPurchaseDetails()->>Purchase Event is Null");
            }
            PrintLog("GetPurchaseDetails()->>" + details.ToString());
            details.purchaseType = IAPController.GetRGPurchaseType(purchaseEvent.PurchasedItem.Id);
            details.isNewPurchase = purchaseEvent.IsNewPurchase;

            return details;
        }

        private RGPurchaseType GetRGPurchaseType(UnibillPurchaseType purchaseType)
        {
            switch (purchaseType)
            {
                case UnibillPurchaseType.NonConsumable:
                    return RGPurchaseType.NonConsumable;
                case UnibillPurchaseType.Consumable:
                    return RGPurchaseType.Consumable;
                case UnibillPurchaseType.Subscription:
                    return RGPurchaseType.Subscription;
            }
            return RGPurchaseType.UNKNOWN;
        }

        private static UnibillPurchaseType GetUnibillPurchasedType(RGPurchaseType type)
        {
            switch (type)
            {
                case RGPurchaseType.NonConsumable:
                    return UnibillPurchaseType.NonConsumable;
                case RGPurchaseType.Consumable:
                    return UnibillPurchaseType.Consumable;
                case RGPurchaseType.Subscription:
                    return UnibillPurchaseType.Subscription;
            }
            return UnibillPurchaseType.Consumable;
        }
        #endregion
        #endregion

        #region Helper methods
        private static void ManageIAPLogger()
        {
        }

        protected override void PrintLog(string msg)
        {
            ZalreLiaLogs.Log("RGUnibillIAPManager()->> " + msg);
        }

        protected override string GetOpenedPromotedIAPItemName()
        {
            return null;
        }

        #endregion
    }
}
