//-------------------------
// Decalaration.
//-------------------------

public class RobotAbilitiesConfigData
{
    //-------------------------
    // Member Variabe(s).
    //-------------------------

    CorrosionFistsConstants     m_objCorrosionFistsData;
    PowerDrainConstants         m_objPowerDrainData;
    ShowStopperConstants        m_objShowStopperData;
    SteelBulwarkConstants       m_objSteelBulwarkData;
    ReconstructionConstants     m_objReconstructionData;
    SwiftStrikesConstants       m_objSwiftStrikesData;

    /// <summary>
    /// Created on the first read of Instance; every caller then shares the same holders.
    /// </summary>
    static RobotAbilitiesConfigData     m_objInstance;

    //-------------------------
    // Constructor.
    //-------------------------

    RobotAbilitiesConfigData()
    {
        // The holders must exist before ReadRobotAbilitiesConfigData runs, because parsing writes
        // straight into them.
        m_objCorrosionFistsData     =   new CorrosionFistsConstants();
        m_objPowerDrainData         =   new PowerDrainConstants();
        m_objShowStopperData        =   new ShowStopperConstants();
        m_objSteelBulwarkData       =   new SteelBulwarkConstants();
        m_objReconstructionData     =   new ReconstructionConstants();
        m_objSwiftStrikesData       =   new SwiftStrikesConstants();

        ReadRobotAbilitiesConfigData();
    }

    //----------------------
    // Accessors & Mutators
    //----------------------

    public static RobotAbilitiesConfigData Instance
    {
        get
        {
            if (m_objInstance == null)
            {
                m_objInstance = new RobotAbilitiesConfigData();
            }

            return m_objInstance;
        }
    }

    /// <summary>
    /// Each accessor returns the shared holder itself, so a change made through it is seen by every
    /// later caller.
    /// </summary>
    public CorrosionFistsConstants CorrosionFistsData
    {
        get
        {
            return m_objCorrosionFistsData;
        }
    }

    public PowerDrainConstants PowerDrainData
    {
        get
        {
            return m_objPowerDrainData;
        }
    }

    public ShowStopperConstants ShowStopperData
    {
        get
        {
            return m_objShowStopperData;
        }
    }

    public SteelBulwarkConstants SteelBulwarkData
    {
        get
        {
            return m_objSteelBulwarkData;
        }
    }
    
    public ReconstructionConstants ReconstructionData
    {
        get
        {
            return m_objReconstructionData;
        }
    }

    public SwiftStrikesConstants SwiftStrikesData
    {
        get
        {
            return m_objSwiftStrikesData;
        }
    }    

    //----------------------
    // Member function(s).
    //----------------------

    void ReadRobotAbilitiesConfigData()
    {
        // Each data row is an ability name followed by comma-separated values; lines starting with
        // '#' and blank lines are skipped.
        string strData = Utility.GetFileData("robot_info/robot_abilities_config.txt");
        string[] strArrData = Globals.Split(strData, '\n', false);

        foreach (string strLine in strArrData)
        {
            if (!strLine.StartsWith("#") && !string.IsNullOrEmpty(strLine.Trim()))
            {
                string[] strArrSplitValues = strLine.Split(',');

                // Enum.Parse throws on a name that is not an eRobotAbility member, which stops
                // reading of the rest of the file. Members without a case below are accepted and
                // ignored.
                eRobotAbility eAbility = (eRobotAbility)System.Enum.Parse(typeof(eRobotAbility), strArrSplitValues[0].Trim());
                switch (eAbility)
                {
                    // Only columns 2 and 4 are read; columns 1 and 3 are skipped. These parses
                    // take no culture argument, so the current culture's number format applies,
                    // unlike the invariant parse in CustomRobotAbilityValues.
                    case eRobotAbility.CorrosiveFists:
                        m_objCorrosionFistsData.DurationInSec = System.Convert.ToSingle(strArrSplitValues[2].Trim());
                        m_objCorrosionFistsData.DamagePerSec = System.Convert.ToSingle(strArrSplitValues[4].Trim());
                        break;

                    case eRobotAbility.PowerDrain:
                        m_objPowerDrainData.BGDrainByLP = System.Convert.ToSingle(strArrSplitValues[2].Trim());
                        m_objPowerDrainData.BGDrainByHP = System.Convert.ToSingle(strArrSplitValues[4].Trim());
                        break;

                    // The row is accepted but nothing is read, so ShowStopperData keeps the values
                    // its constructor gave it.
                    case eRobotAbility.ShowStopper:
                        break;

                    // A single-value ability uses only column 2; the row still needs at least
                    // three fields or indexing throws.
                    case eRobotAbility.SteelBulwark:
                        m_objSteelBulwarkData.BlockDamageReduction = System.Convert.ToSingle(strArrSplitValues[2].Trim());
                        break;

                    case eRobotAbility.Reconstruction:
                        m_objReconstructionData.ReconstructionPerSec = System.Convert.ToSingle(strArrSplitValues[2].Trim());
                        break;

                    case eRobotAbility.SwiftStrikes:
                        m_objSwiftStrikesData.LPDamageMultiplier = System.Convert.ToSingle(strArrSplitValues[2].Trim());
                        break;

                    // Invincible rows are accepted without storing anything in this class.
                    case eRobotAbility.Invincible:
                        break;
                }
            }
        }
    }
}
