/*
 * Tracks per-robot replay progress and reward claims in persisted preference strings, and reads
 * award and factor tables from text assets. Each robot has a record under "RP_" plus its name,
 * laid out as "tier,c0,c1,c2,c3,c4,flag": five win counts followed by a Y/N reward flag at index
 * 6. Most readers call AddNewRecord first, so the record exists before they index into it. Tier
 * rewards use separate "Tier<n>_completion" keys holding Y or N.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ReplaybilityInfo
{

	#region CONSTRUCTOR
	public ReplaybilityInfo()
	{

	}
	#endregion

	#region REPLAYABILITY OPERATION FUNCTIONS
	/// <summary>
	/// Creates a robot's record only once; for tier 2 this writes "2,0,0,0,0,0,N". The tier key is
	/// set only when the robot record is new, and is never overwritten.
	/// </summary>
	private static void AddNewRecord (string aRobotName, int aTier)
	{
		string prefStr = "RP_" + aRobotName;
		if (CustomPlayerPref.HasKey(prefStr))
			return;
		
		string recString = aTier.ToString();
		for (int i = 0; i < 5; i++)
		{
			recString += ",0";
		}
		recString += ",N";
		
		CustomPlayerPref.SetString(prefStr, recString, true);
		
		prefStr = "Tier"+aTier+"_completion";
		if(CustomPlayerPref.HasKey(prefStr))
			return;
		//Format Y/N, Y = has player earned the reward, N = not
		recString = "N";
		CustomPlayerPref.SetString(prefStr, recString, true);
	}

	public static void ModifyRobotRecord (string aRobotName, int aTier, int aWonFIndex)
	{
		AddNewRecord(aRobotName, aTier);
		string prefStr = "RP_" + aRobotName;
		
		string recStr = CustomPlayerPref.GetString(prefStr);
		string[] strRecs = recStr.Split(',');

		// aWonFIndex picks one of the five counts (0 to 4); index 1 turns "2,0,1,0,0,0,N" into
		// "2,0,2,0,0,0,N".
		int val = Globals.ConvertToInt(strRecs[aWonFIndex+1]);
		strRecs[aWonFIndex+1] = (val+1).ToString();

		recStr = strRecs[0];
		for (int i = 1; i < strRecs.Length; i++)
		{
			recStr = recStr + "," +strRecs[i];
		}

		CustomPlayerPref.SetString(prefStr, recStr, true);
	}


	public static int FightIndexNeedToWin (string aRobotName, int aTier)
	{
		AddNewRecord(aRobotName, aTier);
		string prefStr = "RP_" + aRobotName;
		
		string recStr = CustomPlayerPref.GetString(prefStr);
		string[] strRecs = recStr.Split(',');
		int fighIndexWon = -1;

		// Returns the index of the first count that is still zero, skipping the tier and the flag;
		// "1,3,1,0,0,0,N" gives 2, and -1 means all five are nonzero.
		for (int i = 1; i < strRecs.Length-1; i++)
		{
			if (strRecs[i].Equals("0"))
			{
				fighIndexWon = i-1;
				break;
			}
		}

		return fighIndexWon;
	}

	/// <summary>
	/// Checks the aRobotIndex count of each robot in the tier list, skipping robots with no record
	/// instead of creating one.
	/// </summary>
	public static bool HasAnybodyDefeated (int aRobotIndex, int aTier)
	{
		List<string> robs = RobotsNameInfoInAllTiers.Instance.GetRobotsList(aTier, false);
		for (int i = 0; i < robs.Count; i++)
		{
			string prefStr = "RP_" + robs[i];

			string recStr = CustomPlayerPref.GetString(prefStr);
			if (string.IsNullOrEmpty(recStr))
				continue;

			string[] strRecs = recStr.Split(',');

			if (!strRecs[aRobotIndex+1].Equals("0"))
			{
				return true;
			}
		}
		return false;
	}


	
	public static int NoOfRobotsWon (string aRobotName, int aTier)
	{
		AddNewRecord(aRobotName, aTier);
		string prefStr = "RP_" + aRobotName;
		
		string recStr = CustomPlayerPref.GetString(prefStr);
		string[] strRecs = recStr.Split(',');
		int noOfRobotsWon = 0;

		// Counts the nonzero slots; "1,3,1,0,0,0,N" gives 2.
		for (int i = 1; i < strRecs.Length-1; i++)
		{
			if (!strRecs[i].Equals("0"))
			{
				noOfRobotsWon++;
			}
		}

		return noOfRobotsWon;
	}

	public static int NoOfFightsWonInTier (int aT)
	{
		int tot = Tournament.Instance.GetTotalFights(aT);
		int noOfRobbotsWonFights = 0;
		for (int i = 0; i < tot; i++)
		{
			string robName = Tournament.Instance.GetRobotName(aT, i);
			string prefStr = "RP_" + robName;
			
			string recStr = CustomPlayerPref.GetString(prefStr);
			string[] strRecs = recStr.Split(',');

			for (int j = 1; j < strRecs.Length-1; j++)
			{
				if (!strRecs[j].Equals("0"))
				{
					noOfRobbotsWonFights++;
				}
			}
		}
		
		return noOfRobbotsWonFights;
	}
 
	public static int NoOfRobotsNotCollectedReward ()
	{
		int no = 0;
		// Loops over tiers 0 to 3 and counts robots whose won count equals the tier's fight total
		// but whose reward flag is still N.
		for (int t = 0; t < 4; t++)
		{
			int tot = Tournament.Instance.GetTotalFights(t);
			for (int i = 0; i < tot; i++)
			{
				string robName = Tournament.Instance.GetRobotName(t, i);
				int won = NoOfRobotsWon(robName, t);
				if (tot == won && !HasPlayerCollectedReward(robName))
				{
					no++;
				}
			}
		}
		return no;
	}

	public static bool HasPlayerWonAllFightsInTier (int aTIndex)
	{
		int totalFights = Tournament.Instance.GetTotalFights(aTIndex);
		for (int i = 0; i < totalFights; i++)
		{
			string robName = Tournament.Instance.GetRobotName(aTIndex, i);
			int won = NoOfRobotsWon(robName, aTIndex);
			// A robot with fewer than five nonzero counts fails the tier; a tier with no fights
			// returns true.
			if (won < 5)
			{
				return false;
			}
		}
		return true;
	}

	public static int TimesRobotWonThisFight (string aRobotName, int aTier, int aRobotIndex)
	{
		AddNewRecord(aRobotName, aTier);
		string prefStr = "RP_" + aRobotName;
		
		string recStr = CustomPlayerPref.GetString(prefStr);
		string[] strRecs = recStr.Split(',');

		// A record created under another tier is never rewritten, so a tier mismatch reports zero
		// wins.
		if (!strRecs[0].Equals(aTier.ToString()))
		{
			return 0;
		}

		return Globals.ConvertToInt(strRecs[aRobotIndex+1]);
	}


	public static bool HasPlayerCollectedReward (string aRobotName)
	{
		string prefStr = "RP_" + aRobotName;

		string recStr = CustomPlayerPref.GetString(prefStr);
		string[] strRecs = recStr.Split(',');
		// Index 6 is the reward flag that PlayerCollectedReward sets to Y.
		if (strRecs[6].Equals("Y"))
		{
			return true;
		}
		return false;
	}
	public static void PlayerCollectedReward (string aRobotName)
	{
		string prefStr = "RP_" + aRobotName;

		string recStr = CustomPlayerPref.GetString(prefStr);
		string[] strRecs = recStr.Split(',');

		strRecs[6] = "Y";
		recStr = strRecs[0];
		for (int j = 1; j < strRecs.Length; j++)
		{
			recStr = recStr + "," +strRecs[j];
		}
		CustomPlayerPref.SetString(prefStr, recStr, true);
	}

	public static string[] RewardForRobot (int aTIndex, string aRobot)
	{
		TextAsset TA = (TextAsset)AssetBundles.LoadResource("data/replayability/replayabilityAward", null, typeof(TextAsset));
		// Returns the comma-split fields of the first row starting with
		// "Tier<n>_<robot>_completion", or null when no row matches.
		string[] rows = TA.text.Split('\n');

		string catStr = "Tier"+aTIndex+"_"+aRobot+"_completion";
		string[] awards = null;
		foreach (string s in rows)
		{
			if (s.StartsWith(catStr))
			{
				awards = s.Split(',');
				break;
			}
		}
		return awards;
	}
	public static string[] RewardForTier (int aTIndex)
	{
		TextAsset TA = (TextAsset)AssetBundles.LoadResource("data/replayability/replayabilityAward", null, typeof(TextAsset));
		string[] rows = TA.text.Split('\n');
		
		string catStr = "Tier"+aTIndex+"_completion";
		string[] awards = null;
		foreach (string s in rows)
		{
			if (s.StartsWith(catStr))
			{
				awards = s.Split(',');
				break;
			}
		}
		return awards;
	}

	public static bool HasPlayerCollectedTierReward (int aTIndex)
	{
		string prefStr = "Tier"+aTIndex+"_completion";
		
		string recStr = CustomPlayerPref.GetString(prefStr);
		if (recStr.Equals("Y"))
		{
			return true;
		}
		return false;
	}
	public static void PlayerCollectedTierReward (int aTIndex)
	{
		string prefStr = "Tier"+aTIndex+"_completion";
		CustomPlayerPref.SetString(prefStr, "Y", true);
		// Whichever branch runs, this key ends at 0.
		prefStr = "AlreadyShownTierFinished_"+aTIndex;
		if(!CustomPlayerPref.HasKey(prefStr))
		{
			CustomPlayerPref.SetInt(prefStr,1, true);
			CustomPlayerPref.GetInt (prefStr);
		}
		CustomPlayerPref.SetInt(prefStr,0, true);


	}
	#endregion REPLAYABILITY OPERATION FUNCTIONS

	#region REPLAYABILITY FACTOR
	
	public static float GetReplaybilityFactor(string robotType)
	{
		float factor=0.0f;
		TextAsset TA = (TextAsset)AssetBundles.LoadResource("data/ReplaybilityFactor", null, typeof(TextAsset));
		
		string[] keys = Globals.Split((TA).text, '\n',false);
		
		string robotStr = robotType+"_robot";
		foreach(string key in keys)
		{
			// Blank lines and lines starting with # are skipped. The first line beginning with
			// "<type>_robot" supplies its third field as the factor, and the result is 0 when no
			// line matches.
			if(string.IsNullOrEmpty(key) || key.StartsWith("#"))
			{
				continue;
			}
			if(!key.StartsWith(robotStr))
			{
				continue;
			}
			
			string[] values = key.Split(',');
			factor=Globals.ConvertToFloat(values[2].Trim());
			break;
		} 
		return factor;
	}
	#endregion
}
