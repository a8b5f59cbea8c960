/// <summary>
/// Holds the numbers for one mod at one potency. The constructor splits ModSystem's pipe-separated
/// value string and keeps up to three integers, defaulting missing ones to 0: "5|10" gives 5, 10,
/// 0. The value and active fields stay at their defaults here.
/// </summary>
public class PVPModValues
{
    public eMods m_eMod;
    public ePotency m_ePotency;
    public int m_iParam1;
    public int m_iParam2;
    public int m_iParam3;
    public int m_iValue1;
    public float m_fValue2;
    public bool m_bIsModActive;
    
    //----------------------
    // Constructor.
    //----------------------
    
    public PVPModValues(eMods eSelMod, ePotency ePotency)
    {
        string[] strActModValues = ModSystem.Instance.GetModValues(eSelMod, ePotency).Split('|');     
        
        m_eMod = eSelMod;
        m_ePotency = ePotency;
        m_iParam1 = Globals.ConvertToInt(strActModValues[0]);
        m_iParam2 = (strActModValues.Length > 1) ? Globals.ConvertToInt(strActModValues[1]) : 0;
        m_iParam3 = (strActModValues.Length > 2) ? Globals.ConvertToInt(strActModValues[2]) : 0;
    }
}
