/*
 * Represents one challenge category parsed from a comma-separated definition line, with an
 * optional start/end time window, and lazily loads the challenges that belong to it from the
 * shared challenges file. PopulateInformation must run first, since the m_Key and time strings it
 * sets drive every later call. GetAllChallenges fills two lists on its first call: ordinary
 * challenges, and those whose key contains TIME. The add, remove and lookup methods then work on
 * those cached lists, so calling them earlier either returns null or fails on a null list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChCategory
{
	public string		m_Key;
	public string		m_CatNameKey;
	public string		m_StartTime;
	public string		m_EndTime;
	public bool			m_HasSubCat;
	
	/// <summary>
	/// Both lists stay null until GetAllChallenges runs, and the getters below check for that and
	/// return null.
	/// </summary>
	private List<ChChallenge> m_Challenges;
    private List<ChChallenge> m_TimeBasedChallenges;
	//-----------------------------------------------------------
	//Functionality
	//-----------------------------------------------------------
	public string GetCatName()
	{
		return BaseScreen.GetValueText(m_CatNameKey);
	}
	
	public void PopulateInformation(string aStr)
	{
		// The first field is the category key and the rest are key:value pairs; empty fields from
		// doubled commas are skipped.
		string []keyValuePairData = Globals.Split(aStr, ',');

		m_Key = keyValuePairData[0];
		for(int i=1; i<keyValuePairData.Length; ++i) {
			
			if(string.IsNullOrEmpty(keyValuePairData[i]) == true) {
				continue;
			}

			string []keyValue = Globals.Split(keyValuePairData[i], Ch_Txt_Const.KEY_VAL_SEPARATOR);
			// Keys are uppercased before matching, so the category keys in Ch_Txt_Const must stay
			// uppercase. Unknown keys are ignored.
			switch(keyValue[0].ToUpper()) {
			case Ch_Txt_Const.CT_NAME : 
				m_CatNameKey = keyValue[1];
				break;
			case Ch_Txt_Const.CT_STARTTIME : 
				m_StartTime = keyValue[1];
				// ':' is the key/value separator, so times are stored with '-', '|' and '*' and
				// turned back here. A value written Y-M-D|h*m*s becomes Y/M/D h:m:s, the form that
				// DateTime.Parse reads below with the invariant culture.
				m_StartTime = m_StartTime.Replace('-', '/');
				m_StartTime = m_StartTime.Replace('|', ' ');
				m_StartTime = m_StartTime.Replace('*', ':');
				break;
			case Ch_Txt_Const.CT_ENDTIME : 
				m_EndTime = keyValue[1];
				m_EndTime = m_EndTime.Replace('-', '/');
				m_EndTime = m_EndTime.Replace('|', ' ');
				m_EndTime = m_EndTime.Replace('*', ':');
				break;
			case Ch_Txt_Const.CT_SUB_CAT : 
				m_HasSubCat = Globals.Equals(keyValue[1], "Y");
				break;
			}
		}
	}

	public bool IsCategoryTimeBased()
	{
		if(Globals.Equals(m_StartTime, "NA")){ return false;}
		return true;

	}
	public bool IsTimeOver()
	{
		// A category without a time window counts as already over.
		if (IsCategoryTimeBased()==false)
			return true;
		if(System.DateTime.Compare(System.DateTime.Parse(m_EndTime, System.Globalization.CultureInfo.InvariantCulture), Globals.GetDateTime())<=0)
			return true;

		return false;
	}
	
	//New mission is time based
	public bool IsCategoryTimeValid()
	{
		// The window runs from the start time, inclusive, up to the end time, exclusive.
		if(System.DateTime.Compare(Globals.GetDateTime(), System.DateTime.Parse(m_StartTime, System.Globalization.CultureInfo.InvariantCulture))<0 ||
			System.DateTime.Compare(Globals.GetDateTime(), System.DateTime.Parse(m_EndTime, System.Globalization.CultureInfo.InvariantCulture))>=0)
			return false;

		return true;
	}
	
	
	public bool GetRemaingHoursofEndTime(double hour )
	{
		var remaining = System.DateTime.Parse(m_EndTime, System.Globalization.CultureInfo.InvariantCulture).Subtract(Globals.GetDateTime());
		// This is true only while more than the given number of hours remain. With 5.5 hours left,
		// hour 5 gives true and hour 6 gives false.
		if((remaining.TotalHours-hour) > 0)
		{
			return true;
		}
		return false;
	}
	public string GetRemainingTimeInString()
	{
		System.TimeSpan timeUntilEnd = System.DateTime.Parse(m_EndTime, System.Globalization.CultureInfo.InvariantCulture).Subtract(Globals.GetDateTime());
		string timeString;
		// Once the end has passed, the text is fixed and skips the day and hour fields.
		if(timeUntilEnd.Ticks > 0)
		{
			timeString = string.Format("{0:D2}D:{1:D2}H:{2:D2}M:{3:D2}S",
                    timeUntilEnd.Days,
                    timeUntilEnd.Hours,
                    timeUntilEnd.Minutes,
                    timeUntilEnd.Seconds);
		}
		else
		{
			return "00M:00S";
		}
		// Leading zero units are dropped. For example, 0 days, 3 hours, 5 minutes and 9 seconds
		// gives 03H:05M:09S, and with 0 hours as well it gives 05M:09S. A nonzero day count keeps
		// all four fields even when hours are 0.
		if(timeUntilEnd.Days == 0)
		{
			timeString = string.Format("{0:D2}H:{1:D2}M:{2:D2}S",
                    timeUntilEnd.Hours,
                    timeUntilEnd.Minutes,
                    timeUntilEnd.Seconds);
			if(timeUntilEnd.Hours == 0)
			{
				timeString = string.Format("{0:D2}M:{1:D2}S",
                    timeUntilEnd.Minutes,
                    timeUntilEnd.Seconds);
			}
		}
		return timeString;
	}
	public List<ChChallenge> GetAllChallenges()
	{
		// The result is cached after the first load, so later calls do not reread the file.
		if(m_Challenges != null)
			return m_Challenges;
		m_Challenges = new List<ChChallenge>();
        m_TimeBasedChallenges = new List<ChChallenge>();

		string []challengesList = null;
		
		string fileData = Utility.GetFileData("challenges/challenges.txt");
		challengesList = Globals.Split(fileData, '\n');
		foreach(string challenge in challengesList) {
			// Blank lines and lines starting with # are treated as comments.
			if(string.IsNullOrEmpty(challenge) == true || challenge.StartsWith("#") == true) {
				continue;
			}

			// A challenge line belongs to this category when it ends with the category key.
			if (Globals.EndsWith(challenge, m_Key) == false)
			{
				//if not belongs to this category 
				continue;
			}
			
			ChChallenge ch = new ChChallenge ();
			ch.PopulateInformation(challenge);
            // Keys containing TIME go only to the time-based list. Other challenges whose category
            // key contains RC4 are left out of both lists.
            if (ch.m_Key.Contains("TIME"))
            {
                m_TimeBasedChallenges.Add(ch);
            }
            else if (!ch.m_CategoryNameKey.Contains("RC4"))
            {
                m_Challenges.Add(ch);
            }

        }

		return m_Challenges;
	}

    public void RemoveUnactiveTimeBasedChallenge()
    {
        // Removes every challenge whose key contains TIME. Stepping i back after RemoveAt keeps
        // the next item from being skipped. GetAllChallenges must have run first.
        for (int i = 0; i < m_Challenges.Count; i++)
        {
            if (m_Challenges[i].m_Key.Contains("TIME")) { m_Challenges.RemoveAt(i); i--; }
        }
    }

    public void AddActiveTimeBasedChallenge()
    {
        // Does nothing without a playing challenge id. Each match is inserted at index 0, so
        // matches end up ahead of ordinary challenges, in reverse list order. Calling
        // RemoveUnactiveTimeBasedChallenge first keeps a match from being added twice.
        if(!string.IsNullOrEmpty(TimeBasedChallenges.Instance.m_PlayingChallengeId))
        for (int i = 0; i < m_TimeBasedChallenges.Count; i++)
        {
            
            if (m_TimeBasedChallenges[i].m_Key.Contains(TimeBasedChallenges.Instance.m_PlayingChallengeId) && m_Key == m_TimeBasedChallenges[i].m_CategoryNameKey)
            {
                m_Challenges.Insert(0, m_TimeBasedChallenges[i]);
            }
         }
    }

    public ChChallenge GiveTimeBasedChallenge(string id)
    {
        if(m_TimeBasedChallenges == null)
        {
            return null;
        }

        for (int i = 0; i < m_TimeBasedChallenges.Count; i++)
        {
            
            // Matching is by substring, so the first time-based challenge whose key contains id
            // wins.
            if (m_TimeBasedChallenges[i].m_Key.Contains(id))
            {
                return m_TimeBasedChallenges[i];
            }
         }
        return null;
    }

	public ChChallenge GetChallenge(int aIdx)
	{
		if(m_Challenges == null)
		{
			return null;
		}
		// An out-of-range index throws from the list indexer.
		return m_Challenges[aIdx];
	}

    public ChChallenge GetTimeBasedChallenge(int aIdx)
    {
        if (m_TimeBasedChallenges == null)
        {
            return null;
        }
        return m_TimeBasedChallenges[aIdx];
    }

	public ChChallenge GetChallenge(string aChKey) {
		if(m_Challenges == null) {
			return null;
		}

		for(int i=0; i<m_Challenges.Count; ++i) {
			// Keys must match exactly, and the first match is returned.
			if(Globals.Equals(m_Challenges[i].m_Key, aChKey) == true) {
				return m_Challenges[i];
			}	
		}
		return null;
	}
}
