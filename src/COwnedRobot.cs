public class COwnedRobot
{
    //Name of the robot.
    public string m_sRobotName;

    //Upgrade stage of robot
    public int m_iUpgradeStage;

    //how much time will it take to get the robot.
    public long m_lDeliveryTime;

    //Aggregate parameters for the robot as a whole
    public APS m_objCurrAPS;

    //Cost to instantly get the robot.
    public int m_iInstantCashDelivery;

    //If the robot is currently beign delivered.
    public eDeliveryStatus m_eStatus;

    //Which League does it belong to.
    public eLeague m_eCurrLeague;

    public COwnedRobot()
    {
    }

    //Updates the status of the robot if it has been delivered.
    public void UpdateDeliveryStatus()
    {
        // A delivery time of zero, or one in the past, counts as delivered and is cleared to 0.
        if (m_lDeliveryTime <= Globals.GetDateTime().Ticks)
        {
            m_lDeliveryTime = 0;
            m_eStatus = eDeliveryStatus.DELIVERED;
        }
        else
            m_eStatus = eDeliveryStatus.PENDING;
    }

    //Gets the current upgrade count of the robot.
    public int GetUpgradeCount()
    {
        // Each league adds 7 stages, scaled by the number of body parts. For example, stage 2 in
        // league 1 gives (2+7)*COUNT.
        return (m_iUpgradeStage + ((int)m_eCurrLeague * 7)) * (int)eBodyPartType.MAX;
    }

    public override string ToString()
    {
        // The formatted rank is built but not returned.
        string sTemp = string.Format("Rank {0}", m_objCurrAPS.Rank);
        return base.ToString();
    }
}
