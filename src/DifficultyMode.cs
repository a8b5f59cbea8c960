/*
 * Builds the AI tuning for one live-event difficulty from a comma-separated text file and answers
 * the per-fight questions the match setup asks: the opponent's rank, behaviour, one-off buff,
 * elemental part count, part category and rock-paper-scissors condition. The constructor must run
 * first, because every getter reads the fields it fills. The buff getter also keeps a small
 * counter state between calls, so each call stands for one fight. Most random choices roll an
 * integer from 0 to 99 against cumulative thresholds read from the file.
 */
using UnityEngine;
using System;
public class DifficultyMode{
	
	//---------------------------------------------
	int rankLCap1, rankLCap2;
	int rankUCap1,rankUCap2;
	/// <summary>
	/// Percent offsets applied to the player's rank; they can be negative to allow weaker
	/// opponents.
	/// </summary>
	float radomRankPercentL, radomRankPercentU;
	int milestoneCap;
	float boostProbability;
	/// <summary>
	/// Buff pacing: the failure count that forces a buff, and the number of fights a granted buff
	/// blocks further buffs.
	/// </summary>
	int maxFailAtempts, noBoostForFights;
	/// <summary>
	/// Buff state kept between calls: boostGenFight is 0 while a buff may be rolled and counts
	/// fights after one is given; boostGenFail counts failed rolls.
	/// </summary>
	int boostGenFight, boostGenFail;
	int opp1BoostPrababilty;
	int elementalRankRange;
	/// <summary>
	/// Holds running totals, not single probabilities, so one roll can be compared against each
	/// bound in turn.
	/// </summary>
	int[] opp1BoostTypeArr = new int[3];
	int[] winSteakArr = new int[4];
	int[] noOfPartsRankArr = new int[6];
	int[] RPSprobabilityArr = new int[4];
	eRobotCategory minCat, maxCat;
	eSP_LEVEL spLevel;
	public string m_sDiffLangKey;
	public int m_iRecRating;
	eRipOffLevel ripOffLevel =  eRipOffLevel.VeryHigh;
	public eEventDifficulty diffType;
	//----------------------------------------------
	//reads file
	public DifficultyMode(string diffFile){
		
		// The name's "_N.txt" suffix sets diffType before loading, so a missing or empty file
		// falls back to that difficulty's default file.
		string file = Utility.GetFileData("live_events/"+ diffFile);
		diffType = GetDifficultyType(diffFile);
		if(string.IsNullOrEmpty(file))
			file = Utility.GetFileData("live_events/"+ GetDefaultFile(diffType)); //defaults
		string[] rowData = Globals.Split(file, '\n', false);
		// Counts every row, blank and "#" rows included, so each setting must sit on a fixed line
		// of the file (0-based).
		int rowIndex = -1;
		foreach(string row in rowData)
		{
			rowIndex++;
			
			if(string.IsNullOrEmpty(row) || row.StartsWith("#")){
				continue;
			}
			
			string[] data = Globals.Split(row, ',', false);
			// Unlisted row indexes are ignored. A short row or a non-numeric cell makes Convert or
			// Enum.Parse throw and stops construction.
			switch(rowIndex){
				case 2:
					string[] subdata = Globals.Split(data[0], '_', false); //basic lower range
					rankLCap1 = Convert.ToInt32(subdata[0]);
					// A rank written without "_" uses the same value for both halves of the pair.
					rankLCap2 = (subdata.Length > 1)?Convert.ToInt32(subdata[1]): rankLCap1;
					subdata = Globals.Split(data[1], '_', false); //basic upper range
					rankUCap1 = Convert.ToInt32(subdata[0]);
					rankUCap2 = (subdata.Length>1)?Convert.ToInt32(subdata[1]) : rankUCap1;
					radomRankPercentL = Globals.ConvertToFloat(data[2]); //random range capping
					radomRankPercentU = Globals.ConvertToFloat(data[3]); //random range capping
					break;
				case 7: 
					for(int i =0; i < winSteakArr.Length; i ++) //win steaks
						winSteakArr[i] = Convert.ToInt32(data[i]);
					milestoneCap = Convert.ToInt32(data[4]); //milestone cap trigger
					break;
				case 12:
					boostProbability = Globals.ConvertToFloat(data[0]); //boost probability
					maxFailAtempts = Convert.ToInt32(data[1]);   //boost after n failouts
					noBoostForFights = Convert.ToInt32(data[2]); //no boost for next n fights
					// Reloading resets the buff pacing, so a new configuration starts with buffs
					// allowed.
					boostGenFight = 0; //rejigger
					boostGenFail = 0;
					break;
				case 16: //Opp1 buff percentage
					opp1BoostPrababilty = Convert.ToInt32(data[0]);
					break;
				case 20: //which buff it gives
					opp1BoostTypeArr[0] = Convert.ToInt32(data[0]); //boost 1 probability
					// Example: cells 30, 30, 20 give thresholds 30, 60, 80, and every roll above
					// 80 selects the fourth buff.
					opp1BoostTypeArr[1] = opp1BoostTypeArr[0] + Convert.ToInt32(data[1]); //boost 1 + 2 probability
					opp1BoostTypeArr[2] =  opp1BoostTypeArr[1] + Convert.ToInt32(data[2]); //boost 1 + 2 + 3 probability
					break;
				case 26: //elemental Settings
					elementalRankRange = Convert.ToInt32(data[0]);
					minCat =(eRobotCategory) Enum.Parse(typeof(eRobotCategory), data[1]);
					maxCat =(eRobotCategory) Enum.Parse(typeof(eRobotCategory), data[2]);
					break;
				case 29: //no of elment range No series
					for(int i =0; i < noOfPartsRankArr.Length; i++){
						noOfPartsRankArr[i] =  Convert.ToInt32(data[i]);
					}
					break;
				case 33: //RPS probability
					RPSprobabilityArr[0] = Convert.ToInt32(data[0]); //no elemental condition
					RPSprobabilityArr[1] = RPSprobabilityArr[0] + Convert.ToInt32(data[1]); //advantage
					RPSprobabilityArr[2] = RPSprobabilityArr[1] + Convert.ToInt32(data[2]); //dis-advantage
					RPSprobabilityArr[3] = RPSprobabilityArr[2] + Convert.ToInt32(data[3]);  //same condition
					break;
				case 36: //Level type 1/2/3
					spLevel =(eSP_LEVEL)Enum.Parse(typeof(eSP_LEVEL), data[0]);
					break;
				case 39: //UI key
					m_sDiffLangKey = data[0];
					break;
				case 42: //recommended rating
					m_iRecRating =Globals.ConvertToInt ( data[0]);
					break;
					
				
			}
			
			
		}

	}

