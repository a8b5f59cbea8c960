/*
 * Builds the store catalogue once, when Instance is first used, by walking Globals.virtualItems
 * and sorting each item into one typed list by substrings of its lower-cased id. The ids of the
 * accepted items become m_ProductIds. Each entry's m_index is its position in its own list at the
 * moment it was added. The getters find products by exact id in those lists and return 0, empty or
 * a new empty list when the id is unknown. Coin amounts and the coin offer bonus depend on
 * Tournament's current tier, and the starter pack list follows the same tier.
 */
using System;
using System.Collections.Generic;
using ZalreLia.PricingTool;

namespace SecureData {
	public enum eInAppConsumableTypes
	{
		CONSUMABLE = 0,
		NON_CONSUMABLE
	}

	/// <summary>
	/// The store's products, sorted into lists by product id as the purchase listener reads them
	/// ("premium" cash, "grind" coins, "battery"/"coindoubler"/"time" non-consumables, "robotpack",
	/// "boost"/"defensive"/"offensive"/"energy" packs, "free" rewards, "vgp" offers), filled from the
	/// pricing-tool items: Quantity is the amount, Extra_1..Extra_10 the pack contents.
	/// </summary>
	public class InAppData {

		public class CashData
		{
			public string m_InappID;
			public int m_index;
			public string m_eCashItem;
			public int m_iQuantity;
			public double m_offerTime;
			public int m_offerQty;
			public bool m_IsOfferItemVisible;
			public bool m_bIsOnDiscount;
			public string m_strDiscountText;
		}

		public class CoinsData
		{
			public string m_InappID;
			public int m_index;
			public string m_eCoinsItem;
			/// <summary>
			/// Holds one amount per tier slot, chosen in getCoin. AddItem fills every slot with the
			/// same item Quantity.
			/// </summary>
			public int[] m_iQuantity = new int[5];
			public double m_offerTime;
			public int m_offerQty;
			public bool m_IsOfferItemVisible;
			public bool[] m_bIsOnDiscount = new bool[5];
			public string[] m_strDiscountText = new string[5];
		}

		public class PackData
		{
			public string m_InappID;
			public int m_index;
			public int m_iQuantity;
			public string m_info;
			public string m_eBatteryItem;
			public string m_eExtraPackItem;
			public eRobotPack m_eRobotPack;
			/// <summary>
			/// Holds the trimmed, non-empty Extra_1..Extra_10 values in that order. The robot pack
			/// and boost getters return this list itself, so changes made by a caller show up here.
			/// </summary>
			public List<string> m_robotpack = new List<string>();
			public int m_CashValue;
			public bool m_bIsOnSale;
			public bool m_bIsOnDiscount;
			public bool m_bIsHotSelling;
			public bool m_bIsNewItem;
			public string m_strDiscountText;
		}

		public class FreeCoinsCashData
		{
			public string m_ItemId;
			public int m_index;
			public RewardType m_eRewardType;
			public int m_iQuantity;
			public string m_info;
		}

		public List<CashData> m_CashDataList = new List<CashData>();
		public List<CoinsData> m_CoinsDataList = new List<CoinsData>();
		public List<StarterPack> m_StarterPackDataList = new List<StarterPack>();
		public List<PackData> m_RobotPackDataList = new List<PackData>();
		public List<PackData> m_BoostPackDataList = new List<PackData>();
		public List<PackData> m_BatteryDataList = new List<PackData>();
		public List<PackData> m_NonConsumbablesDataList = new List<PackData>();
		public List<PackData> m_VgpOfferDataList = new List<PackData>();
		public List<FreeCoinsCashData> m_FreeCoinsCashData = new List<FreeCoinsCashData>();
		/// <summary>
		/// Holds one entry per eInAppScreen name, in declaration order.
		/// </summary>
		public List<string> m_InappSelectorList = new List<string>(Enum.GetNames(typeof(eInAppScreen)));
		public Dictionary<string, string> m_OnlinePrice = new Dictionary<string, string>();
		public Dictionary<string, string> m_OnlinePriceInDecimal = new Dictionary<string, string>();
		/// <summary>
		/// Holds the ids AddItem accepted, in virtualItems order. Free rewards are stored but left
		/// out of this array.
		/// </summary>
		public string[] m_ProductIds = new string[0];
		public string m_ProductAttemptedToBuy = string.Empty;

		static InAppData m_objInstance = null;

