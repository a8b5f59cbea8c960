/*
 * A serializable record of one purchasable robot animation, built by RobotAnims from one file row.
 * It holds the animation type, the robot name, coin and cash prices, unlock condition and discount
 * text, and flags for hot and new items. The properties only store and return their fields, with
 * no checks.
 */
using System;

//---------------------
// Declaration
//---------------------

[Serializable]
public class RobotAnimData
{
    //---------------------
    // Member variable(s)
    //---------------------

    eCustomRobotAnimTypes   m_eAnimType;
    string                  m_sRobotName;
    /// <summary>
    /// Prices are kept in an obscured integer type, while the properties expose plain int by
    /// implicit conversion in both directions.
    /// </summary>
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt      m_iPriceInCoins;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt      m_iPriceInCash;
    string                  m_UnlockCondition;
    string                  m_Discount;
    bool                    m_IsHotSelling;
    bool                    m_IsNewSelling;

    //---------------------
    // Accessor & Mutator
    //---------------------

    public eCustomRobotAnimTypes RobotAnimType
    {
        set { m_eAnimType = value; }
        get { return m_eAnimType; }
    }

    public string RobotName
    {
        set { m_sRobotName = value; }
        get { return m_sRobotName; }
    }

    public int PriceInCoins
    {
        set { m_iPriceInCoins = value; }
        get { return m_iPriceInCoins; }
    }

    public int PriceInCash
    {
        set { m_iPriceInCash = value; }
        get { return m_iPriceInCash; }
    }
    public string UnlockCondition
    {
        set { m_UnlockCondition = value; }
            get { return m_UnlockCondition; }
    }

    public string Discount
    {
        set { m_Discount = value; }
        get { return m_Discount; }
    }

    public bool IsHotSelling
    {
        set { m_IsHotSelling = value; }
            get { return m_IsHotSelling; }
    }

    public bool IsNewSelling
    {
        set { m_IsNewSelling = value; }
            get { return m_IsNewSelling; }
    }
    //---------------------
    // Member function(s).
    //---------------------

    public override string ToString ()
    {
        // Only type, name and the two prices appear; the unlock, discount and flag fields are left
        // out.
        string sInfo = string.Format("Robot Anim Type : {0}, Robot Name : {1}, Price In Coins : {2}, Price in Cash : {3}",
            m_eAnimType,
            m_sRobotName,
            m_iPriceInCoins,
            m_iPriceInCash);

        return sInfo;

    }
}
