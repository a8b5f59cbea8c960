/*
 * Loads PvP opponent tuning for one difficulty from a text file and uses it to answer how the AI
 * opponent should be built: its rank, behavior, mods, legend slots, elemental parts, part category
 * and RPS condition. The constructor reads settings by their absolute line position in the file,
 * and several settings become running-sum tables that random rolls of 0 to 99 are checked against.
 * CheckForMod and CheckForLegend keep counters across calls and set the public flags isModFight
 * and isLegendFight. GetOpponnetsMod and GetLegendAIArray then roll once per opponent slot. The
 * other methods are stateless lookups.
 */
using UnityEngine;



//Use this data to make the battle
public class PVPDifficulty
{
	int rankLCap;
	int rankUCap;
	float radomRankPercentL;
	float radomRankPercentU;
	int potionDegrade;
	
	/// <summary>
	/// Win-streak limits for GetAIbehavior, which compares only the first three entries.
	/// </summary>
	int[] winSteakArr = new int[4];
	
	/// <summary>
	/// modGenFight is 0 while a mod fight may be rolled and counts calls since the last mod fight
	/// when above 0; modGenFail counts consecutive failed rolls.
	/// </summary>
	float modProbability;
	int maxFailAtempts;
	int noModForFights;
	int modGenFight = 0;
	int modGenFail = 0;
	
	/// <summary>
	/// Percent chances checked against a roll of 0 to 99 with &lt;=, so a value p passes on p+1 of
	/// the 100 outcomes.
	/// </summary>
	int opp1ModPrababilty;
	int opp2ModPrababilty;
	int opp3ModPrababilty;
	public bool isModFight = false;
	
	int[] opp1ModTypeArr = new int[5];
	int[] opp2ModTypeArr = new int[5];
	int[] opp3ModTypeArr = new int[5];
	
	/// <summary>
	/// The same array instance is refilled and returned on every GetOpponnetsMod call, so an
	/// earlier result held by a caller changes too.
	/// </summary>
	eMods[] oppMod = new eMods[3];
	
	ePotency potency;
 	ePotency potionPotency;
 	
	float legendProbability;
	int maxLegendFailAtempts;
	int noLegendForFights;
	int legendGenFight = 0;
	int legendGenFail = 0;
	
	int opp1LegendPrababilty;
	int opp2LegendPrababilty;
	int opp3LegendPrababilty;
	public bool isLegendFight = false;

	
	int elementalRankRange;
	
	int[] noOfPartsRankArr = new int[6];
	
	int[] RPSprobabilityArr = new int[4];
	
	eRobotCategory minCat;
	eRobotCategory maxCat;
	
	/// <summary>
	/// Never read from the file, so GetAiRipOffLevel always returns VeryHigh.
	/// </summary>
	eRipOffLevel ripOffLevel = eRipOffLevel.VeryHigh;
	eSP_LEVEL spLevel;

	public ePvPDifficulty diffType;
	
