/// <summary>
/// Holds the Steel Bulwark tuning value, filled from the abilities config file at load time.
/// </summary>
public class SteelBulwarkConstants
{
    float m_fBlockDamageReduction;

    public float BlockDamageReduction
    {
        set { m_fBlockDamageReduction = value; }
        get { return m_fBlockDamageReduction; }
    }
}