	public int GetOpponetRank(int playerRank){
		// Example: rank 100 with offsets -10 and 20 gives a float between 90 and 120 before
		// clamping.
		float opp = playerRank + UnityEngine.Random.Range(radomRankPercentL, radomRankPercentU) /100f * playerRank;
		// After the clamp, a result equal to a bound is swapped for a random integer in that
		// bound's band. Unity's integer Random.Range excludes its upper value, so rankLCap2 and
		// rankUCap2 themselves are never drawn here.
		opp  = Mathf.Clamp(opp, rankLCap2, rankUCap1);
		if(opp == rankLCap2){
			opp = UnityEngine.Random.Range(rankLCap1, rankLCap2);
		}
		else if(opp == rankUCap1){
			opp = UnityEngine.Random.Range(rankUCap1, rankUCap2);
		}
		return (int)opp;
	}

	public eRobotBehavior GetAIbehavior(int milestone, int winsteak){
		
		// Reaching the milestone cap overrides the streak and always gives the most aggressive
		// behaviour.
		if(milestone >= milestoneCap){ //milestone cap
			return eRobotBehavior.AGG;
		}
		
		// winSteakArr must be ascending: the first bound the streak does not exceed picks the
		// behaviour. The fourth value read from the file is not used here.
		if(winsteak <= winSteakArr[0]) //low win
			return eRobotBehavior.DEF;
		
		if(winsteak <= winSteakArr[1]) //medium win
			return eRobotBehavior.DEFAGG;
		
		if(winsteak <= winSteakArr[2]) //increasing win
			return eRobotBehavior.AGGDEF;
		
		return eRobotBehavior.AGG; //high win streak
	}
	
	/************************
	 * For boost generation
	 * *********************/
	public eTappableBuff GetAI1Buff(){
		 //fail safe
		if(boostGenFail >= maxFailAtempts){
			boostGenFight = 1;
			boostGenFail = 0;
			return GetAI1BuffType();
		}
		
		if(boostGenFight == 0){//boost possible
			// The roll is 0 to 99 and passes when it is at most boostProbability, so a value of
			// 100 always succeeds.
			if(UnityEngine.Random.Range(0,100) <= boostProbability){ //give buff
				boostGenFight = 1;
				return GetAI1BuffType();
			}
			else{ //add to failure
				boostGenFail ++;
				return eTappableBuff.INVALID;
			}
		}
		else if(boostGenFight >0){ //sospend buffs
			// Example with noBoostForFights 2: after a buff the counter is 1, the next call makes
			// it 2 and returns no buff, and the call after that makes it 3, resets it and rolls
			// again in the same call.
			boostGenFight++;
			if(boostGenFight > noBoostForFights){
				boostGenFight = 0;
				return GetAI1Buff();
			}
			else
				return eTappableBuff.INVALID;
		}
		
		return eTappableBuff.INVALID;
	}
	