	public PVPDifficulty (ePvPDifficulty  diff)
	{
		string data = Utility.GetFileData("pvp_league/"+diff+".txt");
		string[] lineArr = Globals.Split(data,'\n');
		// Starts at -1 and is incremented before blank and # lines are skipped, so every case
		// below is tied to an absolute line index. Inserting or removing a line in the file shifts
		// every setting after it.
		int tempCount = -1 ;

		foreach(string lineStr in lineArr) 
		{
			tempCount++;
			if(string.IsNullOrEmpty(lineStr)) continue;
			if(lineStr.StartsWith("#")) continue;
			
			string[] dataArr = Globals.Split (lineStr,',');

			// If a listed index falls on a blank or # line, that setting keeps its default value.
			switch(tempCount)
			{//initialisation
				case 2:
					rankLCap =  System.Convert.ToInt32 (dataArr[0]);
					rankUCap = System.Convert.ToInt32 (dataArr[1]);
					radomRankPercentL = Globals.ConvertToFloat (dataArr[2]);
					radomRankPercentU = Globals.ConvertToFloat (dataArr[3]);
					potionDegrade = Globals.ConvertToInt (dataArr[4]);
				break;
				case 5://sp level
					// Enum.Parse throws if the text is not a member name of the enum.
					spLevel = (eSP_LEVEL) System.Enum.Parse(typeof(eSP_LEVEL), dataArr[0]);
				break;
				case 10:
					// The line needs at least four fields; a shorter line throws
					// IndexOutOfRangeException.
					for(int jj = 0;jj<winSteakArr.Length;jj++){
						winSteakArr[jj] = Globals.ConvertToInt (dataArr[jj]);
					}
				break;
				case 15:
					modProbability =  Globals.ConvertToFloat (dataArr[0]);
					maxFailAtempts =  System.Convert.ToInt32 (dataArr[1]);
					noModForFights = System.Convert.ToInt32 (dataArr[2]);
					modGenFight = 0;
					modGenFail = 0;
				break;
				case 19:
					opp1ModPrababilty =  System.Convert.ToInt32 (dataArr[0]);
					opp2ModPrababilty =  System.Convert.ToInt32 (dataArr[1]);
					opp3ModPrababilty =  System.Convert.ToInt32 (dataArr[2]);
				break;
				case 23:
					// Running sums: inputs 10,20,30,20,10 give 10,30,60,80,90. GetAIModType maps
					// each band to a mod and gives rolls above 90 to PERFECT_BLOCK.
					opp1ModTypeArr[0] = System.Convert.ToInt32 (dataArr[0]);
					opp1ModTypeArr[1] = opp1ModTypeArr[0] + System.Convert.ToInt32 (dataArr[1]);
					opp1ModTypeArr[2] = opp1ModTypeArr[1] + System.Convert.ToInt32 (dataArr[2]);
					opp1ModTypeArr[3] = opp1ModTypeArr[2] + System.Convert.ToInt32 (dataArr[3]);
					opp1ModTypeArr[4] = opp1ModTypeArr[3] + System.Convert.ToInt32 (dataArr[4]);
				break;
				case 24:
					opp2ModTypeArr[0] = System.Convert.ToInt32 (dataArr[0]);
					opp2ModTypeArr[1] = opp2ModTypeArr[0] + System.Convert.ToInt32 (dataArr[1]);
					opp2ModTypeArr[2] = opp2ModTypeArr[1] + System.Convert.ToInt32 (dataArr[2]);
					opp2ModTypeArr[3] = opp2ModTypeArr[2] + System.Convert.ToInt32 (dataArr[3]);
					opp2ModTypeArr[4] = opp2ModTypeArr[3] + System.Convert.ToInt32 (dataArr[4]);
				break;
				case 25:
					opp3ModTypeArr[0] = System.Convert.ToInt32 (dataArr[0]);
					opp3ModTypeArr[1] = opp3ModTypeArr[0] + System.Convert.ToInt32 (dataArr[1]);
					opp3ModTypeArr[2] = opp3ModTypeArr[1] + System.Convert.ToInt32 (dataArr[2]);
					opp3ModTypeArr[3] = opp3ModTypeArr[2] + System.Convert.ToInt32 (dataArr[3]);
					opp3ModTypeArr[4] = opp3ModTypeArr[3] + System.Convert.ToInt32 (dataArr[4]);
				break;
				case 28:
					potency =  (ePotency) System.Enum.Parse(typeof(ePotency), dataArr[0]);
					potionPotency = (ePotency) System.Enum.Parse(typeof(ePotency), dataArr[1]);
				break;
				
				case 32:
					legendProbability =  Globals.ConvertToFloat (dataArr[0]);
					maxLegendFailAtempts =  System.Convert.ToInt32 (dataArr[1]);
					noLegendForFights = System.Convert.ToInt32 (dataArr[2]);
					legendGenFight = 0;
					legendGenFail = 0;
				break;
				
				case 36:
					opp1LegendPrababilty =  System.Convert.ToInt32 (dataArr[0]);
					opp2LegendPrababilty =  System.Convert.ToInt32 (dataArr[1]);
					opp3LegendPrababilty =  System.Convert.ToInt32 (dataArr[2]);
				break;
				
				case 40:
					elementalRankRange = System.Convert.ToInt32 (dataArr[0]);
					minCat = (eRobotCategory) System.Enum.Parse(typeof(eRobotCategory), dataArr[1]);
					maxCat = (eRobotCategory) System.Enum.Parse(typeof(eRobotCategory), dataArr[2]);
				break;
				
				case 43://no of parts
					for(int jj = 0;jj<noOfPartsRankArr.Length;jj++){
						noOfPartsRankArr[jj] = System.Convert.ToInt32 (dataArr[jj]);
					}
				break;
				
				case 47:
					// Same running-sum scheme; GetRPSCondition gives rolls above the last sum to
					// N_OPP.
					RPSprobabilityArr[0] =  System.Convert.ToInt32 (dataArr[0]);
					RPSprobabilityArr[1]=  RPSprobabilityArr[0] + System.Convert.ToInt32 (dataArr[1]);
					RPSprobabilityArr[2] = RPSprobabilityArr[1] + System.Convert.ToInt32 (dataArr[2]);
					RPSprobabilityArr[3] = RPSprobabilityArr[2] + System.Convert.ToInt32 (dataArr[3]);
				break;
			}
		}
	}
	
