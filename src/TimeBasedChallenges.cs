/*
 * Schedules and tracks five timed challenge slots: slot 0 opens a set number of days after setup,
 * and slots 1 to 4 fall on the same weekday in four consecutive weeks. The lazily created
 * singleton runs ReadTimeBasedChallengesData once, which loads timing settings and two ID lists; a
 * slot's ID is taken from one list or the other depending on whether the user has spent money.
 * SetTimeBasedChallenges computes and stores each slot's start and end ticks and schedules a local
 * notification for each slot. ProcessTimeBasedChallenges later compares the current time with
 * those ticks to return the ID to play. Per-slot flags and times live in CustomPlayerPref under
 * keys ending in the slot number, and the arrays here only mirror the last read or write.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TimeBasedChallenges
{
	private static TimeBasedChallenges m_objInstance = null;
	
	/// <summary>
	/// Both lists are indexed by slot in file order, so each needs at least five entries for slots
	/// 0 to 4.
	/// </summary>
	public List<string> m_NPUTimeBasedChallenges = new List<string>();
	public List<string> m_PUTimeBasedChallenges = new List<string>();

	/// <summary>
	/// These defaults apply when the data file omits a key. The start time is an hour on a 24-hour
	/// clock, the end values are durations in hours, and the interval is in days.
	/// </summary>
	public int m_StartChallengesAfterXDay = 3;
	public int m_StartTimeForADay = 7;
	public int m_MinIntervalDays = 3;
	public int m_EndTimeForChallengesAfterXDays = 24;
	public int m_EndTimeForWeekendChallenge = 48;
	public DayOfWeek WeekDayChallengeDay = DayOfWeek.Saturday;
	
	private TimeBasedChallenges()
	{
		ReadTimeBasedChallengesData();
	}
	
	public static TimeBasedChallenges Instance
	{
		get
		{
			if (m_objInstance == null)
			{
				m_objInstance = new TimeBasedChallenges();
			}
			
			return m_objInstance;
		}
	}
	
	public void Init()
	{
	}
	
	private void ReadTimeBasedChallengesData()
	{
		m_NPUTimeBasedChallenges.Clear ();
		m_PUTimeBasedChallenges.Clear ();
		
		//Method for reading and building time based challenge data from the text file
		TextAsset file = (TextAsset)AssetBundles.LoadResource("data/timeBasedChallenges", null, typeof(TextAsset));
		string[] lines = Globals.Split(file.text, '\n', false);
		
		foreach(string line in lines)
		{
			// Lines starting with # and blank lines are skipped.
			if(line.StartsWith("#") || string.IsNullOrEmpty(line.Trim())) continue;
			
			string[] parts = line.Split(',');
			
			// Keys are matched by substring in this order, and the first match wins.
			// Convert.ToInt32 throws on a value that is not numeric.
			if (parts[0].Contains("StartChallengesAfterXDays"))
			{
				m_StartChallengesAfterXDay = Convert.ToInt32(parts[1].ToString().Trim());
			}
			else if (parts[0].Contains("StartTime24Hrs"))
			{
				m_StartTimeForADay = Convert.ToInt32(parts[1].ToString().Trim());
			}
			else if (parts[0].Contains("DayOfWeekend"))
			{
				// The day name must match a DayOfWeek member exactly, such as Saturday, or
				// Enum.Parse throws.
				WeekDayChallengeDay = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), parts[1].ToString().Trim());
			}
			else if (parts[0].Contains("EndTimeForChallengesAfterXDays"))
			{
				m_EndTimeForChallengesAfterXDays = Convert.ToInt32(parts[1].ToString().Trim());
			}
			else if (parts[0].Contains("EndTimeForWeekendChallenge"))
			{
				m_EndTimeForWeekendChallenge = Convert.ToInt32(parts[1].ToString().Trim());
			}
			else if (parts[0].Contains("IntervalBetweenXDaysAndWeekend"))
			{
				m_MinIntervalDays = Convert.ToInt32(parts[1].ToString().Trim());
			}
			else if (parts[0].Contains("TIME_NPU"))
			{
				// A challenge line stores its whole first field, trimmed, as the ID, and any other
				// fields on the line are ignored.
				m_NPUTimeBasedChallenges.Add(parts[0].ToString().Trim());
			}
			else if (parts[0].Contains("TIME_PU"))
			{
				m_PUTimeBasedChallenges.Add(parts[0].ToString().Trim());
			}
			else 
			{
				continue;
			}
		}
	}
	
	/// <summary>
	/// Each per-slot getter re-reads the stored value, so the pref is the source of truth. A slot
	/// id outside 0 to 4 throws.
	/// </summary>
	private int[] m_ChallengedExpired = new int[5];
	public int IsChallengeExpired(int id)
	{
		m_ChallengedExpired[id] = CustomPlayerPref.GetInt("TimebasedChallengeExpired" + id);
		return m_ChallengedExpired[id];
	}
	
	public void SetChallengeExpired(int id, int isExpires)
	{
		m_ChallengedExpired[id] = isExpires;
		CustomPlayerPref.SetInt("TimebasedChallengeExpired"+id, isExpires, true);
	}
	
	private int[] m_ChallengedTimerActivated = new int[5];
	public int IsChallengeTimerActivatedStatus(int id)
	{
		m_ChallengedTimerActivated[id] = CustomPlayerPref.GetInt("TimebasedChallengeTimerActivated" + id);
		return m_ChallengedTimerActivated[id];
	}
	
	public void SetChallengeTimerActivated(int id, int val)
	{
		m_ChallengedTimerActivated[id] = val;
		CustomPlayerPref.SetInt("TimebasedChallengeTimerActivated"+id, val, true);
	}

	private long[] m_ChallengedStartTimeTicks = new long[5];
	public long GetChallengeStartTimeTicks(int id)
	{
		// Start and end times are stored as tick strings. An empty string reads as 0, which means
		// the slot was never scheduled.
		string str = CustomPlayerPref.GetString("TimebasedChallengeStartTime" + id);
		if(str == string.Empty)
			m_ChallengedStartTimeTicks[id] = 0;
		else
			m_ChallengedStartTimeTicks[id] = Convert.ToInt64(str);
		return m_ChallengedStartTimeTicks[id];
	}
	
	private void SetChallengeStartTimeTicks(int id, long ticks)
	{
		m_ChallengedStartTimeTicks[id] = ticks;
		CustomPlayerPref.SetString("TimebasedChallengeStartTime"+id, ticks.ToString(), true);
	}
	
	private long[] m_ChallengedEndTimeTicks = new long[5];
	public long GetChallengeEndTimeTicks(int id)
	{
		string str = CustomPlayerPref.GetString("TimebasedChallengeEndTime" + id);
		if(str == string.Empty)
			m_ChallengedEndTimeTicks[id] = 0;
		else
			m_ChallengedEndTimeTicks[id] = Convert.ToInt64(str);
		return m_ChallengedEndTimeTicks[id];
	}
	
	private void SetChallengeEndTimeTicks(int id, long ticks)
	{
		m_ChallengedEndTimeTicks[id] = ticks;
		CustomPlayerPref.SetString("TimebasedChallengeEndTime"+id, ticks.ToString(), true);
	}
	
	private string m_activeOldChallengeId = string.Empty;
	/// <summary>
	/// This ID is persisted across sessions. The check methods use it to keep an earlier selection
	/// when IsSameChallengeFromDifferentGroup matches.
	/// </summary>
	public string ActiveChallengeId
	{
		get
		{
			m_activeOldChallengeId = CustomPlayerPref.GetString("TimebasedActiveChallengeID");
			return m_activeOldChallengeId;
		}
		set
		{
			m_activeOldChallengeId = value;
			CustomPlayerPref.SetString("TimebasedActiveChallengeID", m_activeOldChallengeId, true);
		}
	}
	
	/// <summary>
	/// The check methods set this value and ProcessTimeBasedChallenges returns it. Each check
	/// clears it to empty before starting.
	/// </summary>
	public string m_PlayingChallengeId = string.Empty;
	
	public string m_TimeBasedActiveChallenge = string.Empty;
	/// <summary>
	/// Slot 0 must be set first because the weekend slots are placed from its end time. Each call
	/// recomputes from the current time and overwrites any stored schedule.
	/// </summary>
	public void SetTimeBasedChallenges()
	{
		SetXDayChallengeFromLaunch();
		// set weekend month
		SetAllWeekEndChallenges();
	}
	
	private void SetXDayChallengeFromLaunch()
	{
		System.DateTime current = Globals.GetDateTime_NoPlugin();
		
		// For example, if this is called on Monday at 15:30 with start hour 7 and 3 days, slot 0
		// opens Thursday at 07:00. With 24 hours it ends Friday at 07:00.
		System.DateTime launch = new System.DateTime(current.Year, current.Month, current.Day, m_StartTimeForADay, 0, 0, 0);
		launch = launch.AddDays(m_StartChallengesAfterXDay);
		
		TimeSpan time7days = TimeSpan.FromTicks(launch.Ticks - current.Ticks);
		SetChallengeStartTimeTicks(0, launch.Ticks);
		
		TimeSpan timeEndTime = new TimeSpan(m_EndTimeForChallengesAfterXDays, 0, 0);;
		long challengeEndTimeTicks = launch.Ticks + timeEndTime.Ticks;
		SetChallengeEndTimeTicks(0, challengeEndTimeTicks);

		System.DateTime launchTime = new System.DateTime(launch.Ticks);
		System.DateTime endTime = new System.DateTime(challengeEndTimeTicks);
		
		string challengeName = string.Format(BaseScreen.GetValueText("tb_challenge_d3"), BaseScreen.GetValueText(launch.DayOfWeek.ToString()));
		string txt = string.Format(BaseScreen.GetValueText("pn_challenges_1_text"), challengeName, m_EndTimeForChallengesAfterXDays);
		// The notification is timed for the slot's opening. Notification id 9890 is cancelled
		// first, so a repeated setup replaces it.
		SetNotification(9890, txt,"TimBasedChallenge", time7days.TotalMinutes);
	}
	
	private void SetAllWeekEndChallenges()
	{
		System.DateTime current = new System.DateTime(GetChallengeEndTimeTicks(0));
		// DaysLeftWeekend returns 1 to 7. A gap shorter than m_MinIntervalDays pushes the first
		// weekend slot back a week.
		int weekEndDaysCount = DaysLeftWeekend(current.DayOfWeek.ToString());
		
		if(weekEndDaysCount < m_MinIntervalDays)
		{
			weekEndDaysCount = weekEndDaysCount + 7;
		}
		
		// Continuing the example: slot 0 ends on Friday and the challenge day is Saturday, so the
		// 1-day gap is under the 3-day minimum and becomes 8. Slot 1 then starts at 07:00 on the
		// Saturday eight days later, and slots 2 to 4 follow at weekly steps.
		System.DateTime time = new System.DateTime(current.Year, current.Month, current.Day, m_StartTimeForADay, 0, 0, 0);
		TimeSpan tempTimeTicks = TimeSpan.FromTicks(time.Ticks);
		tempTimeTicks = tempTimeTicks + TimeSpan.FromDays(weekEndDaysCount);
		
		for (int index = 1; index < 5; index++)
		{
			long Ticks = (tempTimeTicks + TimeSpan.FromDays((index-1) * 7)).Ticks;
			long Ticks_endWeek = (tempTimeTicks + TimeSpan.FromDays((index-1) * 7) + TimeSpan.FromHours(m_EndTimeForWeekendChallenge)).Ticks;
			
			
			System.DateTime launchTime = new System.DateTime(Ticks);
			System.DateTime endTime = new System.DateTime(Ticks_endWeek);
			
			TimeSpan daysinitial = TimeSpan.FromTicks(Ticks - Globals.GetDateTime_NoPlugin().Ticks);
			
			SetChallengeStartTimeTicks(index, Ticks);
			SetChallengeEndTimeTicks(index, Ticks_endWeek);
			
			string weekdText = BaseScreen.GetValueText("tb_challenge_w"+index);
			string txt = string.Format(BaseScreen.GetValueText("pn_challenges_1_text"), weekdText, m_EndTimeForWeekendChallenge);
			// Notification ids 9891 to 9894 match slots 1 to 4, and each is timed to its slot's
			// start.
			SetNotification(9890+index, txt, "TimBasedChallenge", daysinitial.TotalMinutes);
		}
	}
	
	/// <summary>
	/// Returns the slot 0 ID only while the current time lies strictly between its start and end.
	/// Once the end has passed, the slot is marked expired so later calls move on to the weekend
	/// slots.
	/// </summary>
	private string CheckXDayChallengeFromLaunchActive()
	{
		m_PlayingChallengeId = string.Empty;
		if(GetChallengeStartTimeTicks(0) > 0)
		{
			System.DateTime current = Globals.GetDateTime_NoPlugin();
			
			if(GetChallengeStartTimeTicks(0) < current.Ticks && current.Ticks < GetChallengeEndTimeTicks(0))
			{
				// Players who have spent money get the entry from the PU list, and everyone else
				// gets the entry from the NPU list.
				if(Globals.UserSpentMoney > 0)
				{
					m_PlayingChallengeId = m_PUTimeBasedChallenges[0];
				}
				else
				{
					m_PlayingChallengeId = m_NPUTimeBasedChallenges[0];
				}
				
				if(string.IsNullOrEmpty(ActiveChallengeId))
				{
					ActiveChallengeId = m_PlayingChallengeId;
				}
				else
				{
					// If the stored ID matches the new one under
					// IsSameChallengeFromDifferentGroup, the stored ID is played instead.
					// Otherwise the new ID replaces it.
					if(IsSameChallengeFromDifferentGroup(m_PlayingChallengeId, ActiveChallengeId)) 
					{
						m_PlayingChallengeId = ActiveChallengeId;
					}
					else
					{
						ActiveChallengeId = m_PlayingChallengeId;
					}
				}
				
				// Marks the slot as opened, since StopSpamming only acts on slots with this flag.
				if(IsChallengeTimerActivatedStatus(0) == 0)
				{
					SetChallengeTimerActivated(0, 1);
				}
				
				return m_PlayingChallengeId;
			}
			else if (current.Ticks > GetChallengeEndTimeTicks(0))
			{
				SetChallengeExpired(0, 1);
				if (GetChallengeStartTimeTicks(1) == 0)
				{
					return string.Empty;
				}
			}

			return string.Empty;
		}
		else
		{
			return string.Empty;
		}
	}
	
	private string CheckWeekEndChallenge()
	{
		m_PlayingChallengeId = string.Empty;
		if(GetChallengeStartTimeTicks(1) > 0)
		{
			System.DateTime current = Globals.GetDateTime_NoPlugin();
			
			// Slots are checked in order, and the first open, unexpired slot wins. Any slot
			// already past its end is marked expired along the way.
			for (int index = 1; index < 5; index++)
			{
				if(IsChallengeExpired(index) == 0)
				{
					if(GetChallengeStartTimeTicks(index) < current.Ticks && current.Ticks < GetChallengeEndTimeTicks(index))
					{
						if(Globals.UserSpentMoney > 0)
						{
							m_PlayingChallengeId = m_PUTimeBasedChallenges[index];
						}
						else
						{
							m_PlayingChallengeId = m_NPUTimeBasedChallenges[index];
						}
						
						if(string.IsNullOrEmpty(ActiveChallengeId)) 
						{
							//Set your current challenge if not assigned ever
							ActiveChallengeId = m_PlayingChallengeId;
						}
						else
						{
							if(IsSameChallengeFromDifferentGroup(m_PlayingChallengeId, ActiveChallengeId)) 
							{
								m_PlayingChallengeId = ActiveChallengeId;
							}
							else
							{
								ActiveChallengeId = m_PlayingChallengeId;
							}
						}
						
						if(IsChallengeTimerActivatedStatus(index) == 0)
						{
							SetChallengeTimerActivated(index, 1);
						}
						
						return m_PlayingChallengeId;
					}
					else if(current.Ticks > GetChallengeEndTimeTicks(index))
					{
						SetChallengeExpired(index,1);
						continue;
					}
					else
					{
						continue;
					}
				}
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Returns an empty string when nothing is open. Slot 0 is checked until it expires, and only
	/// then the weekend slots. A slot 0 start of 0 means setup never ran.
	/// </summary>
	public string ProcessTimeBasedChallenges()
	{
		// Stop Annoying spamming
		StopSpamming();
		
		m_PlayingChallengeId = string.Empty;
		
		if(GetChallengeStartTimeTicks(0) > 0)
		{
			if(IsChallengeExpired(0) == 0)
			{
				if(CheckXDayChallengeFromLaunchActive().Length == 0)
						return m_PlayingChallengeId;
			}
			else
			{
				if(CheckWeekEndChallenge().Length == 0)
					return m_PlayingChallengeId;
			}
		}
		
		return m_PlayingChallengeId;
	}
	
	/// <summary>
	/// Counts days forward to WeekDayChallengeDay and gives 7 rather than 0 when today is that day.
	/// For example, Thursday to Saturday is 2.
	/// </summary>
	private int DaysLeftWeekend(string day)
	{
		DayOfWeek _today = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), day);
		int daysToGo = (int)WeekDayChallengeDay - (int)_today;
		if (daysToGo <= 0)
		{
			daysToGo += 7;
		}
		return daysToGo;
	}
	
	//Helper function for checking same or different challenge
	private bool IsSameChallengeFromDifferentGroup(string playingChallengeId, string activeOldChallengeId)
	{
		// Each ID needs at least four underscore-separated parts, or the indexing throws. The
		// result is true only when element 3 matches and element 2 differs, so identical IDs
		// return false.
		string[] large = playingChallengeId.Split('_');
		string[] small = activeOldChallengeId.Split('_');
		
		if(large[3] == small[3])
		{
			if(large[2] == small[2])
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Searches the list named by the ID's prefix and returns the first of slots 0 to 4 whose
	/// stored ID contains the given text. Returns -1 if no slot does or if the ID has neither
	/// prefix.
	/// </summary>
	public int GetChallengeIndex(string challengeId)
	{
		if(challengeId.Contains("TIME_NPU"))
		{
			for (int index = 0; index < 5; index++)
			{
				if(m_NPUTimeBasedChallenges[index].Contains(challengeId))
				{
					return index;
				}
			}
		}
		else if(challengeId.Contains("TIME_PU"))
		{
			for (int index = 0; index < 5; index++)
			{
				if(m_PUTimeBasedChallenges[index].Contains(challengeId))
				{
					return index;
				}
			}
		}
		
		return -1;
	}
	
	private void SetNotification(int pushID, string msgTxt, string developerData, double timeInMin)
	{
		// The minutes are rounded to a whole number and converted to milliseconds, so 90.4 minutes
		// becomes 90 and then 5,400,000 ms.
		long iNotificationGap = Convert.ToInt64(timeInMin);
		long notificationtime = iNotificationGap * 60 * 1000;
		
		ZalreLia.PushNotificationData notificationData = new ZalreLia.PushNotificationData(developerData, true);
		notificationData.title = "";
		notificationData.message = msgTxt;
		notificationData.pnid = pushID;
		// Cancelling the same id first keeps at most one pending notification per slot.
		ZalreLia.PushNotification.RGPushNotification.CancelLocalNotification(pushID);
		ZalreLia.PushNotification.RGPushNotification.ScheduleLocalNotification(notificationData, notificationtime);
	}
	
	/// <summary>
	/// A slot whose timer was activated and that has not expired, but whose start now lies after
	/// the current time, is marked expired, so ProcessTimeBasedChallenges no longer returns it.
	/// </summary>
	public void StopSpamming()
	{
		System.DateTime current = Globals.GetDateTime_NoPlugin();
		
		for(int I=0;I<5;I++) 
		{
			if(IsChallengeTimerActivatedStatus(I) >= 1)
			{
				if(IsChallengeExpired(I) == 0)
				{
					if(current.Ticks < GetChallengeStartTimeTicks(I))
					{
						SetChallengeExpired(I, 1);
					}
				}
			}
		}
	}
}
