/*
 * Popup screen that starts in-app purchases and restores through Unibiller and reports progress to
 * the player. Purchases run only when Globals marks billing as available; otherwise the player
 * sees an OK popup that plays a tap sound and closes itself.
 */
using SecureData;
using UnityEngine;

public class InappPurchase : PopupMessageScreen
{
	public static string PRODUCT_GROUP_ID = "YOUR_PRODUCT_GROUP_ID";

	public static int productsInfoListIndex;

	public static bool bFirstQuery;

	private void Start()
	{
		base.Start();
	}

	public void RequestData(string[] productIdentifiers)
	{
		Globals.bRestorePressed = false;
	}

	public void InitAndroid()
	{
	}

	public void BuyProduct(string productId, int qty)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("###### Unibill : BuyProduct : Globals.IsBillingAvailable == " + Globals.IsBillingAvailable);
		}
		if (Globals.IsBillingAvailable)
		{
			// The requested product is stored before the purchase starts, so later purchase
			// handling can tell which product was attempted.
			InAppData.Instance.m_ProductAttemptedToBuy = productId;
			Unibiller.initiatePurchase(productId, string.Empty);
			ShowPopUpMessage(NotifyPopUp.NOTIFY_INPROGRESS, string.Empty, BaseScreen.GetValueText("purchase_in_progress"), 0f);
		}
		else
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("purchase_not_supported"), null, CallBackPurchaseFail);
		}
	}

	public void ConsumeProduct(string productId)
	{
	}

	private void CallBackPurchaseFail(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();
	}

	public void RestorePurchases()
	{
		// Restore state is reset before the restore starts, so counts from an earlier restore are
		// not carried over.
		Globals.bRestorePressed = true;
		Globals.iRestoreCount = 0;
		productsInfoListIndex = 0;
		ShowPopUpMessage(NotifyPopUp.NOTIFY_INPROGRESS, string.Empty, BaseScreen.GetValueText("restore_in_progress"), 0f);
		Unibiller.restoreTransactions();
		bFirstQuery = true;
		ManageProductsInfoList(InAppData.Instance.m_ProductIds);
	}

	public static void ManageProductsInfoList(string[] products)
	{
	}
}
