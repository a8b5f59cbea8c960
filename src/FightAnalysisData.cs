/*
 * Keeps one shared record of the current fight: names, mode, tier, ladder and tournament position,
 * prize, timing, buffs and tag-mode counts, plus a RobotFightAnalysis for the user robot and one
 * for the opponent. Fight code reports events through the methods that take an ePlayerType. Each
 * of them routes the event to the user record when given USER_ROBOT and to the opponent record for
 * any other value. Counters only grow until ResetAnalysisData clears them and copies the user's
 * current boosts into TagBuffArr. Per-robot tag-mode fight time is held in its own array and is
 * cleared separately through ClearPlayerFightTime.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

//	Data structure to hold fight analysis data [PerfectPunch, SuccessfulCombos, etc.]
public class FightAnalysisData
{
	#region Private Members

	private string m_strPlayerRobotName;
	private string m_strOpponentRobotName;

	/// <summary>
	/// The constructor creates both records, and ResetAnalysisData clears them in place rather than
	/// replacing them, so references to them held elsewhere stay valid across resets.
	/// </summary>
	public RobotFightAnalysis m_objUserRobotAnalysisData;
	public RobotFightAnalysis m_objOpponentRobotAnalysisData;

	private eGameModes m_eFightModePlayed;
	private int m_FightTier;

	private ePlayerType m_ePlayerWon;
	private int m_iCurrentLadderFightNo;
	private int m_iTournamentFightNo;

	private bool m_bIsCurrentTierLadderLastFight = false;
	private bool m_bIsCurrentTierTournamentLastFight = false;

	private string m_CriticalDamageFileName;
	/// <summary>
	/// Held as ObscuredInt rather than int, though it still takes plain int values, as the reset to
	/// 0 shows; FightPrizeOnLose below is a plain int and ResetAnalysisData does not clear it.
	/// </summary>
	private ObscuredInt m_iFightPrize;
	private int m_iFightPrizeOnLose;
	private float m_iFightTime;

	private bool m_bIsLPButtonPress = true; //true is left button press  	// false is right button press
	private bool m_bIsHPButtonPress = true; //true is left button press  	// false is right button press

	private static FightAnalysisData instance = null;

	private float m_fTimeLimit;
	private bool m_bIsTimeUp;

	private int m_iTagPlayerSwapCount;
	private int m_iTagPlayerRobotsUsed;
	private int m_iTagPlayerBoostUsed;

	//boost relatedd
	private eTappableBuff m_PlayerBuff = eTappableBuff.INVALID;
	private eTappableBuff m_OpponentBuff = eTappableBuff.INVALID;

	/// <summary>
	/// Three slots, one per tag-mode boost; ResetAnalysisData fills them from the first three
	/// entries of the user's boost list, so that list must hold at least three entries.
	/// </summary>
	public eTappableBuff[] TagBuffArr = new eTappableBuff[3];

	#endregion Private Members

	/// <summary>
	/// Private, so the only instance is the one that Instance creates.
	/// </summary>
	private FightAnalysisData()
	{
		m_objUserRobotAnalysisData = new RobotFightAnalysis();
		m_objOpponentRobotAnalysisData = new RobotFightAnalysis();
	}

	#region Public Members

	/// <summary>
	/// Created on first read; every later read returns the same object, so data written during a
	/// fight is still there for code that reads it afterwards.
	/// </summary>
	public static FightAnalysisData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new FightAnalysisData();
			}
			return instance;
		}
	}

	public string PlayerRobotName
	{
		get { return m_strPlayerRobotName; }
		set { m_strPlayerRobotName = value; }
	}

	public string OpponentRobotName
	{
		get { return m_strOpponentRobotName; }
		set { m_strOpponentRobotName = value; }
	}

	public eGameModes FightModePlayed
	{
		get { return m_eFightModePlayed; }
		set { m_eFightModePlayed = value; }
	}

	public bool IsLPSuccessiveButtonPress
	{
		get { return m_bIsLPButtonPress; }
		set { m_bIsLPButtonPress = value; }
	}

	//Set The FileName and get the FileName
	public string CriticalDamageFileName
	{
		get { return m_CriticalDamageFileName; }
		set { m_CriticalDamageFileName = value; }
	}

	public bool IsHPSuccessiveButtonPress
	{
		get { return m_bIsHPButtonPress; }
		set { m_bIsHPButtonPress = value; }
	}

	public int FightTier
	{
		get { return m_FightTier; }
		set { m_FightTier = value; }
	}

	public int LadderFightNo
	{
		get { return m_iCurrentLadderFightNo; }
		set { m_iCurrentLadderFightNo = value; }
	}

	public int TournamentFightNo
	{
		get { return m_iTournamentFightNo; }
		set { m_iTournamentFightNo = value; }
	}

	public bool IsCurrentTierLadderLastFight
	{
		get { return m_bIsCurrentTierLadderLastFight; }
		set { m_bIsCurrentTierLadderLastFight = value; }
	}

	public bool IsCurrentTierTournamentLastFight
	{
		get { return m_bIsCurrentTierTournamentLastFight; }
		set { m_bIsCurrentTierTournamentLastFight = value; }
	}

	public ePlayerType PlayerWon
	{
		get { return m_ePlayerWon; }
		set { m_ePlayerWon = value; }
	}

	public ObscuredInt FightPrize
	{
		get { return m_iFightPrize; }
		set { m_iFightPrize = value; }
	}

	public int FightPrizeOnLose
	{
		get { return m_iFightPrizeOnLose; }
		set { m_iFightPrizeOnLose = value; }
	}

	public float FightTime
	{
		get { return m_iFightTime; }
		set { m_iFightTime = value; }
	}

	public float TimeLimit
	{
		get { return m_fTimeLimit; }
		set { m_fTimeLimit = value; }
	}

	public eTappableBuff PlayerBuff
	{
		get { return m_PlayerBuff; }
		set { m_PlayerBuff = value; }
	}

	public eTappableBuff OpponentBuff
	{
		get { return m_OpponentBuff; }
		set { m_OpponentBuff = value; }
	}

	public bool IsTimeUp
	{
		get { return m_bIsTimeUp; }
		set { m_bIsTimeUp = value; }
	}

	/// <summary>
	/// Checks the user robot's m_LastAction against the five LP states that PlLPCount and
	/// UnsuccessfulLPOrHP also group together. SuccessfulLPOrHP and SuccessfulSpecialMovesPerformed
	/// write m_LastAction. A fight ending on a special move therefore makes this method and
	/// HasPlayerFinishedGameWithHP both return false, and so does a freshly reset record, whose
	/// last action is None.
	/// </summary>
	public bool HasPlayerFinishedGameWithLP()
	{

		if (m_objUserRobotAnalysisData.m_LastAction == CharacterState.LeftPunch
			|| m_objUserRobotAnalysisData.m_LastAction == CharacterState.RightPunch
			|| m_objUserRobotAnalysisData.m_LastAction == CharacterState.LowerLeftHook
			|| m_objUserRobotAnalysisData.m_LastAction == CharacterState.RightHook
			|| m_objUserRobotAnalysisData.m_LastAction == CharacterState.RightLowercut)
			return true;
		else
			return false;
	}

	/// <summary>
	/// The same check against the five HP states; no state belongs to both this set and the LP set.
	/// </summary>
	public bool HasPlayerFinishedGameWithHP()
	{

		if (m_objUserRobotAnalysisData.m_LastAction == CharacterState.PowerfulRightHook
			|| m_objUserRobotAnalysisData.m_LastAction == CharacterState.DoubleUppercut
			|| m_objUserRobotAnalysisData.m_LastAction == CharacterState.PowerfulTurbo
			|| m_objUserRobotAnalysisData.m_LastAction == CharacterState.LeftUppercut
			|| m_objUserRobotAnalysisData.m_LastAction == CharacterState.AggressiveRightPunch)

			return true;
		else
			return false;
	}

	/// <summary>
	/// Raises m_iTotalBlocked, a counter kept apart from the TotalHitsBlocked that HitEvent raises;
	/// the record for playerType gets the increment.
	/// </summary>
	public void BlockEvent(ePlayerType playerType)
	{

		//for blck coaching
		if (playerType == ePlayerType.USER_ROBOT)
			m_objUserRobotAnalysisData.m_iTotalBlocked = m_objUserRobotAnalysisData.m_iTotalBlocked + 1;
		else
			m_objOpponentRobotAnalysisData.m_iTotalBlocked = m_objOpponentRobotAnalysisData.m_iTotalBlocked + 1;
	}

	/// <summary>
	/// Adds the user robot's plain and special-move counter totals, e.g. 2 plain and 1 special give
	/// 3.
	/// </summary>
	public int PlCounterCount()
	{
		return m_objUserRobotAnalysisData.m_iCounterAttk + m_objUserRobotAnalysisData.m_iCounterWithSPAttk;
	}

	/// <summary>
	/// Sums the user robot's five LP totals, which only SuccessfulLPOrHP raises; misses are counted
	/// apart in m_iMissedLPCount.
	/// </summary>
	public int PlLPCount()
	{

		return m_objUserRobotAnalysisData.TotalLeftPunches + m_objUserRobotAnalysisData.TotalRightHooks + m_objUserRobotAnalysisData.TotalRightLowercuts
		       + m_objUserRobotAnalysisData.TotalLowerLeftHooks + m_objUserRobotAnalysisData.TotalRightPunches;
	}

	/// <summary>
	/// Sums the five HP totals the same way; misses live in m_iMissedHPCount.
	/// </summary>
	public int PlHPCount()
	{

		return m_objUserRobotAnalysisData.TotalLeftUppercuts + m_objUserRobotAnalysisData.TotalPowerfulTurbos + m_objUserRobotAnalysisData.TotalPowerfulRightHooks
		       + m_objUserRobotAnalysisData.TotalDoubleUppercuts + m_objUserRobotAnalysisData.TotalAggressiveRightPunches;
	}

	/// <summary>
	/// The robot named by playerType is the striker, and its TotalHits rises on every call, even
	/// when all three flags are false. A landed hit raises the striker's TotalHitsLanded and the
	/// other robot's TotalHitsTaken, and the other flags are then not read. A blocked or dodged hit
	/// raises the other robot's TotalHitsBlocked, so dodges count as blocks and
	/// TotalHitsSideStepped is left alone.
	/// </summary>
	public void HitEvent(ePlayerType playerType, bool hitLanded, bool hitBlocked, bool hitDodge)
	{
		if (playerType == ePlayerType.USER_ROBOT)
		{
			m_objUserRobotAnalysisData.TotalHits++;
			if (hitLanded)
			{
				m_objUserRobotAnalysisData.TotalHitsLanded++;
				m_objOpponentRobotAnalysisData.TotalHitsTaken++;
			}
			else
			{
				if (hitBlocked)
				{
					m_objOpponentRobotAnalysisData.TotalHitsBlocked++;
				}
				else if (hitDodge)
				{
					m_objOpponentRobotAnalysisData.TotalHitsBlocked++;
				}
			}
		}
		else
		{
			m_objOpponentRobotAnalysisData.TotalHits++;
			if (hitLanded)
			{
				m_objOpponentRobotAnalysisData.TotalHitsLanded++;
				m_objUserRobotAnalysisData.TotalHitsTaken++;
			}
			else
			{
				if (hitBlocked)
				{
					m_objUserRobotAnalysisData.TotalHitsBlocked++;
				}
				else if (hitDodge)
				{
					m_objUserRobotAnalysisData.TotalHitsBlocked++;
				}
			}
		}
	}

	/// <summary>
	/// Keeps the largest combo length reported, not a sum: with 3 stored, a call with 2 leaves 3
	/// and a call with 5 stores 5.
	/// </summary>
	public void SuccessfulMaxCombosPerformed(ePlayerType playerType, int maxCount)
	{
		if (playerType == ePlayerType.USER_ROBOT)
		{
			if (maxCount > m_objUserRobotAnalysisData.SuccessfulCombosPerformed)
			{
				m_objUserRobotAnalysisData.SuccessfulCombosPerformed = maxCount;
			}
		}
		else
		{
			if (maxCount > m_objOpponentRobotAnalysisData.SuccessfulCombosPerformed)
			{
				m_objOpponentRobotAnalysisData.SuccessfulCombosPerformed = maxCount;
			}
		}
	}

	/// <summary>
	/// Defaults to the opponent record and switches to the user record only for USER_ROBOT;
	/// CounterWithAttk below works the same way, and PlCounterCount adds the two counters.
	/// </summary>
	public void CounterWithSPAttk(ePlayerType playerType)
	{
		RobotFightAnalysis robot = m_objOpponentRobotAnalysisData;
		if (playerType == ePlayerType.USER_ROBOT)
		{
			robot = m_objUserRobotAnalysisData;
		}

		robot.m_iCounterWithSPAttk++;
	}

	public void CounterWithAttk(ePlayerType playerType)
	{
		RobotFightAnalysis robot = m_objOpponentRobotAnalysisData;
		if (playerType == ePlayerType.USER_ROBOT)
		{
			robot = m_objUserRobotAnalysisData;
		}

		robot.m_iCounterAttk++;
	}

	/// <summary>
	/// The record raised is the one for playerType. SpecialMove2 maps to slot 1, SpecialMove3 to
	/// slot 2, and any other state to slot 0, matching the three slots the RobotFightAnalysis
	/// constructor creates. aOppoHealth is stored only when the slot's count becomes 1, so it keeps
	/// the value from the first use of that move and later uses leave it unchanged. The state also
	/// becomes m_LastAction.
	/// </summary>
	public void SuccessfulSpecialMovesPerformed(ePlayerType playerType, CharacterState value, float aOppoHealth)
	{
		RobotFightAnalysis aAttackedRobot = m_objOpponentRobotAnalysisData;
		if (playerType == ePlayerType.USER_ROBOT)
		{
			aAttackedRobot = m_objUserRobotAnalysisData;
		}

		aAttackedRobot.SuccessfulSPsPerformed++;
		int iSPIdx;
		if (value == CharacterState.SpecialMove2)
		{
			iSPIdx = 1;
		}
		else if (value == CharacterState.SpecialMove3)
		{
			iSPIdx = 2;
		}
		else
		{
			iSPIdx = 0;
		}

		aAttackedRobot.SPDataList[iSPIdx].m_iSPPerformed++;
		if (aAttackedRobot.SPDataList[iSPIdx].m_iSPPerformed == 1)
		{
			aAttackedRobot.SPDataList[iSPIdx].m_iOppoHPWhenSPPerformed = aOppoHealth;
		}
		aAttackedRobot.m_LastAction = value;
	}

	/// <summary>
	/// Reads only the user robot. iSPIndex uses the same slots 0 to 2 as the methods around it, and
	/// a value outside that range makes the List indexer throw ArgumentOutOfRangeException.
	/// </summary>
	public bool IsSPPerformed(int iSPIndex)
	{
		RobotFightAnalysis robot = m_objUserRobotAnalysisData;

		return robot.SPDataList[iSPIndex].m_iSPPerformed > 0;
	}

	/// <summary>
	/// playerType names the robot whose move was blocked. Its record gets the miss counts and the
	/// other record gets the block counts, both overall and in the slot chosen by the same
	/// state-to-slot mapping.
	/// </summary>
	public void SpecialMovesBlocked(ePlayerType playerType, CharacterState value)
	{
		RobotFightAnalysis attackingRobot = m_objOpponentRobotAnalysisData;
		RobotFightAnalysis defender = m_objUserRobotAnalysisData;

		if (playerType == ePlayerType.USER_ROBOT)
		{
			attackingRobot = m_objUserRobotAnalysisData;
			defender = m_objOpponentRobotAnalysisData;
		}

		attackingRobot.SpecialMovesMissed++;
		defender.SpecialMovesBlocked++;

		int iSPIdx;
		if (value == CharacterState.SpecialMove2)
		{
			iSPIdx = 1;
		}
		else if (value == CharacterState.SpecialMove3)
		{
			iSPIdx = 2;
		}
		else
		{
			iSPIdx = 0;
		}

		attackingRobot.SPDataList[iSPIdx].m_iSPMissed++;
		defender.SPDataList[iSPIdx].m_iSPBlocked++;
	}

	/// <summary>
	/// Only the mover's miss counters change, overall and per slot; unlike SpecialMovesBlocked, no
	/// other record is credited.
	/// </summary>
	public void SpecialMovesMissed(ePlayerType playerType, CharacterState value)
	{
		RobotFightAnalysis robot = m_objOpponentRobotAnalysisData;

		if (playerType == ePlayerType.USER_ROBOT)
		{
			robot = m_objUserRobotAnalysisData;
		}

		robot.SpecialMovesMissed++;

		int iSPIdx;
		if (value == CharacterState.SpecialMove2)
		{
			iSPIdx = 1;
		}
		else if (value == CharacterState.SpecialMove3)
		{
			iSPIdx = 2;
		}
		else
		{
			iSPIdx = 0;
		}

		robot.SPDataList[iSPIdx].m_iSPMissed++;
	}

	/// <summary>
	/// A miss updates only m_iMissedLPCount or m_iMissedHPCount. m_LastAction keeps its value, and
	/// a state outside both groups changes nothing.
	/// </summary>
	public void UnsuccessfulLPOrHP(ePlayerType playerType, CharacterState state)
	{
		RobotFightAnalysis robot = m_objOpponentRobotAnalysisData;

		if (playerType == ePlayerType.USER_ROBOT)
		{
			robot = m_objUserRobotAnalysisData;
		}

		switch (state)
		{
			case CharacterState.LeftPunch:
			case CharacterState.RightPunch:
			case CharacterState.RightHook:
			case CharacterState.LowerLeftHook:
			case CharacterState.RightLowercut:
				robot.m_iMissedLPCount++;
				break;

			case CharacterState.LeftUppercut:
			case CharacterState.DoubleUppercut:
			case CharacterState.AggressiveRightPunch:
			case CharacterState.PowerfulRightHook:
			case CharacterState.PowerfulTurbo:
				robot.m_iMissedHPCount++;
				break;
		}
	}

	/// <summary>
	/// Raises one per-move total and then sets m_LastAction to state, even when the state matched
	/// no case; the HasPlayerFinishedGame checks read this value.
	/// </summary>
	public void SuccessfulLPOrHP(ePlayerType playerType, CharacterState state)
	{
		RobotFightAnalysis robot = m_objOpponentRobotAnalysisData;

		if (playerType == ePlayerType.USER_ROBOT)
		{
			robot = m_objUserRobotAnalysisData;
		}

		switch (state)
		{
			case CharacterState.LeftPunch:
				robot.TotalLeftPunches++;
				break;

			case CharacterState.RightHook:
				robot.TotalRightHooks++;
				break;

			case CharacterState.RightLowercut:
				robot.TotalRightLowercuts++;
				break;

			case CharacterState.LowerLeftHook:
				robot.TotalLowerLeftHooks++;
				break;

			case CharacterState.RightPunch:
				robot.TotalRightPunches++;
				break;

			case CharacterState.LeftUppercut:
				robot.TotalLeftUppercuts++;
				break;

			case CharacterState.PowerfulTurbo:
				robot.TotalPowerfulTurbos++;
				break;

			case CharacterState.DoubleUppercut:
				robot.TotalDoubleUppercuts++;
				break;

			case CharacterState.PowerfulRightHook:
				robot.TotalPowerfulRightHooks++;
				break;

			case CharacterState.AggressiveRightPunch:
				robot.TotalAggressiveRightPunches++;
				break;
		}

		robot.m_LastAction = state;
	}

	/// <summary>
	/// Arguments are given from playerType's side: for USER_ROBOT, currentHealth and maxHealth go
	/// to the user record. Otherwise they go to the opponent record and the opponent arguments fill
	/// the user record. E.g. a call for the opponent with 40, 70, 100, 120 gives the opponent 40 of
	/// 100 and the user 70 of 120.
	/// </summary>
	public void SetHealthStatus(ePlayerType playerType, float currentHealth, float opponentHealth, float maxHealth, float opponentMaxHealth)
	{
		if (playerType == ePlayerType.USER_ROBOT)
		{
			m_objUserRobotAnalysisData.MaxHealth = maxHealth;
			m_objOpponentRobotAnalysisData.MaxHealth = opponentMaxHealth;
			m_objUserRobotAnalysisData.HealthRemaining = currentHealth;
			m_objOpponentRobotAnalysisData.HealthRemaining = opponentHealth;
		}
		else
		{
			m_objOpponentRobotAnalysisData.MaxHealth = maxHealth;
			m_objUserRobotAnalysisData.MaxHealth = opponentMaxHealth;
			m_objOpponentRobotAnalysisData.HealthRemaining = currentHealth;
			m_objUserRobotAnalysisData.HealthRemaining = opponentHealth;
		}
	}

	public void SetRipOffStatus(ePlayerType playerType, bool status)
	{
		if (playerType == ePlayerType.USER_ROBOT)
			m_objUserRobotAnalysisData.RipOffPerformed = status;
		else
			m_objOpponentRobotAnalysisData.RipOffPerformed = status;
	}

	/// <summary>
	/// Clears both robot records in place along with the fight fields, and sets the fight numbers
	/// to -1 rather than 0. FightModePlayed, FightTier, FightPrizeOnLose and the tag-mode
	/// fight-time array are not touched, so they keep their values until they are set again or
	/// ClearPlayerFightTime runs.
	/// </summary>
	public void ResetAnalysisData()
	{
		m_objUserRobotAnalysisData.ResetAnalysisData();
		m_objOpponentRobotAnalysisData.ResetAnalysisData();

		m_ePlayerWon = ePlayerType.NONE;
		m_iFightPrize = 0;
		m_iFightTime = 0.0f;
		m_fTimeLimit = 0.0f;
		m_bIsLPButtonPress = true;
		m_bIsHPButtonPress = true;
		m_strPlayerRobotName = string.Empty;
		m_strOpponentRobotName = string.Empty;
		m_iCurrentLadderFightNo = -1;
		m_iTournamentFightNo = -1;
		m_bIsCurrentTierLadderLastFight = false;
		m_bIsCurrentTierTournamentLastFight = false;
		m_bIsTimeUp = false;

		m_PlayerBuff = eTappableBuff.INVALID;
		m_OpponentBuff = eTappableBuff.INVALID;

		CriticalDamageFileName = string.Empty;

		m_iTagPlayerSwapCount = 0;
		m_iTagPlayerRobotsUsed = 0;
		m_iTagPlayerBoostUsed = 0;

		// Reads SecureData.UserData.Instance on every reset, so the tag slots hold the boosts
		// present when the reset runs.
		for (int i = 0; i < TagBuffArr.Length; i++)
		{
			TagBuffArr[i] = SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i];
		}
	}

	public void DebugRobotData(RobotFightAnalysis robot)
	{
	}

	#endregion Public Members
	#region Player Fight Time for Tag mode

	/// <summary>
	/// Per-slot fight time for tag mode. Whichever of the methods below runs first allocates it
	/// with three entries.
	/// </summary>
	float[] playerRobotFightTime;

	/// <summary>
	/// Allocates the array on the first call and zeroes every slot; ResetAnalysisData does not call
	/// this.
	/// </summary>
	public void ClearPlayerFightTime()
	{
		if (playerRobotFightTime == null)
			playerRobotFightTime = new float[3];

		for (int i = 0; i < playerRobotFightTime.Length; i++)
			playerRobotFightTime[i] = 0;
	}

	/// <summary>
	/// Adds to the running time for that slot; an index outside 0 to 2 is ignored without error and
	/// its time is dropped.
	/// </summary>
	public void IncrementPlayerFirghtTime(int playerIndex, float fightTime)
	{
		if (playerRobotFightTime == null)
			ClearPlayerFightTime();

		if (playerIndex >= 0 && playerIndex < playerRobotFightTime.Length)
			playerRobotFightTime[playerIndex] += fightTime;
	}
	/// <summary>
	/// Returns 0 both for an out-of-range index and for a slot that has never been added to.
	/// </summary>
	public float GetPlayerFightTime(int playerIndex)
	{

		if (playerRobotFightTime == null)
			ClearPlayerFightTime();

		if (playerIndex >= 0 && playerIndex < playerRobotFightTime.Length)
			return playerRobotFightTime[playerIndex];

		return 0;
	}


	#endregion

	/// <summary>
	/// The three tag-mode counters are plain values that callers set; ResetAnalysisData sets them
	/// back to 0.
	/// </summary>
	public int TagPlayerSwapCount
	{
		get { return m_iTagPlayerSwapCount; }
		set { m_iTagPlayerSwapCount = value; }
	}

	public int TagPlayerRobotsUsed
	{
		get { return m_iTagPlayerRobotsUsed; }
		set { m_iTagPlayerRobotsUsed = value; }
	}

	public int TagPlayerBoostUsed
	{
		get { return m_iTagPlayerBoostUsed; }
		set { m_iTagPlayerBoostUsed = value; }
	}
}
