/*
 * Builds and sends one analytics event for the challenges mode. SendRGA first looks up the
 * selected category, challenge and fight from ChStaticData. It then fills up to eleven dimension
 * strings according to the event name, joins them with SEPARATOR, and passes them with a command,
 * currency type and balance string to the analytics manager's SendEvent. The public helpers at the
 * bottom turn fight, buff and robot state into the short strings used in those dimensions. Every
 * event reads the static selection indices first, so they must point at an existing category,
 * challenge and fight before any call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only static members; the event-name constants below are the values SendRGA's switch matches, and
/// an unmatched name still sends an event with all eleven slots empty.
/// </summary>
public class ChallengesRGA
{
    public const string SILVER = "1";
    public const string GOLD = "3";
    /// <summary>
    /// Written after every dimension, including the last, so each record has eleven separators;
    /// with only X set to 'Z1' the list is 'Z1' followed by eleven semicolons.
    /// </summary>
    public const string SEPARATOR = ";";

    /// <summary>
    /// Each event name below is sent unchanged as the event name and selects one case in SendRGA.
    /// </summary>
    public const string CH_ZONE_SELECTION = "Challenges";

    public const string CH_SCREEN_ACTION = "Challenges_Action";
    public const string CH_SCREEN_ACTION_INSTANT = "Challenges_Action_Instant";
    public const string CH_FIGHT_START = "Challenges_Fight_Start";
    public const string CH_FIGHT_RESULT = "Challenges_Fight_Result";
    public const string CH_FIGHT_RESULT_REWARD = "Challenges_Fight_Result_Reward";
    public const string CH_FIGHT_RESULT_PL_ROBOT_CUSTOM = "Challenges_Fight_Result_Custom";
    public const string CH_FIGHT_RESULT_PL_ROBOT_OWNED = "Challenges_Fight_Robots_Owned";
    public const string CH_FIGHT_WON = "Challenges_Fight_Won";
    public const string CH_FIGHT_LOST = "Challenges_Fight_Lost";
    public const string CH_FIGHT_PAUSE = "Challenges_Fight_Pause";
    public const string CH_EXLPORE = "Challenges_Explore";
    
    public const string CH_GRAND_REWARD = "Grand_Reward";
    public const string CH_CHALLENGE_STATUS = "Challenges_Fight_Result_C_NC";

    public const string CH_FIGHT_RESULT_GAMESTAT = "Challenges_Fight_Result_GameStat";
    public const string CH_FIGHT_START2 = "Challenges_Fight_Start2";
    public const string CH_FIGHT_RESULT2 = "Challenges_Fight_Result2";

    /// <summary>
    /// aAction carries event-specific input: a '-'-separated unlock result, a reward index, or free
    /// text such as a pause or loss reason; most events ignore it. Nothing is sent while
    /// Globals.gRGAEnable is false.
    /// </summary>
    public static void SendRGA(string aEventName, string aAction)
    {
        if (!Globals.gRGAEnable)
            return;

        // Set only by the parts grand reward, which sends one event per part itself and must not
        // also send the combined event at the end.
        bool bSkip = false;

        string sEventName = aEventName;

        // Eleven generic slots, X to H; each case fills a subset and leaves the rest empty, and
        // their order in the joined list is fixed.
        string sDimX = string.Empty;
        string sDimY = string.Empty;
        string sDimZ = string.Empty;
        string sDimA = string.Empty;
        string sDimB = string.Empty;
        string sDimC = string.Empty;
        string sDimD = string.Empty;
        string sDimE = string.Empty;
        string sDimF = string.Empty;
        string sDimG = string.Empty;
        string sDimH = string.Empty;

        // Passed to SendEvent separately from the dimension list; only the unlock, reward and
        // grand-reward cases set them, so other events send them empty.
        string sCmd = string.Empty;
        string sCurrType = string.Empty;
        string sTotCurrVal = string.Empty;

        // Indexing by the stored selections throws if the category or fight index is out of range,
        // even for events such as zone selection that use only the zone.
        ChCategory zone = ChallengesInfo.Instance.GetChCategories()[ChStaticData.m_CHCatSelected];
        ChChallenge challenge = zone.GetChallenge(ChStaticData.m_CHSelectedChKey);
        ChFight fight = challenge.GetAllFights()[ChStaticData.m_CHFtSelected];
        // Only the first condition is reported; a challenge with no conditions reports none.
        List<ChChallenge.CondData> allConds = challenge.GetAllConds();
        ChChallenge.CondData condData = allConds.Count > 0 ? allConds[0] : default(ChChallenge.CondData);

        switch (sEventName)
        {
            // on selecting an 'Operation Zone'
            case CH_ZONE_SELECTION:
                {
                    sDimX = zone.m_Key;
                    break;
                }
            // on selecting a 'challenge' and about to specify playerrobot type (i.e. custom robot "usual fight" or Ainexes robot "usual fight" or ftue)
            case CH_SCREEN_ACTION:
                {
                    sDimX = challenge.m_Key;
                    sDimY = aAction;

                    sDimZ = GetPlayerRobotNameForRGA();
                    break;
                }
            // on selecting a fight of a challenge
            case CH_SCREEN_ACTION_INSTANT:
                {
                    // on successful unlock -> aAction = 1-currType-CurrVal
                    // on successful unlock for 3 * starn challenge -> aAction = 3-currTypeCash-CurrValCash
                    // on failed unlock -> aAction = 0
                    string[] sAction = Globals.Split(aAction, '-');
                    sDimX = challenge.m_Key;
                    // Reported one higher than the stored tier: a CurrentProgressedTier of 0 gives
                    // 'R1'.
                    int tierIndex = Tournament.Instance.CurrentProgressedTier + 1;
                    sDimZ = "R" + tierIndex.ToString();
                    sDimA = GetPlayerRobotNameForRGA();

                    // Only a robot or part requirement as the first condition fills Y, B to D, H
                    // and the currency fields; any other condition sends only X, Z and A.
                    if (allConds.Count > 0)
                    switch (condData.m_Cond)
                    {
                        case Ch_Cond_Const.CC_REQ_ROBO:
                        case Ch_Cond_Const.CC_REQ_PART:
                        {
                            if (condData.m_Cond == Ch_Cond_Const.CC_REQ_ROBO)
                            {
                                sDimY = "Robot_Buy_Equipped";
                            }
                            else if (condData.m_Cond == Ch_Cond_Const.CC_REQ_PART)
                            {
                                sDimY = "Part_Buy_Equipped";   
                                // Rank of the selected robot's MyAPS, read at the moment of the
                                // event.
                                sDimB = SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank.ToString();
                                // m_Val must hold at least two '-'-separated pieces or reading
                                // bpIds[1] throws; for example 'a-b' gives C 'a' and D 'b'.
                                string[] bpIds = Globals.Split(condData.m_Val, '-');
                                sDimC = bpIds[0];
                                sDimD = bpIds[1];
                            }

                            // Both unlock routes mark the event 'Sink', while the reward events
                            // below mark theirs 'Source'.
                            sDimH = "Sink";
                            // For aAction '1-X-250' this branch sends sCmd '1', sCurrType '250'
                            // (the third piece) and the coin balance; any other first piece takes
                            // the gem branch, which reads the second piece instead.
                            if (Globals.Equals(sAction[0], "1"))
                            {
                                // unlock via coins
                                sCmd = "1";
                                sCurrType = sAction[2];
                                sTotCurrVal = SecureData.UserData.Instance.Balance.Coins.ToString();
                            }
                            else
                            {
                                // unlock via gems
                                sCmd = "3";
                                sCurrType = sAction[1];
                                sTotCurrVal = SecureData.UserData.Instance.Balance.Cash.ToString();
                            }
                            break;
                        }
                    }
            
                    break;
                }
            // on fight start
            case CH_FIGHT_START:
                {
                    // Fight events identify the fight as challenge key plus fight index, so key
                    // 'K' with fight 2 gives 'K_2'.
                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    sDimY = GetPlayerRobotNameForRGA();
                    sDimZ = GetOppoRobotName();
                    // At fight start the raw buff name is sent; the result events use
                    // PlayerBuffStatus instead, which adds a _C or _NC suffix.
                    sDimA = PlayerBuff();
                    sDimB = OpponentBuff();
                    sDimC = Globals.playerRobot.MyAPS.Rank.ToString();
                    sDimD = Globals.opponentRobot.MyAPS.Rank.ToString();
                    sDimE = Globals.playerRobot.GetUpgradeCount().ToString();

                    // Time-limited challenges are recognised only by 'TIME' in the key; for them F
                    // gets the minutes left until the stored end time.
                    if (challenge.m_Key.Contains("TIME"))
                    {
                        // timbebased_challenge
                        int nCurrIndex = TimeBasedChallenges.Instance.GetChallengeIndex(challenge.m_Key);
                        // A negative index means the key isn't found in TimeBasedChallenges, so F
                        // stays empty.
                        if (nCurrIndex >= 0)
                        {
                            DateTime challengeEndDateTime = new DateTime(TimeBasedChallenges.Instance.GetChallengeEndTimeTicks(nCurrIndex));

                            // TotalMinutes is fractional, so 90 minutes 30 seconds left is sent as
                            // '90.5'; a challenge whose end has passed (diff not positive) leaves
                            // F empty.
                            long diff = challengeEndDateTime.Ticks - Globals.GetDateTime_NoPlugin().Ticks;
                            //minutes left after the challenge has started
                            if (diff > 0)
                            {
                                sDimF = TimeSpan.FromTicks(diff).TotalMinutes.ToString();
                            }
                        }
                    }
                    sDimG = Globals.playerRobot.RobotAbility.ToString();

                    break;
                }
            // on fight result won
            case CH_FIGHT_RESULT:
                {
                    // reward unlocking status:
                    // sCmd = 1, sCurrType = reward like B_DD, sTotCurrVal = remaining coins
                    sCmd = "1";
                    // The fight's m_FtReward value goes out as the currency type, together with
                    // the coin balance after the fight.
                    sCurrType = fight.m_FtReward.ToString();
                    sTotCurrVal = SecureData.UserData.Instance.Balance.Coins.ToString();

                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    sDimY = GetPlayerRobotNameForRGA();
                    sDimZ = GetOppoRobotName();
                    sDimA = PlayerBuffStatus();
                    sDimB = OpponentBuff();
                    sDimC = Globals.playerRobot.MyAPS.Rank.ToString();
                    sDimD = Globals.opponentRobot.MyAPS.Rank.ToString();
                    sDimE = MatchResult();
                    sDimF = Globals.playerRobot.GetUpgradeCount().ToString();
                    sDimG = Globals.playerRobot.RobotAbility.ToString();
                    sDimH = "Source";

                    // Keeps the event name and fight id, such as 'Challenges_Fight_Result|K_2', in
                    // Globals.LastFightPlayedStats.
                    Globals.LastFightPlayedStats = sEventName + "|" + sDimX;

                    break;
                }
            case CH_FIGHT_RESULT_GAMESTAT:
                {
                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    sDimY = GetPlayerRobotNameForRGA();
                    sDimZ = GetOppoRobotName();

                    List<ChFight.ModifierData> allMods = fight.GetAllMods();
                    // Only the first modifier is reported, as 'Mod_' plus its text key; a fight
                    // without modifiers sends A empty.
                    sDimA = string.Empty;
                    if (allMods.Count > 0)
                    {
                        sDimA = "Mod_" + allMods[0].m_TextKey;
                    }

                    sDimB = string.Empty;
                    sDimC = Globals.playerRobot.MyAPS.Rank.ToString();
                    sDimD = Globals.opponentRobot.MyAPS.Rank.ToString();
                    sDimE = MatchResult();

                    List<ChFight.RewardData> ftAllRewards = fight.GetAllRewards();
                    // F, G and H are filled only when the fight has exactly three rewards, and any
                    // other count leaves all three empty; each holds the reward's position, its
                    // m_Cond and its m_Won value.
                    if (ftAllRewards.Count == 3)
                    {
                        sDimF = "Ft_Rw_1_" + ftAllRewards[0].m_Cond.ToString() + "_" + ftAllRewards[0].m_Won.ToString();
                        sDimG = "Ft_Rw_2_" + ftAllRewards[1].m_Cond.ToString() + "_" + ftAllRewards[1].m_Won.ToString();
                        sDimH = "Ft_Rw_3_" + ftAllRewards[2].m_Cond.ToString() + "_" + ftAllRewards[2].m_Won.ToString();
                    }
                    break;
                }
            // on fight challenge-status on victory
            case CH_CHALLENGE_STATUS:
                {
                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    sDimY = GetPlayerRobotNameForRGA();
                    sDimZ = GetOppoRobotName();
                    // Up to three rewards are reported; missing ones leave their slot empty. "_C"
                    // marks a reward already won and "_NC" one not yet won.
                    List<ChFight.RewardData> statusRewards = fight.GetAllRewards();
                    string condition;
                    if (statusRewards.Count > 0)
                    {
                        condition = statusRewards[0].m_Cond.ToString();
                        if (ChPrefs.HasPlayerWonRewardFor(challenge.m_Key, ChStaticData.m_CHFtSelected, 0))
                            condition += "_C";
                        else
                            condition += "_NC";
                        sDimA = condition;
                    }

                    if (statusRewards.Count > 1)
                    {
                        condition = statusRewards[1].m_Cond.ToString();
                        if (ChPrefs.HasPlayerWonRewardFor(challenge.m_Key, ChStaticData.m_CHFtSelected, 1))
                            condition += "_C";
                        else
                            condition += "_NC";
                        sDimB = condition;
                    }

                    if (statusRewards.Count > 2)
                    {
                        condition = statusRewards[2].m_Cond.ToString();
                        if (ChPrefs.HasPlayerWonRewardFor(challenge.m_Key, ChStaticData.m_CHFtSelected, 2))
                            condition += "_C";
                        else
                            condition += "_NC";
                        sDimC = condition;
                    }

                    // D stays empty for this event, and E carries Won or Lost.
                    sDimE = MatchResult();
                    break;
                }
            // on collecting the fight reward
            case CH_FIGHT_RESULT_REWARD:
                {
                    // aAction is the index of the collected reward in fight.GetAllRewards(); an
                    // index past the end of the list throws.
                    int val = Globals.ConvertToInt(aAction);
                    string[] sActions = Globals.Split(fight.GetAllRewards()[val].m_Rw, '-');

                    string sRwType = string.Empty;
                    string sRVal = string.Empty;
                    
                    // Reward strings are '-'-separated with a type code first: 'C-100' becomes
                    // type 'Coin' with value '100'.
                    if (Globals.Equals(sActions[0], "C"))
                    {
                        sRwType = "Coin";
                        sRVal = sActions[1];
                    }
                    else if (Globals.Equals(sActions[0], "P"))
                    {
                        // For parts the second and third pieces are swapped and lowercased, so
                        // 'P-A-B' becomes 'PART_b_a', always counted as one.
                        sRwType = "PART_" + sActions[2].ToLower() + "_" + sActions[1].ToLower();
                        sRVal = "1";
                    }
                    else if (Globals.Equals(sActions[0], "FIRE") || Globals.Equals(sActions[0], "DARKMATTER") || Globals.Equals(sActions[0], "ELECTRIC") || Globals.Equals(sActions[0], "ICE"))
                    {
                        sRwType = sActions[0];
                        sRVal = sActions[1];
                    }
                    else
                    {
                        // Buff and energy codes are matched case-insensitively; for example
                        // 'b_dd-2' gives DOUBLE_DAMAGE with value '2'. An unknown code leaves the
                        // type empty but still sends the second piece as the value.
                        switch (sActions[0].ToUpper())
                        {
                            case "B_DD":                //Double Damage
                                sRwType = eTappableBuff.DOUBLE_DAMAGE.ToString();
                                break;
                            case "B_FBG":               //Full Battle Gauge
                                sRwType = eTappableBuff.FULL_BATTLEGUAGE.ToString();
                                break;
                            case "B_FD":                //Full Defense
                                sRwType = eTappableBuff.FULL_DEFENSE.ToString();
                                break;
                            case "B_FH":                //Full Health
                                sRwType = eTappableBuff.FULL_HEALTH.ToString();
                                break;
                            case "E":                   //Energy Core
                                sRwType = "energycore";
                                break;
                        }
                        sRVal = sActions[1];
                    }

                    // reward unlocking status:
                    // sCmd = 1, sCurrType = reward like B_DD, sTotCurrVal = remaining coins
                    sCmd = "1";
                    // Same currency fields as the fight-result event, the fight's m_FtReward and
                    // the coin balance, whichever reward was actually collected.
                    sCurrType = fight.m_FtReward.ToString();
                    sTotCurrVal = SecureData.UserData.Instance.Balance.Coins.ToString();

                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    sDimY = GetPlayerRobotNameForRGA();
                    sDimZ = GetOppoRobotName();
                    sDimA = sRwType;
                    sDimB = sRVal;
                    sDimE = MatchResult();
                    sDimH = "Source";

                    break;
                }
            // on collecting grand reward
            case CH_GRAND_REWARD:
                {
                    // The grand reward belongs to the whole challenge, so X carries the key
                    // without a fight index.
                    sDimX = challenge.m_Key;
                    sDimY = GetPlayerRobotNameForRGA();
                    sDimZ = GetOppoRobotName();

                    // Only the first '-'-separated piece decides the type; 'C-500' sends 'Coin'
                    // with sCmd '1', sCurrType '500' and the coin balance, while an unrecognised
                    // type sends just X, Y and Z.
                    string[] grandReward = Globals.Split(challenge.GetGrandReward(), '-');
                    if (Globals.Equals(grandReward[0], "C"))
                    {
                        sDimA = "Coin";
                        sDimH = "Source";
                        sCmd = "1";
                        sCurrType = grandReward[1];
                        sTotCurrVal = SecureData.UserData.Instance.Balance.Coins.ToString();
                    }
                    else if (Globals.Equals(grandReward[0], "G"))
                    {
                        sDimA = "Cash";
                        sDimH = "Source";
                        sCmd = "3";
                        sCurrType = grandReward[1];
                        sTotCurrVal = SecureData.UserData.Instance.Balance.Cash.ToString();
                    }
                    else if (Globals.Equals(grandReward[0], "FIRE") || Globals.Equals(grandReward[0], "DARKMATTER") || Globals.Equals(grandReward[0], "ELECTRIC") || Globals.Equals(grandReward[0], "ICE"))
                    {
                        sDimA = grandReward[0];
                        sDimH = "Source";
                        // For elemental rewards sCmd holds the element name itself, and the
                        // balance is found by parsing that name as eElement; a name with no
                        // matching member makes Enum.Parse throw.
                        sCmd = grandReward[0];
                        sCurrType = grandReward[1];
                        sTotCurrVal = SecureData.UserData.Instance.Balance.GetElementalCurrency((eElement)Enum.Parse(typeof(eElement), grandReward[0].ToUpper().Trim())).ToString();
                    }
                    else if (Globals.Equals(grandReward[0], "P"))
                    {
                        sDimA = "Parts";

                        // account for more than one part in Grand Reward
                        bSkip = true;
                        string[] partsGrandReward = Globals.Split(challenge.GetGrandReward(), '|');

                        for (int index = 0; index < partsGrandReward.Length; index++)
                        {
                            string[] sActions = Globals.Split(partsGrandReward[index], '-');
                            
                            // Each part entry needs four '-' pieces: 'P-A-b-2' gives B 'b.A.'
                            // followed by the eLeague name for 2, or '2' itself if no member has
                            // that value.
                            sDimB = sActions[2].ToLower() + '.' + sActions[1].ToUpper() + '.' + ((eLeague) Convert.ToInt32(sActions[3]));
                            
                            // Same eleven-slot layout as the final list; the currency fields stay
                            // empty for parts.
                            string sCustomList = sDimX + SEPARATOR +
                                                 sDimY + SEPARATOR +
                                                 sDimZ + SEPARATOR +
                                                 sDimA + SEPARATOR +
                                                 sDimB + SEPARATOR +
                                                 sDimC + SEPARATOR +
                                                 sDimD + SEPARATOR +
                                                 sDimE + SEPARATOR +
                                                 sDimF + SEPARATOR +
                                                 sDimG + SEPARATOR +
                                                 sDimH + SEPARATOR;

                            RalletecMobileAnalyticsManager.getInstance().SendEvent(sEventName, sCustomList, sCmd, sCurrType, sTotCurrVal);
                        }
                    }
                    else if (Globals.Equals(grandReward[0], "R"))
                    {
                        // Robot rewards send only the lowercased robot name in B, with no Source
                        // marker and no currency fields.
                        sDimA = "Robot";
                        sDimB = grandReward[1].ToLower();
                    }
                    break;
                }
            // on fight comp type is custom robot
            case CH_FIGHT_RESULT_PL_ROBOT_CUSTOM:
                {
                    // Reads part slots 0 to 5 and animation slots 0, 1 and 5 of the selected
                    // robot's custom data; shorter arrays make these reads throw.
                    CustomRobotData crd = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;

                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    sDimY = crd.CustomRobotPartInfo[0].ToLower(); // eg zeus
                    sDimZ = crd.CustomRobotPartInfo[1].ToLower(); // eg zeus_body_01_s
                    sDimA = crd.CustomRobotPartInfo[2].ToLower(); // eg zeus_arms_01_s
                    sDimB = crd.CustomRobotPartInfo[3].ToLower(); // eg zeus_head_01_s
                    sDimC = crd.CustomRobotPartInfo[4].ToLower(); // eg list is = '-'
                    sDimD = crd.CustomRobotPartInfo[5].ToLower(); // eg list is = '-'
                    sDimE = crd.CustomRobotAnimInfo[0]; // eg if .anim '0' else uwheavy, uwmed etc.if .custanim
                    sDimF = crd.CustomRobotAnimInfo[1]; // eg 1
                    sDimG = crd.CustomRobotAnimInfo[5]; // eg "valkyrie_polyart_body_s" // bg info is the head name
                    // The match result goes in H for this event, not in E as in the other fight
                    // events.
                    sDimH = MatchResult();
                    break;
                }
            // on fight robots owned no
            case CH_FIGHT_RESULT_PL_ROBOT_OWNED:
                {
                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    // Y to B count owned custom robots per tier in the order UW1, UW2, WRB1, WRB2;
                    // C is the size of the whole owned robots list.
                    sDimY = Globals.NoOfCustomRobotsOwned(eTier.UW1).ToString();
                    sDimZ = Globals.NoOfCustomRobotsOwned(eTier.UW2).ToString();
                    sDimA = Globals.NoOfCustomRobotsOwned(eTier.WRB1).ToString();
                    sDimB = Globals.NoOfCustomRobotsOwned(eTier.WRB2).ToString();
                    sDimC = COwnedRobotsInfo.Instance.GetOwnedRobotsList().Count.ToString();
                    break;
                }
            case CH_FIGHT_WON:
            case CH_FIGHT_LOST:
                {
                    // aAction = by what action is fight lost -> like 'Fumble', 'Result Screen' etc.
                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    sDimY = GetPlayerRobotNameForRGA();
                    sDimZ = GetOppoRobotName();
                    sDimA = PlayerBuffStatus();
                    sDimB = OpponentBuff();
                    sDimC = Globals.playerRobot.MyAPS.Rank.ToString();
                    sDimD = Globals.opponentRobot.MyAPS.Rank.ToString();
                    // E is the fight time converted by Utility.getTimeMinAndSec and F the caller's
                    // reason text; won and lost share this layout and differ only in the event
                    // name.
                    sDimE = Utility.getTimeMinAndSec(FightAnalysisData.Instance.FightTime).ToString();
                    sDimF = aAction;
                    break;
                }
            case CH_FIGHT_PAUSE:
                {
                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    sDimY = GetPlayerRobotNameForRGA();
                    sDimZ = GetOppoRobotName();
                    // A carries the caller's aAction text unchanged.
                    sDimA = aAction;
                    break;
                }
            case CH_EXLPORE:
                {
                    // Explore reports the zone and challenge keys, with no fight index.
                    sDimX = zone.m_Key;
                    sDimY = challenge.m_Key;
                    break;
                }
            case CH_FIGHT_START2:
                {
                    // m_StartDate is read as day-month-year and combined with DailyChallenge's
                    // iHour, iMin and iSec; fewer than three pieces makes the indexing throw.
                    string[] str2 = Globals.Split(DailyChallenge.Instance.m_objDailyChallengeSO.m_StartDate, '-');
                    int startDay = Globals.ConvertToInt(str2[0]);
                    int startMonth = Globals.ConvertToInt(str2[1]);
                    int startYear = Globals.ConvertToInt(str2[2]);
                    DateTime randDataDateTime = new DateTime(startYear, startMonth, startDay, DailyChallenge.Instance.iHour, DailyChallenge.Instance.iMin, DailyChallenge.Instance.iSec);
                    TimeSpan currDiffTime = Globals.GetDateTime() - randDataDateTime;

                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    // The day number is whole elapsed days plus one: 2 days 5 hours after the
                    // start gives 'Challenge_Day3', and the first 24 hours give Day1.
                    sDimY = "Challenge_Day" + (currDiffTime.Days + 1);
                    // Z is the condition of the current objective, picked by m_iCurrObjectiveID.
                    sDimZ = DailyChallenge.Instance.m_objDailyChallengeSO.m_listObjectives[DailyChallenge.Instance.m_iCurrObjectiveID].m_ChallengeCnd.ToString();
                    sDimD = SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel.ToString();
                    break;
                }
            case CH_FIGHT_RESULT2:
                {
                    string[] str = Globals.Split(DailyChallenge.Instance.m_objDailyChallengeSO.m_StartDate, '-');
                    int startDay = Globals.ConvertToInt(str[0]);
                    int startMonth = Globals.ConvertToInt(str[1]);
                    int startYear = Globals.ConvertToInt(str[2]);
                    DateTime startTwoDateTime = new DateTime(startYear, startMonth, startDay, DailyChallenge.Instance.iHour, DailyChallenge.Instance.iMin, DailyChallenge.Instance.iSec);
                    TimeSpan currDayElapsed = Globals.GetDateTime() - startTwoDateTime;

                    sDimX = challenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
                    sDimY = "Challenge_Day" + (currDayElapsed.Days + 1);
                    // Unlike START2, Z here holds the current challenge category, and the
                    // objective condition moves into D after the player level.
                    sDimZ = DailyChallenge.Instance.m_iCurrChallengeCat.ToString();
                    // Custom robots report part counts: A 'BYOR|' plus silver, B gold, C platinum
                    // '|' element. Other robots report only A as 'Legend|Stage' plus league value
                    // plus one, so league value 0 gives 'Legend|Stage1'.
                    if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
                    {
                        sDimA = "BYOR" + "|" + SecureData.UserData.Instance.SelectedRobot.CustomRobotData.GetSilverPartsCount();
                        sDimB = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.GetGoldPartsCount().ToString();
                        sDimC = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.GetPlatinumPartsCount().ToString() + "|" + SecureData.UserData.Instance.SelectedRobot.CustomRobotData.GetElementPartsCount().ToString();
                    }
                    else
                    {
                        sDimA = "Legend" + "|" + "Stage" + ((int)COwnedRobotsInfo.Instance.GetOwnedRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName).m_eCurrLeague + 1);
                    }

                    sDimD = SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel + "|" +  DailyChallenge.Instance.m_objDailyChallengeSO.m_listObjectives[DailyChallenge.Instance.m_iCurrObjectiveID].m_ChallengeCnd;
                    // Uses 'Win' and 'Loss' rather than MatchResult's 'Won' and 'Lost', so this
                    // event's values differ from the other fight events.
                    sDimE = FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT ? "Win" : "Loss";
                    // F joins the milestone and current objective score with '|', and G holds the
                    // objective's total score.
                    sDimF = DailyChallenge.Instance.m_iCurrMilestone + "|" + DailyChallenge.Instance.m_iObjectiveCurrScore; 
                    sDimG = DailyChallenge.Instance.m_iObjectiveTotalScore.ToString();
                    break;
                }
        }

        // The parts grand reward has already sent its own events.
        if (bSkip)
            return;

        string sList = sDimX + SEPARATOR +
                        sDimY + SEPARATOR +
                        sDimZ + SEPARATOR +
                        sDimA + SEPARATOR +
                        sDimB + SEPARATOR +
                        sDimC + SEPARATOR +
                        sDimD + SEPARATOR +
                        sDimE + SEPARATOR +
                        sDimF + SEPARATOR +
                        sDimG + SEPARATOR +
                        sDimH + SEPARATOR;

        RalletecMobileAnalyticsManager.getInstance().SendEvent(sEventName, sList, sCmd, sCurrType, sTotCurrVal);
    }

    /// <summary>
    /// Any winner other than USER_ROBOT is reported as 'Lost'.
    /// </summary>
    public static string MatchResult()
    {
        if (FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)
            return "Won";
        else
            return "Lost";
    }

    /// <summary>
    /// Gives the buff name plus '_C' when the player had a buff and CurrentTappableBuff is INVALID,
    /// plus '_NC' when a tappable buff is still set, or 'NoBuff'; DOUBLE_DAMAGE with none set gives
    /// 'DOUBLE_DAMAGE_C'.
    /// </summary>
    public static string PlayerBuffStatus()
    {
        if (FightAnalysisData.Instance.PlayerBuff != eTappableBuff.INVALID && SecureData.UserData.Instance.CurrentTappableBuff == eTappableBuff.INVALID)
            return FightAnalysisData.Instance.PlayerBuff + "_C";
        else if (FightAnalysisData.Instance.PlayerBuff == eTappableBuff.INVALID)
            return "NoBuff";
        else
            return FightAnalysisData.Instance.PlayerBuff + "_NC";
    }

    /// <summary>
    /// INVALID is reported as 'NoBuff'; any other buff goes out as its enum name.
    /// </summary>
    public static string PlayerBuff()
    {
        if (FightAnalysisData.Instance.PlayerBuff != eTappableBuff.INVALID)
            return FightAnalysisData.Instance.PlayerBuff.ToString();
        else
            return "NoBuff";
    }

    /// <summary>
    /// Same mapping as PlayerBuff, applied to the opponent's buff.
    /// </summary>
    public static string OpponentBuff()
    {
        if (FightAnalysisData.Instance.OpponentBuff != eTappableBuff.INVALID)
            return FightAnalysisData.Instance.OpponentBuff.ToString();
        else
            return "NoBuff";
    }

    /// <summary>
    /// Custom robots are named 'Custom_' plus their CustomRobotSlot, so different builds in one
    /// slot report the same name; other robots use their lowercased name.
    /// </summary>
    public static string GetPlayerRobotNameForRGA()
    {
        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
            return "Custom_" + SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot;
        else
            return SecureData.UserData.Instance.SelectedRobot.RobotName.ToLower();
    }

    /// <summary>
    /// A custom opponent is reported by its lowercased display name rather than by a slot.
    /// </summary>
    public static string GetOppoRobotName()
    {
        if (Globals.opponentRobot.IsCustomRobot)
            return Globals.opponentRobot.CustomRobotData.CustomRobotDisplayName.ToLower();
        else
            return Globals.opponentRobot.RobotName.ToLower();
    }
}
