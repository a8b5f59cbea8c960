/*
 * Parses one challenge fight from a comma-separated line of TAG:value entries and holds the
 * result, while ChallengesInfo is a lazily created singleton that loads challenge categories and
 * offers lookups, text formatting and opponent stat generation. ChFight.PopulateInformation walks
 * the entries and hands robot, colour pack, modifier and reward entries to private helpers. Each
 * helper reads its own data file once and keeps the split lines in fields on the ChallengesInfo
 * instance, so later fights reuse them until UnloadTextFileData clears them. Modifier and reward
 * entries carry a slot number in their key, so their lists grow to fit and are filled field by
 * field. After parsing, GenerateOpponentAPS scales the player's stats by a random percentage for
 * the fight's difficulty and clamps them to the fight's limits. MakeFightEasy swaps in easier
 * ease-out values after enough retries, and ReInit restores each reward's won flag from saved
 * preferences.
 */
using System;using System.Collections.Generic;using UnityEngine;public class ChFight{
    #region Modifier Data
    /// <summary>
    /// One fight modifier assembled from the F_C, F_V and F_T entries that share a slot number:
    /// m_Mod comes from the numeric F_C value, m_Val holds hyphen-separated arguments and m_TextKey
    /// the key of its display text.
    /// </summary>
    public class ModifierData
    {
        #region Fields
        public Ch_FtMod_Const m_Mod;
        public string m_Val;
        public string m_TextKey;
        #endregion

        #region Property Methods
        public ModifierData() {}
        /// <summary>
        /// Looks up the display text for m_TextKey, then fills its placeholders from m_Val through
        /// FormatStringWithData. For example, a text containing "{0}" with m_Val "5" comes back
        /// with 5 in place of the placeholder.
        /// </summary>
        public string GetText()
        {
            string txt = BaseScreen.GetValueText(m_TextKey);
            txt = ChallengesInfo.Instance.FormatStringWithData(txt, m_Val);
            return txt;
        }
        #endregion
    }
    #endregion

    #region Reward Data
    /// <summary>
    /// One fight reward assembled from the R_C, R_V, R_T and R_R entries that share a slot number;
    /// m_Won is never parsed from the line but set by ChallengesInfo.ReInit from saved preferences.
    /// </summary>
    public class RewardData
    {
        #region Fields
        public Ch_FtRw_Const m_Cond;
        public string m_TextKey = string.Empty;
        public string m_Val = string.Empty;
        public string m_Rw = string.Empty;
        public bool m_Won = false;
        #endregion

        #region Property Methods
        public RewardData() {}
        /// <summary>
        /// Same lookup-then-format path as ModifierData.GetText, using this reward's text key and
        /// value.
        /// </summary>
        public string GetText()
        {
            string txt = BaseScreen.GetValueText(m_TextKey);
            txt = ChallengesInfo.Instance.FormatStringWithData(txt, m_Val);
            return txt;
        }
        #endregion
    }
    #endregion

    #region Paint Data
    /// <summary>
    /// Colour pack fields filled by PopulateColorPackData from the TT, MC, SC and TC tags of one
    /// line. A tag missing from that line keeps the field's previous value, which is null on a new
    /// instance.
    /// </summary>
    public class PaintData
    {
        #region Fields
        public string m_TextureType;
        public string m_MainColor;
        public string m_IIndColor;
        public string m_IIIrdColor;
        #endregion

        #region Property Methods
        public PaintData() {}
        #endregion
    }

    #endregion

    #region PlayerData
    /// <summary>
    /// Opponent robot settings; a new instance replaces ChFight.m_OppoData whenever an AI_R entry
    /// is parsed.
    /// </summary>
    public class OppoData
    {
        #region Fields
        public string m_Name = string.Empty;
        public int m_Tier = 0;
        public eUpgradeStage m_Coolent;
        public eUpgradeStage m_Hydraulics;
        public eUpgradeStage m_MainFrame;
        public eUpgradeStage m_MotherBoard;
        public eUpgradeStage m_PowerCore;
        public eRipOffLevel m_RipOffLevel;
        public APS m_APS_MIN;
        public APS m_APS_MAX;
        public APS m_ACTUAL_APS;
        public APS m_HardcodedAPS;
        public eRpsElementCond m_rpsCondition = eRpsElementCond.NONE;
        public eRobotCategory m_partCatagory = eRobotCategory.NONE;
        public int m_noOfElemetalPart;
        public string[] m_BodyPartsOf;
        public string[] m_AnimOf;
        #endregion

        #region Property Methods
        /// <summary>
        /// Only custom robots get the body-part and animation arrays, sized by the COUNT members of
        /// their enums; for a stock robot both arrays stay null.
        /// </summary>
        public OppoData(bool isCustomRobot = false)
        {
            if (isCustomRobot)
            {
                m_BodyPartsOf = new string[(int)TransformParts.COUNT];
                m_AnimOf = new string[(int)Animations.COUNT];
            }
        }

        #endregion
    }
    #endregion

    #region Fields
    public string m_Key;
    public string m_ChKey;
    public string m_FtName;
    public string m_Arena;
    public string m_Difficulty;
    /// <summary>
    /// Stays "no" unless a C_DMG entry gives a name, which becomes
    /// "critical_damage/&lt;name&gt;.txt".
    /// </summary>
    public string m_CDmgFileName = "no";
    public string m_PlayerBAPS;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_FtReward = 0;

    /// <summary>
    /// Both ease-out values stay "1" until MakeFightEasy overwrites them from an eased difficulty
    /// row.
    /// </summary>
    public string m_EaseoutDifficultyAI = "1";
    public string m_EaseoutDifficultyPL = "1";
    public eTappableBuff m_Boost =  eTappableBuff.INVALID;
    List<ModifierData> m_Modifiers;
    List<RewardData> m_Rewards;
    PaintData m_PaintData;
    public OppoData m_OppoData;
    /// <summary>
    /// Energy this fight costs; 1 unless an E_C entry sets it.
    /// </summary>
    private int m_EngConsumed = 1;
    #endregion

    #region Property Methods
    public string GetFtName() { return m_FtName; }
    public List<ChFight.ModifierData> GetAllMods() { return m_Modifiers; }
    public List<ChFight.RewardData> GetAllRewards() { return m_Rewards; }
    public ChFight.PaintData GetPaintData() { return m_PaintData; }
    public int GetEnergyRequired() { return m_EngConsumed; }
    #endregion

    #region Methods
    /// <summary>
    /// Expects the fight key first, then comma-separated TAG:value entries, for example
    /// "K,AR:a1,DIFFI:d2,F_V0:5". aFtIdx is zero-based, so index 0 gives the name
    /// "&lt;fight_text&gt; 1". Unknown tags are ignored and empty entries are skipped.
    /// </summary>
    public void PopulateInformation(string aStr, int aFtIdx)
    {
        string[] aStrArr = Globals.Split(aStr, CharConstants._COMMA, false);
        m_Key = aStrArr[0];

        m_FtName = BaseScreen.GetValueText("fight_text") + " " + (aFtIdx + 1);

        if (m_Rewards == null)
        {
            m_Rewards = new List<RewardData>();
        }

        // Clearing the lists instead of replacing them lets the same ChFight be repopulated
        // without rewards or modifiers from an earlier parse piling up.
        m_Rewards.RemoveRange(0, m_Rewards.Count);


        if (m_Modifiers == null)
        {
            m_Modifiers = new List<ModifierData>();
        }

        m_Modifiers.RemoveRange(0, m_Modifiers.Count);

        for (int j = 1; j < aStrArr.Length; j++)//starting index 0 is key so we are skipping that. And we proceed
        {
            if (String.IsNullOrEmpty(aStrArr[j]))
            {
                continue;
            }
            string[] aStrDataArr = Globals.Split(aStrArr[j], CharConstants._COLON, false);
            // E_C is tested in its own if, outside the else-if chain below, so an E_C entry then
            // runs through that chain without matching any other tag.
            if (Globals.Equals(aStrDataArr[0], "E_C"))
            {
                m_EngConsumed = Globals.ConvertToInt(aStrDataArr[1]);
            }
            if (Globals.Equals(aStrDataArr[0], "C_DMG"))
            {
                m_CDmgFileName = "critical_damage/" + aStrDataArr[1] + ".txt";
            }

            else if (Globals.Equals(aStrDataArr[0], "AR"))
            {
                m_Arena = aStrDataArr[1];
            }
            else if (Globals.Equals(aStrDataArr[0], "DIFFI"))
            {
                m_Difficulty = aStrDataArr[1];
            }
            else if (Globals.Equals(aStrDataArr[0], "AI_BT"))
            {
                // Any boost code not listed here resets m_Boost to INVALID, so a later AI_BT entry
                // always overrides an earlier one.
                if (Globals.Equals(aStrDataArr[1], "B_DD"))
                {
                    m_Boost = eTappableBuff.DOUBLE_DAMAGE;
                }
                else if (Globals.Equals(aStrDataArr[1], "B_FBG"))
                {
                    m_Boost = eTappableBuff.FULL_BATTLEGUAGE;
                }
                else if (Globals.Equals(aStrDataArr[1], "B_FD"))
                {
                    m_Boost = eTappableBuff.FULL_DEFENSE;
                }
                else if (Globals.Equals(aStrDataArr[1], "B_FH"))
                {
                    m_Boost = eTappableBuff.FULL_HEALTH;
                }
                else
                {
                    m_Boost = eTappableBuff.INVALID;
                }
            }
            else if (Globals.Equals(aStrDataArr[0], "AI_APS_MIN"))
            {
               // A value of "0" leaves the bound untouched. Otherwise the value is three
               // hyphen-separated numbers read as armor, power and speed, for example "100-80-60".
               // These entries write into m_OppoData, and an AI_R entry replaces that object, so
               // AI_R must come earlier in the line or the bounds are lost.
               if (!Globals.Equals(aStrDataArr[1],"0"))
                {
                    string[] arr = Globals.Split(aStrDataArr[1], CharConstants._HYPHEN, false);
                    m_OppoData.m_APS_MIN = new APS(Globals.ConvertToFloat(arr[0]), Globals.ConvertToFloat(arr[1]), Globals.ConvertToFloat(arr[2]));
                }
            }
            else if (Globals.Equals(aStrDataArr[0], "AI_APS_MAX"))
            {
                if (!Globals.Equals(aStrDataArr[1], "0"))
                {
                    string[] arr = Globals.Split(aStrDataArr[1], CharConstants._HYPHEN, false);
                    m_OppoData.m_APS_MAX = new APS(Globals.ConvertToFloat(arr[0]), Globals.ConvertToFloat(arr[1]), Globals.ConvertToFloat(arr[2]));
                }
            }
            else if (Globals.Equals(aStrDataArr[0], "IGNORE_DIFFI"))
            {
                // Same three-number armor-power-speed format as the APS bounds, but without the
                // "0" shortcut.
                string[] arr = Globals.Split(aStrDataArr[1], CharConstants._HYPHEN, false);
                m_OppoData.m_HardcodedAPS = new APS(Globals.ConvertToFloat(arr[0]), Globals.ConvertToFloat(arr[1]), Globals.ConvertToFloat(arr[2]));
            }
            else if (Globals.Equals(aStrDataArr[0], "AI_CP"))
            {
                // The value is a colour pack id looked up in the colour pack file.
                PopulateColorPackData(aStrDataArr[1]);
            }
            else if (Globals.Equals(aStrDataArr[0], "F_RW"))
            {
                m_FtReward = Globals.ConvertToInt(aStrDataArr[1]);
            }
            else if (Globals.StartsWith(aStrDataArr[0], "F_C") || Globals.StartsWith(aStrDataArr[0], "F_V") || Globals.StartsWith(aStrDataArr[0], "F_T"))
            {
                // The digits after the three-character prefix pick the modifier slot, so F_V2 sets
                // the value of modifier 2.
                PopulateFtMod(aStrDataArr[0], aStrDataArr[1]);
            }
            else if (Globals.StartsWith(aStrDataArr[0], "R_C") || Globals.StartsWith(aStrDataArr[0], "R_T") || Globals.StartsWith(aStrDataArr[0], "R_R") || Globals.StartsWith(aStrDataArr[0], "R_V"))
            {
                // Same slot scheme for rewards: R_C, R_V, R_T or R_R followed by the slot number.
                PopulateFtRw(aStrDataArr[0], aStrDataArr[1]);
            }
            else if (Globals.StartsWith(aStrDataArr[0], "AI_R"))
            {
                // A robot id starting with "R" is looked up in the stock robot file, and any other
                // id is treated as a custom robot; either path replaces m_OppoData.
                if (Globals.StartsWith(aStrDataArr[1], "R"))
                {
                    PopulateAIRobotData(aStrDataArr[1]);
                }
                else
                {
                    PopulateCustomAIRobotData(aStrDataArr[1]);
                }
            }

            #region Rules for 2v2 fights
            else if (Globals.Equals(aStrDataArr[0], "EL_COND"))
            {
                // Enum.Parse throws ArgumentException when the upper-cased name is not a member,
                // so an unknown EL_COND or C_TYPE value aborts the rest of this line's parse.
                m_OppoData.m_rpsCondition = (eRpsElementCond)Enum.Parse(typeof(eRpsElementCond), aStrDataArr[1].ToUpper());
            }
            else if (Globals.Equals(aStrDataArr[0], "P_NO"))
            {
                // The value "NONE" leaves the part count as it was, which is 0 on a new OppoData.
                if(aStrDataArr[1] != "NONE")
                m_OppoData.m_noOfElemetalPart = Globals.ConvertToInt(aStrDataArr[1]);

            }
            else if (Globals.Equals(aStrDataArr[0], "C_TYPE"))
            {
                m_OppoData.m_partCatagory = (eRobotCategory)Enum.Parse(typeof(eRobotCategory), aStrDataArr[1].ToUpper());
            }
            #endregion


        }
    }

    /// <summary>
    /// Reuses m_PaintData if it already exists. The pack file is read once and cached on the
    /// singleton. The first non-comment line that Globals.StartsWith matches against aCPNo is used,
    /// and the loop then stops. Every comma item of that line, the id included, is split on ':',
    /// and tags other than TT, MC, SC and TC are ignored.
    /// </summary>
    private void PopulateColorPackData(string aCPNo)
    {
        if (m_PaintData == null)
        {
            m_PaintData = new PaintData();
        }

        if (ChallengesInfo.Instance.PaintDataLines == null)
        {
            string fileTxt = Utility.GetFileData("challenges/CH_ColorPacks.txt");
            string[] fileDatalines = Globals.Split(fileTxt, CharConstants._NEWLINE, false);
            ChallengesInfo.Instance.PaintDataLines = fileDatalines;
        }

        foreach (string fileData in ChallengesInfo.Instance.PaintDataLines)
        {
            if (String.IsNullOrEmpty(fileData) || fileData.StartsWith("#") == true)
            {
                continue;
            }
            if (!Globals.StartsWith(fileData, aCPNo))
            {
                continue;
            }
            String[] items = Globals.Split(fileData, CharConstants._COMMA, false);
            foreach (string subItem in items)
            {
                String[] subItemArry = Globals.Split(subItem, CharConstants._COLON, false);
                if (Globals.Equals(subItemArry[0], "TT"))
                {
                    m_PaintData.m_TextureType = subItemArry[1];
                }
                else if (Globals.Equals(subItemArry[0], "MC"))
                {
                    m_PaintData.m_MainColor = subItemArry[1];
                }
                else if (Globals.Equals(subItemArry[0], "SC"))
                {
                    m_PaintData.m_IIndColor = subItemArry[1];
                }
                else if (Globals.Equals(subItemArry[0], "TC"))
                {
                    m_PaintData.m_IIIrdColor = subItemArry[1];
                }
            }
            break;
        }
    }

    /// <summary>
    /// Always starts a fresh OppoData without part or animation arrays, discarding any APS bounds
    /// or 2v2 rules set earlier in the fight line. Reads the stock robot file once into
    /// RobotsDataLines. From the first matching line it takes RN as the name and RO as an integer
    /// cast to eRipOffLevel. If no line matches, the opponent keeps default values.
    /// </summary>
    private void PopulateAIRobotData(string aRobotID)
    {
        m_OppoData = new OppoData();

        if (ChallengesInfo.Instance.RobotsDataLines == null)
        {
            string fileTxt = Utility.GetFileData("challenges/CH_Robots.txt");
            string[] fileDatalines = Globals.Split(fileTxt, CharConstants._NEWLINE, false);
            ChallengesInfo.Instance.RobotsDataLines = fileDatalines;
        }

        foreach (string fileData in ChallengesInfo.Instance.RobotsDataLines)
        {
            if (String.IsNullOrEmpty(fileData) || fileData.StartsWith("#") == true)
            {
                continue;
            }
            if (!Globals.StartsWith(fileData, aRobotID))
            {
                continue;
            }
            String[] items = Globals.Split(fileData, CharConstants._COMMA, false);
            foreach (string subItem in items)
            {
                String[] subItemArry = Globals.Split(subItem, CharConstants._COLON, false);
                if (Globals.Equals(subItemArry[0], "RN"))
                {
                    m_OppoData.m_Name = subItemArry[1];
                }
                else if (Globals.Equals(subItemArry[0], "RO"))
                {
                    m_OppoData.m_RipOffLevel = (eRipOffLevel)(Globals.ConvertToInt(subItemArry[1]));
                }
            }
            break;
        }
    }

    /// <summary>
    /// Works like PopulateAIRobotData, but the OppoData gets part and animation arrays and tags are
    /// matched after upper-casing and trimming. RO is parsed by enum name rather than by number, so
    /// an unknown name throws. Each part or animation tag fills its slot by enum index, for example
    /// "HD:x" sets m_BodyPartsOf[HEAD]. Unlisted tags are ignored.
    /// </summary>
    private void PopulateCustomAIRobotData(string aCRID)
    {
        m_OppoData = new OppoData(true);

        if (ChallengesInfo.Instance.CustomRobotsDataLines == null)
        {
            string fileTxt = Utility.GetFileData("challenges/CH_CustomRobot.txt");
            string[] fileDatalines = Globals.Split(fileTxt, CharConstants._NEWLINE, false);
            ChallengesInfo.Instance.CustomRobotsDataLines = fileDatalines;
        }

        foreach (string fileData in ChallengesInfo.Instance.CustomRobotsDataLines)
        {
            if (String.IsNullOrEmpty(fileData) || fileData.StartsWith("#") == true)
            {
                continue;
            }
            if (!Globals.StartsWith(fileData, aCRID))
            {
                continue;
            }
            String[] items = Globals.Split(fileData, CharConstants._COMMA, false);
            foreach (string subItem in items)
            {
                String[] subItemArry = Globals.Split(subItem, CharConstants._COLON, false);
                switch (subItemArry[0].ToUpper().Trim())
                {
                    case "T":
                        m_OppoData.m_Tier = Globals.ConvertToInt(subItemArry[1]);
                        break;
                    case "RN":
                        m_OppoData.m_Name = subItemArry[1];
                        break;
                    case "RO":
                        m_OppoData.m_RipOffLevel = (eRipOffLevel)Enum.Parse(typeof(eRipOffLevel), subItemArry[1]);
                        break;
                    case "HD":
                        m_OppoData.m_BodyPartsOf[(int)TransformParts.HEAD] = subItemArry[1];
                        break;
                    case "TO":
                        m_OppoData.m_BodyPartsOf[(int)TransformParts.TORSO] = subItemArry[1];
                        break;
                    case "RH":
                        m_OppoData.m_BodyPartsOf[(int)TransformParts.RA] = subItemArry[1];
                        break;
                    case "LH":
                        m_OppoData.m_BodyPartsOf[(int)TransformParts.LA] = subItemArry[1];
                        break;
                    case "RL":
                        m_OppoData.m_BodyPartsOf[(int)TransformParts.RL] = subItemArry[1];
                        break;
                    case "LL":
                        m_OppoData.m_BodyPartsOf[(int)TransformParts.LL] = subItemArry[1];
                        break;
                    case "I":
                        m_OppoData.m_AnimOf[(int)Animations.IDLE] = subItemArry[1];
                        break;
                    case "SP1":
                        m_OppoData.m_AnimOf[(int)Animations.SP1] = subItemArry[1];
                        break;
                    case "SP2":
                        m_OppoData.m_AnimOf[(int)Animations.SP2] = subItemArry[1];
                        break;
                    case "SP3":
                        m_OppoData.m_AnimOf[(int)Animations.SP3] = subItemArry[1];
                        break;
                    case "RIP":
                        m_OppoData.m_AnimOf[(int)Animations.RIP] = subItemArry[1];
                        break;
                    case "HM1":
                        m_OppoData.m_AnimOf[(int)Animations.HM1] = subItemArry[1];
                        break;
                    case "HM2":
                        m_OppoData.m_AnimOf[(int)Animations.HM2] = subItemArry[1];
                        break;
                    case "HM3":
                        m_OppoData.m_AnimOf[(int)Animations.HM3] = subItemArry[1];
                        break;
                    case "HM4":
                        m_OppoData.m_AnimOf[(int)Animations.HM4] = subItemArry[1];
                        break;
                    case "HM5":
                        m_OppoData.m_AnimOf[(int)Animations.HM5] = subItemArry[1];
                        break;
                    case "W":
                        m_OppoData.m_AnimOf[(int)Animations.VICTORY] = subItemArry[1];
                        break;
                    default:
                        break;
                }
            }
            break;
        }
    }

    /// <summary>
    /// Empty data returns before the list grows, so an empty F_V3 on its own creates no slot.
    /// Otherwise the list is padded with blank ModifierData up to the index. With two modifiers,
    /// key "F_T4" adds three entries so that index 4 exists, leaving slots 2 and 3 blank until
    /// their own entries arrive.
    /// </summary>
    private void PopulateFtMod(string aKey, string aData)
    {
        if (String.IsNullOrEmpty(aData))
        {
            return;
        }
        // Substring(3) drops the three-character prefix, so "F_C12" gives slot 12.
        int index = Globals.ConvertToInt(aKey.Substring(3));
        while (index >= m_Modifiers.Count)
        {
            ModifierData m = new ModifierData();
            m_Modifiers.Add(m);
        }
        if (Globals.StartsWith(aKey, "F_C"))
        {
            // The F_C value is a number cast straight to Ch_FtMod_Const.
            m_Modifiers[index].m_Mod = (Ch_FtMod_Const)Globals.ConvertToInt(aData);
        }
        else if (Globals.StartsWith(aKey, "F_V"))
        {
            m_Modifiers[index].m_Val = aData;
        }
        else if (Globals.StartsWith(aKey, "F_T"))
        {
            m_Modifiers[index].m_TextKey = aData;
        }
    }

    /// <summary>
    /// Applies the same empty-data and padding rules as PopulateFtMod to m_Rewards. R_C is a number
    /// cast to Ch_FtRw_Const, while R_V, R_T and R_R are stored as text.
    /// </summary>
    private void PopulateFtRw(string aKey, string aData)
    {
        if (String.IsNullOrEmpty(aData))
        {
            return;
        }
        int index = Globals.ConvertToInt(aKey.Substring(3));
        while (index >= m_Rewards.Count)
        {
            RewardData m = new RewardData();
            m_Rewards.Add(m);
        }
        if (Globals.StartsWith(aKey, "R_C"))
        {
            m_Rewards[index].m_Cond = (Ch_FtRw_Const)Globals.ConvertToInt(aData);
        }
        else if (Globals.StartsWith(aKey, "R_V"))
        {
            m_Rewards[index].m_Val = aData;
        }
        else if (Globals.StartsWith(aKey, "R_T"))
        {
            m_Rewards[index].m_TextKey = aData;
        }
        else if (Globals.StartsWith(aKey, "R_R"))
        {
            m_Rewards[index].m_Rw = aData;
        }
    }

    #endregion
}

