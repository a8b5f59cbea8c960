/*
 * Stores per-fight challenge data in CustomPlayerPref, as one string per challenge under the
 * challenge key plus "_APS_R". The string holds one record per fight, separated by "|||", and each
 * record has three "||"-separated fields: a comma list of three APS values, the value read as the
 * retry count, and the value read as the element. Every public method first calls SetDefault, so a
 * missing entry is seeded before it is split. The save methods rewrite one record and copy the
 * rest unchanged, and the getters read one field of one record.
 */
using UnityEngine;

public class ChDynamicAPSPref : MonoBehaviour 
{
	private static ChDynamicAPSPref instance;

	/// <summary>
	/// Lazily creates one shared object on first access. All state lives in CustomPlayerPref, not
	/// in fields.
	/// </summary>
	public static ChDynamicAPSPref Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new ChDynamicAPSPref();
			}
			return instance;
		}
	}

	/// <summary>
	/// Sets the default.
	/// </summary>
	/// <param name="aChKey">A ch key.</param>
	private void SetDefault(string aChKey)
	{
		// Seeds the entry only when the key is absent, so stored data is never overwritten here.
		string aKey = aChKey + "_APS_R";
		if (CustomPlayerPref.HasKey(aKey))
			return;

		int totalFights = ChallengesInfo.Instance.GetTotalFights(aChKey);
		string strAPS = string.Empty;
		// For 2 fights this builds "0,0,0||0||-1|||0,0,0||0||-1|||": zero APS, field 1 zero, field
		// 2 -1, with a trailing separator.
		for (int i = 0; i < totalFights;i++)
		{
			strAPS += "0,0,0||0||-1|||";
		}

		CustomPlayerPref.SetString(aKey,strAPS,true);
	}

	public void SaveChallengeOppAps(string chkey,int fightno,APS aps)
	{
		SetDefault(chkey);
		
		string spKey = chkey + "_APS_R";
		string val = CustomPlayerPref.GetString(spKey);

		string[] fights = Globals.Split(val,"|||",false);
		
		string newVal = string.Empty;
		
		int totalFights = ChallengesInfo.Instance.GetTotalFights(chkey);
		
		// Rebuilds the string for the current fight count. The separator goes before every record
		// after the first, so the result has no trailing "|||".
		for(int i = 0;i<totalFights;i++)
		{
			if (string.IsNullOrEmpty(newVal) == false)
				newVal += "|||";
			
			if (i == fightno)
			{
				string[] keyVal = Globals.Split(fights[i],"||",false);
				string retryCnt = "-1";
				// A record with fewer than three fields gets "-1" in the third field.
				if (keyVal.Length==3)
				{
					retryCnt = keyVal[2];
				}

				string newUSERAPS = aps.ToString() + "||" + keyVal[1] + "||" + retryCnt;
				
				newVal += newUSERAPS;
			}
			else
			{
				newVal += fights[i];
			}
		}
		
		CustomPlayerPref.SetString(spKey,newVal,true);
	}

	public void SaveChallengeOppElement(string chkey,int fightno,int genElement)
	{
		SetDefault(chkey);

		string spKey = chkey + "_APS_R";
		string val = CustomPlayerPref.GetString(spKey);

		string[] fights = Globals.Split(val,"|||",false);
		
		string newVal = string.Empty;
		
		int totalFights = ChallengesInfo.Instance.GetTotalFights(chkey);
		
		for(int i = 0;i<totalFights;i++)
		{
			if (string.IsNullOrEmpty(newVal) == false)
				newVal += "|||";
			
			if (i == fightno)
			{			
				// Keeps the APS and field 1 and replaces only the third field with genElement.
				string[] keyVal = Globals.Split(fights[i],"||",false);
				string newUSERAPS = keyVal[0] + "||" + keyVal[1] + "||" + genElement;
				
				newVal += newUSERAPS;
			}
			else
			{
				newVal += fights[i];
			}
		}
		
		CustomPlayerPref.SetString(spKey,newVal,true);
	}

	public void SaveChallengeRetryCount(string chkey,int fightno,int retryCnt)
	{
		SetDefault(chkey);

		string spKey = chkey + "_APS_R";
		string val = CustomPlayerPref.GetString(spKey);
		
		string[] fights = Globals.Split(val,"|||",false);
		
		string newVal = string.Empty;
		
		int totalFights = ChallengesInfo.Instance.GetTotalFights(chkey);
		
		for(int i = 0;i<totalFights;i++)
		{
			if (string.IsNullOrEmpty(newVal) == false)
				newVal += "|||";
			
			if (i == fightno)
			{
				string[] keyVal = Globals.Split(fights[i],"||",false);

				string remainingCnt = "-1";
				if (keyVal.Length==3)
				{
					remainingCnt = keyVal[2];
				}


				// Writes the new value into field 1 and keeps the third field, or "-1" if there is
				// none.
				string newUSERAPS = keyVal[0] + "||" + retryCnt.ToString() + "||" + remainingCnt;
				
				newVal += newUSERAPS;
			}
			else
			{
				newVal += fights[i];
			}
		}
		
		CustomPlayerPref.SetString(spKey,newVal,true);
	}

	/// <summary>
	/// Gets the challenge opp aps.
	/// </summary>
	/// <returns>The challenge opp aps.</returns>
	/// <param name="key">Key.</param>
	/// <param name="fightno">Fightno.</param>
	public APS GetChallengeOppAps(string key,int fightno)
	{
		SetDefault(key);

		key = key + "_APS_R";
		string val = CustomPlayerPref.GetString(key);

		string[] fights = Globals.Split(val,"|||",false);
		string[] keyVal = Globals.Split(fights[fightno],"||",false);
		
		// Field 0 is split on commas and read in the order speed, attack, health.
		string[] aps = Globals.Split(keyVal[0],',',false);
		
		float spd = System.Convert.ToSingle(aps[0].Trim());
		float att = System.Convert.ToSingle(aps[1].Trim());
		float hlt = System.Convert.ToSingle(aps[2].Trim());
		
		// The default "0,0,0" parses to zeros, so a fight with no saved APS returns null.
		if (spd == 0 || att == 0 || hlt == 0)
		{
			return null;
		}

		APS aVal = new APS(spd,att,hlt);

		return aVal;
	}

	public int GetChallengeOppRetryCount(string key,int fightno)
	{
		SetDefault(key);
		
		key = key + "_APS_R";
		string val = CustomPlayerPref.GetString(key);
		
		string[] fights = Globals.Split(val,"|||",false);
		string[] keyVal = Globals.Split(fights[fightno],"||",false);
		

		// Field 1 is parsed as the retry count. For a seeded record this is 0.
		int cnt = System.Convert.ToInt32(keyVal[1].Trim());
		
		return cnt;
	}

	public int GetChallengeOppElement(string key,int fightno)
	{
		SetDefault(key);

		key = key + "_APS_R";
		string val = CustomPlayerPref.GetString(key);

		string[] fights = Globals.Split(val,"|||",false);
		string[] keyVal = Globals.Split(fights[fightno],"||",false);

		int genElement = -1;

		// A record without a third field yields -1, the same value SetDefault stores.
		if (keyVal.Length == 3)
		{
			genElement = System.Convert.ToInt32(keyVal[2].Trim());
		}

		return genElement;
	}
}
