/*
 * A single instance, created on first access, loads byor/byor_anims.txt into a static list of
 * RobotAnimData. It then answers lookups by animation type and robot name. Rows are read in file
 * order, and GetRobotAnimData returns the first match. GetRobotAnimData and GetRobotListForAnim
 * treat special moves 2 and 3 as special move 1, so one set of special-move rows serves all three.
 * GetRobotAnimList matches the exact type only.
 */
using System.Collections.Generic;

//----------------------------
// Declaration
//----------------------------

public class RobotAnims
{
//----------------------------
//	Constructor
//----------------------------
	
	RobotAnims() {
        ReadRobotAnimDataFromFile();
    }

//----------------------------
//	Resource Management Functions
//----------------------------

    static RobotAnims m_objInstance = null;
    /// <summary>
    /// Static and filled only by the constructor, so the contents are loaded once per instance
    /// creation and shared by all lookups.
    /// </summary>
    static List<RobotAnimData> m_lRobotAnimData = new List <RobotAnimData>();

    //----------------------
    // Accessor and Mutator
    //---------------------

    public static RobotAnims Instance
    {
        get{
            if( m_objInstance == null )
            {
                m_objInstance = new RobotAnims();
            }

            return m_objInstance;
        }
    }

    void ReadRobotAnimDataFromFile()
    {
        string strData = Utility.GetFileData("byor/byor_anims.txt");

        string[] strSplitValues = Globals.Split(strData, '\n', false);

        for (int iIndex = 0; iIndex < strSplitValues.Length; iIndex++)
        {
            // A '#' anywhere in the line skips it, not only at the start.
            if (strSplitValues[iIndex] != null && !strSplitValues[iIndex].Contains("#"))
            {
                string[] dataArray = strSplitValues[iIndex].Split(',');

                // A row with one field is skipped, but any row with two or more fields must have
                // all eight, or indexing throws.
                if (dataArray.Length > 1) {
                    RobotAnimData robotAnimData = new RobotAnimData ();
                    // The type is upper-cased before Enum.Parse, which matches case-sensitively by
                    // default, so only all-caps enum names parse.
                    robotAnimData.RobotAnimType = (eCustomRobotAnimTypes)System.Enum.Parse (typeof(eCustomRobotAnimTypes), dataArray [0].ToUpper ());
                    robotAnimData.RobotName = dataArray [1].ToUpper ();
                    robotAnimData.PriceInCoins = System.Convert.ToInt32 (dataArray [2]);
                    robotAnimData.PriceInCash = System.Convert.ToInt32 (dataArray [3]);
                    robotAnimData.UnlockCondition = dataArray [4];
                    robotAnimData.Discount = dataArray [5].Trim ();
                    // Only an exact "Y" after trimming sets a flag; "y" or "yes" give false.
                    robotAnimData.IsHotSelling = (dataArray [6].Trim () == "Y");
                    robotAnimData.IsNewSelling = (dataArray [7].Trim () == "Y");

                    m_lRobotAnimData.Add (robotAnimData);
                }
            }
        }
    }

    //----------------------
    // Member function
    //---------------------

    public RobotAnimData GetRobotAnimData(eCustomRobotAnimTypes eAnimType, string sRobotName)
    {
        RobotAnimData aData = null;

        eCustomRobotAnimTypes animTypeToFind = eAnimType;

        if (animTypeToFind == eCustomRobotAnimTypes.SPECIAL_MOVE_1 ||
            animTypeToFind == eCustomRobotAnimTypes.SPECIAL_MOVE_2 ||
            animTypeToFind == eCustomRobotAnimTypes.SPECIAL_MOVE_3)
        {
            animTypeToFind = eCustomRobotAnimTypes.SPECIAL_MOVE_1;
        }

        foreach (RobotAnimData data in m_lRobotAnimData)
        {
            // The stored name is already upper case, so the query is upper-cased to match "robot"
            // against "ROBOT". Null is returned when nothing matches.
            if (data.RobotAnimType == animTypeToFind
                && data.RobotName ==sRobotName.ToUpper())
            {
                aData = data;
                break;
            }
        }

        return aData;
    }

    public List<RobotAnimData> GetRobotAnimList(eCustomRobotAnimTypes eAnimType)
    {
        List<RobotAnimData> _List = new List<RobotAnimData>();
        foreach (RobotAnimData data in m_lRobotAnimData)
        {
            if (data.RobotAnimType == eAnimType)
            {
                _List.Add(data);
            }
        }

        return _List;
    }

    public List<string> GetRobotListForAnim( eCustomRobotAnimTypes aAnim )
    {
        if(aAnim == eCustomRobotAnimTypes.SPECIAL_MOVE_2 || aAnim == eCustomRobotAnimTypes.SPECIAL_MOVE_3)
        {
            aAnim = eCustomRobotAnimTypes.SPECIAL_MOVE_1;
        }

        List<string> list = new List<string>();

        for(int i = 0; i < m_lRobotAnimData.Count ; ++i )
        {
            if( m_lRobotAnimData[i].RobotAnimType == aAnim)
            {
                list.Add(  m_lRobotAnimData[i].RobotName );
            }
        }

        return list;
    }

    public string GetRandomAnim( eCustomRobotAnimTypes aAnim )
    {
        List<string> list = GetRobotListForAnim( aAnim );

	// The integer Random.Range excludes its upper bound, so the index falls from 0 to Count - 1.
	int index = UnityEngine.Random.Range( 0, list.Count );

        return list[index];
    }
}