/// <summary>
/// Created only through Instance. The private constructor loads every category from
/// chCategories.txt and asks each one for its challenges, so m_ChCategories is filled before any
/// other method here runs.
/// </summary>
public class ChallengesInfo 
{ 
    #region Fields
    private static ChallengesInfo m_objInstance = null;
    List<ChCategory> m_ChCategories;
    #endregion

    #region Variables
    /// <summary>
    /// Split lines of the colour pack, stock robot and custom robot files, filled on first use by
    /// ChFight and set back to null by UnloadTextFileData.
    /// </summary>
    public string[] PaintDataLines;
    public string[] RobotsDataLines;
    public string[] CustomRobotsDataLines;
    public string chFtAttemptKey = string.Empty;
    public int chFtAttemptCount = 0;
    #endregion

    #region Constructor
    private ChallengesInfo() 
    {
        List<ChCategory> listOfCategories = GetChCategories();
        for (int i = 0; i < listOfCategories.Count; i++)
        {
            List<ChChallenge> list = listOfCategories[i].GetAllChallenges();
        }
    }
    #endregion

    #region Property Methods
    public static ChallengesInfo Instance
    {
        get
        {
            if (m_objInstance == null)
            {
                m_objInstance = new ChallengesInfo();
            }
            return m_objInstance;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// After this, the next fight that needs one of these files reads it from disk again.
    /// </summary>
    public void UnloadTextFileData()
    {
        PaintDataLines = null;
        RobotsDataLines = null;
        CustomRobotsDataLines = null;
    }

    /// <summary>
    /// Built once and cached, so later calls return the same list. Blank lines and lines starting
    /// with '#' are skipped, and each remaining line becomes one ChCategory.
    /// </summary>
    public List<ChCategory> GetChCategories() 
    {
        if (m_ChCategories != null)
        {
            return m_ChCategories;
        }

        m_ChCategories = new List<ChCategory>();

        string fileTxt = Utility.GetFileData("challenges/chCategories.txt");
        string[] fileDatalines = Globals.Split(fileTxt, CharConstants._NEWLINE, false);

        foreach (string CatLine in fileDatalines)
        {
            if (String.IsNullOrEmpty(CatLine) || CatLine.StartsWith("#") == true)
            {
                continue;
            }
            ChCategory Cat = new ChCategory();
            Cat.PopulateInformation(CatLine);
            m_ChCategories.Add(Cat);
        }
        return m_ChCategories;
    }

    //we are blocking the user from playing any challenges if the zone is over
    public bool IsChallengeZoneOver(string sCatName)
    {
        // A category key that is not found counts as over, so an unknown name blocks play just as
        // an expired zone does.
        GetChCategories();
        for (int i = 0; i < m_ChCategories.Count; i++)
        {
            if (Globals.Equals(m_ChCategories[i].m_Key, sCatName))
            {
                return m_ChCategories[i].IsTimeOver();
            }            
        }
        return true;
    }

    /// <summary>
    /// Returns the first category whose GetChallenge finds aKey, or null. It relies on
    /// m_ChCategories already being loaded, which the constructor ensures for any caller that goes
    /// through Instance.
    /// </summary>
    public ChCategory GetChCategory(string aKey) 
    {
        for (int i = 0; i < m_ChCategories.Count; i++)
        {
            if (m_ChCategories[i].GetChallenge(aKey) != null)
            {
                return m_ChCategories[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Walks categories, challenges, fights and rewards, setting each reward's m_Won from saved
    /// preferences keyed by challenge key, fight index k and reward index l. The order of fights
    /// and rewards in the data therefore has to match the order used when progress was saved.
    /// </summary>
    public void ReInit() 
    {
        List<ChCategory> listOfCategories = GetChCategories();
        for (int i = 0; i < listOfCategories.Count; i++)
        {
            List<ChChallenge> list = listOfCategories[i].GetAllChallenges();
            for (int j = 0; j < list.Count; j++)
            {
                List<ChFight> listOfFights = list[j].GetAllFights();
                for (int k = 0; k < listOfFights.Count; k++)
                {
                    List<ChFight.RewardData> listOfrewards = listOfFights[k].GetAllRewards();
                    for (int l = 0; l < listOfrewards.Count; l++)
                    {
                        listOfrewards[l].m_Won = ChPrefs.HasPlayerWonRewardFor(list[j].m_Key, k, l);
                    }
                }
            }
        }
    }

    /// <summary>
    /// aCatIdx indexes the loaded category list directly; an index outside it throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public ChChallenge GetChallenge(int aCatIdx, string aChkey)
    {
        return m_ChCategories[aCatIdx].GetChallenge(aChkey);
    }

    /// <summary>
    /// Precondition: the challenge must exist and aFtIdx must be within its fight list; a null
    /// challenge or a bad index throws.
    /// </summary>
    public ChFight GetFight(int aCatIdx, string aChkey, int aFtIdx)
    {
        return GetChallenge(aCatIdx, aChkey).GetAllFights()[aFtIdx];
    }

    /// <summary>
    /// Precondition: the key must belong to some category, because a null result from GetChCategory
    /// is dereferenced.
    /// </summary>
    public int GetTotalFights(string aChKey) 
    {
        ChCategory cat = GetChCategory(aChKey);

        return cat.GetChallenge(aChKey).GetAllFights().Count;
    }

    /// <summary>
    /// Searches every category with an ordinal == comparison and returns the first match, or null
    /// if none matches.
    /// </summary>
    public ChChallenge GetChallenge(string challengeKey)
    {
        List<ChCategory> listOfCategories = GetChCategories();

        foreach (ChCategory cat in listOfCategories)
        {
            List<ChChallenge> listOfChallenges = cat.GetAllChallenges();

            foreach (ChChallenge challenge in listOfChallenges)
            {
                if (challenge.m_Key == challengeKey)
                {
                    return challenge;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the value after the colon of the first item whose tag equals aKey. For example,
    /// {"A:1","B:2"} with "B" gives "2", and no match gives an empty string.
    /// </summary>
    public string ExtractValue(string[] aDataLst, string aKey)
    {
        for (int i = 0; i < aDataLst.Length; i++)
        {
            string[] line = Globals.Split(aDataLst[i], CharConstants._COLON, false);
            if (Globals.Equals(line[0], aKey))
            {
                return line[1];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Text without "{0}" comes back unchanged. Otherwise aVal is split on hyphens and up to four
    /// parts fill {0} to {3}, so "10-20" with "Deal {0} to {1}" gives "Deal 10 to 20". Five or more
    /// parts leave the text unformatted, and a hyphen inside a value always splits it.
    /// String.Format throws FormatException if the text names a placeholder beyond the parts
    /// supplied.
    /// </summary>
    public string FormatStringWithData(string aTxt, string aVal) 
    {
        if (!Globals.Contains(aTxt, "{0}"))
        {
            return aTxt;
        }
        var values = Globals.Split(aVal, CharConstants._HYPHEN, false);
        switch (values.Length) 
        {
            case 1:
                aTxt = String.Format(aTxt, values[0]);
                break;
            case 2:
                aTxt = String.Format(aTxt, values[0], values[1]);
                break;
            case 3:
                aTxt = String.Format(aTxt, values[0], values[1], values[2]);
                break;
            case 4:
                // With four parts, each part fills the placeholder of the same index, so {2}
                // gets values[2] and {3} gets values[3].
                aTxt = String.Format(aTxt, values[0], values[1], values[2], values[3]);
                break;
        }

        return aTxt;
    }

    /// <summary>
    /// Reads Difficulty.txt on each call and uses the first non-comment row containing the fight's
    /// difficulty text. Columns 1 to 3 hold "low:high" percent ranges for armor, power and speed.
    /// The int form of UnityEngine.Random.Range excludes the upper bound, so "10:20" draws 10 to
    /// 19. With player armor 200 and a draw of 15, armor is 200 + 200*15/100 = 230.
    /// </summary>
    public APS GenerateOpponentAPS(ChFight ft) 
    {
        var difficulties = Utility.GetFileData("challenges/Difficulty.txt");
        string[] lines = difficulties.Split(CharConstants._NEWLINE);
        APS splayer = Globals.playerRobot.MyAPS;
        string diff = ft.m_Difficulty;
        float aP = 0, pP = 0, sP = 0;
        int armor = 0, power = 0, speed = 0;
        foreach (string row in lines)
        {
            if (!String.IsNullOrEmpty(row) && !row.StartsWith("#") && Globals.Contains(row, diff))
            {
                string[] arr = Globals.Split(row, CharConstants._COMMA, false);
                string[] data = Globals.Split(arr[1], CharConstants._COLON, false);
                aP = UnityEngine.Random.Range(Globals.ConvertToInt(data[0]), Globals.ConvertToInt(data[1]));
                armor = (int)(splayer.Armor + ((splayer.Armor * aP) / 100));
                data = Globals.Split(arr[2], CharConstants._COLON, false);
                pP = UnityEngine.Random.Range(Globals.ConvertToInt(data[0]), Globals.ConvertToInt(data[1]));
                power = (int)(splayer.Power + ((splayer.Power * pP) / 100));
                data = Globals.Split(arr[3], CharConstants._COLON, false);
                sP = UnityEngine.Random.Range(Globals.ConvertToInt(data[0]), Globals.ConvertToInt(data[1]));
                speed = (int)(splayer.Speed + ((splayer.Speed * sP) / 100));
                break;
            }
        }

        // Clamps to the fight's bounds, minimum first and then maximum, so a maximum below its
        // minimum wins. If no row matched, all three stats stay 0 until the minimums raise them.
        if (armor < ft.m_OppoData.m_APS_MIN.Armor)
        {
            armor = (int)ft.m_OppoData.m_APS_MIN.Armor;
        }

        if (power < ft.m_OppoData.m_APS_MIN.Power)
        {
            power = (int)ft.m_OppoData.m_APS_MIN.Power;
        }

        if (speed < ft.m_OppoData.m_APS_MIN.Speed)
        {
            speed = (int)ft.m_OppoData.m_APS_MIN.Speed;
        }

        if (armor > ft.m_OppoData.m_APS_MAX.Armor)
        {
            armor = (int)ft.m_OppoData.m_APS_MAX.Armor;
        }

        if (power > ft.m_OppoData.m_APS_MAX.Power)
        {
            power = (int)ft.m_OppoData.m_APS_MAX.Power;
        }

        if (speed > ft.m_OppoData.m_APS_MAX.Speed)
        {
            speed = (int)ft.m_OppoData.m_APS_MAX.Speed;
        }

        return new APS(armor, power, speed);
    }

    /// <summary>
    /// Finds the first row whose start matches the fight's difficulty. With retryAttempt &gt; 0,
    /// column 5 holds a "threshold:difficulty" pair that is checked before column 4. If the retry
    /// count reaches neither threshold, nothing changes. Otherwise diff becomes the named
    /// difficulty and the scan continues: the next row starting with that name supplies columns 1
    /// and 2 as the AI and player ease-out values. Since the scan only moves forward, that row must
    /// come later in the file. With retryAttempt 0, the first match simply ends the loop.
    /// </summary>
    public void MakeFightEasy(ChFight ft,int retryAttempt)
    {
        var difficulties = Utility.GetFileData("challenges/Difficulty.txt");
        string[] lines = difficulties.Split(CharConstants._NEWLINE);
        string diff = ft.m_Difficulty;
        bool isEasyDifficultyTag = false;
        foreach (string row in lines)
        {
            if (!String.IsNullOrEmpty(row) && !row.StartsWith("#") && Globals.StartsWith(row, diff))
            {
                string[] arr = Globals.Split(row, CharConstants._COMMA, false);
   
                if (retryAttempt > 0)
                {
                    string[] mOneHint = Globals.Split(arr[5], CharConstants._COLON, false);
                    string[] mTwoHint = Globals.Split(arr[4], CharConstants._COLON, false);

                    // Example: with column 5 "4:dA", column 4 "2:dB" and three retries, 3 is below
                    // 4 but reaches 2, so the fight eases to dB.
                    if (retryAttempt >= Globals.ConvertToInt(mOneHint[0]))
                    {
                        isEasyDifficultyTag = true;
                        diff = mOneHint[1];
                    }
                    else if (retryAttempt >= Globals.ConvertToInt(mTwoHint[0]))
                    {
                        isEasyDifficultyTag = true;
                        diff = mTwoHint[1];
                    }
                    else
                    { return; }
                    // Zeroing the count sends the next matching row into the else branch, which
                    // copies its ease-out values and stops the scan.
                    retryAttempt = 0;
                }
                else
                {
                    if(isEasyDifficultyTag)
                    {
                        ft.m_EaseoutDifficultyAI = arr[1];
                        ft.m_EaseoutDifficultyPL = arr[2];
                     }
                    break;
                }
            }
        }
    }

    #endregion
}
