/*
 * Copies a server pricing list into new Item objects and rearranges each copy so Price1, Price2
 * and Price3 hold the coin, cash and time price, whichever currency slot the server used. Currency
 * fields and Price4 to Price6 are copied unchanged. On the copy, Currency1 to Currency3 may
 * therefore no longer describe Price1 to Price3.
 */
using UnityEngine;
using ZalreLia.PricingTool;
using ZalreLia.Utilities;

public class PricingToolWrapper_RSC
{
	private const string COINS = "Coins";
	private const string CASH = "Cash";
	private const string TIME = "Time";

	/// <summary>
	/// A null or empty list is logged and yields null rather than an empty collection. Otherwise
	/// the result has one copy per input item, in the same order.
	/// </summary>
	public static ItemCollection GetModifiedPricingList(ItemCollection serverPricingList)
	{
		if(serverPricingList == null || serverPricingList.Count<=0) 
		{
			ZalreLiaLogs.LogError(@"RGLoggerServer Pricing list empty");
			return null;
		}

		ZalreLiaLogs.Log("RGLoggerTotal Items ="+serverPricingList.Count);
		ItemCollection modifiedPricingList = new ItemCollection();

		for(int i = 0 ; i < serverPricingList.Count ; i++)
		{
			Item newItem = CopyItem(serverPricingList[i]);
			MapPriceWithCurrency(newItem,serverPricingList[i]);
			modifiedPricingList.Add(newItem);
			ZalreLiaLogs.Log(@"RGLogger"+newItem.ToString());
		}
		ZalreLiaLogs.Log("RGLoggerTotal Items after modification ="+modifiedPricingList.Count);
		return modifiedPricingList;
	}

	private static void MapPriceWithCurrency(Item item, Item serverItem)
	{
		item.Price1 = GetPrice(serverItem,COINS);
		item.Price2	= GetPrice(serverItem,CASH);
		item.Price3 = GetPrice(serverItem,TIME);
	}

	/// <summary>
	/// Only the first three currency slots are checked, with exact, case-sensitive matching, and
	/// the first match wins. A currency that is absent gives -1. For example, Currency1 "Cash",
	/// Price1 5, Currency2 "Coins", Price2 100 and no "Time" gives Price1 100, Price2 5 and Price3
	/// -1.
	/// </summary>
	private static float GetPrice(Item serverItem,string value)
	{
		if(serverItem.Currency1==value) return serverItem.Price1;
		if(serverItem.Currency2==value) return serverItem.Price2;
		if(serverItem.Currency3==value) return serverItem.Price3;
		return -1;
	}

	/// <summary>
	/// Only the properties listed here are set; any other Item property keeps whatever the Item
	/// constructor gives it.
	/// </summary>
	private static Item CopyItem(Item sourceItem)
	{
		return new Item()
		{
			Category = sourceItem.Category,
			Discount = sourceItem.Discount,
			Id = sourceItem.Id,
			IsHotSelling = sourceItem.IsHotSelling,
			IsNewItem = sourceItem.IsNewItem,
			IsOnDiscount = sourceItem.IsOnDiscount,
			IsOnSale = sourceItem.IsOnSale,
			Name = sourceItem.Name,
			Order = sourceItem.Order,
			Quantity = sourceItem.Quantity,

			Price1 =  sourceItem.Price1,
			Price2 =  sourceItem.Price2,
			Price3 =  sourceItem.Price3,
			Price4 =  sourceItem.Price4,
			Price5 =  sourceItem.Price5,
			Price6 =  sourceItem.Price6,
			
			Currency1 =  sourceItem.Currency1,
			Currency2 =  sourceItem.Currency2,
			Currency3 =  sourceItem.Currency3,
			Currency4 =  sourceItem.Currency4,
			Currency5 =  sourceItem.Currency5,
			Currency6 =  sourceItem.Currency6,
			
			Extra_1 = sourceItem.Extra_1,
			Extra_2 = sourceItem.Extra_2,
			Extra_3 = sourceItem.Extra_3,
			Extra_4 = sourceItem.Extra_4,
			Extra_5 = sourceItem.Extra_5,
			Extra_6 = sourceItem.Extra_6,
			Extra_7 = sourceItem.Extra_7,
			Extra_8 = sourceItem.Extra_8,
			Extra_9 = sourceItem.Extra_9,
			Extra_10 = sourceItem.Extra_10,
		};
	}

}
