/*
 * Loads one tier's ladder fights from "game_modes/ladder_t" plus the tier number plus ".txt" into
 * a dictionary keyed by zero-based fight index. Its getters answer for the fight whose index is
 * saved in CustomPlayerPref under "CurrentLadderNo" plus the tier's enum name, covering the
 * opponent robot, rewards, arena, decal, time limit and AI settings. Static helpers read and
 * advance that saved index and the "CurrentLadderCompleted" flag. Every load also overwrites
 * Globals.gMAX_LADDERFIGHT, so IncrementLadderFight builds a Ladder before it compares against
 * that value.
 */
using UnityEngine;
using System.Collections.Generic;


public class Ladder
{
	/// <summary>
	/// Kept as an int. It is cast to eTier to build pref keys and used as a raw number in the file
	/// name, so tier 2 reads "game_modes/ladder_t2.txt".
	/// </summary>
	private int m_eTier;

	//holds current ladder no
	private int m_iCurrentLadderNo
	{
		// Read from prefs on every access, so a value saved by IncrementLadderFight is seen at
		// once by every instance of the tier. Any getter using it throws KeyNotFoundException if
		// no row has that index.
		get
		{
			return CustomPlayerPref.GetInt ("CurrentLadderNo" + ((eTier)m_eTier).ToString ());
		}
	}

	/// <summary>
	/// Keys are the file's fight number minus one, so row "1,..." is key 0. Add throws if two rows
	/// share a fight number.
	/// </summary>
	private Dictionary <int, LadderData> m_lstLadderData = new Dictionary<int, LadderData> ();

	private RobotInfo m_objRobotInfo;

	public Ladder (int tier)
	{
		m_eTier = tier;
		ReadAndLoadLadderData ();
	}

	/// <summary>
	/// Opponent names starting with "CR" are built by GenerateCustomRobot from column 12; other
	/// names are built from the row's robot name, passing true only for tier UW1. Both kinds then
	/// get the row's APS base, special level and ability values on top.
	/// </summary>
	public RobotInfo GetOpponentRobot ()
	{
		LadderData ladderData = m_lstLadderData [m_iCurrentLadderNo];
		RobotInfo robot;

		if (Globals.StartsWith (ladderData.m_OpponentRobot, "CR")) {
			robot = Globals.GenerateCustomRobot ((int)m_eTier, ladderData.m_OpponentRobot, eLeague.NONE);
		} else {
			if (m_eTier == (int)eTier.UW1) {
				robot = new RobotInfo (ladderData.RobotName, true);
			} else {
				robot = new RobotInfo (ladderData.RobotName);
			}
		}

		robot.SetBaseAps (new APS (ladderData.AI_A, ladderData.AI_P, ladderData.AI_S));
		robot.eSpLevel = ladderData.Sp_Level;

		robot.RobotAbility = ladderData.eAbility;
		robot.m_RobotAbilityValues.LoadValues (ladderData.abilityVal, ladderData.eAbility);

		return robot;
	}

	/// <summary>
	/// Builds the robot from its name only, with no APS, special level or ability applied, and also
	/// keeps it in m_objRobotInfo.
	/// </summary>
	public RobotInfo GetOpponentRobot (int index)
	{
		LadderData ladderData = m_lstLadderData [index];
		if (m_eTier == (int)eTier.UW1) {
			m_objRobotInfo = new RobotInfo (ladderData.RobotName, true);
		} else {
			m_objRobotInfo = new RobotInfo (ladderData.RobotName);
		}
		return m_objRobotInfo;
	}

	public int GetFightRewards ()
	{
		int FightIndex = m_lstLadderData [m_iCurrentLadderNo].FightReward;
		return FightIndex;
	}

	public float GetTimeLimit ()
	{
		float TimeLimit = m_lstLadderData [m_iCurrentLadderNo].TimeLimit;
		return TimeLimit;
	}

	public eCustomizationDecal GetDecalName ()
	{
		return m_lstLadderData [m_iCurrentLadderNo].DecalName;
	}

	public eCustomizationDecal GetDecalName (int index)
	{
		return m_lstLadderData [index].DecalName;
	}

	public string GetArenaName ()
	{
		return m_lstLadderData [m_iCurrentLadderNo].ArenaName;
	}

	public string GetCriticalDamageFileName ()
	{
		return m_lstLadderData [m_iCurrentLadderNo].CriticalDamageFileName;
	}

	public eRipOffLevel GetAIRipOffLevel ()
	{
		eRipOffLevel val = m_lstLadderData [m_iCurrentLadderNo].AIRipOffLevel;
		return val;
	}

	/// <summary>
	/// FightIndex is used directly as the zero-based key, not the saved current fight.
	/// </summary>
	public string GetRewardBox (int FightIndex)
	{
		return m_lstLadderData [FightIndex].RewardBox;
	}