		public static InAppData Instance
		{
			get
			{
				if (m_objInstance == null)
				{
					m_objInstance = new InAppData();
				}
				return m_objInstance;
			}
		}

		InAppData()
		{
			List<string> lstIds = new List<string>();
			for (int i = 0; Globals.virtualItems != null && i < Globals.virtualItems.Count; i++)
			{
				Item item = Globals.virtualItems[i];
				// The lower-cased id is used only for sorting. Entries keep item.Id as given, so
				// the getters only match the id with its original casing.
				if (!string.IsNullOrEmpty(item.Id) && AddItem(item, item.Id.ToLower()))
				{
					lstIds.Add(item.Id);
				}
			}
			m_ProductIds = lstIds.ToArray();
			// LoadNonConsumbaleData copies the battery list, so it has to run after the loop has
			// filled that list.
			LoadNonConsumbaleData();
			LoadStarterPackData();
		}

		bool AddItem(Item item, string sId)
		{
			// The checks run in this order and the first match wins; for example, an id containing
			// both "premium" and "battery" becomes cash only. Ids containing "cntxt" are accepted
			// as product ids but stored in no list.
			if (sId.Contains("cntxt"))
			{
				return true;
			}
			else if (sId.Contains("premium"))
			{
				CashData objCash = new CashData { m_InappID = item.Id, m_index = m_CashDataList.Count, m_eCashItem = item.Name, m_iQuantity = item.Quantity, m_bIsOnDiscount = item.IsOnDiscount, m_strDiscountText = item.Discount };
				m_CashDataList.Add(objCash);
			}
			else if (sId.Contains("grind"))
			{
				CoinsData objCoins = new CoinsData { m_InappID = item.Id, m_index = m_CoinsDataList.Count, m_eCoinsItem = item.Name };
				for (int i = 0; i < objCoins.m_iQuantity.Length; i++)
				{
					objCoins.m_iQuantity[i] = item.Quantity;
					objCoins.m_bIsOnDiscount[i] = item.IsOnDiscount;
					objCoins.m_strDiscountText[i] = item.Discount;
				}
				m_CoinsDataList.Add(objCoins);
			}
			else if (sId.Contains("free"))
			{
				// The reward is cash only when Currency1 is exactly "Cash"; any other value gives
				// coins.
				m_FreeCoinsCashData.Add(new FreeCoinsCashData { m_ItemId = item.Id, m_index = m_FreeCoinsCashData.Count, m_iQuantity = item.Quantity, m_info = item.Name,
					m_eRewardType = item.Currency1 == "Cash" ? RewardType.CASH_REWARD : RewardType.COIN_REWARD });
				return false;
			}
			else if (sId.Contains("battery") || sId.Contains("coindoubler") || sId.Contains("time"))
			{
				m_BatteryDataList.Add(NewPack(item, m_BatteryDataList));
			}
			else if (sId.Contains("robotpack"))
			{
				PackData objPack = NewPack(item, m_RobotPackDataList);
				// The pack's position in the robot pack list picks the enum value, and every
				// position past ROBOT_PACK3 maps to ROBOT_PACK3.
				objPack.m_eRobotPack = (eRobotPack)Math.Min(objPack.m_index, (int)eRobotPack.ROBOT_PACK3);
				objPack.m_CashValue = (int)item.Price2;
				m_RobotPackDataList.Add(objPack);
			}
			else if (sId.Contains("boost") || sId.Contains("defensive") || sId.Contains("offensive") || sId.Contains("energy"))
			{
				m_BoostPackDataList.Add(NewPack(item, m_BoostPackDataList));
			}
			else if (sId.Contains("vgp"))
			{
				m_VgpOfferDataList.Add(NewPack(item, m_VgpOfferDataList));
			}
			else
			{
				// An unmatched id counts as a product id only if it contains "starterpack".
				// Starter packs come from StarterPackData in LoadStarterPackData, not from this
				// list.
				return sId.Contains("starterpack");
			}
			return true;
		}