	eTappableBuff GetAI1BuffType(){
		
		// Integer roll 0 to 99 held as a float and compared with the cumulative thresholds read
		// from row 20.
		float buffPick = UnityEngine.Random.Range(0,100);
		if(buffPick <= opp1BoostTypeArr[0]){
			return eTappableBuff.FULL_HEALTH;
		}
		else if(buffPick <= opp1BoostTypeArr[1]){
			return eTappableBuff.FULL_BATTLEGUAGE;
		}
		else if(buffPick <= opp1BoostTypeArr[2]){
			return eTappableBuff.DOUBLE_DAMAGE;
		}
		else{
			return eTappableBuff.FULL_DEFENSE;
		}
	}
	/*******************************
	 * ELEMENTAL PART GENERATION
	 * ****************************/
	public bool IsAiElemental(int playerRank, eElement playerElement){
		// Elemental parts need both a player element and a rank strictly above the row-26
		// threshold.
		return ((playerElement != eElement.NONE) &&  (playerRank > elementalRankRange));
	}
	
	public int GetAIElemetalPartNo(int playerRank, eElement playerElement){
		if (IsAiElemental(playerRank,playerElement))
		{
			// Returns the position (1-based) of the first threshold above the rank, or 6 when no
			// threshold is. Example: thresholds 10, 20, 30, 40, 50, 60 and rank 25 give 3.
			for(int i=0; i < noOfPartsRankArr.Length; i++){
				if(playerRank < noOfPartsRankArr[i])
					return i+1;
				else if(i == noOfPartsRankArr.Length -1)
					return 6;
			}
		}
		else
			return 0;
		return 0;
	}
	
	public eRobotCategory GetAIPartCategory(){
		// The +1 makes maxCat reachable, since the integer Random.Range excludes its upper value.
		return (eRobotCategory) UnityEngine.Random.Range((int)minCat, (int) maxCat +1);
	}
	
	/***************************
	 * RPS condition
	 * ************************/
	public eRpsElementCond GetRPSCondition(){
		// Same cumulative test as the buff type, and any roll above the fourth total gives N_OPP.
		float  cond = UnityEngine.Random.Range(0,100);
		
		if(cond <= RPSprobabilityArr[0]){
			return eRpsElementCond.NONE;
		}
		else if(cond <= RPSprobabilityArr[1]){
			return eRpsElementCond.ADV;
		}
		else if(cond <= RPSprobabilityArr[2]){
			return eRpsElementCond.DISADV;
		}
		else if(cond <= RPSprobabilityArr[3]){
			return eRpsElementCond.N_SAME;
		}
		else
			return eRpsElementCond.N_OPP;
	}
	
	
	public eSP_LEVEL GetAiSpLevel(){
		return spLevel;
	}
	
	public eRipOffLevel GetAiRipOffLevel(){
		return ripOffLevel;//default
	}
	
	
	eEventDifficulty GetDifficultyType(string fileName){
		// The lowercase test makes "_1.TXT" match too; a name matching none of the suffixes counts
		// as DIFF_5.
		if(fileName.ToLower().Contains("_0.txt")){
			return eEventDifficulty.DIFF_0;
		}
		else if(fileName.ToLower().Contains("_1.txt")){
			return eEventDifficulty.DIFF_1;
		}
		else if(fileName.ToLower().Contains("_2.txt")){
			return eEventDifficulty.DIFF_2;
		}
		else if(fileName.ToLower().Contains("_3.txt")){
			return eEventDifficulty.DIFF_3;
		}
		else if(fileName.ToLower().Contains("_4.txt")){
			return eEventDifficulty.DIFF_4;
		}
		else
			return eEventDifficulty.DIFF_5;
	}
	
	/// <summary>
	/// Maps the difficulty back to the default file that the constructor loads when the named file
	/// is empty.
	/// </summary>
	string GetDefaultFile (eEventDifficulty diffType){
		switch(diffType){
		case eEventDifficulty.DIFF_0:
			return "EventName_0.txt";
		case eEventDifficulty.DIFF_1:
			return "EventName_1.txt";
		case eEventDifficulty.DIFF_2:
			return "EventName_2.txt";
		case eEventDifficulty.DIFF_3:
			return "EventName_3.txt";
		case eEventDifficulty.DIFF_4:
			return "EventName_4.txt";
		case eEventDifficulty.DIFF_5:
			return "EventName_5.txt";
		}
		return null;
	}
}
