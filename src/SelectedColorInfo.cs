/// <summary>
/// Holds one colour choice: a body colour option, a colour pack id and an integer colour index. The
/// fields are public, and each property reads and writes the same field with no checks, so either
/// route changes the same value.
/// </summary>
public class SelectedColorInfo
{
    //--------------------------------------------
    // Member data.
    //--------------------------------------------

    public eRobotBodyColorOptions   m_objBodyColorOption;
    public COLOR_PACK_ID            m_objColorPackId;
    public int                      m_objColorIndex;

    //--------------------------------------------
    // Accessors & Mutator.
    //--------------------------------------------

    public eRobotBodyColorOptions BodyColorOption
    {
        set
        {
            m_objBodyColorOption = value;
        }

        get
        {
            return m_objBodyColorOption;
        }
    }

    public COLOR_PACK_ID ColorPackId
    {
        set
        {
            m_objColorPackId = value;
        }

        get
        {
            return  m_objColorPackId;
        }
    }

    public int ColorIndex
    {
        set
        {
            m_objColorIndex = value;
        }

        get
        {
            return m_objColorIndex;
        }
    }
}
