/*
 * Builds one live event from its settings and tracks the player's progress in it. LECustomConfig
 * gathers raw strings into a keyed dictionary, taking some from its constructor arguments and the
 * rest from fixed line positions of an event file. LiveEvent reads that dictionary once in its
 * constructor and parses it into difficulty points, unlock and entry rules, bonus data and a
 * milestone table of MileStoneData entries. Win streak, highest total reached, current total and
 * fights played are saved under one player-pref key per event name and reloaded on construction.
 * Each won or lost fight updates them and writes them back, while the time checks compare the
 * parsed start and end against the server clock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class LiveEvent
{
    /// <summary>
    /// Starting values only. The constructor overwrites this, multiplierCap and
    /// scorePointsMultiplier from the config, so these numbers matter only for code that runs
    /// before construction ends.
    /// </summary>
    public int noOfDiffModes = 4;
    private float multiplierCap = 5f;
    private float scorePointsMultiplier = 0.25f;
    public string[] diffFileNames;
    private eGameModes fightType;
    public string eventName = "EventName";
    public string eventDispKey = string.Empty;
    public DifficultyMode[] diffModes;
    /// <summary>
    /// Keyed by milestone points. The lookups below take the first key in enumeration order that is
    /// above maxMilestoneReached, so they find the next milestone only if entries enumerate in
    /// ascending points order.
    /// </summary>
    public Dictionary<int, MileStoneData> milestonesData = new Dictionary<int, MileStoneData>();
    private int[] diffPoints;
    private LECustomConfig customData;
    private string eventPrefKey;
    private int winsteak;
    /// <summary>
    /// Holds the highest total ever reached, not a milestone index. SubtractScorePoints lowers
    /// TotalScorePoints but leaves this value alone, so spending points never makes an old
    /// milestone pay out again.
    /// </summary>
    private int maxMilestoneReached;
    private int TotalScorePoints;
    private int fightsPlayed;
    public int selectedDifficulty;
    private int currentFightScore;
    private bool isMileStoneAchived;
    private RewardBox mileStoneReward;
    private int currFightBonusScore;
    private DateTime startTime;
    private DateTime endTime;
    private string defaultImage;
    private string serverImage;
    private string defaultHorzImage;
    private string serverHorzImage;

    public eEventUnlockCond unlockCond;
    public int unlockTier;
    public int unlockFightNo;
    public int unlockXPlevel;

    public string m_sUnlockPartName;
    public eBodyPartType m_eUnlockPartType;
    public eLeague m_eUnlockPartLeague;
    public eElement m_eUnlockPartElement;

    public eEventEntryCond entryCond;
    public int entrySubCond;

    public string m_sBonusScoreRoboName;
    public eLeague m_eBonusScoreRoboLeague;
    public int m_iBonusScore;

    private int[] diffUnlockCond;

    public int goldHealPercent;
    public int scorePointsHealPercent;
    public int adHealPercent;

    /// <summary>
    /// Every config key read here must be present. GetString returns null for a missing key, and
    /// most values then have Trim or Split called on them. Saved progress is loaded by event name
    /// before any config is parsed.
    /// </summary>
    public LiveEvent(string eventName, LECustomConfig customData)
    {
        Debug.Log("eventName>>" + eventName);
        this.eventName = eventName;
        eventDispKey = GetString(customData, "eventDispKey");
        eventPrefKey = "LIVE_EVENT_" + eventName;
        // Only eventPrefKey is needed here, so the saved progress can be read before the rest of
        // the config is parsed.
        LoadPrefValues();
        this.customData = customData;
        noOfDiffModes = Globals.ConvertToInt(GetString(customData, "NoOfDiffModes"));
        multiplierCap = Globals.ConvertToFloat(GetString(customData, "MultiplierCap"));
        scorePointsMultiplier = Globals.ConvertToFloat(GetString(customData, "ScoreMultiplier"));
        diffFileNames = GetString(customData, "DiffModesFiles").Trim().Split('|');
        diffPoints = GetDiffModePoints(customData, "DiffModesPoints");
        SetUnlockCondition(customData, "UnlockCondition");
        SetEntryCondition(customData, "EntryCondition");
        SetBonusData(customData, "BonusScoreData");
        SetMileStoenData(customData, "MilestonePoints", "MilestoneRewards", "GoldForHP", "MpForHP");
        // The config stores dates with '-' for '/', '|' for the space and '*' for ':', because ','
        // and ':' have other uses in the settings file; DateTime.Parse then reads the result with
        // the invariant culture.
        startTime = DateTime.Parse(GetString(customData, "startTime").Replace('-', '/').Replace('|', ' ').Replace('*', ':'), CultureInfo.InvariantCulture);
        endTime = DateTime.Parse(GetString(customData, "endTime").Replace('-', '/').Replace('|', ' ').Replace('*', ':'), CultureInfo.InvariantCulture);
        defaultImage = GetString(customData, "defaultImage");
        serverImage = GetString(customData, "serverImage");
        defaultHorzImage = GetString(customData, "defaultHorzImage");
        serverHorzImage = GetString(customData, "serverHorzImage");
        diffUnlockCond = GetDiffUnlockCond(customData, "DiffModeUnlocksAt");
        goldHealPercent = Globals.ConvertToInt(GetString(customData, "GoldHpPercent"));
        scorePointsHealPercent = Globals.ConvertToInt(GetString(customData, "MpHpPercent"));
        adHealPercent = Globals.ConvertToInt(GetString(customData, "AdHpPercent"));

        // One DifficultyMode per '|' separated file name. The count comes from the file list, not
        // from noOfDiffModes.
        diffModes = new DifficultyMode[diffFileNames.Length];
        for (int i = 0; i < diffModes.Length; i++)
        {
            diffModes[i] = new DifficultyMode(diffFileNames[i]);
        }
    }

    private void CalculateCurrentScorePoints()
    {
        // Truncates toward zero. With 40 points for the chosen difficulty and a multiplier of
        // 1.75, the fight scores 70. selectedDifficulty must be a valid index into diffPoints.
        currentFightScore = (int)(diffPoints[selectedDifficulty] * GetMultiplier());
    }

    private void CalculateCurrFightBonusScore()
    {
        // Only custom robots can earn a bonus. A stock robot, or an event with no bonus robot
        // name, leaves the bonus at 0.
        currFightBonusScore = 0;

        if (!String.IsNullOrEmpty(m_sBonusScoreRoboName))
        {
            currFightBonusScore = 0;

            if (LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.IsCustomRobot)
            {
                // Checks the six part slots one by one, and each slot whose part name and league
                // both match adds m_iBonusScore. With a bonus of 50 and two matching parts, the
                // fight earns 100 extra points. The part arrays must hold at least six entries.
                for (int i = 0; i < 6; ++i)
                {
                    if (Globals.Equals(m_sBonusScoreRoboName, LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.CustomRobotData.CustomRobotPartInfo[i]) &&
                        (int)m_eBonusScoreRoboLeague == LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.CustomRobotData.CustomRobotPartLeague[i])
                    {
                        currFightBonusScore += m_iBonusScore;
                    }
                }
            }
        }

    }

    public int GetDifficultyPoints(int iDiffculty)
    {
        return diffPoints[iDiffculty];
    }

    public int GetDifficultyUnlockCondition(int iDiffculty)
    {
        return diffUnlockCond[iDiffculty];
    }

    /// <summary>
    /// Milestone numbers start at 1, and 0 or less means no milestone is required. For example, 2
    /// returns the points key of the second entry in enumeration order.
    /// </summary>
    public int GetDifficultyUnlockMileStonePoints(int mileStoneNumber)
    {
        if (mileStoneNumber <= 0)
        {
            return 0;
        }

        return milestonesData.ElementAt(mileStoneNumber - 1).Key;        
    }

    public float GetMultiplier()
    {
        // The multiplier rises by scorePointsMultiplier for each win in the current streak and is
        // kept between 1 and the cap. With 0.25 and a cap of 5, a streak of 3 gives 1.75, and a
        // streak of 16 or more gives 5.
        return Mathf.Clamp(1f + winsteak * scorePointsMultiplier, 1f, multiplierCap);
    }

    public int ScorePointsEarned()
    {
        return currentFightScore;
    }

    /// <summary>
    /// Adds the base score and the bonus of the last won fight, then checks milestones. It does not
    /// save, so EventFightWon persists the result afterwards.
    /// </summary>
    public void UpdateTotalScorePoints()
    {
        TotalScorePoints += ScorePointsEarned() + GetBonusScorePoints();
        UpdateMilestone();
    }

    /// <summary>
    /// Does not check for a negative result. It saves at once, but the milestone high-water mark is
    /// left unchanged.
    /// </summary>
    public void SubtractScorePoints(int val)
    {
        TotalScorePoints -= val;
        UpdatePrefValues();
    }

    public int GetScorePoints()
    {
        return TotalScorePoints;
    }

    public int GetBonusScorePoints()
    {
        return currFightBonusScore;
    }

    public int GetMileStone()
    {
        return maxMilestoneReached;
    }

    public bool IsMiletoneAchived()
    {
        return isMileStoneAchived;
    }

    public RewardBox GetMileStoneReward()
    {
        return mileStoneReward;
    }

    public int GetWinSteak()
    {
        return winsteak;
    }

    private void IncreamentWinSteak()
    {
        winsteak++;
    }

    private void ResetWinsteak()
    {
        winsteak = 0;
    }

    public int GetFightsPlayed()
    {
        return fightsPlayed;
    }

    private void IncreamentFightsPlayed()
    {
        fightsPlayed++;
    }

    private void UpdateMilestone()
    {
        // Milestone results describe only the latest update, so they are cleared first and stay
        // cleared when the total does not pass its previous maximum.
        isMileStoneAchived = false;
        mileStoneReward = null;

        if (TotalScorePoints > maxMilestoneReached)
        {
            // Only thresholds above the old maximum and at or below the new total pay out. For a
            // maximum of 150 and a new total of 260, only the 200 threshold of 100, 200 and 300 is
            // crossed.
            mileStoneReward = CheckForMileStoneRewad(maxMilestoneReached, TotalScorePoints);

            isMileStoneAchived = mileStoneReward != null;
            maxMilestoneReached = TotalScorePoints;
        }
    }

    private RewardBox CheckForMileStoneRewad(int previousMSpts, int newMSpts)
    {
        // Every threshold crossed gives its reward. For thresholds 100,200,300 and a jump from
        // 90 to 250, a copy of the 100 box is returned with the 200 box's items added to it.
        RewardBox reward = null;
        foreach (var item in milestonesData)
        {
            if (previousMSpts < item.Key && newMSpts >= item.Key)
            {
                if (reward == null)
                    reward = new RewardBox(item.Value.rewardBox);
                else
                    reward.m_rewardItems.AddRange(item.Value.rewardBox.m_rewardItems);
            }
        }
        return reward;
    }

    private void UpdatePrefValues()
    {
        // Saved as four '_' separated integers in a fixed order, for example "3_250_250_12" for
        // streak, highest total, current total and fights played. LoadPrefValues reads them back
        // in the same order.
        CustomPlayerPref.SetString(eventPrefKey, winsteak + "_" + maxMilestoneReached + "_" + TotalScorePoints + "_" + fightsPlayed, true);
    }

    private void LoadPrefValues()
    {
        // Expects all four fields to be present. When no entry exists yet, the zero-valued
        // counters are written, so a new event starts with a saved record.
        if (CustomPlayerPref.HasKey(eventPrefKey))
        {
            string[] prefValues = CustomPlayerPref.GetString(eventPrefKey).Split('_');
            winsteak = Globals.ConvertToInt(prefValues[0]);
            maxMilestoneReached = Globals.ConvertToInt(prefValues[1]);
            TotalScorePoints = Globals.ConvertToInt(prefValues[2]);
            fightsPlayed = Globals.ConvertToInt(prefValues[3]);
        }
        else
        {
            UpdatePrefValues();
        }
    }

    /// <summary>
    /// Leaves the in-memory counters unchanged. Only a LiveEvent constructed later with the same
    /// name starts again from zero.
    /// </summary>
    private void DeletePrefValues()
    {
        if (CustomPlayerPref.HasKey(eventPrefKey))
        {
            CustomPlayerPref.DeleteKey(eventPrefKey);
        }
    }

    /// <summary>
    /// The score is computed before the streak is incremented, so a win does not raise its own
    /// multiplier. The first win after a loss always uses a multiplier of 1.
    /// </summary>
    public void EventFightWon()
    {
        CalculateCurrentScorePoints();
        CalculateCurrFightBonusScore();
        IncreamentFightsPlayed();
        IncreamentWinSteak();
        UpdateTotalScorePoints();
        UpdatePrefValues();
    }

    /// <summary>
    /// Clears the last fight's score and milestone results so that the UI does not show old
    /// rewards. The streak drops to 0, while the total and fights played are left unchanged.
    /// </summary>
    public void EventFightLost()
    {
        isMileStoneAchived = false;
        mileStoneReward = null;
        ResetWinsteak();
        currentFightScore = 0;
        currFightBonusScore = 0;
        UpdatePrefValues();
    }

    public bool IsEventExpired()
    {
        // Counts as expired from the exact end time onward.
        if (endTime.CompareTo(ServerTimer.Instance.CurrentDateTime) <= 0)
        {
            return true;
        }
        return false;
    }

    public bool IsEventRunning()
    {
        // Both bounds are strict. At exactly the start time the event is neither running nor
        // upcoming, and at exactly the end time it is expired.
        if (startTime.CompareTo(ServerTimer.Instance.CurrentDateTime) < 0 && endTime.CompareTo(ServerTimer.Instance.CurrentDateTime) > 0)
        {
            return true;
        }
        return false;
    }

    public bool IsAboutToExpire()
    {
        // True only within the last two hours before the end time, excluding the end itself.
        if (endTime.AddHours(-2).CompareTo(ServerTimer.Instance.CurrentDateTime) < 0 && endTime.CompareTo(ServerTimer.Instance.CurrentDateTime) > 0)
        {
            return true;
        }
        return false;
    }


    public bool IsEventUpcomming()
    {
        if (startTime.CompareTo(ServerTimer.Instance.CurrentDateTime) > 0)
        {
            return true;
        }
        return false;
    }

    public long RemainingTicks()
    {
        // Becomes negative once the end time has passed. Callers that show a countdown need to
        // check for that.
        return endTime.Ticks - ServerTimer.Instance.CurrentDateTime.Ticks;
    }

    public string RemainingTicksFomated()
    {
        TimeSpan ts = endTime - ServerTimer.Instance.CurrentDateTime;
        // Each field is padded to two digits, so 3 days and 4 hours shows as "03D:04H:..". Days is
        // not capped, so 100 days or more shows three digits.
        return string.Format("{0:D2}D:{1:D2}H:{2:D2}M:{3:D2}S", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
    }

    public long UpcommingTicks()
    {
        return startTime.Ticks - ServerTimer.Instance.CurrentDateTime.Ticks;
    }

    public string UpcommingTicksFomated()
    {
        TimeSpan ts = startTime - ServerTimer.Instance.CurrentDateTime;
        return string.Format("{0:D2}D:{1:D2}H:{2:D2}M:{3:D2}S", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
    }


    private string GetString(LECustomConfig customDataObj, string key)
    {
        // When the key is absent, Dictionary.TryGetValue sets the out value to null, so this
        // method returns null and not the starting empty string. A value that is not a string
        // makes the cast throw.
        object obj = string.Empty;
        customDataObj.data.TryGetValue(key, out obj);
        return (string)obj;
    }

    private int[] GetDiffModePoints(LECustomConfig customDataObj, string key)
    {
        // Turns a comma list such as "10,20,40" into an int array indexed by difficulty.
        // GetDiffUnlockCond below parses the same way.
        string[] t = GetString(customDataObj, key).Trim().Split(',');
        int[] r = new int[t.Length];
        for (int i = 0; i < t.Length; i++)
        {
            r[i] = Globals.ConvertToInt(t[i].Trim());
        }
        return r;
    }

    private int[] GetDiffUnlockCond(LECustomConfig customDataObj, string key)
    {
        string[] t = GetString(customDataObj, key).Trim().Split(',');
        int[] r = new int[t.Length];
        for (int i = 0; i < t.Length; i++)
        {
            r[i] = Globals.ConvertToInt(t[i].Trim());
        }
        return r;
    }

    private void SetUnlockCondition(LECustomConfig customDataObj, string key)
    {
        // The first field names the condition and must match an eEventUnlockCond name exactly,
        // because Enum.Parse throws on an unknown name. The second field's format depends on that
        // condition.
        string[] unlockCondStr = GetString(customDataObj, key).Trim().Split(',');
        unlockCond = (eEventUnlockCond)Enum.Parse(typeof(eEventUnlockCond), unlockCondStr[0]);

        if (unlockCond == eEventUnlockCond.XP)
        {
            unlockXPlevel = Globals.ConvertToInt(unlockCondStr[1]);
        }
        else if (unlockCond == eEventUnlockCond.ChampProgress)
        {
            string[] elements = unlockCondStr[1].Split('-');
            unlockTier = Globals.ConvertToInt(elements[0]);
            unlockFightNo = Globals.ConvertToInt(elements[1]);
        }
        else if (unlockCond == eEventUnlockCond.Part)
        {
            string[] elements = unlockCondStr[1].Split('-');
            m_sUnlockPartName = elements[0];
            m_eUnlockPartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), elements[1].ToUpper());
            m_eUnlockPartLeague = (eLeague)Enum.Parse(typeof(eLeague), elements[2].ToUpper());
            m_eUnlockPartElement = elements.Length > 3 ? (eElement)Enum.Parse(typeof(eElement), elements[3].ToUpper()) : eElement.NONE;
        }
    }

    private void SetEntryCondition(LECustomConfig customDataObj, string key)
    {
        // Both branches that read an enum use its name as written, with no upper-casing. Any other
        // condition reads its second field as a number. The result is stored as an int either way.
        string[] entryCondStr = GetString(customDataObj, key).Trim().Split(',');
        entryCond = (eEventEntryCond)Enum.Parse(typeof(eEventEntryCond), entryCondStr[0]);

        if (entryCond == eEventEntryCond.Legend)
        {
            entrySubCond = (int)(eLeague)Enum.Parse(typeof(eLeague), entryCondStr[1]);
        }
        else if (entryCond == eEventEntryCond.ByorElement)
        {
            entrySubCond = (int)(eElement)Enum.Parse(typeof(eElement), entryCondStr[1]);
        }
        else
        {
            entrySubCond = Globals.ConvertToInt(entryCondStr[1]);
        }
    }

    private void SetBonusData(LECustomConfig customDataObj, string key)
    {
        // Expected form "robotName-league,score". The score in the second field is read even when
        // no bonus robot is given.
        string[] s = GetString(customDataObj, key).Trim().Split(',');

        string[] bonusData = Globals.Split(s[0], '-', false);
        // Without a '-' in the first field, no bonus robot is set. The empty name then makes
        // CalculateCurrFightBonusScore skip the part check.
        if (bonusData.Length > 1)
        {
            m_sBonusScoreRoboName = bonusData[0];
            m_eBonusScoreRoboLeague = (eLeague)Enum.Parse(typeof(eLeague), bonusData[1].ToUpper());
        }
        else
        {
            m_sBonusScoreRoboName = String.Empty;
            m_eBonusScoreRoboLeague = eLeague.NONE;
        }

        m_iBonusScore = Globals.ConvertToInt(s[1]);
    }

    /// <summary>
    /// The four comma lists run in parallel, so entry i of each belongs to milestone i. The reward,
    /// gold and MP lists must have at least as many entries as the points list.
    /// </summary>
    private void SetMileStoenData(LECustomConfig customDataObj, string pointsKey, string rewardsKey, string goldValueKey, string mpValueKey)
    {
        string[] points = GetString(customDataObj, pointsKey).Trim().Split(',');
        string[] rewards = GetString(customDataObj, rewardsKey).Trim().Split(',');
        string[] goldValue = GetString(customDataObj, goldValueKey).Trim().Split(',');
        string[] mpValue = GetString(customDataObj, mpValueKey).Trim().Split(',');
        // Cleared first so that repeated calls replace the table rather than adding to it. Equal
        // point values in the config make Dictionary.Add throw.
        milestonesData.Clear();
        for (int i = 0; i < points.Length; i++)
        {
            RewardBox rb = new RewardBox();
            rb.m_boxID = points[i].Trim();
            rb.m_boxType = null;
            rb.m_rewardItems = new List<RewardItem>();
            // The items of one milestone are separated by '|', and each item has three ';'
            // separated fields. Convert.ToInt32 throws a FormatException if the third field is not
            // a number.
            string[] rewardItems = rewards[i].Split('|');
            for (int j = 0; j < rewardItems.Length; j++)
            {
                string[] itemParam = rewardItems[j].Split(';');
                rb.m_rewardItems.Add(new RewardItem(itemParam[0].ToString().Trim(), itemParam[1].ToString().Trim(), System.Convert.ToInt32(itemParam[2].ToString().Trim())));
            }

            int k = Globals.ConvertToInt(rb.m_boxID);
            milestonesData.Add(k, new MileStoneData(k, rb, Globals.ConvertToInt(goldValue[i].Trim()), Globals.ConvertToInt(mpValue[i].Trim())));
        }
    }

    /// <summary>
    /// Returns the 1-based position of the next milestone not yet passed, or -1 once every
    /// milestone has been reached.
    /// </summary>
    public int GetCurrentMileStoneNumber()
    {
        int i = 0;
        foreach (KeyValuePair<int, MileStoneData> item in milestonesData)
        {
            i++;
            if (maxMilestoneReached < item.Key)
            {
                return i;
            }
        }
        return -1;
    }

    public int GetCurrentAchivableMileStonePoints()
    {
        foreach (KeyValuePair<int, MileStoneData> item in milestonesData)
        {
            if (maxMilestoneReached < item.Key)
            {
                return item.Key;
            }
        }
        return -1;
    }

    public RewardBox GetCurrentAchivableMileStoneReward()
    {
        foreach (KeyValuePair<int, MileStoneData> item in milestonesData)
        {
            if (maxMilestoneReached < item.Key)
            {
                return item.Value.rewardBox;
            }
        }
        return null;
    }

    public Dictionary<int, MileStoneData> GetMileStoneRewadList()
    {
        return milestonesData;
    }

    /// <summary>
    /// While a milestone is still ahead, returns the gold heal cost of that stage. After the last
    /// one, the final entry's cost keeps applying. Last throws if the table is empty. GetHPCostInMP
    /// follows the same rule.
    /// </summary>
    public int GetHPCostInGold()
    {
        foreach (var item in milestonesData)
        {
            if (maxMilestoneReached < item.Key)
            {
                return item.Value.goldHPvalue;
            }
        }
        return milestonesData.Values.Last().goldHPvalue;
    }

    public int GetHPCostInMP()
    {
        foreach (var item in milestonesData)
        {
            if (maxMilestoneReached < item.Key)
            {
                return item.Value.mpHPvalue;
            }
        }
        return milestonesData.Values.Last().mpHPvalue;
    }

    public Texture2D GetEventImage()
    {
        // "none" or an empty name means the event has no server image, so the bundled default from
        // the LiveEventImages resources is used.
        if (serverImage.Trim().ToLower() == "none" || String.IsNullOrEmpty(serverImage))
        {
            string temppath = "LiveEventImages/" + defaultImage;
            return (Texture2D)AssetBundles.LoadResource(temppath, null, typeof(Texture2D));
        }
        // A server image is first looked for by name in the temporary cache folder.
        string localPath = Application.temporaryCachePath + "/" + serverImage.Trim();
        if (System.IO.File.Exists(localPath))
        {
            byte[] data = System.IO.File.ReadAllBytes(localPath);
            // The size and format given here are placeholders, because LoadImage replaces them
            // with those of the decoded file.
            Texture2D fileData = new Texture2D(2, 2, TextureFormat.PVRTC_RGBA2, false);
            fileData.LoadImage(data);
            return fileData;
        }

        string serverPath = "http://cdn.example/games/gameurls/RSC_GP_GL_F/other";
        // The download is given the bare image name. Until a file with that name exists in the
        // cache folder, every call returns the bundled default and starts the download again.
        ServerTimer.Instance.StartAsyncDonload(serverPath + "/" + serverImage, serverImage);

        string path = "LiveEventImages/" + defaultImage;
        return (Texture2D)AssetBundles.LoadResource(path, null, typeof(Texture2D));
    }

    public Texture2D GetEventHorzImage()
    {
        // Same flow as GetEventImage, using the horizontal image names and the LiveEventHorzImages
        // resource folder.
        if (serverHorzImage.Trim().ToLower() == "none" || String.IsNullOrEmpty(serverHorzImage))
        {
            string temppath = "LiveEventHorzImages/" + defaultHorzImage;
            return (Texture2D)AssetBundles.LoadResource(temppath, null, typeof(Texture2D));
        }
        string localPath = Application.temporaryCachePath + "/" + serverHorzImage.Trim();
        if (System.IO.File.Exists(localPath))
        {
            byte[] data = System.IO.File.ReadAllBytes(localPath);
            Texture2D fileData = new Texture2D(2, 2, TextureFormat.PVRTC_RGBA2, false);
            fileData.LoadImage(data);
            return fileData;
        }

        string serverPath = "http://cdn.example/games/gameurls/RSC_GP_GL_F/other";
        ServerTimer.Instance.StartAsyncDonload(serverPath + "/" + serverHorzImage, serverHorzImage);

        string path = "LiveEventHorzImages/" + defaultHorzImage;
        return (Texture2D)AssetBundles.LoadResource(path, null, typeof(Texture2D));
    }

    /// <summary>
    /// Removes only a cached server image, never the bundled default.
    /// </summary>
    private void DeleteEventImage()
    {
        if (serverImage.Trim().ToLower() == "none" || String.IsNullOrEmpty(serverImage))
        {
            return;
        }

        string localPath = Application.temporaryCachePath + "/" + serverImage.Trim();
        if (System.IO.File.Exists(localPath))
        {
            System.IO.File.Delete(localPath);
            return;
        }
    }

    private void DeleteEventHorzImage()
    {
        if (String.IsNullOrEmpty(serverHorzImage) || serverHorzImage.Trim().ToLower() == "none")
        {
            return;
        }

        string localPath = Application.temporaryCachePath + "/" + serverHorzImage.Trim();
        if (System.IO.File.Exists(localPath))
        {
            System.IO.File.Delete(localPath);
            return;
        }
    }



    /// <summary>
    /// Call once the event has ended. It removes the saved progress and any cached images, but does
    /// not reset this object's counters.
    /// </summary>
    public void CleanupOnEventExpier()
    {
        DeletePrefValues();
        DeleteEventImage();
        DeleteEventHorzImage();
	}

    public bool IsEventUnlocked()
    {
        switch (unlockCond)
        {
            case eEventUnlockCond.XP:
                // The player level must be at least the configured level.
                if (SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel >= unlockXPlevel)
                    return true;
                break;
	        case eEventUnlockCond.ChampProgress:	        
		    // A higher tier unlocks the event outright. On the same tier the fight index must be
		    // strictly greater than unlockFightNo. For tier 2 and fight 3, index 4 unlocks the
		    // event and index 3 does not, and any lower tier stays locked.
		    if (Tournament.Instance.CurrentProgressedTier >= unlockTier)
                       {
                        if (Tournament.Instance.CurrentProgressedTier == unlockTier)
                        {
                            if (Tournament.Instance.PlayerProgressionFightIndex > unlockFightNo)
                                return true;
                            else
                                return false;
                        }
                        return true;
                    }
                    break;            
            case eEventUnlockCond.Part:
                return COwnedPartsInfo.Instance.IsPartUnlocked(m_sUnlockPartName, m_eUnlockPartType, m_eUnlockPartLeague, m_eUnlockPartElement);
        }
        return false;
    }

    public bool CanEnterEvent()
    {
        // With no owned robots, no entry rule can pass.
        if (LiveEventsController.Instance.m_lstOwnedRobots == null || LiveEventsController.Instance.m_lstOwnedRobots.Count<=0)
        {
            return false;
        }
        switch (entryCond)
        {
            case eEventEntryCond.ByorElement:
                {
                    // Counts only custom robots whose parts all have the required element.
                    List<PlayerRobotInfo> l = LiveEventsController.Instance.m_lstOwnedRobots.FindAll(entry => entry.IsCustomRobot && entry.CustomRobotData.AllPartsElement((eElement)entrySubCond));
                    if (l != null && l.Count > 0)
                    {
                        return true;
                    }
                }
                break;
            case eEventEntryCond.Rating:
                {
                    List<PlayerRobotInfo> l = LiveEventsController.Instance.m_lstOwnedRobots.FindAll(entry => entry.MyAPS.Rank >= entrySubCond);
                    if (l != null && l.Count > 0)
                    {
                        return true;
                    }
                }
                break;
            case eEventEntryCond.Legend:
                {
                    // Counts only stock robots whose current league is not below the required one,
                    // compared by the enum's numeric order.
                    List<PlayerRobotInfo> l = LiveEventsController.Instance.m_lstOwnedRobots.FindAll(entry => !entry.IsCustomRobot && !(COwnedRobotsInfo.Instance.GetOwnedRobotInfo(entry.RobotName).m_eCurrLeague < (eLeague)entrySubCond));
                    if (l!=null && l.Count>0)
                    {
                        return true;
                    }
                }
                break;
            // Passes when the player owns at least the required number of robots.
            case eEventEntryCond.OwnedCount:
                if (LiveEventsController.Instance.m_lstOwnedRobots.Count >= entrySubCond)
                {
                    return true;
                }
                break;

        }
        return false;
    }

    /// <summary>
    /// Applies the same filters as CanEnterEvent but returns the matching robots. A change to one
    /// method's rules needs the same change in the other. Returns null, never an empty list, when
    /// nothing qualifies. For OwnedCount it returns the controller's own list rather than a
    /// filtered copy.
    /// </summary>
    public List<PlayerRobotInfo> GetEligibleRobots()
    {
        if (LiveEventsController.Instance.m_lstOwnedRobots == null || LiveEventsController.Instance.m_lstOwnedRobots.Count <= 0)
        {
            return null;
        }
        switch (entryCond)
        {
            case eEventEntryCond.ByorElement:
                {
                    List<PlayerRobotInfo> l = LiveEventsController.Instance.m_lstOwnedRobots.FindAll(entry => entry.IsCustomRobot && entry.CustomRobotData.AllPartsElement((eElement)entrySubCond));
                    if (l != null && l.Count > 0)
                    {
                        return l;
                    }
                }
                break;
            case eEventEntryCond.Rating:
                {
                    List<PlayerRobotInfo> l = LiveEventsController.Instance.m_lstOwnedRobots.FindAll(entry => entry.MyAPS.Rank >= entrySubCond);
                    if (l != null && l.Count > 0)
                    {
                        return l;
                    }
                }
                break;
            case eEventEntryCond.Legend:
                {
                    List<PlayerRobotInfo> l = LiveEventsController.Instance.m_lstOwnedRobots.FindAll(entry => !entry.IsCustomRobot && !(COwnedRobotsInfo.Instance.GetOwnedRobotInfo(entry.RobotName).m_eCurrLeague < (eLeague)entrySubCond));
                    if (l != null && l.Count > 0)
                    {
                        return l;
                    }
                }
                break;
            case eEventEntryCond.OwnedCount:
                if (LiveEventsController.Instance.m_lstOwnedRobots.Count >= entrySubCond)
                {
                    return LiveEventsController.Instance.m_lstOwnedRobots;
                }
                break;

        }
        return null;
    }

    public string GetUnlockConditionText()
    {
        switch (unlockCond)
        {
            case eEventUnlockCond.XP:
                return string.Format(BaseScreen.GetValueText("le_uc_1_text"), unlockXPlevel);
            case eEventUnlockCond.ChampProgress:
                // The tier is passed as unlockTier + 1, so the text shows it one higher than the
                // stored value.
                return string.Format(BaseScreen.GetValueText("le_uc_2_text"), unlockFightNo, unlockTier + 1);
            case eEventUnlockCond.Part:
                return BaseScreen.GetValueText("le_uc_3_text");
        }
        return string.Empty;
    }

    public string GetEntryConditionText()
    {
        switch (entryCond)
        {
            case eEventEntryCond.ByorElement:
                // The element's lower-cased enum name plus "_text" is used as the text key for the
                // element's display name.
                return string.Format(BaseScreen.GetValueText("le_ec_1_text"), BaseScreen.GetValueText(((eElement)entrySubCond).ToString().ToLower() + "_text"));

            case eEventEntryCond.Rating:
                return string.Format(BaseScreen.GetValueText("le_ec_2_text"), entrySubCond);
                
            case eEventEntryCond.Legend:
                // Passes the league's numeric value, not its name.
                return string.Format(BaseScreen.GetValueText("le_ec_3_text"), entrySubCond);
                
            case eEventEntryCond.OwnedCount:
                return string.Format(BaseScreen.GetValueText("le_ec_4_text"), entrySubCond);
                            
        }
        return string.Empty;
    }
}

public class LECustomConfig
{
    /// <summary>
    /// The arguments are stored under fixed keys before the file is read, so the file must not
    /// produce any of these keys again, or Dictionary.Add throws. The DiffModesFiles value is '|'
    /// separated.
    /// </summary>
    public LECustomConfig(string eventName, string startTime, string endTime, string fileName, string defaultImage, string serverImage, string diffFileNames, string defaultHorzImage, string serverHorzImage, string eventDispKey)
    {
        data = new Dictionary<string, object>();
        data.Add("eventName", eventName);
        data.Add("startTime", startTime);
        data.Add("endTime", endTime);
        data.Add("defaultImage", defaultImage);
        data.Add("serverImage", serverImage);
        data.Add("defaultHorzImage", defaultHorzImage);
        data.Add("serverHorzImage", serverHorzImage);
        data.Add("DiffModesFiles", diffFileNames);
        data.Add("eventDispKey", eventDispKey);
        LoadData(fileName, data);
        isDifficultyFileAvailable = CheckDifficultyFiles(diffFileNames.Split('|'));
    }

    public Dictionary<string, object> data { get; set; }
    public bool isEventFileAvailable;
    public bool isDifficultyFileAvailable;

    /// <summary>
    /// If the file has no data, the keys that come from it are never added and isEventFileAvailable
    /// stays false.
    /// </summary>
    void LoadData(string fileName, Dictionary<string, object> dataDic)
    {
        string fileData = Utility.GetFileData("live_events/" + fileName);
        if (fileData == null)
        {
            return;
        }
        string[] lines = Globals.Split(fileData, '\n', false);
        // The index counts every line, including blank and '#' lines, so each setting is found by
        // its line position in the file and not by any label.
        int i = -1;
        foreach (string ln in lines)
        {
            i++;
            if (String.IsNullOrEmpty(ln) || ln.StartsWith("#"))
            {
                continue;
            }
            // Split for the lines that hold several values. Lines read whole are stored unsplit
            // and parsed later by LiveEvent.
            string[] strArr = Globals.Split(ln, ',', false);
            switch (i)
            {
                case 9:     // Event Image Data:
                    break;
                case 10:    // Event Horz.Image Data:
                    break;
                case 2:   // UNLOCK CONDITIONS
                    dataDic.Add("UnlockCondition", ln);
                    break;
                case 5:   // ENTRY CONDITIONS    
                    dataDic.Add("EntryCondition", ln);
                    break;
                case 8:   // BONUSSCOREDATA
                    dataDic.Add("BonusScoreData", ln);
                    break;
                case 11:   // FIGHT TYPE
                    dataDic.Add("FightType", ln);
                    break;
                // The three values are taken by position, so this line needs at least three
                // fields.
                case 14:   // SCORE_MULTIPLIER,MULTIPLIER_CAP,NO_OF_DIFF_MODES
                    dataDic.Add("ScoreMultiplier", strArr[0]);
                    dataDic.Add("MultiplierCap", strArr[1]);
                    dataDic.Add("NoOfDiffModes", strArr[2]);
                    break;
                case 17:   // DIFFICULTY MODE POINTS:
                    dataDic.Add("DiffModesPoints", ln);
                    break;
                case 19:   // DIFFICULTY MODE UNLOCK CONDITION Newbie,Intermediate,Pro,Elite:
                    dataDic.Add("DiffModeUnlocksAt", ln);
                    break;
                case 22:   // GOLD_HO_PERCENT,SCORE_HP_PERCENT,AD_HP_PERCENT:
                    dataDic.Add("GoldHpPercent", strArr[0]);
                    dataDic.Add("MpHpPercent", strArr[1]);
                    dataDic.Add("AdHpPercent", strArr[2]);
                    break;

                case 25: // MILE-STONE_POINTS
                    dataDic.Add("MilestonePoints", ln);
                    break;
                case 26: // MILE-STONE_REWARDS
                    dataDic.Add("MilestoneRewards", ln);
                    break;
                case 28: // GOLD_FOR_HP
                    dataDic.Add("GoldForHP", ln);
                    break;
                case 29: // MP_FOR_HP
                    dataDic.Add("MpForHP", ln);
                    break;
            }

        }
        isEventFileAvailable = true;
    }

    /// <summary>
    /// Fails as soon as one difficulty file has no data, so true means every listed file was found.
    /// </summary>
    bool CheckDifficultyFiles(string[] diffFileNames)
    {
        for (int i = 0; i < diffFileNames.Length; i++)
        {
            string fileData = Utility.GetFileData("live_events/" + diffFileNames[i]);
            if (fileData == null)
            {
                return false;
            }
        }
        return true;
    }
}

/// <summary>
/// One row of the milestone table, holding its points threshold, the reward box and the gold and MP
/// heal costs that apply while it is the next milestone.
/// </summary>
public class MileStoneData
{
    public int mileSotnePoints;
    public RewardBox rewardBox;
    public int goldHPvalue;
    public int mpHPvalue;

    public MileStoneData(int mp, RewardBox rb, int goldVal, int mpValue)
    {
        mileSotnePoints = mp;
        rewardBox = rb;
        goldHPvalue = goldVal;
        mpHPvalue = mpValue;
    }
}
