/// <summary>
/// Holds the SwiftStrikes LP damage multiplier, which RobotAbilitiesConfigData sets from column 2
/// of its config row.
/// </summary>
public class SwiftStrikesConstants
{
    //-----------------------------
    // Member variables.
    //-----------------------------

    float m_fLPDamageMultiplier;

    //-------------------------
    // Accessors & Mutators.
    //-------------------------

    public float LPDamageMultiplier
    {
        set { m_fLPDamageMultiplier = value; }
        get { return m_fLPDamageMultiplier; }
    }
}
