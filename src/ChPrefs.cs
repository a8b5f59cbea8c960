/*
 * Keeps each challenge's progress in player prefs as a comma-separated string with one digit per
 * fight. Each digit is a three-bit mask of the rewards won for that fight: 4 is reward 1, 2 is
 * reward 2 and 1 is reward 3. Every reading or writing method first calls AddNewRecord, so the key
 * always exists before it is parsed. Digits are found at character offset 2 * fight index, which
 * holds only while every mask stays a single digit from 0 to 7.
 */
using UnityEngine;

public class ChPrefs
{
    /// <summary>
    /// Creates the record only when the key is missing, so existing progress is never reset. For
    /// example, a challenge with 3 fights starts as "0,0,0".
    /// </summary>
    private static void AddNewRecord(string aChKey)
    {
        string key = aChKey;
        if (CustomPlayerPref.HasKey(key) == true)
        {
            return;
        }
		 
        string record = string.Empty;

		int noOfFights = ChallengesInfo.Instance.GetTotalFights(aChKey);
        record = "0"; // first fight, no rewards won
        for (int i = 1; i < noOfFights; i++) // remaining fights, no rewards won
        {   
            record += ",0";
        }
        CustomPlayerPref.SetString(key, record, true);
    }

    private static void AddNewRecord(int aCatIdx, int aChIdx)
    {
        // Builds the key from both indices; for example, category 1 and challenge 2 give
        // "RC1_CH_2".
        AddNewRecord("RC" + aCatIdx + "_CH_" + aChIdx);
    }

    public static void ModifyChFtRecord(string aChKey, int aFtIdx, int aRewardIdx)    
    {
		AddNewRecord(aChKey);

		string key = aChKey;
        string record = CustomPlayerPref.GetString(key);

        // Fight 2 in "0,0,0" is read from character 4.
        int currRRecord = Globals.ConvertToInt( record.Substring(2 * aFtIdx, 1) );

        int newRRecord = 0;
        if (aRewardIdx == 0) // Reward 1
            newRRecord = 4;
        else if (aRewardIdx == 1) // Reward 2
            newRRecord = 2;
        else if (aRewardIdx == 2) // Reward 3
            newRRecord = 1;
        
        // ORing keeps rewards won earlier. For example, a current 4 plus reward 3 (mask 1) gives
        // 5. A reward index outside 0 to 2 adds 0 and leaves the digit unchanged.
        string updatedRec = (currRRecord | newRRecord).ToString();
        
		record = Globals.ReplaceTextAt(record, 2 * aFtIdx, updatedRec);
        CustomPlayerPref.SetString(key, record, true);
        return;
    }

    public static void ModifyChFtRecord(string aChKey, int aFtIdx, bool aR1Won, bool aR2Won, bool aR3Won)
	{
		AddNewRecord(aChKey);

		string key = aChKey;
		string record = CustomPlayerPref.GetString(key);

		int currRecord = Globals.ConvertToInt( record.Substring(2 * aFtIdx, 1) );

		// Packs the flags into the same bit layout; winning rewards 1 and 3 gives 4 | 1 = 5.
		int newRecord = ( aR1Won ? 1 : 0) << 2 | ( aR2Won ? 1 : 0 ) << 1 | ( aR3Won ? 1 : 0 );

		string updatedRec = (currRecord | newRecord).ToString();

		record = Globals.ReplaceTextAt(record, 2 * aFtIdx, updatedRec);
		CustomPlayerPref.SetString(key, record, true);
		return;
	}


	public static int FightIndexNeedToWin(string aChKey)
    {
		AddNewRecord(aChKey);

        string key = aChKey;
        string record = CustomPlayerPref.GetString(key);

        string[] fights = Globals.Split(record, ',', false);
        for (int i = 0; i < fights.Length; i++)
        {
            // A fight counts as won as soon as any reward bit is set. The method returns -1 once
            // no fight is left at 0.
            if (Globals.Equals(fights[i], "0"))
                return i;
        }

        return -1;
    }

    public static bool HaveWonAllRewardsFor(string aChKey, int aFtIdx)
    {
		AddNewRecord(aChKey);

        string key = aChKey;
        string record = CustomPlayerPref.GetString(key);

        string[] fights = Globals.Split(record, ',', false);
        // 7 means all three reward bits are set.
        if (Globals.Equals(fights[aFtIdx], "7"))
            return true;

        return false;
    }

    public static bool HasPlayerWonAllRewardsFor(string aChKey)
    {
		AddNewRecord(aChKey);

        string key = aChKey;
        string record = CustomPlayerPref.GetString(key);
        
        string[] fights = Globals.Split(record, ',', false);
        for (int i = 0; i < fights.Length; i++)
        {
            if (!Globals.Equals(fights[i], "7"))
                return false;
        }
        return true;
    }

	public static int TotalRewardsWonFor(string aChKey)
	{
		AddNewRecord(aChKey);

		string key = aChKey;
		string record = CustomPlayerPref.GetString(key);

		int rewardsWon = 0;
		string[] fights = Globals.Split(record, ',', false);
		for (int i = 0; i < fights.Length; i++)
		{
			// Adds up the set bits of each digit. The default case covers 3, 5 and 6, which each
			// have two bits set.
			switch (fights[i])
			{
			case "0":
				continue; // none won
			case "1":
			case "2":
				rewardsWon += 1;
				break;
			case "4":
				rewardsWon += 1;
				break;
			case "7":
				rewardsWon += 3;
				break;
			default:
				rewardsWon += 2;
				break;
			}
		}
		return rewardsWon;
	}

	public static int RewardsWonForFight(string aChKey, int aFtIdx)
	{
		int rewardWon = 0;
		for (int i = 0; i < 3; i++)
		{
			// Each call loads and parses the record again.
			if (HasPlayerWonRewardFor(aChKey, aFtIdx, i) == true)
				rewardWon++;
		}
		return rewardWon;
	}

	public static bool IsChComplete(string aChKey)
	{
		AddNewRecord(aChKey);
		// This counts a challenge as complete once every fight has at least one reward, even if
		// not all rewards are won.
		if (FightIndexNeedToWin(aChKey) == -1) // no fight left to win, so the challenge is completed
		{
			return true;
		}
		return false;
	}

    public static bool HasPlayerWonRewardFor(string aChKey, int aFtIdx, int aRewardIndex)
    {
		AddNewRecord(aChKey);

        string key = aChKey;
        string record = CustomPlayerPref.GetString(key);
        int currRRecord = Globals.ConvertToInt(record.Substring(aFtIdx * 2, 1));

        // Any index other than 0 or 1 tests the reward 3 bit.
        if (aRewardIndex == 0)// Reward 1
            return ((currRRecord & 4) > 0) ? true : false;
        else if (aRewardIndex == 1) // Reward 2
            return ((currRRecord & 2) > 0) ? true : false;
        else // Reward 3
            return ((currRRecord & 1) > 0) ? true : false;
    }

}
