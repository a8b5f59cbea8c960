/*
 * Chooses which AI robot in a tag team fights and when to swap. TagData entries are registered
 * with AddTagData, and PerformTagInTagOut claims the first robot or swaps via TagTeamController.
 * Each frame of Fight_With_AI in which both robots are in neutral states, Update advances every
 * TagData. If swapping is allowed, it either picks a replacement for a playing member that asks to
 * tag out, or honors the highest-priority tag-in request. The component is a singleton found by
 * GameObject name or created on demand, and the playing entry is static.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AITaggingController : MonoBehaviour
{
	/// <summary>
	/// The members other than NONE are distinct single bits (2, 4, 8, 16), so Update can OR them
	/// into the forcedTagInRequest mask.
	/// </summary>
	public enum AI_Type
	{
		NONE            = 0,
		TANK            = 1 << 1,
		DPS             = 1 << 2,
		NIGHT_WATCHMAN  = 1 << 3,
		NORMAL          = 1 << 4,
	}

	public enum AI_TagMode
	{
		NONE    = 0,
		TAG_1   = 1,
		TAG_2   = 2,
		TAG_3   = 3,
	}
	
	
	/// <summary>
	/// The team roster. Its indices are what nonPlaying and the temporary lists store. Clear sets
	/// it to null, and AddTagData creates it again.
	/// </summary>
	private List<TagData> TagDataList = new List<TagData>();
	private static AITaggingController instance = null;

	/// <summary>
	/// Static, so Playing and IsSpecialPending can read it without an instance.
	/// </summary>
	private static TagData playing = null;
	/// <summary>
	/// Indices into TagDataList of robots that are not playing and whose WillDie() is false.
	/// EvaluateNonPlaying rebuilds it.
	/// </summary>
	private List<int> nonPlaying = new List<int>();
	public string[] tagging_params = null;
	
	private List<int> tempRemainingList_1 = new List<int>();
	private List<int> tempRemainingList_2 = new List<int>();
	/// <summary>
	/// Maps each AI_Type to the first roster index requesting a tag-in. forcedTagInRequest holds
	/// the same types as a bitmask.
	/// </summary>
	private Hashtable tempNeedToTagIn = new Hashtable();
	private int forcedTagInRequest = 0;
	
	private AITaggingController()
	{
		string data = Utility.GetFileData("AITagging/tagging_params.txt");
		string[] tagging_params = data.Split('\n');
	}
	
	public static TagData Playing
	{
		get
		{
			return playing;
		}
	}
	
	/// <summary>
	/// Forwards to the playing entry. It returns false, and ignores writes, while nothing is
	/// playing.
	/// </summary>
	public static bool IsSpecialPending
	{
		get
		{
			if(Playing != null)
			{
				return Playing.bSpecialPending;
			}
			
			return false;
		}
		set
		{
			if(Playing != null)
			{
				Playing.bSpecialPending = value;
			}
		}
	}
	
	/// <summary>
	/// Forces the Instance lookup or creation.
	/// </summary>
	public static void Init()
	{
		if(instance == null)
		{
			instance = Instance;
		}
	}
	
	/// <summary>
	/// Reuses a GameObject named "AITaggingController" if the scene has one. Otherwise it creates
	/// that object with this component.
	/// </summary>
	public static AITaggingController Instance
	{
		get
		{
			#region New Logic
			if(instance == null)
			{
				GameObject taggingCntr = null;
				taggingCntr = GameObject.Find("AITaggingController") ;
				if(taggingCntr == null)
				{
					GameObject go = new GameObject();
					go.name = "AITaggingController";
					instance = go.AddComponent<AITaggingController>();
				}
				else
				{
					instance = taggingCntr.GetComponent<AITaggingController>();
				}
			}
			
			return instance;
		    #endregion
		}
	}
	
	~AITaggingController()
	{
		if(TagDataList != null)
		{
			for(int i = 0;i < TagDataList.Count; i++)
			{
				TagDataList[i].Reset();
				TagDataList[i] = null;
			}
			
			TagDataList.Clear();
			TagDataList = null;
		}
		
		if(tempRemainingList_1 != null)
		{
			tempRemainingList_1.Clear();
			tempRemainingList_1 = null;
		}
		
		if(tempRemainingList_2 != null)
		{
			tempRemainingList_2.Clear();
			tempRemainingList_2 = null;
		}
		
		tagging_params = null;
		
		// Static state is cleared only if this object is still the registered instance, so another
		// controller's data survives.
		if(object.ReferenceEquals(instance, this))
		{
			playing = null;
			
			instance = null;
		}
	}
	
	/// <summary>
	/// Resets and drops the roster. Because playing becomes null, the next PerformTagInTagOut
	/// counts as a first claim and makes no swap call.
	/// </summary>
	public void Clear()
	{
		if(TagDataList != null)
		{
			for(int i = 0;i < TagDataList.Count; i++)
			{
				TagDataList[i].Reset();
				TagDataList[i] = null;
			}
			
			TagDataList.Clear();
			TagDataList = null;
		}
		
		playing = null;
	}
	
	public void AddTagData(TagData playerData)
	{
		if(TagDataList == null)
		{
			TagDataList = new List<TagData>();
		}
		
		TagDataList.Add(playerData);
	}
	


	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(TagDataList != null && playing != null && GameStateMachine.GetState() == GameState.Fight_With_AI)
		{
			// Continues only when neither robot is in a special-move success, the playing robot is
			// ready, is not about to die and is in no reaction or action state, and the opponent
			// is in no special or HP state.
			if(!playing.player.m_acRobot.IsInSpecialMoveSuccess()
				&& !playing.player.m_acRobot.OppAnimController.IsInSpecialMoveSuccess()
				&& !playing.player.m_acRobot.HealthSystemReference.WillDie()
				&& playing.player.m_acRobot.IsReadyToAct
				&& !TagTeamController.IsThisReaction(playing.player.m_acRobot.GetState())
				&& !TagTeamController.IsThisAction(playing.player.m_acRobot.GetState())
				&& !TagTeamController.IsThisSpecial(playing.player.m_acRobot.OppAnimController.GetState())
				&& !TagTeamController.IsThisHp(playing.player.m_acRobot.OppAnimController.GetState()))
			{
				for(int i = 0;i < TagDataList.Count; i++)
				{
					// Entries receive the frame delta only on frames that pass the checks above.
					TagDataList[i].Update(Time.deltaTime);
				}
				
				if(TagTeamController.GetInstance().CanSwap(playing.player.type) && !TagTeamController.GetInstance().IsSwapLocked(playing.player.type))
				{
					if(playing.bNeedsToTagOut)
					{
						// All four types are handled the same way. NONE does nothing.
						switch(playing.type)
						{
							case AI_Type.TANK :
								{
									TagData nextPlayerToTagIn = GetNextPlayerToTagIn();
									if(nextPlayerToTagIn != null)
									{
										PerformTagInTagOut(nextPlayerToTagIn);
									}
								}
								
								break;
							case AI_Type.DPS :
								{
									TagData nextPlayerToTagIn = GetNextPlayerToTagIn();
									if(nextPlayerToTagIn != null)
									{
										PerformTagInTagOut(nextPlayerToTagIn);
									}
								}
								break;
							case AI_Type.NIGHT_WATCHMAN :
								{
									TagData nextPlayerToTagIn = GetNextPlayerToTagIn();
									if(nextPlayerToTagIn != null)
									{
										PerformTagInTagOut(nextPlayerToTagIn);
									}
								}
								break;
							case AI_Type.NORMAL :
								{
									TagData nextPlayerToTagIn = GetNextPlayerToTagIn();
									if(nextPlayerToTagIn != null)
									{
										PerformTagInTagOut(nextPlayerToTagIn);
									}
								}
								break;
						}
					}
					else
					{
						//Home Call
						
						forcedTagInRequest = 0x0;
						// Only the first requester of each type is recorded, because its bit is
						// then set. This means Hashtable.Add, which throws on a duplicate key,
						// never sees a repeated type.
						tempNeedToTagIn.Clear();
						for(int i = 0; i < TagDataList.Count; i++)
						{
							if(TagDataList[i].bNeedsToTagIn && ((forcedTagInRequest & (int)TagDataList[i].type) == 0))
							{
								forcedTagInRequest |= (int)TagDataList[i].type;
								
								tempNeedToTagIn.Add(TagDataList[i].type,i);
							}
						}
						
						// Priority is TANK, then DPS, then NIGHT_WATCHMAN, then NORMAL. DPS and
						// NORMAL requests are ignored while a night watchman plays, and because
						// this is an else-if chain a pending DPS request also blocks the lower
						// ones. For example, DPS plus NORMAL requests with a night watchman
						// playing give no swap.
						if((forcedTagInRequest & (int)AI_Type.TANK) != 0)
						{	
							// The Hashtable stores a boxed index, which is converted back through
							// its string form.
							TagData playerData = TagDataList[System.Convert.ToInt32(tempNeedToTagIn[AI_Type.TANK].ToString())];
							PerformTagInTagOut(playerData);
						}
						else if((forcedTagInRequest & (int)AI_Type.DPS) != 0)
						{
							if(playing.type!=AI_Type.NIGHT_WATCHMAN)
							{
								TagData playerData = TagDataList[System.Convert.ToInt32(tempNeedToTagIn[AI_Type.DPS].ToString())];
								PerformTagInTagOut(playerData);
							}
							
						}
						else if((forcedTagInRequest & (int)AI_Type.NIGHT_WATCHMAN) != 0)
						{					
							TagData playerData = TagDataList[System.Convert.ToInt32(tempNeedToTagIn[AI_Type.NIGHT_WATCHMAN].ToString())];
							PerformTagInTagOut(playerData);
						}
						else if((forcedTagInRequest & (int)AI_Type.NORMAL) != 0 && playing.type!=AI_Type.NIGHT_WATCHMAN)
						{
							TagData playerData = TagDataList[System.Convert.ToInt32(tempNeedToTagIn[AI_Type.NORMAL].ToString())];
							PerformTagInTagOut(playerData);
						}
					}
				}
			}
		}
	}	
	
	/// <summary>
	/// Rebuilds nonPlaying first. With no candidate it returns null, and with one it returns that
	/// one. With several, it prefers robots never tagged in (TagInCount 0). If all have tagged in
	/// before, it makes a random pick with the low-health rule.
	/// </summary>
	public TagData GetNextPlayerToTagIn()
	{
		TagData returnValue = null;
		
		EvaluateNonPlaying();
		
		if(nonPlaying != null && nonPlaying.Count > 0)
		{
			if(nonPlaying.Count > 1)
			{
				tempRemainingList_1.Clear();
				tempRemainingList_2.Clear();
				
				for(int i = 0; i < nonPlaying.Count; i++)
				{
					if(TagDataList[nonPlaying[i]].TagInCount == 0)
					{
						tempRemainingList_1.Add(nonPlaying[i]);
					}
				}
				
				if(tempRemainingList_1.Count > 0)
				{
					if(tempRemainingList_1.Count > 1)
					{
						returnValue = GetRandomPlayerToTagIn(tempRemainingList_1);
					}
					else
					{
						returnValue = TagDataList[tempRemainingList_1[0]];
					}
				}
				else
				{
					returnValue = GetRandomPlayerToTagIn(nonPlaying,true);
				}
			}
			else
			{
				returnValue = TagDataList[nonPlaying[0]];
			}
		}

		return returnValue;
	}
	
	/// <summary>
	/// With bLowHealthCheck, it finds the lowest current health. isLH turns true on a tie with the
	/// lowest found so far, or when the new lowest is a TANK, and false when the new lowest is
	/// another type. If isLH ends false, the lowest-health robot is returned; otherwise a random
	/// pick is made.
	/// </summary>
	private TagData GetRandomPlayerToTagIn(List<int> remainingList,bool bLowHealthCheck = false)
	{
		TagData returnValue = null;
		
		if(remainingList != null && remainingList.Count > 0)
		{
			returnValue = TagDataList[remainingList[0]];
			
			if(remainingList.Count > 1)
			{
				bool isLH = false;
				
				TagData LHdTagData = null;
				if(bLowHealthCheck)
				{
					for(int i = 0; i < remainingList.Count; i++)
					{
						if(LHdTagData == null)
						{
							LHdTagData = TagDataList[remainingList[i]];
						}
						for(int j = i+1;j < remainingList.Count; j++)
						{
							float value = TagDataList[remainingList[j]].player.m_acRobot.HealthSystemReference.CurrentHealth;
							if(TagDataList[remainingList[j]].player.m_acRobot.HealthSystemReference.CurrentHealth == LHdTagData.player.m_acRobot.HealthSystemReference.CurrentHealth)
							{
								isLH = true;
								break;
							}
							if(TagDataList[remainingList[j]].player.m_acRobot.HealthSystemReference.CurrentHealth
								< LHdTagData.player.m_acRobot.HealthSystemReference.CurrentHealth)
							{
								LHdTagData = TagDataList[remainingList[j]];
								
								isLH = (LHdTagData.type == AI_Type.TANK)? true : false;
							}
						}
					}
				}
				
				if(!bLowHealthCheck || (bLowHealthCheck && isLH))
				{
					// The roll is Random.value times 100, floored. The buckets are floor(100/n)
					// wide. With 3 candidates, the thresholds are 33, 66 and 99: a roll of 0 to 33
					// picks index 0, 34 to 66 picks 1, and 67 to 99 picks 2. A roll of 100 matches
					// no bucket and keeps index 0.
					float randomNumber = (float)System.Math.Floor(Random.value * 100);
					float rangeDiv = (float)System.Math.Floor(100/(float)remainingList.Count);
					
					int index = 0;
					for(int i = 0; i < remainingList.Count; i++)
					{
						float value = (rangeDiv * (i+1));
						if(randomNumber <= value)
						{
							index = i;
							break;
						}
					}
					
					returnValue = TagDataList[remainingList[index]];
					
					if(returnValue.type == AI_Type.TANK)
					{
						// A TANK picked while its special level is below 1 is replaced by a random
						// other candidate.
						if((int)returnValue.player.m_acRobot.BattleMeter.mCurrentSplevel < 1)
						{
							TagData anotherOne = GetAnotherPlayerToTagIn(remainingList,index);
							if(anotherOne != null)
							{
								return anotherOne;
							}
						}
					}
				}
				else
				{
					returnValue = LHdTagData;
				}
			}
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// tankIndex is a position in remainingList, not a roster index. With two entries, it returns
	/// the other one. With more, it uses the same bucket roll as above, and a roll past the last
	/// threshold falls back to the first remaining entry.
	/// </summary>
	private TagData GetAnotherPlayerToTagIn(List<int> remainingList,int tankIndex)
	{
		TagData returnValue = null;
		
		if(remainingList != null && remainingList.Count > 0)
		{
			returnValue = TagDataList[remainingList[0]];
			
			if(remainingList.Count > 1)
			{
				tempRemainingList_2.Clear();
				for(int i = 0; i < remainingList.Count; i++)
				{
					if(tankIndex != i)
					{
						tempRemainingList_2.Add(remainingList[i]);
					}
				}
				
				returnValue = TagDataList[tempRemainingList_2[0]];
				
				if(tempRemainingList_2.Count > 1)
				{
					
						float randomNumber = (float)System.Math.Floor(Random.value * 100);
						float rangeDiv = (float)System.Math.Floor(100/(float)tempRemainingList_2.Count);
						
						for(int i = 0; i < tempRemainingList_2.Count; i++)
						{
							float value = (rangeDiv * (i+1));
							if(randomNumber <= value)
							{
								return TagDataList[tempRemainingList_2[i]];
							}
						}
				}
			}
		}
		
		return returnValue;
	}
	
	
	
	/// <summary>
	/// With nothing playing, it only marks the entry as playing and calls no SwapRobot, which sets
	/// up the first robot. Otherwise it tags out the current robot, tags in the new one and asks
	/// TagTeamController to swap to it, with GetOut as the default next state.
	/// </summary>
	public void PerformTagInTagOut(TagData tagInData,CharacterState nextState = CharacterState.GetOut)
	{
		bool isClaimingFirstCharacter = (playing == null);
		if(playing != null)
		{
			playing.TagOut();
		}
		
		tagInData.TagIn();
		SetPlaying(tagInData);
		
		if(!isClaimingFirstCharacter)
		{
			TagTeamController.GetInstance().SwapRobot(playing.player.type,playing.player.robotIndex, nextState);
		}
	}
	
	
	private void SetPlaying(TagData player)
	{
		player.bIsPlaying = true;
		playing = player;
		
		// nonPlaying must be rebuilt here so the new player drops out of the candidate list.
		EvaluateNonPlaying();
		
		tempRemainingList_1.Clear();
		tempRemainingList_2.Clear();
	}
	
	public void EvaluateNonPlaying()
	{
		if(nonPlaying != null)
		{
			nonPlaying.Clear();

			for(int i = 0; i < TagDataList.Count; i++)
			{		
				if(!TagDataList[i].bIsPlaying && !TagDataList[i].player.m_acRobot.HealthSystemReference.WillDie())
				{
					nonPlaying.Add(i);
				}
			}
		}
	}
	
	/// <summary>
	/// Unlike the finalizer, this always clears the statics. The next Instance access then looks up
	/// or creates the controller again.
	/// </summary>
	void OnDestroy()
	{
		if(TagDataList != null)
		{
			for(int i = 0;i < TagDataList.Count; i++)
			{
				TagDataList[i].Reset();
				TagDataList[i] = null;
			}
			
			TagDataList.Clear();
			TagDataList = null;
		}
		
		if(tempRemainingList_1 != null)
		{
			tempRemainingList_1.Clear();
			tempRemainingList_1 = null;
		}
		
		if(tempRemainingList_2 != null)
		{
			tempRemainingList_2.Clear();
			tempRemainingList_2 = null;
		}
		
		
		tagging_params = null;
		
		playing = null;
						
		instance = null;
	}
}