	public int GetOpponetRank(int playerRank, bool isPotion)
	{
		// The random offset is a percent of playerRank, and easeFactor lowers both bounds. With
		// rank 100, bounds -10 and 20, and easeFactor 0, the result falls between 90 and 120.
		float oppRank = playerRank + UnityEngine.Random.Range(radomRankPercentL- PvPController.Instance.easeFactor, 
									radomRankPercentU- PvPController.Instance.easeFactor)/ 100f *playerRank;
		
		// Applied to the already-offset rank: 110 with potionDegrade 10 becomes 121.
		if(isPotion)
		 	oppRank += oppRank * potionDegrade / 100f;
		 	
		 // Clamped to the file's caps, then truncated toward zero by the int cast.
		 oppRank = Mathf.Clamp (oppRank, rankLCap, rankUCap);
		 return (int)oppRank;
	}
	
	public eRobotBehavior GetAIbehavior (int winsteak)
	{
		// The checks assume ascending limits. With 2,5,9, a streak of 3 gives DEFAGG and a streak
		// of 10 gives AGG.
		if(winsteak <= winSteakArr[0])		return eRobotBehavior.DEF;
		if(winsteak <= winSteakArr[1])		return eRobotBehavior.DEFAGG;
		if(winsteak <= winSteakArr[2])		return eRobotBehavior.AGGDEF;
		return eRobotBehavior.AGG;
		
	}
	
	/// <summary>
	/// Call this once per fight before reading isModFight, because each call advances the counters.
	/// </summary>
	public void CheckForMod(){
		isModFight = GetAIModProbability();
	}
	
	private bool GetAIModProbability()
	{
		// Pity rule: after maxFailAtempts failed rolls in a row, this call is forced to succeed
		// and starts the cooldown.
		if(modGenFail >= maxFailAtempts)
		{
			modGenFight = 1;
			modGenFail = 0;
			Debug.Log("VVVV modGenFail >= maxFailAtempts ");
			return true;
		}
		
		
		// A successful roll does not reset modGenFail, so failures from before the success still
		// count toward the pity rule.
		if(modGenFight == 0)
		{
			if(UnityEngine.Random.Range(0,100) <= modProbability)
			{
				modGenFight = 1;
				Debug.Log("VVVV UnityEngine.Random.Range(0, 100) <= modProbability ");
				return true;
			}
			else
			{
				modGenFail++;
				Debug.Log(" UnityEngine.Random.Range(0, 100) <= modProbability XX "+modGenFail);
				return false;
			}
		}
		else if (modGenFight > 0)
		{
			// Cooldown: with noModForFights 3, the two calls after a mod fight return false. The
			// third resets the counter to 0 and rolls again within the same call, recursing only
			// one level.
			modGenFight++;
			if(modGenFight > noModForFights)
			{
				modGenFight = 0;
				Debug.Log ("boostGenFight > noBoostForFights call self...");
				return GetAIModProbability ();

			}
			else
			{
				Debug.Log("boostGenFight > noBoostForFights XXX "+modGenFight);
				return false;
			}
		}
		
		// Reached only if modGenFight is negative.
		return false;
	}
	
	public eMods[] GetOpponnetsMod()
	{
		
		for(int jj = 0 ; jj <3; jj++)
		{
			oppMod[jj] = eMods.NONE;
		}
		
		// Each slot rolls on its own, so any number of opponents from zero to three can get a mod.
		int randomNo = UnityEngine.Random.Range(0,100);
		
		if(randomNo <= opp1ModPrababilty)
			oppMod[0] = GetAIModType(opp1ModTypeArr);
			
		randomNo = UnityEngine.Random.Range(0,100);
		
		if(randomNo <= opp2ModPrababilty)
			oppMod[1] = GetAIModType(opp2ModTypeArr);
		
		randomNo = UnityEngine.Random.Range(0,100);
		if(randomNo <= opp3ModPrababilty)
			oppMod[2] = GetAIModType(opp3ModTypeArr);
		
		return oppMod;
		
	}
	
	/// <summary>
	/// The parameter hides the float field of the same name. Here it is one of the running-sum
	/// tables.
	/// </summary>
	private eMods GetAIModType(int[] modProbability)
	{
		// With sums 10,30,60,80,90, a roll of 45 gives FINAL_BREATH and a roll of 95 gives
		// PERFECT_BLOCK.
		int randomMod = UnityEngine.Random.Range(0,100);
		
		if(randomMod <= modProbability[0])
			return eMods.INCREASE_LP_DMG;
		
		if(randomMod <= modProbability[1])
			return eMods.REDUCE_OPP_HEALTH;
			
		if(randomMod <= modProbability[2])
			return eMods.FINAL_BREATH;
			
		if(randomMod <= modProbability[3])
			return eMods.CRIT_DMG_TO_HEALTH;
			
		if(randomMod <= modProbability[4])
			return eMods.INCREASE_LP_HP_DMG;
		
		return eMods.PERFECT_BLOCK;
		
	}
	
	public ePotency GetAiPotency( bool isPlayerPotion){
		if(isPlayerPotion) return potionPotency;
		return potency;
	}
	
