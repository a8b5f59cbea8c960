/// <summary>
/// Keeps one ability's values, parsed by LoadValues from a pipe-separated string. Invincible fills
/// five integer fields; every other ability fills the primary and secondary floats. Any other
/// ability with fewer than two fields leaves earlier values untouched.
/// </summary>
public class RobotAbilityValues
{
    public eRobotAbility m_eRobotAbility = eRobotAbility.None;
    float m_primaryVal = 0.0f;
    float m_secondaryVal = 0.0f;
    public int m_iHPLimit = 0;
    public int m_iTimeInSecs = 0;
    public int m_iOppHitCnt = 0;
    public int m_iHPIncreaseFact = 0;
    public int m_iPlayCnt = 0;

    public float PrimaryValue
    {
        get { return m_primaryVal;}
        set { m_primaryVal = value; }
    }

    public float SecondaryValue
    {
        get { return m_secondaryVal;}
        set { m_secondaryVal = value;}
    }

    public void LoadValues(string val, eRobotAbility eAbility)
    {
        string[] strValues = val.Split('|');

        m_eRobotAbility = eAbility;

        if (eAbility != eRobotAbility.Invincible)
        {

            if (strValues.Length < 2)
            {
                return;
            }

            PrimaryValue = System.Convert.ToSingle(strValues[0].Trim());
            SecondaryValue = System.Convert.ToSingle(strValues[1].Trim());
        }
        else    // Invincible.
        {
            // Needs at least five fields: "50|10|3|2|1" gives HP limit 50, time 10, hit count 3,
            // increase factor 2, play count 1.
            m_iHPLimit = Globals.ConvertToInt(strValues[0]);
            m_iTimeInSecs = Globals.ConvertToInt(strValues[1]);
            m_iOppHitCnt = Globals.ConvertToInt(strValues[2]);
            m_iHPIncreaseFact = Globals.ConvertToInt(strValues[3]);
            m_iPlayCnt = Globals.ConvertToInt(strValues[4]);
        }
    }
}
