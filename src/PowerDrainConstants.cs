/// <summary>
/// Holds the Power Drain tuning values, filled from the abilities config file at load time.
/// </summary>
public class PowerDrainConstants
{
    float m_fBGDrainByLP;
    float m_fBGDrainByHP;

    public float BGDrainByLP
    {
        set { m_fBGDrainByLP = value; }
        get { return m_fBGDrainByLP; }
    }

    public float BGDrainByHP
    {
        set { m_fBGDrainByHP = value; }
        get { return m_fBGDrainByHP; }
    }
}
