/*
 * Holds amounts of several currencies in ObscuredInt fields from the anti-cheat library, plus
 * display flags for a shop item. Each constructor sets either shards or cores and steel, leaving
 * the others at zero. Within this class only coins and cash have add and subtract methods.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GameCurrency
{
    /// <summary>
    /// Protected and read through virtual properties, so a subclass can change both how values are
    /// stored and how they are read.
    /// </summary>
    protected ObscuredInt m_iCoins = 0;
    protected ObscuredInt m_iCash = 0;
    protected ObscuredInt m_iShards = 0;
    // materials used in the pvpzoo
    protected ObscuredInt m_iCores = 0;
    protected ObscuredInt mz = 0;

    #region UI STUFF

    private bool m_bIsOnDiscount = false;
    private string m_strDiscountText = string.Empty;
    private bool m_bIsHotSellingItem = false;
    private bool m_bIsNewItem = false;

    #endregion

    public GameCurrency()
    {
    }

    /// <summary>
    /// Example: new GameCurrency(100, 5) gives 100 coins, 5 cash and 0 shards, with no discount or
    /// item flags set.
    /// </summary>
    public GameCurrency(int iCoins, int iCash, int iShards = 0)
    {
        m_iCoins = iCoins;
        m_iCash = iCash;
        m_iShards = iShards;
    }

    public GameCurrency(int iCoins, int iCash, int iShards, bool isOnDiscount, string discountText, bool isHotSelling, bool isNewItem)
    {
        m_iCoins = iCoins;
        m_iCash = iCash;
        m_iShards = iShards;

        m_bIsOnDiscount = isOnDiscount;
        m_strDiscountText = discountText;
        m_bIsHotSellingItem = isHotSelling;
        m_bIsNewItem = isNewItem;
    }

    /// <summary>
    /// Shards stay 0 here; iSteel is stored in mz, which the Steel property returns.
    /// </summary>
    public GameCurrency(int iCoins, int iCash, int iCores, int iSteel, bool isOnDiscount, string discountText, bool isHotSelling, bool isNewItem)
    {
        m_iCoins = iCoins;
        m_iCash = iCash;
        m_iCores = iCores;
        mz = iSteel;

        m_bIsOnDiscount = isOnDiscount;
        m_strDiscountText = discountText;
        m_bIsHotSellingItem = isHotSelling;
        m_bIsNewItem = isNewItem;
    }

    #region Methods

    public virtual int Cash
    {
        get
        {
            return m_iCash;
        }
    }

    public virtual int Coins
    {
        get
        {
            return m_iCoins;
        }
    }

    public virtual int Shards
    {
        get
        {
            return m_iShards;
        }
    }

    public virtual int Cores
    {
        get
        {
            return m_iCores;
        }
    }

    public virtual int Steel
    {
        get
        {
            return mz;
        }
    }

    public bool IsOnDiscount
    {
        get
        {
            return m_bIsOnDiscount;
        }
    }

    public string DiscountText
    {
        get
        {
            return m_strDiscountText;
        }
    }

    public bool IsHotSelling
    {
        get
        {
            return m_bIsHotSellingItem;
        }
    }

    public bool IsNewItem
    {
        get
        {
            return m_bIsNewItem;
        }
    }

    public virtual void AddCash(int iCash)
    {
        m_iCash += iCash;
    }

    public virtual void AddCoins(int iCoins)
    {
        m_iCoins += iCoins;
    }
    /// <summary>
    /// No lower bound is kept: subtracting 30 from 20 cash leaves -10.
    /// </summary>
    public virtual void SubtractCash(int iCash)
    {
        m_iCash -= iCash;
    }

    public virtual void SubtractCoins(int iCoins)
    {
        m_iCoins -= iCoins;
    }
    #endregion
}
