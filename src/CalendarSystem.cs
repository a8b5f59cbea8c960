/*
 * Loads reward calendars and reward boxes from text files and works out which calendar applies on
 * a given server date. The lazily created singleton reads the calendar config and the box
 * catalogue once, in its constructor. UpdatePrimaryCalendarInfo must choose m_objPrimaryCalendar
 * before ReadPrimaryCalendarSet can load its reward set, while the special calendar is ready from
 * construction. Each set line becomes a RewardBox, either one taken from the catalogue or a
 * single-item box built on the spot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Calendar
{
  public int m_iDays = 0;
  public int m_iCooldownDays = 0;
  public int m_iTotalSets = 0;
  public DateTime m_objStartDate;
  public string m_sRewardSet;
  //Added for Display purpose only.
  public string m_sCalendarName;
  public DateTime m_objExpiryDate;

  /// <summary>
  /// Half-open range: active from the start date up to, but not including, the expiry date.
  /// </summary>
  public bool IsActive(DateTime ServerDate)
  {
    return (ServerDate >= m_objStartDate && ServerDate < m_objExpiryDate);
  }

  /// <summary>
  /// Total length including cooldown, the same span that sets the expiry date.
  /// </summary>
  public int iTotalDays
  { get { return (m_iDays + m_iCooldownDays); } }
}

public class CalendarSystem
{
  private static CalendarSystem instance;

  List<RewardBox> m_listCalRewards = new List<RewardBox>();
  public List<RewardBox> m_listPrimaryCalendarSet = new List<RewardBox>();
  public List<RewardBox> m_listSpecialCalendarSet = new List<RewardBox>();

  public Calendar m_objPrimaryCalendar;
  public List<Calendar> m_listPrimaryCalendar = new List<Calendar>();
  public Calendar m_objSpecialCalendar;

  const string Key_CurrPrimaryCalendar = "CurrPrimaryCalendar";

  /// <summary>
  /// Persisted through CustomPlayerPref under the CurrPrimaryCalendar key.
  /// </summary>
  public string m_iCurrentCal
  {
    get { return CustomPlayerPref.GetString(Key_CurrPrimaryCalendar); }
    set { CustomPlayerPref.SetString(Key_CurrPrimaryCalendar, value,true); }
  }

  public static CalendarSystem Instance
  {
    get
    {
      if (instance == null)
      {
        instance = new CalendarSystem();
      }
      return instance;
    }
  }

  private CalendarSystem()
  {
    ReadCalendarConfig();
    ReadRewardsBoxes();
  }

  /// <summary>
  /// Does nothing itself; calling Instance.Init() is enough to run the constructor and its file
  /// reads.
  /// </summary>
  public void Init()
  { }

  void ReadCalendarConfig()
  {
    string fileData = Utility.GetFileData(@"calendar_data/calendar_config.txt");
    string[] tLines = Globals.Split(fileData, '\n', false);

    // Line index 2 holds the special calendar, and lines from index 6 hold the primary ones. Each
    // is startDate,days,cooldownDays,rewardSet,name, with the date written as day_month_year.
    string[] calCofig = Globals.Split(tLines[2], ',', false);
    m_objSpecialCalendar = new Calendar();
    m_objSpecialCalendar.m_iDays = Globals.ConvertToInt(calCofig[1]);
    m_objSpecialCalendar.m_iCooldownDays = Globals.ConvertToInt(calCofig[2]);
    m_objSpecialCalendar.m_iTotalSets = 1;
    m_objSpecialCalendar.m_sRewardSet = calCofig[3];
    m_objSpecialCalendar.m_sCalendarName = calCofig[4];
    string[] dt = calCofig[0].Split('_');
    int d = Globals.ConvertToInt(dt[0]);
    int m = Globals.ConvertToInt(dt[1]);
    int y = Globals.ConvertToInt(dt[2]);
    m_objSpecialCalendar.m_objStartDate = new DateTime(y, m, d);
    // Expiry is start plus days plus cooldown, so 10 days with 4 cooldown days starting on the 1st
    // expire on the 15th.
    double dayCount = (m_objSpecialCalendar.m_iDays + m_objSpecialCalendar.m_iCooldownDays);
    m_objSpecialCalendar.m_objExpiryDate = m_objSpecialCalendar.m_objStartDate.AddDays(dayCount);

    // Blank and # lines are skipped; a line with fewer than five fields, or an impossible date,
    // throws.
    for (int ctrzz = 6; ctrzz < tLines.Length; ctrzz++)
    {
      if (String.IsNullOrEmpty(tLines[ctrzz]))
        continue;

      if (tLines[ctrzz].StartsWith("#"))
        continue;

      calCofig = Globals.Split(tLines[ctrzz], ',', false);
      Calendar newCalendrObj = new Calendar();
      newCalendrObj.m_iDays = Globals.ConvertToInt(calCofig[1]);
      newCalendrObj.m_iCooldownDays = Globals.ConvertToInt(calCofig[2]);
      newCalendrObj.m_iTotalSets = 1;
      newCalendrObj.m_sRewardSet = calCofig[3];
      newCalendrObj.m_sCalendarName = calCofig[4];
      dt = calCofig[0].Split('_');
      d = Globals.ConvertToInt(dt[0]);
      m = Globals.ConvertToInt(dt[1]);
      y = Globals.ConvertToInt(dt[2]);
      newCalendrObj.m_objStartDate = new DateTime(y, m, d);
      dayCount = (newCalendrObj.m_iDays + newCalendrObj.m_iCooldownDays);
      newCalendrObj.m_objExpiryDate = newCalendrObj.m_objStartDate.AddDays(dayCount);

      m_listPrimaryCalendar.Add(newCalendrObj);
    }
  }

  void ReadRewardsBoxes()
  {
    string fileData = Utility.GetFileData(@"calendar_data/reward_boxes.txt");
    string[] tLines = Globals.Split(fileData, '\n', false);

    for (int j = 0; j < tLines.Length; j++)
    {
      if (String.IsNullOrEmpty(tLines[j]))
        continue;

      if (tLines[j].StartsWith("#"))
        continue;

      string[] rewardInfo = Globals.Split(tLines[j], ',', false);
      RewardBox rewardBox = new RewardBox();
      // Box IDs are stored upper-cased.
      rewardBox.m_boxID = rewardInfo[0].ToUpper();
      rewardBox.m_rewardItems = new List<RewardItem>();
      // After the box ID the fields come in triples of type, ID and amount. A triple whose type
      // field contains None is skipped, and an incomplete trailing triple throws.
      for (int ctr = 1; ctr < rewardInfo.Length; ctr += 3)
      {
        if(Globals.Contains(rewardInfo[ctr], "None"))
        {
          continue;
        }
        int ReportRewardVal = Globals.ConvertToInt(rewardInfo[ctr + 2]);

        RewardItem rewardObj = new RewardItem(rewardInfo[ctr], rewardInfo[ctr + 1], ReportRewardVal);
        rewardBox.m_rewardItems.Add(rewardObj);
      }

      m_listCalRewards.Add(rewardBox);
    }
  }

  /// <summary>
  /// Needs m_objPrimaryCalendar set by UpdatePrimaryCalendarInfo; rebuilds m_listPrimaryCalendarSet
  /// from the file named by that calendar's reward set.
  /// </summary>
  public void ReadPrimaryCalendarSet()
  {
    if (m_listPrimaryCalendarSet.Count > 0)
      m_listPrimaryCalendarSet.Clear();

    string fileData = Utility.GetFileData("calendar_data/" + m_objPrimaryCalendar.m_sRewardSet + ".txt");
    string[] tLines = Globals.Split(fileData, '\n', false);

    for (int j = 0; j < tLines.Length; j++)
    {
      if (String.IsNullOrEmpty(tLines[j]))
        continue;

      if (tLines[j].StartsWith("#"))
        continue;

      // Each line starts with a box type and a reward type. A Box reward names a catalogue box by
      // ID, which is taken from m_listCalRewards and given this line's box type. Any other type is
      // an item with ID and amount, wrapped in a new box with ID NA. An unknown reward type name
      // makes Enum.Parse throw, and a box ID not in the catalogue is dropped.
      string[] rewardInfo = Globals.Split(tLines[j], ',', false);
      RewardBox rewardBox;

      eRewardType type = (eRewardType)Enum.Parse(typeof(eRewardType), rewardInfo[1]);
      if (type == eRewardType.Box)
      {
        rewardBox = GetRewardBox(rewardInfo[2]);
        if (rewardBox != null)
          rewardBox.m_boxType = rewardInfo[0];
      }
      else
      {
        RewardItem rewardObj = new RewardItem(rewardInfo[1], rewardInfo[2], Globals.ConvertToInt(rewardInfo[3]));
        rewardBox = new RewardBox();
        rewardBox.m_boxID = "NA";
        rewardBox.m_boxType = rewardInfo[0];
        rewardBox.m_rewardItems = new List<RewardItem>();
        rewardBox.m_rewardItems.Add(rewardObj);
      }

      if (rewardBox != null)
      {
        m_listPrimaryCalendarSet.Add(rewardBox);
      }
    }
  }

  public void ReadSpecialCalendarSet()
  {
    if (m_listSpecialCalendarSet.Count > 0)
      m_listSpecialCalendarSet.Clear();

    string fileData = Utility.GetFileData("calendar_data/" + m_objSpecialCalendar.m_sRewardSet + ".txt");
    

    // An empty reward set file leaves the special list empty.
    if (!String.IsNullOrEmpty(fileData))
    {
      string[] tLines = Globals.Split(fileData, '\n', false);
      for (int j = 0; j < tLines.Length; j++)
      {
        if (String.IsNullOrEmpty(tLines[j]))
          continue;

        if (tLines[j].StartsWith("#"))
          continue;

        string[] rewardInfo = Globals.Split(tLines[j], ',', false);
        RewardBox rewardBox;

        eRewardType type = (eRewardType)Enum.Parse(typeof(eRewardType), rewardInfo[1]);
        if (type == eRewardType.Box)
        {
          rewardBox = GetRewardBox(rewardInfo[2]);
          if (rewardBox != null)
            rewardBox.m_boxType = rewardInfo[0];
        }
        else
        {
          RewardItem rewardObj = new RewardItem(rewardInfo[1], rewardInfo[2], Globals.ConvertToInt(rewardInfo[3]));
          rewardBox = new RewardBox();
          rewardBox.m_boxID = "NA";
          rewardBox.m_boxType = rewardInfo[0];
          rewardBox.m_rewardItems = new List<RewardItem>();
          rewardBox.m_rewardItems.Add(rewardObj);
        }

        if (rewardBox != null)
        {
          m_listSpecialCalendarSet.Add(rewardBox);
        }
      }
    }
  }

  /// <summary>
  /// Returns the first catalogue box whose ID matches, or null.
  /// </summary>
  RewardBox GetRewardBox(string sBoxId)
  {
    foreach (RewardBox objReward in m_listCalRewards)
    {
      if (Globals.Equals(objReward.m_boxID,sBoxId))
      {
        return objReward;
      }
    }
    return null;
  }

  /// <summary>
  /// Checks every primary calendar and keeps the last one active on ServeDate in file order, or
  /// null if none is active.
  /// </summary>
  public void UpdatePrimaryCalendarInfo(DateTime ServeDate)
  {
    m_objPrimaryCalendar = null;

    foreach (Calendar primaryCalendarObj in m_listPrimaryCalendar)
    {
      if (ServeDate >= primaryCalendarObj.m_objStartDate && ServeDate < primaryCalendarObj.m_objExpiryDate)
      {
        m_objPrimaryCalendar = primaryCalendarObj;
      }
    }

  }
}
