/// <summary>
/// A lazily created single instance reads parts_info/byor_abilities_values.txt once, on first
/// access to Instance, and fills three five-slot float tables for increased HP, damage and SP
/// damage. Lines that start with '#' or are blank are skipped. Every other line is split on commas:
/// field 0 must name an eRobotAbility (Enum.Parse throws otherwise), and fields 1 to 5 are parsed
/// with invariant culture into slots 0 to 4. For example, "Custom_Increased_HP, 10, 20, 30, 40, 50"
/// gives m_IncreasedHP {10, 20, 30, 40, 50}. A later row for the same ability overwrites an earlier
/// one, and rows for other abilities are ignored.
/// </summary>
public class CustomRobotAbilityValues
{
    public float[] m_IncreasedHP = new float[5];
    public float[] m_IncreasedDamage = new float[5];
    public float[] m_IncreasedSPDamage = new float[5];

    private static CustomRobotAbilityValues m_objInstance;

    CustomRobotAbilityValues()
    {
        ReadCustomRobotAbilitiesConfigData();
    }

    //----------------
    // Accessor.
    //----------------

    public static CustomRobotAbilityValues Instance
    {
        get
        {
            if (m_objInstance == null) {
                m_objInstance = new CustomRobotAbilityValues ();
            }

            return m_objInstance;
        }
    }

    public void ReadCustomRobotAbilitiesConfigData()
    {
        string strData = Utility.GetFileData("parts_info/byor_abilities_values.txt");

        string[] strArrData = Globals.Split(strData, '\n', false);

        foreach (string strLine in strArrData)
        {
            if (!strLine.StartsWith("#") && !string.IsNullOrEmpty(strLine.Trim()))
            {
                string[] strArrSplitValues = strLine.Split(',');

                eRobotAbility eAbility = (eRobotAbility)System.Enum.Parse(typeof(eRobotAbility), strArrSplitValues[0].Trim());
                switch (eAbility) {
                case eRobotAbility.Custom_Increased_HP:
                    for (int iIndex = 1; iIndex < 6; iIndex ++) {
                        m_IncreasedHP[iIndex-1] = System.Convert.ToSingle (strArrSplitValues [iIndex].Trim (), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    break;

                case eRobotAbility.Custom_Increased_Damage:
                    for (int iIndex = 1; iIndex < 6; iIndex ++) {
                        m_IncreasedDamage[iIndex-1] = System.Convert.ToSingle (strArrSplitValues [iIndex].Trim (), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    break;

                case eRobotAbility.Custom_Increased_SP_Damage:
                    for (int iIndex = 1; iIndex < 6; iIndex ++) {
                        m_IncreasedSPDamage[iIndex-1] = System.Convert.ToSingle (strArrSplitValues [iIndex].Trim (), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    break;
                }
            }
        }
    }
}