	public Color GetDecalColour ()
	{
		Color val = m_lstLadderData [m_iCurrentLadderNo].DecalColor;
		return val;
	}

	/// <summary>
	/// Advances the saved fight number until it reaches this tier's last fight index; the next win
	/// marks the tier completed instead, leaving the saved number on the last fight.
	/// </summary>
	public static void IncrementLadderFight (int tier)
	{
		int match = CustomPlayerPref.GetInt ("CurrentLadderNo" + ((eTier)tier).ToString ());
		match++;
		// gMAX_LADDERFIGHT is global and set by whichever tier loaded last, so this tier is loaded
		// first to make it this tier's last index.
		new Ladder (tier);
		// Example with rows numbered 1 to 5: the maximum is 4, so a saved 3 becomes 4. From a
		// saved 4 the value 5 exceeds the maximum, so only the completed flag is set and 4 stays
		// saved.
		if (match <= Globals.gMAX_LADDERFIGHT) {
			CustomPlayerPref.SetInt ("CurrentLadderNo" + ((eTier)tier).ToString (), match, true);
		} else {
			CustomPlayerPref.SetInt ("CurrentLadderCompleted" + ((eTier)tier).ToString (), 1, true);
		}
	}

	public static bool IsLadderCompleted (int tier)
	{
		int completed = CustomPlayerPref.GetInt ("CurrentLadderCompleted" + ((eTier)tier).ToString ());
		// Only a stored value of exactly 1 counts as completed.
		if (completed == 1) {
			return true;
		}
		return false;
	}

	public static int GetLadderFightNoFinished (int tier)
	{
		// Returns the zero-based saved index, one less than GetLadderFightNo.
		return CustomPlayerPref.GetInt ("CurrentLadderNo" + ((eTier)tier).ToString ());
	}

	/// <summary>
	/// Indexed by level, so only levels 0 to 2 are valid; any other level throws
	/// IndexOutOfRangeException.
	/// </summary>
	private static int[] m_LadderMatchTime = { 60, 70, 80 };

	public static int GetLadderMatchTime (int level)
	{
		if (Debug.isDebugBuild) {
			Debug.Log ("level : = " + level);
		}
		return m_LadderMatchTime [level];
	}

	public int GetLadderFightNo ()
	{
		// Converts the zero-based index to a one-based number, so saved index 0 is fight 1.
		return m_iCurrentLadderNo + 1;
	}

	public int GetMaxLadderFights ()
	{
		// Counts loaded rows, which equals the last index plus one only when fight numbers run 1
		// to N with no gaps.
		return m_lstLadderData.Count;
	}

	#region ReadNReturn eGame


	public eTappableBuff GetAITappableBuff ()
	{
		return m_lstLadderData [m_iCurrentLadderNo].AITappableBuff;
	}

	#endregion
	//member class
	private class LadderData
	{
		public LadderData ()
		{
		}

		public string m_OpponentRobot;

		/// <summary>
		/// Holds the file's one-based fight number from column 0.
		/// </summary>
		private int m_iCurrentLadderNo = 0;
				
		public int CurrentLadderNo {
			get {
				return m_iCurrentLadderNo;
			}
			set {
				m_iCurrentLadderNo = value;
			}
		}

		private float m_fTimeLimit = 0f;

		public float TimeLimit {
			get {
				return m_fTimeLimit;
			}
			set {
				m_fTimeLimit = value;
			}
		}

		private string m_strRobotName;
	
		public string RobotName {
			get {
				return m_strRobotName;
			}
			set {
				m_strRobotName = value;
			}
		}

		private int m_fFightReward = 0;
	
		public int FightReward {
			get {
				return m_fFightReward;
			}
			set {
				m_fFightReward = value;
			}
		}

		private string m_fRewardBox;
	
		public string RewardBox {
			get {
				return m_fRewardBox;
			}
			set {
				m_fRewardBox = value;
			}
		}

		private Color m_DecalCol;
		public Color DecalColor {
			get {
				return m_DecalCol;
			}
			set {
				m_DecalCol = value;
			}
		}

		private eCustomizationDecal m_eDecalName;
		public eCustomizationDecal DecalName {
			get {
				return m_eDecalName;
			}
			set {
				m_eDecalName = value;
			}
		}

		private string m_strArenaName;
		public string ArenaName {
			get {
				return m_strArenaName;
			}
			set {
				m_strArenaName = value;
			}
		}

		private eRipOffLevel m_aiRipOffLevel = eRipOffLevel.Low;
		public eRipOffLevel AIRipOffLevel {
			get {
				return m_aiRipOffLevel;
			}
			set {
				m_aiRipOffLevel = value;
			}
		}

		private eTappableBuff m_objAITappableBuff;

		public eTappableBuff AITappableBuff {
			get {
				return m_objAITappableBuff;
			}
			set {
				m_objAITappableBuff = value;
			}
		}

