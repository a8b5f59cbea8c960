/// <summary>
/// Holds the Corrosion Fists tuning values, filled from the abilities config file at load time.
/// </summary>
public class CorrosionFistsConstants
{
    float m_fDurationInSec;
    float m_fDamagePerSec;

    public float DurationInSec
    {
        set { m_fDurationInSec = value; }
        get { return m_fDurationInSec; }
    }

    public float DamagePerSec
    {
        set { m_fDamagePerSec = value; }
        get { return m_fDamagePerSec; }
    }
}
