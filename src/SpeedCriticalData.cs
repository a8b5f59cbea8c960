/*
 * Loads two comma-separated tables through a lazily built singleton and answers straight-line
 * interpolations on them. The constructor reads and parses both files before any query can run.
 * Per-tier speed and critical-chance ranges feed GetCriticalHitProbability. One set of value and
 * speed bounds feeds GetBattleGuageFillRate.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

	public class SpeedCriticalData
	{
		

		/// <summary>
		/// These four fill-rate bounds hold whatever the last data row of the fill-rate file set.
		/// </summary>
		float m_NewMinValue;
		float m_NewMaxValue;
		float m_NewMinSpeedValue;
		float m_NewMaxSpeedValue;
		
		struct SpeedCriticalDataForTier
		{
			float m_fTierMinSpeed;
			float m_fTierMaxSpeed;
			float m_fTierMinCriticalProb;
			float m_fTierMaxCriticalProb;
			
			public SpeedCriticalDataForTier(float fMinSpeed, float fMaxSpeed, float fMinCritical, float fMaxCritical)
			{
				m_fTierMinSpeed = fMinSpeed;
				m_fTierMaxSpeed = fMaxSpeed;
				m_fTierMinCriticalProb = fMinCritical;
				m_fTierMaxCriticalProb = fMaxCritical;
			}
			public float TierMinSpeed
			{
				get { return m_fTierMinSpeed; }
			}
			public float TierMaxSpeed
			{
				get { return m_fTierMaxSpeed; }
			}
			
			public float TierMinCriticalProb
			{
				get { return m_fTierMinCriticalProb; }
			}
			
			public float TierMaxCriticalProb
			{
				get { return m_fTierMaxCriticalProb; }
			}
		};

		private static SpeedCriticalData m_objInstance = null;

		private string txtSpeedCriticalFile;
		private string txtNewSpeedDataFile;
		
		/// <summary>
		/// Keys are data-row positions counted from 0 after comment and blank lines are skipped,
		/// not a value read from the row.
		/// </summary>
		private Dictionary<int, SpeedCriticalDataForTier> hashTableSpeedCriticalDataAllTiers = new Dictionary<int, SpeedCriticalDataForTier>();

		private SpeedCriticalData()
		{			
		    txtSpeedCriticalFile = Utility.GetFileData("robot_info/speed_critical_data.txt");
			txtNewSpeedDataFile = Utility.GetFileData("robot_info/sp_fill_rate_values.txt");
			
			ReadSpeedCriticalDataSheet();
			ReadNewSpeedDataSheet();
		}
		
		private void ReadSpeedCriticalDataSheet()
		{
			string[] strRows = Globals.Split(txtSpeedCriticalFile, '\n', false);
			int index = 0;
			foreach (string str in strRows)
			{
				if (str.StartsWith("#") || (string.IsNullOrEmpty(str.Trim())))
				{
					continue;
				}
				if(Debug.isDebugBuild)
				{
					Debug.Log(str);
				}
				
				// A row with fewer than five fields throws IndexOutOfRangeException, and a
				// malformed number makes Convert.ToSingle throw FormatException.
				string[] strTemp = str.Split(',');

				// Column 0 is never read; the tier is the number of data rows before this one.
				int tierIndex = index;
				float tierMinSpeed = Convert.ToSingle(strTemp[1].Trim(), CultureInfo.InvariantCulture);
				// Columns 2 to 4 go through ToSingle, so they may hold fractional values.
				float tierMaxSpeed = Convert.ToSingle(strTemp[2].Trim(), CultureInfo.InvariantCulture);
				float tierMinCriticalProb = Convert.ToSingle(strTemp[3].Trim(), CultureInfo.InvariantCulture);
				float tierMaxCriticalProb = Convert.ToSingle(strTemp[4].Trim(), CultureInfo.InvariantCulture);
				
				hashTableSpeedCriticalDataAllTiers[tierIndex] = new SpeedCriticalDataForTier( tierMinSpeed, tierMaxSpeed, tierMinCriticalProb,tierMaxCriticalProb);
					
				index++;
			}
		}
		
		private void ReadNewSpeedDataSheet()
		{
			string[] strRows = Globals.Split(txtNewSpeedDataFile, '\n', false);
			foreach (string str in strRows)
			{
				if (str.StartsWith("#") || (string.IsNullOrEmpty(str.Trim())))
				{
					continue;
				}
				if(Debug.isDebugBuild)
				{
					Debug.Log(str);
				}
				
				string[] strTemp = str.Split(',');

				// Columns 0 to 3 are min value, max value, min speed and max speed; each data row
				// overwrites the previous one.
				m_NewMinValue = Convert.ToSingle(strTemp[0].Trim(), CultureInfo.InvariantCulture);
				m_NewMaxValue = Convert.ToSingle(strTemp[1].Trim(), CultureInfo.InvariantCulture);
				m_NewMinSpeedValue = Convert.ToSingle(strTemp[2].Trim(), CultureInfo.InvariantCulture);
				m_NewMaxSpeedValue= Convert.ToSingle(strTemp[3].Trim(), CultureInfo.InvariantCulture);
			}
		}

		public static SpeedCriticalData Instance
		{
			get
			{
				// Built on first access, which is when both files are read and parsed.
				if (m_objInstance == null)
				{
					m_objInstance = new SpeedCriticalData();
				}
				return m_objInstance;
			}
		}

		public float GetCriticalHitProbability(float RobotSpeed, int RobotTier)
		{
			
			// Interpolates critical chance across the tier's speed range without clamping. With
			// speeds 10..20 and chances 5..15, speed 15 gives 5 + (10/10)*5 = 10, and speed 25
			// gives 20. A tier key absent from the table throws KeyNotFoundException.
			float CriticalTierDiff = hashTableSpeedCriticalDataAllTiers[RobotTier].TierMaxCriticalProb - hashTableSpeedCriticalDataAllTiers[RobotTier].TierMinCriticalProb;
			float SpeedTierDiff = hashTableSpeedCriticalDataAllTiers[RobotTier].TierMaxSpeed - hashTableSpeedCriticalDataAllTiers[RobotTier].TierMinSpeed;
			float m_CriticalHitProbability = hashTableSpeedCriticalDataAllTiers[RobotTier].TierMinCriticalProb + ( (CriticalTierDiff / SpeedTierDiff) * (RobotSpeed - hashTableSpeedCriticalDataAllTiers[RobotTier].TierMinSpeed) );
			return m_CriticalHitProbability;
		}

		public float GetBattleGuageFillRate(float RobotSpeed, int RobotTier)
		{
			// Slope divides by the speed range, max minus min; RobotTier is not
			// used.
			float m_BattleGuageFillRate = m_NewMinValue + ((m_NewMaxValue-m_NewMinValue)/(m_NewMaxSpeedValue - m_NewMinSpeedValue)) * (RobotSpeed - m_NewMinSpeedValue);
			
			// Same straight-line form as the critical curve: with values 1..3 over speeds 10..20,
			// speed 15 returns 1 + 0.2*5 = 2, and speeds outside the range extrapolate.
			return m_BattleGuageFillRate;
			
		}

		public void TestSpeedCriticalData()
		{
			// Logs the minimum speeds of tiers 0 to 3; with fewer than four tier rows, a lookup
			// throws KeyNotFoundException.
			if(Debug.isDebugBuild)
			{
				Debug.Log("hashSpeedCriticalDataAllTiers "+ hashTableSpeedCriticalDataAllTiers[0].TierMinSpeed);
			}
			if(Debug.isDebugBuild)
			{
				Debug.Log("hashSpeedCriticalDataAllTiers "+ hashTableSpeedCriticalDataAllTiers[1].TierMinSpeed);
			}
			if(Debug.isDebugBuild)
			{
				Debug.Log("hashSpeedCriticalDataAllTiers "+ hashTableSpeedCriticalDataAllTiers[2].TierMinSpeed);
			}
			if(Debug.isDebugBuild)
			{
				Debug.Log("hashSpeedCriticalDataAllTiers "+ hashTableSpeedCriticalDataAllTiers[3].TierMinSpeed);
			}
		}
	}