		/// <summary>
		/// Columns 14 to 16, combined into an APS base by GetOpponentRobot.
		/// </summary>
		private float m_AI_A = 0;
		private float m_AI_P = 0;
		private float m_AI_S = 0;

		public float AI_A {
			get {
				return m_AI_A;
			}
			set {
				m_AI_A = value;
			}
		}

		public float AI_P {
			get {
				return m_AI_P;
			}
			set {
				m_AI_P = value;
			}
		}

		public float AI_S {
			get {
				return m_AI_S;
			}
			set {
				m_AI_S = value;
			}
		}

		private eSP_LEVEL m_spLevel;

		public eSP_LEVEL Sp_Level {
			get {
				return m_spLevel;
			}
			set {
				m_spLevel = value;
			}
		}

		private eRobotAbility m_eAbility = eRobotAbility.None;

		public eRobotAbility eAbility {
			get {
				return m_eAbility;
			}
			set {
				m_eAbility = value;
			}
		}

		private string m_abilityVal;

		public string abilityVal {
			get {
				return m_abilityVal;
			}
			set {
				m_abilityVal = value;
			}
		}

		private string m_CriticalDamageFileName;

		public string CriticalDamageFileName {
			get {
				return m_CriticalDamageFileName;
			}
			set {
				m_CriticalDamageFileName = value;
			}
		}
	}

	/// <summary>
	/// Skips the first line as a header and skips blank or '#' lines, then reads each row by fixed
	/// comma positions. A short row throws IndexOutOfRangeException, and an unknown enum name or
	/// bad number throws from Enum.Parse or Convert.
	/// </summary>
	private void ReadAndLoadLadderData ()
	{
		string ladderFile = Utility.GetFileData ("game_modes/ladder_t" + m_eTier + ".txt");
		string[] ladderFilesSplit = Globals.Split (ladderFile, '\n', false);
		for (int ii = 1; ii < ladderFilesSplit.Length; ii++) {
			string tempValue = ladderFilesSplit [ii].Trim ();
			if (!string.IsNullOrEmpty (tempValue) && !tempValue.StartsWith ("#")) {
				string[] splitValues = tempValue.Split (new char[]{ ',' });
				LadderData moveData = new LadderData ();
				// ToInt16 limits fight numbers to the short range.
				moveData.CurrentLadderNo = System.Convert.ToInt16 (splitValues [0].Trim ());

				moveData.RobotName = splitValues [1].Trim ();

				// Columns 2 to 4 give red, green and blue, and this Color constructor sets alpha
				// to 1.
				moveData.DecalColor = new Color (
					System.Convert.ToSingle (splitValues [2].Trim ()),
					System.Convert.ToSingle (splitValues [3].Trim ()),
					System.Convert.ToSingle (splitValues [4].Trim ())
				);
				moveData.DecalName = (eCustomizationDecal)System.Enum.Parse (typeof(eCustomizationDecal), System.Convert.ToString (splitValues [5].Trim ()));
				moveData.FightReward = System.Convert.ToInt32 (splitValues [6]);
				moveData.RewardBox = splitValues [7];

				moveData.ArenaName = splitValues [8];

				moveData.AIRipOffLevel = (eRipOffLevel)System.Enum.Parse (typeof(eRipOffLevel), splitValues [9]);
				// Parsed as an integer and stored as a float, so a value such as 1.5 throws
				// FormatException.
				moveData.TimeLimit = System.Convert.ToInt32 (splitValues [10]);
				moveData.AITappableBuff = (eTappableBuff)System.Enum.Parse (typeof(eTappableBuff), splitValues [11].Trim ());
				moveData.m_OpponentRobot = splitValues [12].Trim ();

				// Column 13 is never read.
				moveData.AI_A = Globals.ConvertToFloat (splitValues [14].Trim ());
				moveData.AI_P = Globals.ConvertToFloat (splitValues [15].Trim ());
				moveData.AI_S = Globals.ConvertToFloat (splitValues [16].Trim ());

				moveData.Sp_Level = (eSP_LEVEL)System.Enum.Parse (typeof(eSP_LEVEL), splitValues [17].Trim ());

				// Column 18 is not trimmed before being wrapped into the path.
				moveData.CriticalDamageFileName = "critical_damage/" + splitValues [18] + ".txt";
				moveData.eAbility = (eRobotAbility)System.Enum.Parse (typeof(eRobotAbility), splitValues [19].Trim ());
				moveData.abilityVal = splitValues [20].Trim ();

				m_lstLadderData.Add (moveData.CurrentLadderNo - 1, moveData);

				// Overwritten by every row, so it ends as the last row's number minus one, not the
				// largest.
				Globals.gMAX_LADDERFIGHT = moveData.CurrentLadderNo - 1;
			}
		}
	}
}
