/// <summary>
/// Holds the Reconstruction tuning value, filled from the abilities config file at load time.
/// </summary>
public class ReconstructionConstants
{
    float m_fReconstructionPerSec;

    public float ReconstructionPerSec
    {
        set { m_fReconstructionPerSec = value; }
        get { return m_fReconstructionPerSec; }
    }
}