	//legend--------------------
	
	
	public void CheckForLegend(){
		isLegendFight = IsAiLegend();
	}
	
	private bool IsAiLegend()
	{
		// Same pity and cooldown scheme as GetAIModProbability, using the legend counters.
		if(legendGenFail >= maxLegendFailAtempts)
		{
			legendGenFight = 1;
			legendGenFail = 0;
			Debug.Log("VVVV legendGenFail >= maxLegendFailAtempts ");
			return true;
		}
		
		
		if(legendGenFight == 0)
		{
			if(UnityEngine.Random.Range(0,100) <= legendProbability)
			{
				legendGenFight = 1;
				Debug.Log("VVVV UnityEngine.Random.Range(0, 100) <= legendProbability ");
				return true;
			}
			else
			{
				legendGenFail++;
				Debug.Log(" UnityEngine.Random.Range(0, 100) <= legendProbability XX "+legendGenFail);
				return false;
			}
		}
		else if (legendGenFight > 0)
		{
			legendGenFight++;
			if(legendGenFight > noLegendForFights)
			{
				legendGenFight = 0;
				Debug.Log ("legendGenFight > noLegendForFights call self...");
				return IsAiLegend ();
			}
			else
			{
				Debug.Log("legendGenFight > noLegendForFights XXX "+legendGenFight);
				return false;
			}
		}
		
		return false;
	}
	
	public bool[] GetLegendAIArray()
	{
		// A new array is made on each call, unlike oppMod.
		bool[] legendArr = new bool[3];
		
		for(int jj = 0 ; jj <3; jj++)
		{
			legendArr[jj] = false;
		}
		
		// The list's first three entries are used as indices into legendArr, so each must be 0 to
		// 2. They decide which slot each opponent's chance lands on.
		System.Collections.Generic.List<int> numberList = Utility.GenerateRandomIntArray(3);
		
		int randomNo = UnityEngine.Random.Range(0,100);
		
		if(randomNo <= opp1LegendPrababilty)
			legendArr[numberList[0]] = true;
		
		randomNo = UnityEngine.Random.Range(0,100);
		if(randomNo <= opp2LegendPrababilty)
			legendArr[numberList[1]] = true;
		
		randomNo = UnityEngine.Random.Range(0,100);
		if(randomNo <= opp3LegendPrababilty)
			legendArr[numberList[2]] = true;
		
		return legendArr;
	}
	
	//End Legend -----------------------------
	
	//elem--------------------
	public bool IsAiElemental( int playerRank,eElement playerElement){
		// True only when the player has an element and a rank strictly above elementalRankRange.
		return (playerElement != eElement.NONE && playerRank > elementalRankRange);
	}
	
	public int GetAIElemetalPartNo( int playerRank,eElement playerElement){
		if(IsAiElemental (playerRank,playerElement))
		{
			// Returns the 1-based position of the first limit above the rank, or 6 past the last
			// one. With limits 10,20,30,40,50,60, rank 25 gives 3 and rank 60 gives 6.
			for(int i = 0; i<noOfPartsRankArr.Length; i++)
			{
				if(playerRank < noOfPartsRankArr[i])
				{
					return i+1;					
				}
				else if (i == noOfPartsRankArr.Length -1 )
				{
					return 6;
				}
			}
		}
		else
		{
			return 0;
		
		}
		// Reached only if the limit array were empty, which its fixed length of 6 prevents.
		return 0;
	}
	
	public eRobotCategory GetAIPartCategory()
	{
		// The int Random.Range upper bound is exclusive, so +1 lets maxCat be picked. The result
		// assumes minCat is not after maxCat in the enum's order.
		return (eRobotCategory)UnityEngine.Random.Range((int)minCat,(int)maxCat+1);
	}
	//End Elem---------------
	
		
	//rps+++
	public eRpsElementCond GetRPSCondition()
	{
		
		// With sums 40,60,80,90, a roll of 85 gives N_SAME and a roll of 95 gives N_OPP.
		int randomMod = UnityEngine.Random.Range(0,100);
		
		if(randomMod <= RPSprobabilityArr[0])
			return eRpsElementCond.NONE;
		
		if(randomMod <= RPSprobabilityArr[1])
			return eRpsElementCond.ADV;
			
		if(randomMod <= RPSprobabilityArr[2])
			return eRpsElementCond.DISADV;
			
		if(randomMod <= RPSprobabilityArr[3])
			return eRpsElementCond.N_SAME;
		
		return eRpsElementCond.N_OPP;
	}
	//----------------
	
	public eSP_LEVEL GetAiSpLevel()
	{
		// Set from the file's sixth line (index 5).
		return spLevel;
	}
		
	public eRipOffLevel GetAiRipOffLevel()
	{
		return ripOffLevel;
	}	
	
}
