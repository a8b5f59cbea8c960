/*
 * Reads four damage parameters from a text file and applies a cyclic element rule between two
 * custom robots. Elements form a cycle in enum order that wraps at MAX. GetRPSDamagePercent gives
 * each robot's percentage a sign depending on whether the opponent's element is the next or the
 * previous one. Each percentage is the sum of one parameter per robot part of DIAMOND league or
 * better, chosen by that part's category.
 */
using UnityEngine;

public class RPSsystem {

    private static RPSsystem m_objInstance = null;

    public float[] arrRPSParams = new float[4];

    public static RPSsystem Instance
    {
        get
        {
            if (m_objInstance == null)
            {
                m_objInstance = new RPSsystem();
            }

            return m_objInstance;
        }
    }

    private RPSsystem()
    {
        ReadRPSParams();
    }

    public void Init()
    {

    }

    public void ReadRPSParams()
    {
        string strData = Utility.GetFileData("parts_info/RPS_Params.txt");
        string[] strText = Globals.Split(strData, '\n', false);


        for (int i = 0; i < strText.Length; i++)
        {
            if (string.IsNullOrEmpty(strText[i]) || strText[i].StartsWith("#"))
                continue;

            string strTemp = strText[i];


            string[] strLoadedParts = strTemp.Split(',');
            // Lines with fewer than four fields are ignored; each qualifying line overwrites all
            // four values, so the last such line in the file wins.
            if (strLoadedParts.Length > 3)
            {
                arrRPSParams[0] = Globals.ConvertToFloat(strLoadedParts[0]);
                arrRPSParams[1] = Globals.ConvertToFloat(strLoadedParts[1]);
                arrRPSParams[2] = Globals.ConvertToFloat(strLoadedParts[2]);
                arrRPSParams[3] = Globals.ConvertToFloat(strLoadedParts[3]);
            }

        }

    }

    public eElement GetNextElement(eElement element)
    {
        int iTemp = (int)element + 1;
        // The last element before MAX wraps around to 0, which keeps the cycle closed.
        if (iTemp >= (int)eElement.MAX)
        {
            iTemp = 0;
        }

        return (eElement)iTemp;
    }

    public eElement GetPrevElement(eElement element)
    {
        int iTemp = (int)element - 1;
        if (iTemp <= -1)
        {
            iTemp = (int)eElement.MAX - 1;
        }

        return (eElement)iTemp;
    }
	
    public float GetElementDamagePercent(eRobotCategory selfCategory)
    {
        // Indexes the four-entry array by category value, so a category numbered 4 or higher
        // throws.
        return arrRPSParams[(int)selfCategory];		
    }

    public float[] GetRPSDamagePercent(RobotInfo myInfo, RobotInfo oppInfo)
    {
        float[] arrTemp = new float[2];
        // If either robot is not custom, the result is [0, 0].
        if (!myInfo.IsCustomRobot || !oppInfo.IsCustomRobot)
            return arrTemp;

        eElement selfElement = myInfo.CustomRobotData.IsAnyPartElement();
        eElement oppElement = oppInfo.CustomRobotData.IsAnyPartElement();

        //adding this for custom robot to RPS system
        arrTemp[0] = this.GetDamagePercent(myInfo);
        arrTemp[1] = this.GetDamagePercent(oppInfo);
        // Example: own sum 10, opponent sum 5. If the opponent's element follows ours the result
        // is [10, -5], and if it precedes ours it is [-10, 5]; a missing element or any other
        // pairing gives [0, 0].
        if (selfElement == eElement.NONE || oppElement == eElement.NONE)
        {
            arrTemp[0] = 0;
            arrTemp[1] = 0;
        }
        else if (this.GetNextElement(selfElement) == oppElement)
        {
            arrTemp[1] = -arrTemp[1];
        }
        else if (this.GetPrevElement(selfElement) == oppElement)
        {
            arrTemp[0] = -arrTemp[0];
        }
        else
        {
            arrTemp[0] = 0;
            arrTemp[1] = 0;
        }

        return arrTemp;
    }

    public float GetDamagePercent(RobotInfo roboInfo)
    {
        float iPercent = 0;
        for (int i = 0; i < 6; i++)
        {
            // Only part slots at DIAMOND league or above count, and each adds the parameter for
            // that part's robot category.
            if (roboInfo.CustomRobotData.CustomRobotPartLeague[i] < LEAGUE.DIAMOND)
                continue;
            iPercent += this.GetElementDamagePercent(CRobotsInfo.Instance.GetRobotCategory(roboInfo.CustomRobotData.CustomRobotPartInfo[i]));
        }

        return iPercent;
    }

    public float GetDamagePercent(int iPartCount, eRobotCategory eCat)
    {
        float iPercent = 0;
        // Equals iPartCount times the category's parameter; a count of zero or less gives 0.
        for (int i = 0; i < iPartCount; i++)
            iPercent += this.GetElementDamagePercent(eCat);

        return iPercent;
    }
	
	

}
