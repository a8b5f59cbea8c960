/// <summary>
/// A robot the player owns, with its saved colours: a legend robot with its owned upgrade stage, or a
/// custom robot built from the parts of its slot (slot = the last '_' field of the name).
/// </summary>
public class PlayerRobotInfo : RobotInfo
{
	public PlayerRobotInfo(string strRobotName) : base(strRobotName)
	{
		if (m_bIsCustomRobot)
		{
			CustomRobotData = CustomRobotHandler.Instance.GetCustomRobotInfo(int.Parse(strRobotName.Substring(strRobotName.LastIndexOf('_') + 1)));
			if (CustomRobotData != null)
			{
				m_strRobotDisplayName = CustomRobotData.CustomRobotDisplayName;
			}
		}
		UpdateAps();
		m_objRobotColorPackInfo.ReadDataFromPrefs();
		if (!m_bIsCustomRobot && m_objRobotInfo != null)
		{
			m_eRobotAbility = m_objRobotInfo.m_eAbility;
		}
	}

	COwnedRobot OwnedRobot
	{
		get { return COwnedRobotsInfo.Instance.IsRobotOwned(m_strRobotName) ? COwnedRobotsInfo.Instance.GetOwnedRobotInfo(m_strRobotName) : null; }
	}

	/// <summary>
	/// Recomputes the stats from the owned upgrades: the legend's current stage, or the sum of the
	/// custom robot's equipped parts, which is also stored as the slot's HPS and is its base.
	/// </summary>
	public void UpdateAps()
	{
		if (m_bIsCustomRobot)
		{
			if (CustomRobotData == null)
			{
				return;
			}
			APS objTotal = new APS(0f, 0f, 0f);
			eLeague eLowest = eLeague.MAX;
			for (int i = 0; i < CustomRobotData.CustomRobotPartInfo.Length; i++)
			{
				if (!string.IsNullOrEmpty(CustomRobotData.CustomRobotPartInfo[i]) && CustomRobotData.CustomRobotPartIndex[i] != -1)
				{
					objTotal += COwnedPartsInfo.Instance.GetPartAPS(CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, CustomRobotData.CustomRobotPartIndex[i]);
					eLeague ePart = COwnedPartsInfo.Instance.GetCurrentLeague(CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, CustomRobotData.CustomRobotPartIndex[i]);
					eLowest = ePart < eLowest ? ePart : eLowest;
				}
			}
			CustomRobotData.CustomRobotHPS = objTotal;
			SetBaseAps(objTotal);
			SetOverriddenAPS(objTotal, eLowest == eLeague.MAX ? 0 : (int)eLowest);
			m_UpgradeBonusLeague = CheckIfRobotFullyUpgraded() ? eLowest : eLeague.NONE;
		}
		else if (OwnedRobot != null)
		{
			COwnedRobot objOwned = OwnedRobot;
			m_objRobotInfo = CRobotsInfo.Instance.GetRobotInfo(m_strRobotName, objOwned.m_eCurrLeague);
			SetOverriddenAPS(objOwned.m_objCurrAPS, (int)objOwned.m_eCurrLeague);
			m_UpgradeBonusLeague = CheckIfRobotFullyUpgraded() ? objOwned.m_eCurrLeague : eLeague.NONE;
		}
	}

	public override int GetUpgradeCount()
	{
		if (!m_bIsCustomRobot)
		{
			return OwnedRobot != null ? OwnedRobot.m_iUpgradeStage : 0;
		}
		int iCount = 0;
		for (int i = 0; CustomRobotData != null && i < CustomRobotData.CustomRobotPartInfo.Length; i++)
		{
			if (!string.IsNullOrEmpty(CustomRobotData.CustomRobotPartInfo[i]) && CustomRobotData.CustomRobotPartIndex[i] != -1)
			{
				iCount += COwnedPartsInfo.Instance.GetPartUpgradeCount(CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, CustomRobotData.CustomRobotPartIndex[i]);
			}
		}
		return iCount;
	}

	/// <summary>
	/// Every stage bought: Stage7 for a legend, Stage7 on each of the six parts for a custom robot.
	/// </summary>
	public override bool CheckIfRobotFullyUpgraded()
	{
		if (!m_bIsCustomRobot)
		{
			return OwnedRobot != null && OwnedRobot.m_iUpgradeStage >= (int)eUpgradeStage.Stage7;
		}
		return CustomRobotData != null && CustomRobotData.IsRobotCreationComplete()
			&& GetUpgradeCount() >= (int)eUpgradeStage.Stage7 * CustomRobotData.CustomRobotPartInfo.Length;
	}

	/// <summary>
	/// The league whose ability values apply, or NONE while the robot is not fully upgraded.
	/// </summary>
	public eLeague IsAbilityActive()
	{
		return CheckIfRobotFullyUpgraded() ? m_UpgradeBonusLeague : eLeague.NONE;
	}
}
