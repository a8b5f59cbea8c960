/*
 * Singleton holding the player's gacha card inventory, persisted in CustomPlayerPref. The
 * "gacha_inventory_keys_string" pref joins card keys with '~'; each key is the card type, item and
 * sub item joined by '_', and each key's own pref holds that card's quantity.
 * m_InventoryKeysStringList and m_GachaInventoryDataList are kept index-aligned, so adds and
 * deletes change both together and rewrite the joined string. On creation it loads selling prices,
 * rebuilds the list from prefs, then converts older card formats and reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GachaInventoryData // singleton
{
    #region FIELDS

    private static GachaInventoryData instance = null;
    /// <summary>
    /// Index i of this list is the card whose key is at index i of m_InventoryKeysStringList.
    /// </summary>
    private List<GachaCard> m_GachaInventoryDataList;

    /// <summary>
    /// Key:: gachacard key
    /// Value:: card cost
    /// </summary>
    public Dictionary<string, int> m_GachaCardSellingCost;

    /// <summary>
    /// Cached copy of the persisted key string; AddGachaCard appends to it, so it must match what
    /// was last written to "gacha_inventory_keys_string".
    /// </summary>
    private string m_InventoryKeysString;
    public List<string> m_InventoryKeysStringList;
    #endregion

    /// <summary>
    /// InitGachaList must run before CheckAndUpdateCards, which scans the loaded list;
    /// CheckAndUpdateCards then reloads the list itself.
    /// </summary>
    private GachaInventoryData()
    {
        m_GachaInventoryDataList = new List<GachaCard>();
        m_GachaCardSellingCost = new Dictionary<string, int>();
        m_InventoryKeysStringList = new List<string>();

        LoadGachaCardPriceData();
        
        InitGachaList();
        CheckAndUpdateCards();
    }



    /// <summary>
    /// Spacial case for:
    /// 1. For some booster card we didn't add (sTile) info that we added in IAP/IAB menu.
    /// </summary>
    private void CheckAndUpdateCards()
    {
        // Indices are collected first and deleted afterwards so the loop's indices stay valid
        // while it runs.
        List<int> deleteCardIndex = new List<int>();

        for (int i = 0; i < m_GachaInventoryDataList.Count; i++)
        {
            /////////Spacial case for old *pref* card data
            if (m_GachaInventoryDataList[i].CardType == eCardType.Booster)
            {
                if (!string.IsNullOrEmpty(m_GachaInventoryDataList[i].Item))
                {
                    // Boosters whose item contains one of these four names are kept: the item is
                    // lowercased, the sub item cleared, and the quantity is written under the key
                    // rebuilt from type and item. Every other booster is queued for deletion.
                    if (Globals.Contains(m_GachaInventoryDataList[i].Item, "doubledamage") ||
                        Globals.Contains(m_GachaInventoryDataList[i].Item, "fullbattlegauge") ||
                        Globals.Contains(m_GachaInventoryDataList[i].Item, "fulldefense") ||
                        Globals.Contains(m_GachaInventoryDataList[i].Item, "fullhealth"))
                    {
                        m_GachaInventoryDataList[i].Item = m_GachaInventoryDataList[i].Item.ToLower();
                        m_GachaInventoryDataList[i].SubItem = string.Empty;

                        UpdatePref(m_GachaInventoryDataList[i]);
                        continue;
                    }
                }

                // delete old FIGHTNORMAL, FIGHTSTRONG, DOUBLEDAMAGE and ONEHITKO from pref file
                deleteCardIndex.Add(i);

                continue;
            }             // Shard card had no item attribute label in old game version


            if (m_GachaInventoryDataList[i].CardType == eCardType.Shards)
            {
                // A shard card with no item has its quantity added to the "Shards_shards" counter
                // and is queued for deletion.
                if (string.IsNullOrEmpty(m_GachaInventoryDataList[i].Item))
                {
                    string key = "" + eCardType.Shards + "_" + "shards";

                    int shards = CustomPlayerPref.GetInt(key);
                    shards += (int)m_GachaInventoryDataList[i].Qty;

                    CustomPlayerPref.SetInt(key, shards, true);
                    deleteCardIndex.Add(i);
                }
            }

            // PvPEnergyCore card had old name label
            if (m_GachaInventoryDataList[i].CardType == eCardType.PvPEnergyCore)
            {
                // A PvPEnergyCore card whose item is not exactly "pvpenergycore", including an
                // empty item, has its quantity merged into the "PvPEnergyCore_pvpenergycore"
                // counter and is queued for deletion.
                if (string.IsNullOrEmpty(m_GachaInventoryDataList[i].Item) || (!string.IsNullOrEmpty(m_GachaInventoryDataList[i].Item) && !string.Equals(m_GachaInventoryDataList[i].Item, "pvpenergycore")))
                {
                    string key = "" + eCardType.PvPEnergyCore + "_" + "pvpenergycore";

                    int shards = CustomPlayerPref.GetInt(key);
                    shards += (int)m_GachaInventoryDataList[i].Qty;

                    CustomPlayerPref.SetInt(key, shards, true);
                    deleteCardIndex.Add(i);
                }
            }
        }

        // Deleting from the highest index down keeps the lower queued indices pointing at the same
        // cards.
        for (int i = deleteCardIndex.Count - 1; i >= 0; --i)
        {
            DeleteCardData(deleteCardIndex[i]);
        }

        // Reloads the list from the rewritten key string so memory matches prefs.
        InitGachaList();
    }

    public void InitGachaList()
    {
        // Both lists are cleared; the key list is replaced whole when the pref is non-empty and
        // stays empty otherwise.
        m_GachaInventoryDataList.Clear();
        m_InventoryKeysStringList.Clear();

        m_InventoryKeysString = CustomPlayerPref.GetString("gacha_inventory_keys_string");

        if (!string.IsNullOrEmpty(m_InventoryKeysString))
        {
            string[] keyList = m_InventoryKeysString.Split('~');
            m_InventoryKeysStringList = keyList.ToList();
        }
        
        int n = m_InventoryKeysStringList.Count;
        for (int i = 0; i < n; i++)
        {
            GachaCard gacha = new GachaCard();

            // A key such as "Mod_x_y" splits into type Mod, item "x" and sub item "y"; the first
            // part must parse as an eCardType or Enum.Parse throws.
            string[] cardTag = m_InventoryKeysStringList[i].Split('_');

            if (cardTag.Length >= 1)
            {
                gacha.CardType = (eCardType)Enum.Parse(typeof(eCardType), cardTag[0]);
            }

            if (cardTag.Length >= 2)
            {
                gacha.Item = cardTag[1];
            }

            if (cardTag.Length >= 3)
            {
                gacha.SubItem = cardTag[2];
            }

            // The quantity comes from the pref stored under the full key.
            gacha.Qty = CustomPlayerPref.GetInt(m_InventoryKeysStringList[i]);

            m_GachaInventoryDataList.Add(gacha);

            string key = null;
            if (gacha.CardType != eCardType.Blank)
            {
                key = gacha.CardType.ToString();
                if (!string.IsNullOrEmpty(gacha.Item))
                {
                    key = gacha.Item;
                    if (!string.IsNullOrEmpty(gacha.SubItem))
                    {
                        key = gacha.SubItem;
                    }
                }
            }
        }

        // Decal cards are removed from both lists and from the persisted key string on every load.
        DeleteDecalCards();
    }

    public void LoadGachaCardPriceData()
    {

        m_GachaCardSellingCost.Clear();


        TextAsset inputFile = AssetBundles.LoadResource("data/GachaCardSellingCost", null, typeof(TextAsset)) as TextAsset;

        string[] strLines = inputFile.ToString().Split('\n');

        foreach (string line in strLines)
        {
            // Data lines are "key,price"; a missing or non-numeric price throws, and a repeated
            // key makes Add throw ArgumentException.
            if (!line.StartsWith("#") && (line.Trim() != string.Empty))
            {
                string[] infoArray = line.Split(',');

                int price = Convert.ToInt32(infoArray[1].Trim());

                m_GachaCardSellingCost.Add(infoArray[0].Trim(), price);
            }

        }

    }


    #region GET METHODS

    public static GachaInventoryData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GachaInventoryData();
            }

            return instance;
        }
    }

    public List<GachaCard> GetGachaInventoryDataList()
    {
        // Returns the live list rather than a copy.
        return m_GachaInventoryDataList;
    }

    /// <summary>
    /// return all mods that player has
    /// </summary>
    public List<GachaCard> GetGachaInventoryModDataList()
    {
        List<GachaCard> mods = new List<GachaCard>();

        foreach (GachaCard gachaCard in m_GachaInventoryDataList)
        {
            // Only mods with a quantity above zero are returned.
            if (gachaCard.CardType == eCardType.Mod && (int)gachaCard.Qty > 0)
            {
                mods.Add(gachaCard);
            }
        }

        return mods;
    }

    /// <summary>
    /// search and return card index based on params
    /// </summary>
    private int GetCardIndex(eCardType eCard, string sItem, string sSubItem)
    {
        // Returns the first match or -1; the index also addresses m_InventoryKeysStringList
        // because the lists are aligned.
        for (int i = 0; i < m_GachaInventoryDataList.Count; i++)
        {
            if (m_GachaInventoryDataList[i].CardType == eCard &&
               Globals.Equals(m_GachaInventoryDataList[i].Item, sItem) &&
                    Globals.Equals(m_GachaInventoryDataList[i].SubItem, sSubItem))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Get card info for param card type
    /// </summary>
    public GachaCard GetGachaCardInfo(eCardType eCard)
    {
        // Returns the first card of that type, whatever its item and sub item.
        foreach (GachaCard card in m_GachaInventoryDataList)
        {
            if (card.CardType == eCard)
            {
                return card;
            }
        }

        return null;
    }

    /// <summary>
    /// get inventory card based on input card type, type and subtype
    /// </summary>
    public GachaCard GetGachaCardInfo(eCardType eCard, string sItem, string sSubItem)
    {
        foreach (GachaCard card in m_GachaInventoryDataList)
        {
            if (card.CardType == eCard &&
               Globals.Equals(card.Item, sItem) &&
                    Globals.Equals(card.SubItem, sSubItem))
            {
                return card;
            }
        }

        return null;
    }

    #endregion GET METHODS

    #region ADD METHODS

    /// <summary>
    /// Add new gacha card to player inventory
    /// also update card counter if the card already exists.
    /// </summary>
    public void AddGachaCard(GachaCard gachaCard)
    {
        Globals.bIsInventoryButtonBadgeShow = true;

        // Builds the same '_'-joined key that InitGachaList splits: a Mod with item "x" and an
        // empty sub item gives "Mod_x". A sub item is only appended when an item exists.
        string gachaKey = null;
        if (gachaCard.CardType != eCardType.Blank)
        {
            gachaKey += gachaCard.CardType.ToString();
            if (!string.IsNullOrEmpty(gachaCard.Item))
            {
                gachaKey += "_" + gachaCard.Item;
                if (!string.IsNullOrEmpty(gachaCard.SubItem))
                {
                    gachaKey += "_" + gachaCard.SubItem;
                }
            }
        }

        // New cards are stored as this copy, so later changes to the caller's object do not reach
        // the inventory.
        GachaCard tmpGachaCard = new GachaCard(gachaCard);

        // card already exists
        if (m_InventoryKeysStringList.Contains(gachaKey))
        {
            // The position in the key list is used to find the card because both lists are
            // aligned.
            int index = m_InventoryKeysStringList.FindIndex(key => (key == gachaKey));
            GachaCard card = m_GachaInventoryDataList[index];

            // Quantities add up: adding the same card twice, each time with quantity 2, leaves 4.
            card.Qty += gachaCard.Qty;
            UpdatePref(m_GachaInventoryDataList[index], gachaKey);
        }
        else
        {
            // add new card
            if (string.IsNullOrEmpty(m_InventoryKeysString))
            {
                m_InventoryKeysString = gachaKey;
            }
            else
            {
                m_InventoryKeysString += "~" + gachaKey;
            }

            // The new key is persisted before the in-memory lists are extended.
            CustomPlayerPref.SetString("gacha_inventory_keys_string", m_InventoryKeysString, true);
            m_InventoryKeysStringList.Add(gachaKey);

            m_GachaInventoryDataList.Add(tmpGachaCard);
            UpdatePref(tmpGachaCard, gachaKey);
        }
    }

    public void UpdatePref(GachaCard card, string key)
    {
        CustomPlayerPref.SetInt(key, (int)card.Qty, true);
    }

    public void UpdatePref(GachaCard gachaCard)
    {
        // Rebuilds the key the same way AddGachaCard does, so the quantity lands under the card's
        // current type, item and sub item.
        string key = null;
        if (gachaCard.CardType != eCardType.Blank)
        {
            key += gachaCard.CardType.ToString();
            if (!string.IsNullOrEmpty(gachaCard.Item))
            {
                key += "_" + gachaCard.Item;
                if (!string.IsNullOrEmpty(gachaCard.SubItem))
                {
                    key += "_" + gachaCard.SubItem;
                }
            }
        }

        CustomPlayerPref.SetInt(key, (int)gachaCard.Qty, true);
    }


    #endregion ADD METHODS

    #region DELETE METHODS

    /// <summary>
    /// delete card based on input index
    /// </summary>
    public void DeleteCardData(int index)
    {
        // Removes the entry from both lists, then rebuilds the '~'-joined string from the
        // remaining keys and saves it. The quantity pref under the removed key is left as it is.
        m_InventoryKeysString = string.Empty;
        m_InventoryKeysStringList.RemoveAt(index);
        m_GachaInventoryDataList.RemoveAt(index);

        for (int i = 0; i < m_InventoryKeysStringList.Count; i++)
        {
            if (string.IsNullOrEmpty(m_InventoryKeysString))
            {
                m_InventoryKeysString = m_InventoryKeysStringList[i];
            }
            else
            {
                m_InventoryKeysString += "~" + m_InventoryKeysStringList[i];
            }
        }

        CustomPlayerPref.SetString("gacha_inventory_keys_string", m_InventoryKeysString, true);
    }

    /// <summary>
    ///  delete card based on inputs
    /// </summary>
    public void DeleteCardData(eCardType eCard, string sItem, string sSubItem)
    {
        // When no card matches, GetCardIndex returns -1 and RemoveAt throws
        // ArgumentOutOfRangeException.
        DeleteCardData(GetCardIndex(eCard, sItem, sSubItem));
    }

    // Delete all decal cards
    public void DeleteDecalCards()
    {
        // Walks backward because each deletion shifts the later entries down.
        for (int i = m_GachaInventoryDataList.Count - 1; i >= 0; --i)
        {
            GachaCard tmp = m_GachaInventoryDataList[i];

            if (tmp.CardType == eCardType.Decal)
            {
                DeleteCardData(i);
            }
        }
    }

    #endregion DELETE METHODS
}