		static PackData NewPack(Item item, List<PackData> lstPacks)
		{
			// The item name is copied into m_info, m_eBatteryItem and m_eExtraPackItem alike.
			PackData objPack = new PackData { m_InappID = item.Id, m_index = lstPacks.Count, m_iQuantity = item.Quantity, m_info = item.Name, m_eBatteryItem = item.Name, m_eExtraPackItem = item.Name,
				m_bIsOnSale = item.IsOnSale, m_bIsOnDiscount = item.IsOnDiscount, m_bIsHotSelling = item.IsHotSelling, m_bIsNewItem = item.IsNewItem, m_strDiscountText = item.Discount };
			foreach (string sExtra in new string[] { item.Extra_1, item.Extra_2, item.Extra_3, item.Extra_4, item.Extra_5, item.Extra_6, item.Extra_7, item.Extra_8, item.Extra_9, item.Extra_10 })
			{
				if (!string.IsNullOrEmpty(sExtra))
				{
					objPack.m_robotpack.Add(sExtra.Trim());
				}
			}
			return objPack;
		}

		/// <summary>
		/// The store's localized price for the product, or empty before the store has answered.
		/// </summary>
		public string getPrice(string sProductId)
		{
			string sPrice;
			return sProductId != null && m_OnlinePrice.TryGetValue(sProductId, out sPrice) ? sPrice : string.Empty;
		}

		public int getCash(string sProductId)
		{
			CashData objCash = m_CashDataList.Find(d => d.m_InappID == sProductId);
			return objCash != null ? objCash.m_iQuantity : 0;
		}

		public int getCoin(string sProductId)
		{
			CoinsData objCoins = m_CoinsDataList.Find(d => d.m_InappID == sProductId);
			// The tier is capped at the last slot, so tier 4 and every higher tier read slot 4.
			return objCoins != null ? objCoins.m_iQuantity[Math.Min(Tournament.Instance.CurrentProgressedTier, objCoins.m_iQuantity.Length - 1)] : 0;
		}

		public int getNonConsumableQnty(string sProductId)
		{
			PackData objPack = m_BatteryDataList.Find(d => d.m_InappID == sProductId);
			return objPack != null ? objPack.m_iQuantity : 0;
		}

		public List<string> getRobotPackList(string sProductId)
		{
			PackData objPack = m_RobotPackDataList.Find(d => d.m_InappID == sProductId);
			return objPack != null ? objPack.m_robotpack : new List<string>();
		}

		/// <summary>
		/// The pack's contents as "name-quantity" entries.
		/// </summary>
		public List<string> getExtraBoostPackList(string sProductId)
		{
			PackData objPack = m_BoostPackDataList.Find(d => d.m_InappID == sProductId);
			return objPack != null ? objPack.m_robotpack : new List<string>();
		}

		public eInAppConsumableTypes getConsumableType(string sProductId)
		{
			// Only products in the battery list (battery, coin doubler, time) or the robot pack
			// list are non-consumable. Every other id, including an unknown one, counts as
			// consumable.
			bool bNonConsumable = m_BatteryDataList.Exists(d => d.m_InappID == sProductId) || m_RobotPackDataList.Exists(d => d.m_InappID == sProductId);
			return bNonConsumable ? eInAppConsumableTypes.NON_CONSUMABLE : eInAppConsumableTypes.CONSUMABLE;
		}

		public void LoadNonConsumbaleData()
		{
			// This is a new list over the same PackData objects. Editing an entry shows in both
			// lists, but adding or removing entries does not.
			m_NonConsumbablesDataList = new List<PackData>(m_BatteryDataList);
		}

		public void LoadStarterPackData()
		{
			// The list reflects the tier at the time of the last call, not the current one.
			m_StarterPackDataList = StarterPackData.Instance.GetStarterPacksForStore((eTier)Tournament.Instance.CurrentProgressedTier);
		}

		/// <summary>
		/// Extra amount of a cash or coins pack while its offer is shown: m_offerQty percent of it.
		/// </summary>
		public int AddGowBonusCashCoins(string sProductId, eInAppScreen eScreen)
		{
			// Every screen other than cash_selector is treated as the coins screen.
			if (eScreen == eInAppScreen.cash_selector)
			{
				CashData objCash = m_CashDataList.Find(d => d.m_InappID == sProductId);
				// Integer arithmetic truncates: 500 cash at an m_offerQty of 15 gives 7500 / 100 =
				// 75.
				return objCash != null && objCash.m_IsOfferItemVisible ? objCash.m_iQuantity * objCash.m_offerQty / 100 : 0;
			}
			CoinsData objCoins = m_CoinsDataList.Find(d => d.m_InappID == sProductId);
			// The bonus is based on the tier-selected amount from getCoin, so it follows the same
			// tier slot as the base coins.
			return objCoins != null && objCoins.m_IsOfferItemVisible ? getCoin(sProductId) * objCoins.m_offerQty / 100 : 0;
		}
	}
}
