/*
 * Runs one fighting robot's move state machine and moves the robot by root motion. A second
 * instance controls the opponent, and each calls the other's SetState for reactions, special moves
 * and wins. Frame data read from text assets fills animInfoList, indexed by the integer value of
 * CharacterState, and every timing, range, damage and gauge rule reads from that table. Each
 * frame, Update faces the opponent, fires hit frames, settles combos and readiness, follows
 * nextState when a clip ends and replays buffered input. LateUpdate then applies root motion,
 * limited by capsule casts. SetState is the single entry point for state changes.
 */
using UnityEngine;
using System;

public class AnimationController : MonoBehaviour
{
	public float CHIncreasedHealth=1;  
	public float CHDamageFactor=1; // Cheat for damage.
	public float CHSPDamageFactor=1;
	/// <summary>
	/// Multiplies every battle gauge increment made by UpdateBGPNormal and by the special-reaction
	/// branch of UpdateBGPSpecial.
	/// </summary>
	public float CHBGFactor=1;
	public float CHHealthRegenFactor;
	/// <summary>
	/// Extra speed factor for a reaction clip. SetState multiplies it onto the clip speed only for
	/// rightpunchreaction and rightlowercutreaction, and only while the opponent is in the matching
	/// attack.
	/// </summary>
	public float AnimFactor=1;
	public float CH_Easy_DamageFactor=1; // In Easy Mode Damage factor applied to Successful attacks. only for Practice and playbacks.
	/// <summary>
	/// Starts at Light_On, so the SetLightState(Light_On) call in Start and Tag_Setup plays nothing
	/// unless the state has already changed. The light clip plays only on a real change.
	/// </summary>
	private Light_State LState=Light_State.Light_On;

	/// <summary>
	/// Cleared by every SetState that gets past its checks. CheckReadyToActState sets it again once
	/// clip time reaches animOverFrameTime, and ProcessBufferState replays buffered input only
	/// while it is true.
	/// </summary>
	private bool bIsReadyToAct=true;
	public bool IsReadyToAct 
	{
		get{ return bIsReadyToAct;}
		set { bIsReadyToAct = value; }
	}
	/// <summary>
	/// Guards ShowScreen("WinScreen"). StateTransition keeps reaching the Win and FallDown branches
	/// every frame after the clip has stopped, and this flag makes the screen open only once.
	/// </summary>
	private bool WinScreenCalled;
	private AnimationState animState;
	/// <summary>
	/// Seconds a buffered state stays valid. Assigning BufferedState stamps bufferFlushTime as the
	/// current time plus this value, so input is dropped 0.5 s after it is buffered.
	/// </summary>
	private float TIME_LIMIT_FOR_BUFFERED_STATE=0.5f;

	/// <summary>
	/// state starts at Intro. lastState holds the state that was left, and both SetState and
	/// EnsureMPDistance write it.
	/// </summary>
	private CharacterState lastState, state = CharacterState.Intro;
	private GameObject opponent;
	private CharacterState bufferedState = CharacterState.None;
	private float bufferFlushTime;
	private float ComboDamageMultiplier=1;

	public RootMotionComputer rootMotionComputer;
	private CollisionController opponentCollisionController;
	private AnimationController opponentAnimController;
	
	/// <summary>
	/// Starts as a fresh Stamina object. The StaminaRef setter can replace it, and IsStaminaLow
	/// reads whichever instance is current.
	/// </summary>
	private Stamina staminaRef = new Stamina();
	private Transform myPivot;
	/// <summary>
	/// Counts hits that landed while the opponent was not block-reacting. IncrementMyComboCount
	/// stops at MaxComboMoves, and CheckForComboHit reports the count and resets it to 0 once the
	/// opponent leaves reaction.
	/// </summary>
	private short comboCounter=1;
	private float attackRange = 2f;
	/// <summary>
	/// One-frame extra local offset. MovementUsingRootMotion adds it to the root motion and zeroes
	/// it, and the opponent's controller writes it here to push this robot when that robot is
	/// blocked by the ring.
	/// </summary>
	public Vector3 dashBackValue = Vector3.zero;
	/// <summary>
	/// With dashBackTime = 5/30 ≈ 0.167 s, SetState computes dashBackRate = dashBackDistance /
	/// dashBackTime. A 0.5 dash distance gives 3 units per second, applied only during the first
	/// 0.167 s of the clip.
	/// </summary>
	private float dashBackTime = (float)(5.0/30.0); //5 frames @ 30 fps.
	
	/// <summary>
	/// Last damage figure computed in UpdateHealthAndBGWhenReactionSet before the attacker's buff
	/// multiplier is applied.
	/// </summary>
	private float m_fDamageVal;
	[SerializeField] private RobotConfig robotConfiguration;
	private RobotHealthSystem m_objHealthSystem;
	private SpecialCamera m_objSpecialCamera;
	private Camera m_camSpCam;
	private BattleGauge battleGauge;

	private const short MaxComboMoves = 5;
	
	public AnimationController()
	{  
	}

	public AnimationControllerObserver observer;

	/// <summary>
	/// One slot per CharacterState value, used as the index. UpdateAnimationSpeed reads slots 1 to
	/// 68, so every one of them must hold an AnimationInfo before Start runs.
	/// </summary>
	public AnimationInfo[] animInfoList = new AnimationInfo[69];
	/// <summary>
	/// Names for the rows of the general frame file, by position. The n-th data row gets entry n,
	/// so the file's row order must match this list, and it may hold at most 53 data rows. Index 20
	/// (leftpunch) and index 40 (leftpunchreaction) are the offsets GetReactionState relies on.
	/// </summary>
	private string[] anim_name_list = new string[]{string.Empty, "stance", "forward", "leftforwardfar", "rightforwardfar", 
												"backward", "dashforward", "dashbackward", "dodgeleft", "dodgeright", 
												"forwardblock", "backwardblock", "getup", "falldown", "corpse",
												"weakstance", "getin", "getoutchest", "getoutback", "getout", 
												"leftpunch", "rightpunch", "leftuppercut", "righthook", "lowerlefthook",
												"rightlowercut", "doubleuppercut", "aggressiverightpunch", "powerfulrighthook", "powerfulturbo",
                                                "upperblock",
												"leftpunchblockreaction", "rightpunchblockreaction", "leftuppercutblockreaction", "righthookblockreaction", "lowerlefthookblockreaction",
												"rightlowercutblockreaction", "doubleuppercutblockreaction", "aggressiverightpunchblockreaction", "powerfulrighthookblockreaction",
												"leftpunchreaction", "rightpunchreaction", "leftuppercutreaction", "righthookreaction", "lowerlefthookreaction",
												"rightlowercutreaction", "doubleuppercutreaction", "aggressiverightpunchreaction", "powerfulrighthookreaction", "powerfulturboreaction",
                                                "knockdown",
												"infighttaunt", string.Empty };
	//let CharacterState.Intro = 52

	/// <summary>
	/// This is to be called by the SetupGame. So that animation controller can load the animation info used everywhere else in the game.
	/// </summary>
	public void AnimationInfoLoader()
	{
		// HitReachType and HealthSystemReference must be set before this runs. Both the reach
		// bonus and animOverFrameTime read them, and a missing health system throws on the first
		// row.
		TextAsset framedata=(TextAsset)AssetBundles.LoadResource("data/anim_frame/framedata", null, typeof(TextAsset));

		string []lines = framedata.text.Split(new char[]{'\n'});
		// Counts only data rows, so comment and blank lines do not use up slots. Column 0 of a
		// general row is never read; its name comes from anim_name_list.
		int animationIndex = 0;
		foreach (string line in lines)
		{
			//skip lines with # and empty lines
			if (!line.StartsWith("#") && line.Trim() != String.Empty)
			{
				// Columns 1 to 19 are read by position, so a row with fewer than 20
				// comma-separated fields throws IndexOutOfRangeException.
				string []animParams = line.Split(new char[]{','});
				animInfoList[animationIndex]= new AnimationInfo();
				
				animInfoList[animationIndex].animName=anim_name_list[animationIndex];
				// nextState is parsed by enum member name, and a name that is not in
				// CharacterState throws.
				animInfoList[animationIndex].nextState=(CharacterState)Enum.Parse(typeof(CharacterState), animParams[1]);
				animInfoList[animationIndex].hitRange=Convert.ToSingle(animParams[2]);
				
				// The reach bonus applies only to rows with a positive hitRange, so non-attacking
				// rows stay at zero. Medium adds 0.22 and Long adds 0.36; for example, 1.5 with
				// Long becomes 1.86.
				if(this.HitReachType == RobotHitReachType.Medium && animInfoList[animationIndex].hitRange > 0.0f)
				{
					animInfoList[animationIndex].hitRange += 0.22f;
				}
				if(this.HitReachType == RobotHitReachType.Long && animInfoList[animationIndex].hitRange > 0.0f)
				{
					animInfoList[animationIndex].hitRange += 0.36f;
				}

				// Converts the hit frame number at 30 fps to seconds. Frame 9 becomes 0.3 s, which
				// CheckForHitFrame compares against clip time.
				animInfoList[animationIndex].hitFrameTime=Convert.ToInt16(animParams[3])/30.0f;
				animInfoList[animationIndex].hitDist=Convert.ToSingle(animParams[4]);
				
				// hitDist gets the same bonus as hitRange, and again only when it is positive.
				if(this.HitReachType == RobotHitReachType.Medium && animInfoList[animationIndex].hitDist > 0.0f)
				{
					animInfoList[animationIndex].hitDist += 0.22f;
				}
				if(this.HitReachType == RobotHitReachType.Long && animInfoList[animationIndex].hitDist > 0.0f)
				{
					animInfoList[animationIndex].hitDist += 0.36f;
				}

				animInfoList[animationIndex].damageVal=Convert.ToSingle(animParams[5]);
				animInfoList[animationIndex].blockDamageVal=Convert.ToSingle(animParams[6]);
				animInfoList[animationIndex].animOverFrame_normal=Convert.ToInt16(animParams[7]);
				animInfoList[animationIndex].animOverFrame_fast=Convert.ToInt16(animParams[8]);
				// Interpolates between the normal and fast end frames by robot speed: normal -
				// (normal - fast) / MaxSpeed * Speed, then divided by 30. With normal 30, fast 20,
				// MaxSpeed 10 and Speed 5 this gives 25 frames, about 0.833 s. At full speed the
				// result equals the fast frame count.
				animInfoList[animationIndex].animOverFrameTime = (animInfoList[animationIndex].animOverFrame_normal - (animInfoList[animationIndex].animOverFrame_normal - animInfoList[animationIndex].animOverFrame_fast) / APS.MaxSpeed * m_objHealthSystem.APS_Actual.Speed) / 30.0f;				
				animInfoList[animationIndex].reactOverFrame=Convert.ToInt16(animParams[9]);
				// Uses 0.033 s per frame. A reactOverFrame of 10 gives 0.33 s of the current clip
				// that must pass before IsReadyToReactState lets a new reaction interrupt it.
				animInfoList[animationIndex].reactOverFrameTime = animInfoList[animationIndex].reactOverFrame * 0.033f;
				animInfoList[animationIndex].bgp=Convert.ToSingle(animParams[10]);
				animInfoList[animationIndex].requiredStamina=Convert.ToSingle(animParams[11]);
				animInfoList[animationIndex].animSpeed=Convert.ToSingle(animParams[12]);
				// General rows never shrink the capsule. Here column 13 holds the dash-back
				// distance, while in the unique file column 13 holds the capsule flag.
				animInfoList[animationIndex].bCapsuleReduction = false;

				animInfoList[animationIndex].dashBackDistance=(float)Convert.ToDouble(animParams[13]);
				animInfoList[animationIndex].PartDamageContribution[0]=(float)Convert.ToDouble(animParams[14]);
				animInfoList[animationIndex].PartDamageContribution[1]=(float)Convert.ToDouble(animParams[15]);
				animInfoList[animationIndex].PartDamageContribution[2]=(float)Convert.ToDouble(animParams[16]);
				animInfoList[animationIndex].PartDamageContribution[3]=(float)Convert.ToDouble(animParams[17]);
				animInfoList[animationIndex].PartDamageContribution[4]=(float)Convert.ToDouble(animParams[18]);
				animInfoList[animationIndex].PartDamageContribution[5]=(float)Convert.ToDouble(animParams[19]);

				animationIndex++;
			}
		}
		// Runs after the general pass and overwrites the slots listed in
		// RobotConfiguration.UniqueAnimNames. Reaction overrides are loaded only outside tag mode.
		UniqueAnimInfoLoader();

		if(!Globals.isTagMode)
		{
			UniqueReactionInfoLoader();
		}
	}
	/// <summary>
	/// Caches the unique file's lines. Both unique loaders and any repeat calls share the text,
	/// which is loaded on first use.
	/// </summary>
	string[] dataLines = null;
	/// <summary>
	/// For each key in UniqueAnimNames, scans every data row and fills slot (int)key from each row
	/// whose column 0 equals the mapped name. When several rows match, the last one wins. When none
	/// match, the slot keeps its general data. Cost is keys × rows.
	/// </summary>
	private void UniqueAnimInfoLoader()
	{
		if( dataLines == null)
		{
			TextAsset frameData = (TextAsset)AssetBundles.LoadResource("data/anim_frame/unique_framedata",null,typeof(TextAsset));
			dataLines = frameData.text.Split(new char[]{'\n'});
		}
		foreach(CharacterState key in RobotConfiguration.UniqueAnimNames.Keys)
		{
			int animationIndex = (int)key;
			string animName = RobotConfiguration.UniqueAnimNames[key];
			foreach (string line in dataLines)
			{
				//skip lines with # and empty lines
				if (!line.StartsWith("#") && line.Trim() != String.Empty)
				{
					string []animParams = line.Split(new char[]{','});
					// String.Compare here is case-sensitive, so the name in the file must match
					// the RobotConfiguration entry exactly.
					if(System.String.Compare(animName, animParams[0]) == 0 )
					{
						animInfoList[animationIndex] = new AnimationInfo();
						animInfoList[animationIndex].animName=animName;
						animInfoList[animationIndex].nextState=(CharacterState)Enum.Parse(typeof(CharacterState), animParams[1]);
						animInfoList[animationIndex].hitRange=Convert.ToSingle(animParams[2]);
						
						if(this.HitReachType == RobotHitReachType.Medium && animInfoList[animationIndex].hitRange > 0.0f)
						{
							animInfoList[animationIndex].hitRange += 0.22f;
						}
						if(this.HitReachType == RobotHitReachType.Long && animInfoList[animationIndex].hitRange > 0.0f)
						{
							animInfoList[animationIndex].hitRange += 0.36f;
						}
						
						animInfoList[animationIndex].hitFrameTime=Convert.ToInt16(animParams[3])/30.0f;
						animInfoList[animationIndex].hitDist=Convert.ToSingle(animParams[4]);
						
						if(this.HitReachType == RobotHitReachType.Medium && animInfoList[animationIndex].hitDist > 0.0f)
						{
							animInfoList[animationIndex].hitDist += 0.22f;
						}
						if(this.HitReachType == RobotHitReachType.Long && animInfoList[animationIndex].hitDist > 0.0f)
						{
							animInfoList[animationIndex].hitDist += 0.36f;
						}

						animInfoList[animationIndex].damageVal=Convert.ToSingle(animParams[5]);
						animInfoList[animationIndex].blockDamageVal=Convert.ToSingle(animParams[6]);
						animInfoList[animationIndex].animOverFrame_normal=Convert.ToInt16(animParams[7]);
						animInfoList[animationIndex].animOverFrame_fast=Convert.ToInt16(animParams[8]);
						animInfoList[animationIndex].animOverFrameTime = (animInfoList[animationIndex].animOverFrame_normal - (animInfoList[animationIndex].animOverFrame_normal - animInfoList[animationIndex].animOverFrame_fast) / APS.MaxSpeed * m_objHealthSystem.APS_Actual.Speed) / 30.0f;				
						animInfoList[animationIndex].reactOverFrame=Convert.ToInt16(animParams[9]);
						animInfoList[animationIndex].reactOverFrameTime = animInfoList[animationIndex].reactOverFrame * 0.033f;
						animInfoList[animationIndex].bgp=Convert.ToSingle(animParams[10]);
						animInfoList[animationIndex].requiredStamina=Convert.ToSingle(animParams[11]);
						animInfoList[animationIndex].animSpeed=Convert.ToSingle(animParams[12]);
						// Column 13 must be a boolean literal such as True or False, otherwise
						// Convert throws. Dash-back is forced to 0, so SetState computes a
						// dashBackRate of 0 for unique moves.
						animInfoList[animationIndex].bCapsuleReduction= Convert.ToBoolean(animParams[13]);
						animInfoList[animationIndex].dashBackDistance=0;

						animInfoList[animationIndex].PartDamageContribution[0]=(float)Convert.ToDouble(animParams[14]);
						animInfoList[animationIndex].PartDamageContribution[1]=(float)Convert.ToDouble(animParams[15]);
						animInfoList[animationIndex].PartDamageContribution[2]=(float)Convert.ToDouble(animParams[16]);
						animInfoList[animationIndex].PartDamageContribution[3]=(float)Convert.ToDouble(animParams[17]);
						animInfoList[animationIndex].PartDamageContribution[4]=(float)Convert.ToDouble(animParams[18]);
						animInfoList[animationIndex].PartDamageContribution[5]=(float)Convert.ToDouble(animParams[19]);
					}
			   }
			}
		}
	}

	/// <summary>
	/// Same scan as UniqueAnimInfoLoader, keyed by UniqueReactionNames, but it does not add the
	/// HitReachType bonus to hitRange or hitDist. AnimationInfoLoader calls it only outside tag
	/// mode.
	/// </summary>
	public void UniqueReactionInfoLoader()
	{
		if( dataLines == null)
		{
			TextAsset frameData = (TextAsset)AssetBundles.LoadResource("data/anim_frame/unique_framedata",null,typeof(TextAsset));
			dataLines = frameData.text.Split(new char[]{'\n'});
		}
		foreach(CharacterState key in RobotConfiguration.UniqueReactionNames.Keys)
		{
			int animationIndex = (int)key;
			string animName = RobotConfiguration.UniqueReactionNames[key];
			foreach (string line in dataLines)
			{
				//skip lines with # and empty lines
				if (!line.StartsWith("#") && line.Trim() != String.Empty)
				{
					string []animParams = line.Split(new char[]{','});
					if(System.String.Compare(animName, animParams[0]) == 0 )
					{
						animInfoList[animationIndex] = new AnimationInfo();
						animInfoList[animationIndex].animName=animName;
						animInfoList[animationIndex].nextState=(CharacterState)Enum.Parse(typeof(CharacterState), animParams[1]);
						animInfoList[animationIndex].hitRange=Convert.ToSingle(animParams[2]);
						
						animInfoList[animationIndex].hitFrameTime=Convert.ToInt16(animParams[3])/30.0f;
						animInfoList[animationIndex].hitDist=Convert.ToSingle(animParams[4]);
						
						animInfoList[animationIndex].damageVal=Convert.ToSingle(animParams[5]);
						animInfoList[animationIndex].blockDamageVal=Convert.ToSingle(animParams[6]);
						animInfoList[animationIndex].animOverFrame_normal=Convert.ToInt16(animParams[7]);
						animInfoList[animationIndex].animOverFrame_fast=Convert.ToInt16(animParams[8]);
						animInfoList[animationIndex].animOverFrameTime = (animInfoList[animationIndex].animOverFrame_normal - (animInfoList[animationIndex].animOverFrame_normal - animInfoList[animationIndex].animOverFrame_fast) / APS.MaxSpeed * m_objHealthSystem.APS_Actual.Speed) / 30.0f;				
						animInfoList[animationIndex].reactOverFrame=Convert.ToInt16(animParams[9]);
						animInfoList[animationIndex].reactOverFrameTime = animInfoList[animationIndex].reactOverFrame * 0.033f;
						animInfoList[animationIndex].bgp=Convert.ToSingle(animParams[10]);
						animInfoList[animationIndex].requiredStamina=Convert.ToSingle(animParams[11]);
						animInfoList[animationIndex].animSpeed=Convert.ToSingle(animParams[12]);
						animInfoList[animationIndex].bCapsuleReduction= Convert.ToBoolean(animParams[13]);
						animInfoList[animationIndex].dashBackDistance=0;

						animInfoList[animationIndex].PartDamageContribution[0]=(float)Convert.ToDouble(animParams[14]);
						animInfoList[animationIndex].PartDamageContribution[1]=(float)Convert.ToDouble(animParams[15]);
						animInfoList[animationIndex].PartDamageContribution[2]=(float)Convert.ToDouble(animParams[16]);
						animInfoList[animationIndex].PartDamageContribution[3]=(float)Convert.ToDouble(animParams[17]);
						animInfoList[animationIndex].PartDamageContribution[4]=(float)Convert.ToDouble(animParams[18]);
						animInfoList[animationIndex].PartDamageContribution[5]=(float)Convert.ToDouble(animParams[19]);
					}
			   }
			}
		}
	}

	private Transform myTransform;
	private Rigidbody rb;

	private LayerMask lmOpponent = new LayerMask();
	private LayerMask lmRing = new LayerMask();
	/// <summary>
	/// SetState sets this to 20 while in Intro and to 7 otherwise. MovementUsingRootMotion drops
	/// any step that would leave the robots this far apart or farther.
	/// </summary>
	private float MAX_DISTANCE_BETWEEN_ROBOTS = 7.0f;
	/// <summary>
	/// Horizontal spacing that EnsureMPDistance restores when the robots overlap.
	/// </summary>
	private float MIN_DISTANCE_BETWEEN_ROBOTS = 1.5f;
	private const float MAX_DISTANCE_BETWEEN_ROBOTS_NORMAL = 7.0f;
	private const float MAX_DISTANCE_BETWEEN_ROBOTS_HIGHER = 20.0f;

    void Awake()
    {
		// Reuses an existing Rigidbody or adds one, then makes it kinematic. Physics therefore
		// never moves the robot; only MovementUsingRootMotion and direct transform writes do.
		rb = GetComponent<Rigidbody>();
		if(rb == null) 
		{
			rb = this.gameObject.AddComponent<Rigidbody>();
		}
		rb.isKinematic = true;

		// Single-layer masks: the opponent cast hits only CharacterCapsule colliders, and the edge
		// casts hit only Ring colliders.
		lmOpponent.value = 1 << LayerMask.NameToLayer("CharacterCapsule");
		lmRing.value = 1 << LayerMask.NameToLayer("Ring");

		myTransform = transform;
		MAX_DISTANCE_BETWEEN_ROBOTS = MAX_DISTANCE_BETWEEN_ROBOTS_NORMAL;

		if(Debug.isDebugBuild)
		{
			Debug.Log(" --------------- Loading AnimController --------------------" );
		}

	}

	private InGameController hIGM;
	private RobotHitReachType m_hitReachType;
	private ePlayerType m_ePlayerType;
	private NewAIController m_objAIComponent;

	// Use this for initialization
	void Start()
	{
		// Finds scene objects by exact name. If ingame_menu or Game Camera is missing, this throws
		// before any other setup runs.
		hIGM = GameObject.Find("ingame_menu").GetComponent<InGameController>();
		m_objGameCamera = GameObject.Find("Game Camera").GetComponent<GameCamera>();

		// Player type comes from the object name. If the name contains neither Player_ nor
		// Opponent_, m_ePlayerType keeps its default value.
		if(myTransform.name.Contains("Player_"))
		{
			m_ePlayerType = ePlayerType.USER_ROBOT;
		}
		else if(myTransform.name.Contains("Opponent_"))
		{
			m_ePlayerType = ePlayerType.OPPONENT_ROBOT;
		}
		// m_isFirstHitDone is static, so each robot's Start resets it for both. The first reaction
		// after that shows the first-attack banner once.
		m_isFirstHitDone = false;

		if(!Globals.isTagMode)
		{
			// Outside tag mode, strips position curves and caches child 0 as the light pivot. It
			// also records the collider radius that SetDefaultCapsuleRadius restores later; the
			// collider must be a CapsuleCollider or the cast throws.
			AnimationController.ClearPositionCurves(myTransform);
			myPivot= myTransform.GetChild(0);	
			defaultCapsuleRadius = ((CapsuleCollider)GetComponent<Collider>()).radius;
			SetLightState(Light_State.Light_On);				
		}
		// Requires animInfoList to be loaded already, because it reads slots 1 to 68.
		UpdateAnimationSpeed();

	}
	/// <summary>
	/// Tag-mode version of the Start setup, using transform directly. It does not look up the game
	/// camera and does not set clip speeds.
	/// </summary>
	public void Tag_Setup()
	{
		hIGM = GameObject.Find("ingame_menu").GetComponent<InGameController>();
		if(transform.name.Contains("Player_"))
		{
			m_ePlayerType = ePlayerType.USER_ROBOT;
		}
		else if(transform.name.Contains("Opponent_"))
		{
			m_ePlayerType = ePlayerType.OPPONENT_ROBOT;
		}
		m_isFirstHitDone = false;

		AnimationController.ClearPositionCurves(transform);
		myPivot= transform.GetChild(0);	
		defaultCapsuleRadius = ((CapsuleCollider)GetComponent<Collider>()).radius;
		SetLightState(Light_State.Light_On);				
	}
	
	// Update is called once per frame
	void Update()
	{
		if(Globals.isTagMode)
		{
			// In tag mode the robot does nothing until TagTeamController reports loading complete.
			if(!TagTeamController.b_LoadingCompleted)
				return;
		}
		// Turns to face the opponent while walking, attacking, dodging or dashing. It skips this
		// while the opponent dodges, so a dodge is not tracked. Flattening y keeps the rotation to
		// yaw only.
		if( IsInMovement || IsInMovementSingleStep() || IsInAction() || IsInDodge() || IsInDash())
		{
			//if TAP opponent dodging, dont look
			if(!opponentAnimController.IsInDodge())
			{
				opp_pos = Opponent.transform.position;
				opp_pos.y = myTransform.position.y;
				myTransform.LookAt(opp_pos);
			}
		}
		// Stopping the win clip makes StateTransition see no clip playing, so its Win branch ends
		// the fight early.
		if(state == CharacterState.Win && CheckForWinSkip())
		{
			GetComponent<Animation>().Stop();
		}
		// Hit frames are checked before readiness and before StateTransition can replace
		// animState, so the hit window uses the clip that was playing this frame.
		CheckForHitFrame();
		CheckForComboHit();
		CheckReadyToActState();
		StateTransition();
		ProcessBufferState();
		
	}
	
	
	
	void LateUpdate()
	{
		Vector3 capPos = myTransform.position;
		// Root motion is applied after Update has finished this frame's state changes.
		MovementUsingRootMotion();
	}
	
	
	public void SetState(CharacterState value, float fadeLength=0.1f)
	{
		#region Set state when same state passes is to repeat animation eg. stance
		// Re-entering the same looping state is ignored, so a stance loop is not restarted. A
		// non-looping state passed again restarts its clip.
		if (state == value && animState!=null && animState.wrapMode == WrapMode.Loop)
		{
			return;
		}
		#endregion

		if(Globals.isTagMode)
		{
			// In tag mode, every state except get-in and get-out turns root motion back on, and
			// asking for the get-in or get-out state already playing is ignored.
			if(value != CharacterState.GetIn && value != CharacterState.GetOut && value != CharacterState.GetOutBack && value != CharacterState.GetOutChest)
			{
				rootMotionComputer.enabled = true;
			}
			if(IsInGetInGetOut() && state == value)
			{
				return;
			}
		}

		// A new reaction is refused until the current clip has passed its reactOverFrameTime.
		// IsReadyToReactState measures this against the outgoing state.
		if(IsThisReaction(value))
		{
			if(!IsReadyToReactState())
			{
				return;
			}
		}
		
		if(Globals.isTagMode)
		{
			// In tag mode, FallDown and get-in/get-out states skip the zero-health check. Any
			// other state may be rewritten (for example GetUp to Corpse) or cancelled by it.
			if(value != CharacterState.FallDown && value != CharacterState.GetIn && value != CharacterState.GetOut && value != CharacterState.GetOutBack && value != CharacterState.GetOutChest && !CheckIfHealthIsZeroInSetState(ref value))
			{
				return;
			}
		}
		else 
		{
			if (!CheckIfHealthIsZeroInSetState(ref value))
				return;
		}

		if(lastState != state )
			lastState = state;
		
		//snap towards opp.
		if(value != CharacterState.Intro)
		{
			opp_pos = Opponent.transform.position;
			opp_pos.y = myTransform.position.y;
			myTransform.LookAt(opp_pos);
		}
		// IsAttackAbleToHit compares against this distance as captured at the state change, not
		// the live distance.
		dist_between_on_state_change = Vector3.Distance(myTransform.position, opponent.transform.position);

		if (value == CharacterState.Intro)
		{
			MAX_DISTANCE_BETWEEN_ROBOTS = MAX_DISTANCE_BETWEEN_ROBOTS_HIGHER;
		}
		else
		{
			MAX_DISTANCE_BETWEEN_ROBOTS = MAX_DISTANCE_BETWEEN_ROBOTS_NORMAL;
		}

		// A counter hit is a reaction set while this robot's own attack is still active. The
		// banner and statistics credit the other robot.
		if(IsInAction() && IsThisReaction(value))
		{
			if(value == CharacterState.SpecialMove1Reaction || value == CharacterState.SpecialMove2Reaction || value == CharacterState.SpecialMove3Reaction)
			{
				if(m_ePlayerType == ePlayerType.USER_ROBOT)
				{
					hIGM.GameEventsScreenHandle.ShowOpponentSpecialCounterHit();
					FightAnalysisData.Instance.CounterWithSPAttk(ePlayerType.OPPONENT_ROBOT);
				}
				else if(m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
				{
					hIGM.GameEventsScreenHandle.ShowPlayerSpecialCounterHit();
					FightAnalysisData.Instance.CounterWithSPAttk(ePlayerType.USER_ROBOT);
				}
			}
			else
			{
				if(m_ePlayerType == ePlayerType.USER_ROBOT)
				{
					hIGM.GameEventsScreenHandle.ShowOpponentCounterHit();
					FightAnalysisData.Instance.CounterWithAttk(ePlayerType.OPPONENT_ROBOT);
				}
				else if(m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
				{
					hIGM.GameEventsScreenHandle.ShowPlayerCounterHit();
					FightAnalysisData.Instance.CounterWithAttk(ePlayerType.USER_ROBOT);
				}
			}
		}
		// This runs before state is updated, so it tests the outgoing state. A block event is
		// therefore recorded when leaving a block reaction.
		if(IsInBlockReaction())
		{
			FightAnalysisData.Instance.BlockEvent(m_ePlayerType);
		}

		//CharacterState to CharacterName.ANIMATION Mapping
		state = value;

		//when robot reaches stance or get up state, reset affected health to current health level.
		//to freeze health
		if(value == CharacterState.Stance || value == CharacterState.GetUp)
		{
			m_objHealthSystem.ResetAffectedHealth();
		}
		
		// If the clip is already playing, CrossFadeQueued with PlayNow starts a fresh copy from
		// time 0 instead of fading to itself. Otherwise a normal crossfade is used and animState
		// points at the clip's own state.
		string animName = animInfoList[(int)state].animName;
		if(GetComponent<Animation>().IsPlaying(animName))
		{
			animState=GetComponent<Animation>().CrossFadeQueued(animName, fadeLength, QueueMode.PlayNow);
		}
		else
		{
			GetComponent<Animation>().CrossFade(animName, fadeLength);
			animState = GetComponent<Animation>()[animName];
		}

		#region drilldown case - tune animation of CharacterState
		// The AnimFactor multiplier is applied on top of the speed UpdateAnimationSpeed set, only
		// for the two matching reaction clips.
		if(opponentAnimController.GetState() == CharacterState.RightLowercut)
		{
			if(String.Compare(animName, "rightlowercutreaction")==0)
			{
				animState.speed *= AnimFactor;
			}
		}
		if(opponentAnimController.GetState() == CharacterState.RightPunch)
		{
			if(String.Compare(animName, "rightpunchreaction")==0)
			{
				animState.speed *= AnimFactor;
			}
		}
		#endregion

		// Restarts the hit-frame window at time 0 for the new clip.
		prevFrameRenderAnimTime = 0;
		
		dashBackRate = this.animInfoList[(int)state].dashBackDistance / dashBackTime;
		// The default radius is restored on every state change. Special moves flagged with
		// bCapsuleReduction shrink it again just below, and any later shrink must come after this
		// call.
		SetDefaultCapsuleRadius();
		if(value == CharacterState.Win)
		{

			if(this.PlayerType == ePlayerType.USER_ROBOT)
			{
				// The result banner is scheduled one second before the win clip ends.
				hIGM.GameEventsScreenHandle.Invoke("ShowYouWin", animState.length-1f);
			}
			else
			{
				hIGM.GameEventsScreenHandle.Invoke("ShowYouLose", animState.length-1f);
			}
		}
		// IsInSpecialMoveSuccess also sets bBUFF_IsSPExecutedOnce when this is the opponent robot.
		if(this.IsInSpecialMoveSuccess() || this.IsInSpecialMoveReaction())
		{
			if (animInfoList[(int)state].bCapsuleReduction)
			{
				ReduceCapsuleRadius();
			}
		}
		// Each accepted state change blocks new actions until CheckReadyToActState sees the clip
		// reach animOverFrameTime.
		IsReadyToAct = false;

		//Update Health and BG when Reaction State is Set
		UpdateHealthAndBGWhenReactionSet();
		if(hIGM.m_objIGTutorialScreen != null)
		{
			hIGM.m_objIGTutorialScreen.UpdateIngameTutorialParam(m_ePlayerType);
		}

		// The observer is notified last, after health, gauge and tutorial updates have run.
		if (observer != null)
			observer.StateSet(state, this);
	}
	public void SetLightState(Light_State value)
	{
		if(value!=LState)
		{
			LState=value;
			if (myPivot.GetComponent<Animation>().GetClipCount() > 0) {
				// Plays the pivot clip named in LightAnimNames under the enum name, for example
				// Light_On. Nothing plays when the pivot has no clips.
				myPivot.GetComponent<Animation>().Play (RobotConfiguration.LightAnimNames [Enum.GetName (typeof(Light_State), LState)]);
			}
		}
	}
	public CharacterState GetState()
	{
		return state;
	}

	public CharacterState GetLastState()
	{
		return lastState;
	}

	public UnityEngine.GameObject Opponent { 
		get { return this.opponent; } 
		set { this.opponent = value; } 
	}

	public AnimationController OppAnimController { 
		get { return this.opponentAnimController; } 
		set { this.opponentAnimController = value; } 
	}
	
	public NewAIController AIHandler { 
		get { return this.m_objAIComponent; } 
		set { this.m_objAIComponent = value; } 
	}

	public BattleGauge BattleMeter { 
		get { return this.battleGauge; } 
		set { this.battleGauge = value; } 
	}

	public Stamina StaminaRef { 
		get { return this.staminaRef; } 
		set { this.staminaRef = value; } 
	}
	
	public RobotConfig RobotConfiguration { 
		get { return robotConfiguration; } 
		set { this.robotConfiguration = value; } 
	}

	public RobotHealthSystem HealthSystemReference { 
		get { return this.m_objHealthSystem; } 
		set { this.m_objHealthSystem = value; } 
	}

	public CharacterState BufferedState { 
		get { return this.bufferedState; } 
		// Every assignment restarts the flush timer, including an assignment of None.
		set { 
			this.bufferedState = value;
			this.bufferFlushTime = Time.time+ TIME_LIMIT_FOR_BUFFERED_STATE;
		} 
	}

	public float AttackRange { 
		get { return this.attackRange; } 
		set { this.attackRange = value; } 
	}

	public SpecialCamera MySpecialCamera { 
		get { return this.m_objSpecialCamera; } 
		set { 
			this.m_objSpecialCamera = value; 
			// Also caches the Camera on the special camera's first child, which MySPCam returns.
			// The special camera must have such a child.
			m_camSpCam = this.m_objSpecialCamera.transform.GetChild(0).GetComponent<Camera>();
		} 
	}

	public Camera MySPCam { 
		get { return this.m_camSpCam; }
	}
	
	/// <summary>
	/// The public setter is write-only. The opponent's controller reads this field directly when
	/// working out the damage this robot inflicts on it.
	/// </summary>
	[SerializeField] private float m_fATTACK_Buff_Multiplier=1.0f;
	public float ATTACK_Buff_Multiplier { set { m_fATTACK_Buff_Multiplier = value ; } }

	public Transform MyPivot 
	{ 
		get {return myPivot;}
	}

	public bool IsInMovement
	{
		get{
			// Relies on enum order: every state from Forward to Backward counts as movement, as
			// does ForwardBlock through BackwardBlock.
			return ( (state >= CharacterState.Forward && state <= CharacterState.Backward) ||
			        (state >= CharacterState.ForwardBlock && state <= CharacterState.BackwardBlock));
		}
	}

	public bool IsInBlock
	{
		get{
			return (state == CharacterState.UpperBlock || state == CharacterState.ForwardBlock || 
			        state == CharacterState.BackwardBlock );
		}
	}

	public bool IsLastStateBlock
	{
		get{
			return (lastState == CharacterState.UpperBlock || lastState == CharacterState.ForwardBlock || 
			        lastState == CharacterState.BackwardBlock );
		}
	}

	public bool IsInLPMidAttack
	{
		get{
			return (state == CharacterState.LeftPunch || state == CharacterState.RightPunch || state == CharacterState.LowerLeftHook);
		}
	}

	public bool IsInHPMidAttack
	{
		get{
			return (state == CharacterState.LeftUppercut || state == CharacterState.AggressiveRightPunch);
		}
	}

	public bool IsInLPFarAttack
	{
		get{
			return (state == CharacterState.RightHook || state == CharacterState.RightLowercut);
		}
	}

	public bool IsInHPFarAttack
	{
		get{
			return (state == CharacterState.PowerfulRightHook || state == CharacterState.DoubleUppercut || state == CharacterState.PowerfulTurbo);
		}
	}

	public bool IsInLPAttack
	{
		get{
			return this.IsInLPMidAttack || this.IsInLPFarAttack;
		}
	}

	public bool IsInHPAttack
	{
		get{
			return this.IsInHPFarAttack || this.IsInHPMidAttack;
		}
	}

	public bool IsAttackAbleToHit
	{
		get{
			// Uses the distance stored at the last state change against the current state's
			// hitRange.
			return (dist_between_on_state_change <= animInfoList[(int)state].hitRange);
		}
	}

	public RobotHitReachType HitReachType
	{
		get{
			return this.m_hitReachType;
		}
		set{
			this.m_hitReachType = value;
		}
	}

	public ePlayerType PlayerType
	{
		get {
			return m_ePlayerType;
		}
	}

	public void InitOtherCompObject()
	{
		// Must run after Opponent is set. CheckForHitFrame needs the opponent's
		// CollisionController fetched here.
		rootMotionComputer = GetComponent<RootMotionComputer>();
		opponentCollisionController=opponent.GetComponent<CollisionController>();
	}

	public bool IsInMovementSingleStep()
	{
		return false;
	}

	public bool IsInGetInGetOut()
	{
		return (state == CharacterState.GetIn || state == CharacterState.GetOut || state == CharacterState.GetOutBack || state == CharacterState.GetOutChest);
	}

	public bool IsThisGetInGetOut(CharacterState s)
	{
		return (s == CharacterState.GetIn || s == CharacterState.GetOut ||s == CharacterState.GetOutBack || s == CharacterState.GetOutChest);
	}

	public bool IsThisGetIn(CharacterState s)
	{
		return (s == CharacterState.GetIn);
	}

	public bool IsThisGetOut(CharacterState s)
	{
		// Range check in enum order. Following the name list order, this spans getoutchest,
		// getoutback and getout.
		return (s >= CharacterState.GetOutChest && s <= CharacterState.GetOut);
	}
	public bool IsInDash()
	{
		return (state == CharacterState.DashForward || state == CharacterState.DashBackward)? true: false;
	}

	public bool IsInDodge()
	{
		return (state == CharacterState.DodgeLeft || state == CharacterState.DodgeRight)? true: false;
	}
    
	public bool IsInAction()
	{
		// LeftPunch through PowerfulTurbo, which are indices 20 to 29 in the name list order.
		return (state >= CharacterState.LeftPunch && state <= CharacterState.PowerfulTurbo)? true: false;
	}

	public bool IsThisAction(CharacterState s)
	{
		return (s >= CharacterState.LeftPunch && s < CharacterState.PowerfulTurbo)? true: false;
	}

	public bool IsInReaction()
	{
		return (state >= CharacterState.LeftPunchReaction && state <= CharacterState.PowerfulTurboReaction)? true: false;
	}
    
	public bool IsThisReaction(CharacterState s)
	{
        // Also counts the special-move reaction range, from SpecialMove1Reaction to
        // SpecialMove3BlockReaction, as reactions, so SetState's reaction gate applies to those
        // too.
        return (s >= CharacterState.LeftPunchReaction && s <= CharacterState.PowerfulTurboReaction) ||
        (s >= CharacterState.SpecialMove1Reaction && s <= CharacterState.SpecialMove3BlockReaction) ? true : false;
	}

	public bool IsInLPReaction()
	{
		return (state >= CharacterState.LeftPunchReaction && state <= CharacterState.RightLowercutReaction)? true: false;
	}

	public bool IsInUpperBlock()
	{
		return (state == CharacterState.UpperBlock)? true: false;
	}

	public bool IsInForwardBlock()
	{
		return (state == CharacterState.ForwardBlock)? true: false;
	}

	public bool IsInBackwardBlock()
	{
		return (state == CharacterState.BackwardBlock)? true: false;
	}

	public bool IsInBackward()
	{
		return (state == CharacterState.Backward) ? true : false;
	}

	public bool IsInForward()
	{
		return (state == CharacterState.Forward) ? true : false;
	}

	public bool IsInBlockReaction()
	{
		// LeftPunchBlockReaction through PowerfulRightHookBlockReaction, which are indices 31 to
		// 39 in the name list order.
		return (state >= CharacterState.LeftPunchBlockReaction && state <= CharacterState.PowerfulRightHookBlockReaction)? true: false;
	}

	public bool IsInHPBlockReaction()
	{
		return (state >= CharacterState.RightLowercutReaction && state <= CharacterState.PowerfulTurboReaction)? true: false;
	}
	
	public bool IsInGetUp()
	{
		return (state == CharacterState.GetUp)? true: false;
	}

	/// <summary>
	/// This is not a pure query. For the opponent robot it sets bBUFF_IsSPExecutedOnce whenever the
	/// state is a special move. SetState, StateTransition, UpdateBGPSpecial and
	/// IsOpponentSufficientlyAligned all call it.
	/// </summary>
	public bool IsInSpecialMoveSuccess()
	{
		if(state == CharacterState.SpecialMove1 || state == CharacterState.SpecialMove2 || state == CharacterState.SpecialMove3)
		{
			if(m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
			{
				bBUFF_IsSPExecutedOnce = true;
			}
			return true;
		}
		return false;
	}

	public bool IsInSpecialMoveBlockReaction()
	{
		return (state == CharacterState.SpecialMove1BlockReaction || state == CharacterState.SpecialMove2BlockReaction || state == CharacterState.SpecialMove3BlockReaction)? true: false;
	}

	public bool IsInSpecialMoveFail()
	{
		// Like IsInSpecialMoveSuccess, it sets bBUFF_IsSPExecutedOnce for the opponent robot when
		// a failed special move is playing.
		if(state == CharacterState.SpecialMove1Fail || state == CharacterState.SpecialMove2Fail || state == CharacterState.SpecialMove3Fail)
		{
			if(m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
			{
				bBUFF_IsSPExecutedOnce = true;
			}
			return true;
		}
		return false;
	}

	public bool IsInSpecialMoveReaction()
	{
        return (state == CharacterState.SpecialMove1Reaction || state == CharacterState.SpecialMove2Reaction || state == CharacterState.SpecialMove3Reaction) ? true : false;
	}
    
	public bool IsInRipOffAction()
	{
		return (state == CharacterState.RipOff)? true: false;
	}
    
	public bool IsInRipOffReaction()
	{
		return (state == CharacterState.RipOffReaction)? true: false;
	}

	public bool IsStaminaLow()
	{
		return staminaRef.IsStaminaLow();
	}

	public CharacterState GetReactionState(CharacterState action_state)
	{
		CharacterState tmp_state = CharacterState.None;

		if (action_state >= CharacterState.LeftPunch && action_state <= CharacterState.PowerfulTurbo)
		{
			// Attacks map by a fixed offset of 20: LeftPunch at 20 becomes 40, LeftPunchReaction,
			// and PowerfulTurbo at 29 becomes 49. Any other state falls through to None.
			tmp_state = (CharacterState)((int)action_state-20+40);
		}
        else if (action_state == CharacterState.SpecialMove1)
		{
			tmp_state = CharacterState.SpecialMove1Reaction;
		}
		else if (action_state == CharacterState.SpecialMove2)
		{
			tmp_state = CharacterState.SpecialMove2Reaction;
		}
		else if (action_state == CharacterState.SpecialMove3)
		{
			tmp_state = CharacterState.SpecialMove3Reaction;
		}
		else if (action_state == CharacterState.RipOff)
		{
			tmp_state = CharacterState.RipOffReaction;
		}


		return tmp_state;
	}
	
	public bool HasDoneIntro()
	{
		// True once the clip named in slot 52 is no longer playing.
		return !(GetComponent<Animation>().IsPlaying(animInfoList[52].animName));
	}
	
	public bool CheckForSkipIntro()
	{
		bool bSkipped = false;
		// The intro cannot be skipped for the opponent in a tournament's last boss fight.
		if(FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT && Tournament.Instance.IsItLastBossFight() && this.PlayerType == ePlayerType.OPPONENT_ROBOT)
			return false;
        // During the intro, a touch that begins this frame or an Escape key release jumps straight
        // to Stance.
        if (state == CharacterState.Intro && GetComponent<Animation>().IsPlaying(animInfoList[52].animName))
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					bSkipped = true;
				}
			}
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				bSkipped = true;
			}
		}
		if (bSkipped) 
		{
			SetState(CharacterState.Stance, 0.1f);
		}

		return bSkipped;
	}
	
	public bool bBUFF_IsSPExecutedOnce = false;
    private float m_fKeyDropProbWhenReactionSet = 0f;
    private float m_fKeyDropProbIncrement = 5f;
    private Transform m_transKey;
    private Vector3 m_Vect3_KeyStartPos;
	private Camera m_objGameCam;
	private Camera m_objGUICam;
	private GameCamera m_objGameCamera;
	/// <summary>
	/// Restores the saved pose in myPos and myRot, then places the opponent 0.95 × hitDist ahead; a
	/// hitDist of 2 puts it 1.9 units away. The opponent's SetState still passes through its own
	/// reaction gate.
	/// </summary>
	private void SuccessfulSpecialMove(CharacterState value = CharacterState.SpecialMove1)
	{
		//set global of state
		Globals.currSpecialMoveState=value;
		// Swipe input is turned on only for special moves 2 and 3.
		if(Globals.currSpecialMoveState == CharacterState.SpecialMove2 
		   || Globals.currSpecialMoveState == CharacterState.SpecialMove2Reaction
		   || Globals.currSpecialMoveState == CharacterState.SpecialMove3
		   || Globals.currSpecialMoveState == CharacterState.SpecialMove3Reaction )
		{
			Globals.bIsSwipeEnable=true;
		}

		myTransform.position = this.myPos;
		myTransform.rotation = this.myRot;
		
		
		//snap towards opp.
		Vector3 opp_pos = myTransform.position + myTransform.forward * animInfoList[(int)value].hitDist * 0.95f;
		opp_pos.y = Opponent.transform.position.y;
		Opponent.transform.position = opp_pos;
		SetState(value,0.1f);
		
		if(value == CharacterState.SpecialMove1)
		{
			opponentAnimController.SetState(CharacterState.SpecialMove1Reaction, 0.1f);
			m_objSpecialCamera.SPCamState = eSpCameraState.SpecialMove1;
		}
		else if(value == CharacterState.SpecialMove2)
		{
			opponentAnimController.SetState(CharacterState.SpecialMove2Reaction, 0.1f);
			m_objSpecialCamera.SPCamState = eSpCameraState.SpecialMove2;
		}
		else if(value == CharacterState.SpecialMove3)
		{
			opponentAnimController.SetState(CharacterState.SpecialMove3Reaction, 0.1f);
			m_objSpecialCamera.SPCamState = eSpCameraState.SpecialMove3;
		}

		if(m_ePlayerType == ePlayerType.USER_ROBOT)
		{
			hIGM.GameEventsScreenHandle.ShowPlayerSpecialName(value);
			hIGM.GameEventsScreenHandle.StartSpecialMoveTapping(ePlayerType.USER_ROBOT);

			// In tutorial step TN_1, the game pauses on a tutorial screen; the attacker sees the
			// damage lesson and the defender the defence lesson.
			if(Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
			{
				hIGM.m_objIGTutorialScreen.SetState(eIGTutorilScreen.MAX_DAMAGE_TUTORIAL);
				hIGM.ShowScreen("IngameTutorialScreen");
				GameStateMachine.SetState(GameState.GamePaused);
			}
		}
		else
		{
			hIGM.GameEventsScreenHandle.ShowOpponentSpecialName(value);
			hIGM.GameEventsScreenHandle.StartSpecialMoveTapping(ePlayerType.OPPONENT_ROBOT);

			if(Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
			{
				hIGM.m_objIGTutorialScreen.SetState(eIGTutorilScreen.MAX_DEFENSE_TUTORIAL);
				hIGM.ShowScreen("IngameTutorialScreen");
				GameStateMachine.SetState(GameState.GamePaused);
			}
		}

		hIGM.SoundMangerHandle.PlaySound(SoundEffect.SP_Move_Start);

		// Records the defender's health as it stands when the special move starts.
		FightAnalysisData.Instance.SuccessfulSpecialMovesPerformed(this.PlayerType, value, opponentAnimController.HealthSystemReference.CurrentHealth);
	}
	
	private void MissedSpecialMove(CharacterState value = CharacterState.SpecialMove1)
	{
		if(m_ePlayerType == ePlayerType.USER_ROBOT)
		{
			hIGM.GameEventsScreenHandle.ShowPlayerSpecialMissed();
		}
		if(m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
		{
			hIGM.GameEventsScreenHandle.ShowOpponentSpecialMissed();
		}

		if(value == CharacterState.SpecialMove1)
		{
			SetState(CharacterState.SpecialMove1Fail, 0.1f);
		}
		else if(value == CharacterState.SpecialMove2)
		{
			SetState(CharacterState.SpecialMove2Fail, 0.1f);
		}
		else if(value == CharacterState.SpecialMove3)
		{
			SetState(CharacterState.SpecialMove3Fail, 0.1f);
		}
		hIGM.SoundMangerHandle.PlaySound(SoundEffect.SP_Move_Missed);

		FightAnalysisData.Instance.SpecialMovesMissed(this.m_ePlayerType, value);
	}
	
	private void BlockedSpecialMove(CharacterState value = CharacterState.SpecialMove1)
	{
		if(m_ePlayerType == ePlayerType.USER_ROBOT)
		{
			hIGM.GameEventsScreenHandle.ShowPlayerSpecialBlocked();
		}
		if(m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
		{
			hIGM.GameEventsScreenHandle.ShowOpponentSpecialBlocked();
		}

		if(value == CharacterState.SpecialMove1)
		{
			// The opponent is put into the block reaction before this robot takes the fail state.
			opponentAnimController.SetState(CharacterState.SpecialMove1BlockReaction, 0.1f);
			SetState(CharacterState.SpecialMove1Fail, 0.1f);
		}
		else if(value == CharacterState.SpecialMove2)
		{
			opponentAnimController.SetState(CharacterState.SpecialMove2BlockReaction, 0.1f);
			SetState(CharacterState.SpecialMove2Fail, 0.1f);
		}
		else if(value == CharacterState.SpecialMove3)
		{
			opponentAnimController.SetState(CharacterState.SpecialMove3BlockReaction, 0.1f);
			SetState(CharacterState.SpecialMove3Fail, 0.1f);
		}
		hIGM.SoundMangerHandle.PlaySound(SoundEffect.SP_Move_Missed);

		FightAnalysisData.Instance.SpecialMovesBlocked(this.m_ePlayerType, value);
	}
	
	/// <summary>
	/// Decision order: if the opponent's health is at or below 0, it returns with no state or gauge
	/// change. Tutorial TN_1 always succeeds. Otherwise the move succeeds when the opponent is in
	/// range and aligned, unless it is blocking; ShowStopper robots ignore the block. Any other
	/// case is a miss.
	/// </summary>
	public void PerformSpecialMove(CharacterState value = CharacterState.SpecialMove1)
	{
		//set global of state
		Globals.currSpecialMoveState=value;

		//can't perform special move 
		//is opponent is lost or is already dead.
		if(opponentAnimController.HealthSystemReference.CurrentHealth <= 0.0f)
		{
			return;
		}
		
		if(Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
		{
			SuccessfulSpecialMove(value);
		}
		else
		{
			if(IsOpponentInRange(value) && IsOpponentSufficientlyAligned())
			{
				if(opponentAnimController.IsInBlock)
				{
					if(robotConfiguration.RobotInformation.RobotAbility == eRobotAbility.ShowStopper)
					{
						SuccessfulSpecialMove(value);
					}
					else
					{
						BlockedSpecialMove(value);
					}
				}
				else
				{
					SuccessfulSpecialMove(value);
				}
			}
			else
			{
				MissedSpecialMove(value);
			}
		}
		// The gauges update after the states are set, because UpdateBGPSpecial reads the new
		// state. This robot pays its slot on success or fail, and the opponent gains bgp when it
		// is in a special reaction or block reaction.
		UpdateBGPSpecial();
		opponentAnimController.UpdateBGPSpecial();
	}
	
	public void PerformRipOffOnQTESuccess()
	{
		GameStateMachine.SetState(GameState.Fight_With_AI);
		
		// Like SuccessfulSpecialMove, it restores the saved pose and puts the opponent at 0.95 ×
		// RipOff hitDist ahead.
		myTransform.position = this.myPos;
		myTransform.rotation = this.myRot;

		if(robotConfiguration.Robot_Name == "beast")
		{
			this.MoveRobotToCenter();
		}

		Vector3 opp_pos = myTransform.position + myTransform.forward * animInfoList[(int)CharacterState.RipOff].hitDist * 0.95f; 
		opp_pos.y = Opponent.transform.position.y;
		Opponent.transform.position = opp_pos;
		
		SetState(CharacterState.RipOff, 0.1f);
		opponentAnimController.SetState(CharacterState.RipOffReaction, 0.1f);
		m_objSpecialCamera.SPCamState = eSpCameraState.RipOff;

		if(robotConfiguration.Robot_Name == "beast")
		{
			// Comes after SetState because SetState restores the default capsule radius.
			this.ReduceCapsuleRadius_Zero();
		}
		
		hIGM.HideScreen("HUD");

		FightAnalysisData.Instance.SetRipOffStatus(this.PlayerType, true);

		hIGM.PlayMusic(eIngameMusicType.RIPOFF_MUSIC);
	}

	private void MoveRobotToCenter()
	{
		// Fixed ring point at x 1.2, z -0.5, keeping the saved height.
		myTransform.position = new Vector3(1.2f, this.myPos.y, -0.5f);
	}

	/// <summary>
	/// Camera values that are restored by SetGameCameraSettingsToBeforeRipOffQTE when the rip-off
	/// QTE fails.
	/// </summary>
	public float AzimuthAngleBeforeRipOffQTE;
	public float InclinationAngleBeforeRipOffQTE;
	public float GameCamSpecificRadiusBeforeRipOffQTE;
	public float LookAtHeightBeforeRipOffQTE;
	public bool bIsSpecificRadiusBeforeRipOffQTE;
	public void PerformWinOnRipOffQTEFail()
	{
		if(Debug.isDebugBuild)
		Debug.Log("Player Win On RipOff QTE Fail");
		SetGameCameraSettingsToBeforeRipOffQTE();

		m_objSpecialCamera.SPCamState = eSpCameraState.None;
		GameStateMachine.SetState(GameState.Win_Animation);
		
		// The opponent falls at once, and the win clip follows two seconds later through Invoke by
		// method name.
		opponentAnimController.SetState(CharacterState.FallDown, 0.1f);
		hIGM.HideScreen("HUD");
		
		base.Invoke("DelayedWinAnimation",2);		
	}

	public void DelayedWinAnimation()
	{
		SetState(CharacterState.Win, 0.1f);
		m_objSpecialCamera.SPCamState = eSpCameraState.Win;
		// Always plays the user robot's win voice line.
		hIGM.LoadnPlayRobotWinVO(ePlayerType.USER_ROBOT);
		hIGM.PlayMusic(eIngameMusicType.YOU_WIN_MUSIC);
	}

	public void SetGameCameraSettingsToBeforeRipOffQTE()
	{
		m_objGameCamera.Theta_Deg = AzimuthAngleBeforeRipOffQTE;
		m_objGameCamera.Phi_Deg = InclinationAngleBeforeRipOffQTE;
		m_objGameCamera.bIsSpecificRadius = bIsSpecificRadiusBeforeRipOffQTE;
		m_objGameCamera.m_fSpecificRadius = GameCamSpecificRadiusBeforeRipOffQTE;
		m_objGameCamera.yOffset = LookAtHeightBeforeRipOffQTE;

		// Init and Snap make the camera jump to the restored values instead of easing toward them.
		m_objGameCamera.Init();
		m_objGameCamera.Snap();
	}

	public void SetDefaultCapsuleRadius()
	{
		((CapsuleCollider)GetComponent<Collider>()).radius = defaultCapsuleRadius;
	}

	public void InitRobotVerticalPosition(Transform transRob)
	{
		string RobotName;

		// The lookup key is the last '_' segment of the name, or CustomRobot for custom robots; a
		// name such as Opponent_alpha gives alpha.
		if(transRob.name.Contains("custom_robot"))
		{
			RobotName = "CustomRobot";
		}
		else 
		{
			RobotName = transRob.name;
		}
        String[] splittedName = RobotName.Split('_');

		string str = Utility.GetFileData("robot_info/RobotsPosRot.txt");
		string[] lines = Globals.Split(str, '\n', false);
		foreach(string line in lines)
		{
			// Takes the first non-comment line that contains both the key and Vpos, and adds
			// columns 1 to 3 to the local position. Calling this again adds the offset again.
			if (!string.IsNullOrEmpty(line) && line.StartsWith("#") == false && Globals.Contains(line, splittedName[splittedName.Length - 1]) && Globals.Contains(line, "Vpos"))
			{
				string[] contents = line.Split(',');
				transRob.localPosition += new Vector3(float.Parse(contents[1].Trim()), float.Parse(contents[2].Trim()), float.Parse(contents[3].Trim()));
				break;
			}
		}
	}

	public static void ClearPositionCurves(Transform transRob)
	{
		foreach(AnimationState value in transRob.gameObject.GetComponent<Animation>()) 
		{
			// For robots whose name contains beast, only clips with reaction in their name are
			// stripped.
			if(Globals.Contains(transRob.name, "beast") && !Globals.Contains(value.clip.name, "reaction"))
			continue;
			Utility.ClearPositionCurveRecursively(transRob, string.Empty, value.clip);
		}

	}

	/// <summary>
	/// Updates the Animation Speed. Called when Animation Info Loader is called.
	/// </summary>
	private void UpdateAnimationSpeed()
	{
		// Runs from Start. It copies animSpeed onto each clip found in the Animation component and
		// prints the names it cannot find.
		for (int i = 1; i < 69; i++)
		{
			if(animInfoList[i].animName != null && GetComponent<Animation>()[animInfoList[i].animName] != null)
			GetComponent<Animation>()[animInfoList[i].animName].speed =  animInfoList[i].animSpeed;
			else
				print(animInfoList[i].animName);
		}
	}
	
	private float dashBackRate;
	private float animTime;
	private float prevFrameRenderAnimTime;
	private float dist_between;
	private float angle_between;
	private float dist_between_on_state_change;

	/// <summary>
	/// The casts use a capsule segment from 1.2 below to 1.2 above the transform position.
	/// </summary>
	private float capsuleHeight = 2.4f;
	private float capsuleRadius;
	private float defaultCapsuleRadius;

	private Vector3 opp_pos;
	/// <summary>
	/// Saved pose that SuccessfulSpecialMove, PerformRipOffOnQTESuccess and
	/// RePositionForRingCollision restore before they snap the robots.
	/// </summary>
	public Vector3 myPos;
	public Quaternion myRot;

	private void MovementUsingRootMotion()
	{
		if(rootMotionComputer!=null)
		{
			bool hitFrontObj = false;
			bool hitBackObj = false;
			capsuleHeight = 2.4f;
			// The opponent cast uses the current radius, which may be reduced. The ring casts use
			// defaultCapsuleRadius.
			capsuleRadius = ((CapsuleCollider)GetComponent<Collider>()).radius;
			
			Vector3 movementDirection = rootMotionComputer.deltaPosition;
			if (animState != null)
			{
				animTime = animState.time;
				// Dash-back applies only after the clip's first frame and before dashBackTime.
				if(animTime!=0 && animTime < dashBackTime && dashBackRate > 0)
					dashBackValue = Vector3.back * Time.deltaTime * dashBackRate;
			}

			if(dashBackValue != Vector3.zero)
			{
				movementDirection += dashBackValue;
				dashBackValue = Vector3.zero;
			}
			Vector3 movementDirectionTransformed = myTransform.TransformDirection(movementDirection);
			float distance = movementDirectionTransformed.magnitude;
			Vector3 direction = movementDirectionTransformed/distance;
			
			RaycastHit hit;
            Vector3 end_pos_front, end_pos_front2;
            end_pos_front = myTransform.position - Vector3.up * capsuleHeight * 0.5f;
            end_pos_front2 = myTransform.position + Vector3.up * capsuleHeight * 0.5f;
			
			// If the step would run into the opponent's capsule, the local forward/back component
			// is dropped and the sideways and vertical parts are cast again.
			hitFrontObj = Physics.CapsuleCast(end_pos_front, end_pos_front2, capsuleRadius, direction, out hit, distance, lmOpponent);
			if(hitFrontObj)
			{
				//hit the opp, reduce z amount to 0.
				//use only x and y.
				movementDirection.z = 0;
				
				movementDirectionTransformed = myTransform.TransformDirection(movementDirection);
				distance = movementDirectionTransformed.magnitude;
				direction = movementDirectionTransformed/distance;
				
				//cast the ray again 
				hitFrontObj = Physics.CapsuleCast(end_pos_front, end_pos_front2, capsuleRadius, direction, out hit, distance, lmOpponent);		
			}
			
			//dont allow moving backward if too close to edge
			if(state == CharacterState.Backward || state == CharacterState.DashBackward || state == CharacterState.BackwardBlock || IsInBlockReaction())
			{
				distance = 0.5f;
			}

			
			//cast one more time
			hitBackObj = Physics.CapsuleCast(end_pos_front, end_pos_front2, defaultCapsuleRadius, direction, out hit, distance, lmRing);
			if(hitBackObj) 
			{
				// When a reacting robot is stopped by the ring, its local z step is handed to the
				// opponent as dashBackValue, so the attacker is pushed back instead.
				if(IsInReaction() || IsInBlockReaction() || IsInSpecialMoveReaction())
				{
					opponentAnimController.dashBackValue = new Vector3(0, 0, movementDirection.z);
				}
			}
			
			
			if(hitBackObj) 
			{
				movementDirection.z = 0;
				
				movementDirectionTransformed = myTransform.TransformDirection(movementDirection);
				distance = movementDirectionTransformed.magnitude;
				direction = movementDirectionTransformed/distance;
				
				hitBackObj = Physics.CapsuleCast(end_pos_front, end_pos_front2, defaultCapsuleRadius, direction, out hit, distance, lmRing);
			}
			
			// If either cast still hits, the whole step is dropped for this frame and the observer
			// is told.
			if(hitFrontObj || hitBackObj)
			{
				if (observer != null)
					observer.Collided();
			}
			else
			{
				//move forward to see the change in distance.
				Vector3 new_mypos;
				
				// Predicts the new position. The step is taken only if the robots stay farther
				// apart than the sum of their radii (for example 0.5 + 0.5 = 1.0) and closer than
				// MAX_DISTANCE_BETWEEN_ROBOTS.
				new_mypos = myTransform.position + myTransform.TransformDirection(movementDirection.normalized) *  movementDirection.magnitude;
				
				if( opponent != null &&  movementDirection.magnitude != 0)
				{
					float new_dist;
					new_dist = Vector3.Distance(new_mypos, opponent.transform.position);
					if(new_dist > (capsuleRadius +  opponentAnimController.capsuleRadius) && new_dist < MAX_DISTANCE_BETWEEN_ROBOTS)
					{
						// Translate in Self space applies the original local delta, including any
						// z that the casts did not remove.
						myTransform.Translate(movementDirection, UnityEngine.Space.Self);
					}
				}
			}
		}
	}

	public void RePositionForRingCollision()
	{
		base.transform.rotation = myRot;
		// Puts this robot MinimunSafeDistance in front of the opponent, along the opponent's
		// forward axis, after restoring the saved rotation.
		Vector3 opponent_pos = opponentAnimController.transform.position + opponentAnimController.transform.forward * TagTeamController.Instance_TagteamController.MinimunSafeDistance;
		opponent_pos.y = base.transform.position.y;
		base.transform.position = opponent_pos;

		// If the ring lies behind, this robot moves forward by the safe distance, the opponent is
		// placed a further safe distance ahead with its saved rotation, and the camera snaps.
		if(WillCollideRing())
		{
			base.transform.position += base.transform.forward * TagTeamController.Instance_TagteamController.MinimunSafeDistance;
			
			Vector3 pos = base.transform.position + base.transform.forward * TagTeamController.Instance_TagteamController.MinimunSafeDistance;
			pos.y = opponentAnimController.transform.position.y;
			opponentAnimController.transform.position = pos;
			opponentAnimController.transform.rotation = opponentAnimController.myRot;

			TagTeamController.Instance_TagteamController.m_objGameCamera.Snap();
		}
	}

	public bool WillCollideRing()
	{
		bool hitBackObj = false;		
		LayerMask lmRing = new LayerMask();
		lmRing.value = 1 << LayerMask.NameToLayer("Ring");
		capsuleHeight = 2.4f;

		RaycastHit hit;
		Vector3 end_pos_front, end_pos_front2;
		end_pos_front = base.transform.position - Vector3.up * capsuleHeight * 0.5f;
		end_pos_front2 = base.transform.position + Vector3.up * capsuleHeight * 0.5f;

		// Probes backward 1.5 × MinimunSafeDistance with the default radius, using its own Ring
		// mask.
		float distance = TagTeamController.Instance_TagteamController.MinimunSafeDistance * 1.5f;

		hitBackObj = Physics.CapsuleCast(end_pos_front, end_pos_front2, defaultCapsuleRadius, -base.transform.forward, out hit, distance, lmRing);
		return hitBackObj;
	}
	
	private void CheckReadyToActState()
	{
		if(animState == null)
			return;
		animTime = animState.time;
		// Turns readiness back on once the clip reaches animOverFrameTime. It never clears
		// readiness; only SetState does.
		if(!bIsReadyToAct && animTime >= animInfoList[(int)state].animOverFrameTime)
		{
			IsReadyToAct = true;
		}
	}

	private bool IsReadyToReactState()
	{
		// With no clip yet, reactions are always allowed.
		if(animState == null)
			return true;
		animTime = animState.time;
		if(animTime < animInfoList[(int)state].reactOverFrameTime)
		{
			return false;
		}
		return true;
	}
	
	public void InvokeTimeScale()
	{
		// After 0.6 s the game state returns to Fight_With_AI.
		base.Invoke("ResetTimeScale", 0.6f);
	}
	
	private void ResetTimeScale()
	{
		GameStateMachine.SetState(GameState.Fight_With_AI);
	}
	
	private void StateTransition()
	{

		// Runs only after the clip has stopped. States whose nextState is None stay put, except
		// Win, FallDown and Corpse, which end the fight.
		if(!GetComponent<Animation>().isPlaying)
		{
			if(animInfoList[(int)state].nextState != CharacterState.None)
			{
				if(Globals.isTagMode)
				{
					// In tag mode a finished get-out disables this robot and stops here. A
					// finished get-in re-enables root motion, calls DisableRobot, and then
					// continues to its nextState.
					if(state == CharacterState.GetOut || state == CharacterState.GetOutBack || state == CharacterState.GetOutChest)
					{
						RobotType rType = m_ePlayerType == ePlayerType.USER_ROBOT ? RobotType.PLAYER : RobotType.OPPONENT;
						TagTeamController.GetInstance().DisableRobot(rType);
						return;
					}
					else if(state == CharacterState.GetIn)
					{
						rootMotionComputer.enabled = true;
						RobotType rType = m_ePlayerType == ePlayerType.USER_ROBOT ? RobotType.PLAYER : RobotType.OPPONENT;
						TagTeamController.GetInstance().DisableRobot(rType);
					}
				}

				if(IsInSpecialMoveSuccess())
				{
					// When a special move ends, the special camera and the tapping QTE stop before
					// the next state is set.
					m_objSpecialCamera.SPCamState = eSpCameraState.None;
					hIGM.GameEventsScreenHandle.StopSpecialMoveTapping();
					
					SetState(animInfoList[(int)state].nextState,0.1f);
                    if (animInfoList[(int)state].nextState != CharacterState.Win)
                        hIGM.PlayMusic(eIngameMusicType.THEME_MUSIC);
				}
				else if(IsInSpecialMoveReaction() && state != CharacterState.RipOffReaction)
				{
					// Converts the QTE factor into a health scale: the robot named Player gets 1 -
					// f and the other robot gets 1 + f, so f = 0.3 gives 0.7 and 1.3.
					float HealthDropFactor = hIGM.GameEventsScreenHandle.m_objSpecialMoveQTEhandle.SpecaialMoveHealthDamageFactor;
					if(gameObject.name.Contains("Player"))
					{
						hIGM.GameEventsScreenHandle.ShowPlayerSpecialDefence(HealthDropFactor);
						HealthDropFactor = 1 - HealthDropFactor;
					}
					else
					{
						hIGM.GameEventsScreenHandle.ShowPlayerSpecialDamage(HealthDropFactor);
						HealthDropFactor = 1 + HealthDropFactor;
					}
					HealthSystemReference.SetHealthInstantenousOnSpMoveReaction(HealthDropFactor);
					
					SetState(animInfoList[(int)state].nextState,0.1f);
					// In tutorial TN_1, when the opponent finishes a special reaction, the first
					// time opens the SP lesson and the next time the SP3 lesson.
					if(Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
					{
						if(this.m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
						{
							if(Debug.isDebugBuild)
								Debug.Log("###### Here in Special Move Sucess............!");
							if(!IngameTutorialScreen.IsFirstSPSucessful)
							{
								if(Debug.isDebugBuild)
									Debug.Log("###### Here in Special Move 1 Sucess............!");
								IngameTutorialScreen.IsFirstSPSucessful = true;
								hIGM.m_objIGTutorialScreen.SetState(eIGTutorilScreen.SP_TUTORIAL);
							}
							else if(!IngameTutorialScreen.IsFirstSP3Sucessful)
							{
								if(Debug.isDebugBuild)
									Debug.Log("###### Here in Special Move 3 Sucess............!");
								IngameTutorialScreen.IsFirstSP3Sucessful = true;
								hIGM.m_objIGTutorialScreen.SetState(eIGTutorilScreen.SP3_TUTORIAL);
							}
							hIGM.ShowScreen("IngameTutorialScreen");
						}
					}
				}
				else if(animInfoList[(int)state].nextState == CharacterState.Win)
				{
					// Reaching Win through nextState sets the game state, camera, voice line and
					// side-specific music, and hides the HUD.
					GameStateMachine.SetState(GameState.Win_Animation);
					SetState(CharacterState.Win,0.1f);
					m_objSpecialCamera.SPCamState = eSpCameraState.Win;
					hIGM.LoadnPlayRobotWinVO(m_ePlayerType);
					if(this.PlayerType == ePlayerType.USER_ROBOT)
                        hIGM.PlayMusic(eIngameMusicType.YOU_WIN_MUSIC);
					else
                        hIGM.PlayMusic(eIngameMusicType.YOU_LOOSE_MUSIC);

					hIGM.HideScreen("HUD");
				}
				else
				{
					SetState(animInfoList[(int)state].nextState, 0.1f);
				}
			}
			else if(state == CharacterState.Win)
			{
				// store the result to FightAnalysisData
				FightAnalysisData.Instance.SetHealthStatus(this.PlayerType, this.HealthSystemReference.CurrentHealth, this.opponentAnimController.HealthSystemReference.CurrentHealth, this.HealthSystemReference.MaxHealth, this.opponentAnimController.HealthSystemReference.MaxHealth);
				if(FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT)
				{
					if(FightAnalysisData.Instance.IsCurrentTierTournamentLastFight && this.PlayerType == ePlayerType.USER_ROBOT)
					{
						GameStateMachine.SetState(GameState.Tier_Victory_Scene);
					}
					else
					{
						GameStateMachine.SetState(GameState.GameOver);
					}
				}
				else
				{
					GameStateMachine.SetState(GameState.GameOver);
				}

				if(!WinScreenCalled)
				{
					hIGM.ShowScreen("WinScreen");
					WinScreenCalled = true;
				}
			}
			else if(state == CharacterState.FallDown || state == CharacterState.Corpse)
			{
				// Only the player's object ends the game when a fall or corpse clip finishes.
				if(transform.name.Contains("Player"))
				{
					FightAnalysisData.Instance.SetHealthStatus(this.PlayerType, this.HealthSystemReference.CurrentHealth, this.opponentAnimController.HealthSystemReference.CurrentHealth, this.HealthSystemReference.MaxHealth, this.opponentAnimController.HealthSystemReference.MaxHealth);
					GameStateMachine.SetState(GameState.GameOver);
					if(!WinScreenCalled)
					{
						hIGM.ShowScreen("WinScreen");
						WinScreenCalled = true;
					}
				}
			}
		}
	}
	
	public bool IsOpponentInRange(CharacterState s)
	{
		// Stores dist_between, which SnapMe uses later, and compares it with the hitDist of the
		// given state.
		dist_between = Vector3.Distance(myTransform.position, opponent.transform.position);

		if(dist_between <= animInfoList[(int)s].hitDist)
		{
			return true;
		}

		return false;
	}
	
	public bool IsOpponentSufficientlyAligned()
	{
		bool return_value = false;
		// Alignment means the angle to the opponent is under Globals.MaxAngleAllowed. During this
		// robot's own special success or reaction, it is always treated as aligned.
		angle_between = Vector3.Angle(myTransform.forward, Opponent.gameObject.transform.position - myTransform.position);

		if (angle_between < Globals.MaxAngleAllowed)
		{
			return_value = true;
		}

        if (IsInSpecialMoveSuccess() || IsInSpecialMoveReaction())
		{
			return_value = true;
		}
		return return_value;
		
	}

	private void EnsureMPDistance(Vector3 pos)
	{
		Vector3 dir = Vector3.zero;

		// Only the object named player acts, and only when the robots are closer than
		// MIN_DISTANCE_BETWEEN_ROBOTS horizontally.
		if(!name.ToLower().Contains("player") || opponent == null)
			return;

		if (InDistance(out dir))
		{
			//there is intersection between them so we need to shift each by half.
			//use half as change in state in player will not shift opponent out of reach and at same
			//distance if shifted half amount for opp.
			if (this.state == CharacterState.Forward || 
			    this.state == CharacterState.ForwardBlock ||
			    this.state == CharacterState.DashForward ||
			    ( this.state == CharacterState.Stance  && opponentAnimController.state == CharacterState.Stance && lastState != state ) )
			{
				// If neither robot is in Stance, this robot takes pos and the opponent is pushed
				// to 1.5 units away along the separating line. Otherwise only this robot moves, to
				// 1.5 units from the opponent.
				if(this.state != CharacterState.Stance && this.opponentAnimController.state != CharacterState.Stance)
				{
					myTransform.position = pos;
					Vector3 newOpponentPos = new Vector3(myTransform.position.x, opponent.transform.position.y, myTransform.position.z) - dir.normalized * MIN_DISTANCE_BETWEEN_ROBOTS;
					opponent.transform.position = newOpponentPos;
				}
				else
				{
					Vector3 pos2 = new Vector3(opponent.transform.position.x, myTransform.position.y, opponent.transform.position.z) + dir.normalized * MIN_DISTANCE_BETWEEN_ROBOTS;
					myTransform.position = pos2;
				}
			}
		}
		// Overwrites lastState whether or not a push happened.
		lastState = state;
	}

	private bool InDistance(out Vector3 dir)
	{
		// Horizontal distance only, because y is zeroed before the magnitude is taken.
		dir = myTransform.position - Opponent.transform.position;
		dir.y = 0;
		return (dir.magnitude < MIN_DISTANCE_BETWEEN_ROBOTS);
	}
	
	static bool m_isFirstHitDone = false;
	/// <summary>
	/// Fires once per clip, when hitFrameTime falls inside (prev, now]. With hitFrameTime 0.3, prev
	/// 0.28 and now 0.31 it fires; the next frame has prev 0.31, so it does not fire again.
	/// </summary>
	private void CheckForHitFrame()
	{
		if(animState == null)
			return;
		//dont check for these animation states as animation will always be over
		if(	state ==  CharacterState.SpecialMove1 || state == CharacterState.SpecialMove1Reaction || state == CharacterState.SpecialMove1BlockReaction
			|| state ==  CharacterState.SpecialMove2 || state == CharacterState.SpecialMove2Reaction || state == CharacterState.SpecialMove2BlockReaction
			|| state ==  CharacterState.SpecialMove3 || state == CharacterState.SpecialMove3Reaction || state == CharacterState.SpecialMove3BlockReaction
		    || state ==  CharacterState.RipOff || state == CharacterState.RipOffReaction)
		{
			return;
		}
        
				
		animTime = animState.time;

		if (animInfoList[(int)state].hitFrameTime >= prevFrameRenderAnimTime && animInfoList[(int)state].hitFrameTime <= animTime)
		{
			if(IsOpponentInRange(state) && IsOpponentSufficientlyAligned())
			{
				//hit the opp
				if(this.opponentCollisionController.CollisionDetection())
				{
					// The combo counts only hits that the opponent did not block, and only after
					// the opponent's CollisionDetection confirms contact.
					if(!this.opponentAnimController.IsInBlockReaction())
					{
						//Register to Stamina and Transfer bar only when hit is successful
						this.IncrementMyComboCount();
					}
					if(this.PlayerType == ePlayerType.USER_ROBOT)
					{
						if(this.IsInHPAttack || this.IsInLPAttack)
						{
							FightAnalysisData.Instance.SuccessfulLPOrHP(this.PlayerType, state);
						}
					}
				}

				// Recorded whenever the target is in range and aligned, whether or not contact was
				// confirmed.
				FightAnalysisData.Instance.HitEvent(this.PlayerType,
				                                    this.opponentAnimController.IsInReaction(),
				                                    this.opponentAnimController.IsInBlockReaction(),
				                                    this.opponentAnimController.IsInDodge());
				
				//if invincible ability is activated and Opp robot hits me, increment my hit count else dont increment
				if(opponentAnimController.IsInReaction() && this.HealthSystemReference.m_bInvincibleAbilityActive)
				{
					HealthSystemReference.m_iInvincibleHitCnt++;
					hIGM.m_objHUDScreen.UpdateAbliltyScore(HealthSystemReference.m_iInvincibleHitCnt, this.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iOppHitCnt);
				}

				if(RobotConfiguration.RobotInformation.m_objModValues != null)
				{
					// INCREASE_LP_DMG counts consecutive LP reactions in m_iValue1. With m_iParam1
					// = 3, hits one to three count 1, 2, 3, and the fourth resets to 0 and adds
					// m_iParam2 to m_fValue2. Any non-LP hit resets the streak.
					if(RobotConfiguration.RobotInformation.m_objModValues.m_eMod == eMods.INCREASE_LP_DMG)
					{
						if(opponentAnimController.IsInLPReaction())
						{
							if(RobotConfiguration.RobotInformation.m_objModValues.m_iValue1 < RobotConfiguration.RobotInformation.m_objModValues.m_iParam1)
							{
								RobotConfiguration.RobotInformation.m_objModValues.m_iValue1++;
							}
							else if(RobotConfiguration.RobotInformation.m_objModValues.m_iValue1 >= RobotConfiguration.RobotInformation.m_objModValues.m_iParam1)
							{
								RobotConfiguration.RobotInformation.m_objModValues.m_iValue1 = 0;
								RobotConfiguration.RobotInformation.m_objModValues.m_fValue2 += RobotConfiguration.RobotInformation.m_objModValues.m_iParam2;
							}
						}
						else
						{
							RobotConfiguration.RobotInformation.m_objModValues.m_iValue1 = 0;
						}
						hIGM.m_objHUDScreen.UpdateModValues(m_ePlayerType);
					}
				}
			}
			else
			{
				// A hit frame out of range or misaligned is recorded as an unsuccessful LP or HP
				// attack.
				FightAnalysisData.Instance.UnsuccessfulLPOrHP(this.PlayerType, state);
			}
            
            if (observer != null)
                observer.OnHitFrame(this);
		}
		// Keeps the end of this frame's window for the next check.
		prevFrameRenderAnimTime = animTime;
		
	}
	
	/// <summary>
	/// Shrinks the radius to 35 percent of its default; 0.5 becomes 0.175.
	/// </summary>
	private void ReduceCapsuleRadius() {
		((CapsuleCollider)GetComponent<Collider>()).radius = defaultCapsuleRadius*(float)0.35;
	}
	private void ReduceCapsuleRadius_Zero() {
		((CapsuleCollider)GetComponent<Collider>()).radius = 0;
	}
	public void SnapMe(CharacterState s)
	{
		if(s == CharacterState.SpecialMove1 || s == CharacterState.SpecialMove2 || s == CharacterState.SpecialMove3
		   || s == CharacterState.RipOff)
		{
			opp_pos = Opponent.transform.position;
			opp_pos.y = myTransform.position.y;
			myTransform.LookAt(opp_pos);
			
			// Moves forward by the distance from the last IsOpponentInRange call minus 0.95 ×
			// hitDist; 3.0 - 0.95 × 2 = 1.1. The move is made only if the backward ring cast over
			// that length hits nothing.
			float snap_dist = dist_between - animInfoList[(int)s].hitDist * 0.95f;
			
			LayerMask lmRing = new LayerMask();
			lmRing.value = 1 << LayerMask.NameToLayer("Ring");
			RaycastHit hit;
            Vector3 end_pos_front, end_pos_front2;
            end_pos_front = myTransform.position - Vector3.up * capsuleHeight * 0.5f;
            end_pos_front2 = myTransform.position + Vector3.up * capsuleHeight * 0.5f;

			bool hitBackObj = Physics.CapsuleCast(end_pos_front, end_pos_front2, defaultCapsuleRadius, -myTransform.forward, out hit, snap_dist, lmRing);
			//if not hit the back part of capsule
			if(!hitBackObj)
			{
				Vector3 new_mypos = Vector3.forward * snap_dist;
				myTransform.Translate (new_mypos, UnityEngine.Space.Self);
			}
		}
	}

	void UpdateBGPNormal()
	{
		// While the early TN_1 tutorial screens are up, this robot's attacks add no gauge.
		if(Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1 && hIGM.m_objIGTutorialScreen.GetState() != eIGTutorilScreen.NONE 
		   && hIGM.m_objIGTutorialScreen.GetState() <= eIGTutorilScreen.RIPOFF_TUTORIAL)
		{
			return;
		}

		if(IsInAction()) 
		{
			if(opponentAnimController.IsInBlockReaction())
			{
				// A blocked attack earns half its bgp, so 10 becomes 5, times CHBGFactor. A clean
				// hit earns the full amount, and a PowerDrain attacker also drains the defender's
				// gauge.
				float bgp_diff=0.5f* animInfoList[(int)state].bgp;
				battleGauge.IncreamentBGP(CHBGFactor * bgp_diff);
			}
			else
			{
				float bgp_diff = animInfoList[(int)state].bgp;
				battleGauge.IncreamentBGP(CHBGFactor * bgp_diff);
				
				if(this.robotConfiguration.RobotInformation.RobotAbility == eRobotAbility.PowerDrain)
				{
					if(IsInLPAttack)
					{
						opponentAnimController.BattleMeter.DecreamentBGP(this.robotConfiguration.RobotInformation.m_RobotAbilityValues.PrimaryValue);
					}
					else if(IsInHPAttack)
					{
						opponentAnimController.BattleMeter.DecreamentBGP(RobotAbilitiesConfigData.Instance.PowerDrainData.BGDrainByHP);
					}
				}
			}
		}
	}
	
	void UpdateBGPSpecial()
	{
		// Reads the point value of the current special-move level. Both success and failure remove
		// that whole amount.
		float t_specialBGP=battleGauge.SP_BattleguagePoints[battleGauge.mCurrentSplevel];
		if(IsInSpecialMoveSuccess())
		{
			//remove whole SP slot
			battleGauge.DecreamentBGP(t_specialBGP);
			if(this.robotConfiguration.RobotInformation.RobotAbility == eRobotAbility.PowerDrain)
			{
				opponentAnimController.BattleMeter.DecreamentBGP(this.robotConfiguration.RobotInformation.m_RobotAbilityValues.SecondaryValue);
			}
		}
		else if(IsInSpecialMoveFail())
		{
			//deduct max amount for initiating Sp move and failing
			battleGauge.DecreamentBGP(t_specialBGP);
		}
		else if(IsInSpecialMoveReaction() || IsInSpecialMoveBlockReaction())
		{
			battleGauge.IncreamentBGP(CHBGFactor * animInfoList[(int)state].bgp);
		}
		//no change if not in any state
	}
	
	void ProcessBufferState()
	{
		if(bufferedState != CharacterState.None)
		{
			// A buffered move fires only when this robot is ready and the opponent is in an
			// unblocked reaction, which makes it a follow-up hit. Otherwise it expires at
			// bufferFlushTime.
			if(IsReadyToAct && opponentAnimController.IsInReaction() && !opponentAnimController.IsInBlockReaction())
			{
				SetState(bufferedState,0.1f);
				this.BufferedState = CharacterState.None;
			}
			if(Time.time > bufferFlushTime)
				this.BufferedState = CharacterState.None;
		}
	}

	private int oldComboCount=0;
	private void CheckForComboHit()
	{
		// Runs on every frame in which the opponent is not reacting. It shows the combo banner for
		// counts above 1, records the count and resets it to 0.
		if(!this.opponentAnimController.IsInReaction())
		{
			if(this.m_ePlayerType == ePlayerType.USER_ROBOT && comboCounter > 1)
            {
                hIGM.GameEventsScreenHandle.ShowPlayerComboInfo(comboCounter);
            }
			else if(this.m_ePlayerType == ePlayerType.OPPONENT_ROBOT && comboCounter > 1)
			{
                hIGM.GameEventsScreenHandle.ShowOpponentComboInfo(comboCounter);
            }

			FightAnalysisData.Instance.SuccessfulMaxCombosPerformed(this.PlayerType, comboCounter);
			comboCounter = 0;
		}
	}

	private void SendNetSynchMatchTimerMessage()
	{
	}

	/// <summary>
	/// Returns false to cancel the state change and may rewrite the requested state through the ref
	/// parameter. Practice sparring keeps the opponent alive at 0.1 health, and the forced-intro
	/// tutorial keeps the user alive at 1.
	/// </summary>
	private bool CheckIfHealthIsZeroInSetState(ref CharacterState newProbableState)
	{
		//Tutorial Mode when Health falls below 0 decrease it to zero
		if(FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING && 
		   CareerScreen.eSelDifficulty == eFreeSparringDifficulty.PRACTICE && 
		   m_ePlayerType == ePlayerType.OPPONENT_ROBOT &&
		   m_objHealthSystem.CurrentHealth <= 0 )
		{
			m_objHealthSystem.CurrentHealth = 0.1f;
			return false;
		}
		//in Tutorial mode when go forward, prevent the health going below 0
		if(Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO && 
		   m_ePlayerType == ePlayerType.USER_ROBOT && m_objHealthSystem.CurrentHealth <= 0)
		{
			m_objHealthSystem.CurrentHealth = 1f;
			return false;
		}

		if(m_objHealthSystem.CurrentHealth <= 0)
		{
			// A rip-off reaction always passes, even at zero health.
			if ((newProbableState == CharacterState.RipOffReaction))
			{
				return true;
			}
			
			if(Globals.isTagMode)
			{
				if(newProbableState == CharacterState.GetOut || newProbableState == CharacterState.GetOutBack || newProbableState == CharacterState.GetOutChest
				   || newProbableState == CharacterState.Corpse || newProbableState == CharacterState.FallDown)
				{
					return true;
				}

				if(m_ePlayerType == ePlayerType.USER_ROBOT)
				{
					// If both robots are at zero, the user is held at 0.1 and the change is
					// cancelled.
					if(opponentAnimController.m_objHealthSystem.CurrentHealth <= 0)
					{
						m_objHealthSystem.CurrentHealth = 0.1f;
						return false;
					}
					if(TagTeamController.GetInstance().CanSwap(RobotType.PLAYER))
					{
						// With a swap available, reactions pass unchanged. Any other state becomes
						// GetOutBack when it would be GetUp, or GetOut otherwise; health is zeroed
						// and the next robot swaps in.
						if(!TagTeamController.IsThisReaction(newProbableState))
						{
							if(newProbableState == CharacterState.GetUp)
							{
								newProbableState = CharacterState.GetOutBack;
								hIGM.GameEventsScreenHandle.ShowPlayerKO();
							}
							else	
							{
								newProbableState = CharacterState.GetOut;
								hIGM.GameEventsScreenHandle.ShowPlayerKO();
							}
							m_objHealthSystem.ResetHealthToZero();
							m_objHealthSystem.ResetAffectedHealth();
							
							//swap next robot if state is not fall down
							if(newProbableState != CharacterState.FallDown)
							{
								TagTeamController.GetInstance().SwapRobot(RobotType.PLAYER, TagTeamController.GetInstance().GetNextPlayerIndex(), newProbableState);
							}
						}
						return true;
					}

					// With no swap left, GetUp becomes Corpse. Any other state becomes FallDown,
					// unless the observer's RipCondition holds, in which case the change is
					// cancelled. The opponent then wins.
					TagProgressionController.Instance.TagMatchEndTime = hIGM.m_objHUDScreen.GetTagMatchEndTime();
					if(newProbableState == CharacterState.GetUp)
					{
						hIGM.GameEventsScreenHandle.ShowOpponentSpecialFinish();
						newProbableState = CharacterState.Corpse;
					}
					else	
					{
						//if Rip Required DO NOT do any thing
						if(null != observer && observer.RipCondition())
						{
							//DO NOT SET ANY STATE
							return false;
						}
						newProbableState = CharacterState.FallDown;
					}
					m_objHealthSystem.ResetHealthToZero();
					m_objHealthSystem.ResetAffectedHealth();
					hIGM.GameEventsScreenHandle.StopSpecialMoveTapping();
						
					GameStateMachine.SetState(GameState.Win_Animation);
					opponentAnimController.MySpecialCamera.SPCamState = eSpCameraState.Win;
					opponentAnimController.SetState(CharacterState.Win,0.1f);
					hIGM.LoadnPlayRobotWinVO(ePlayerType.OPPONENT_ROBOT);
					hIGM.PlayMusic(eIngameMusicType.YOU_LOOSE_MUSIC);
					hIGM.HideScreen("HUD");
					
				}
				else if(m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
				{
					if(newProbableState == CharacterState.GetUp)
					{
						if(TagTeamController.GetInstance().CanSwap(RobotType.OPPONENT))
						{
							// The opponent tags out backward from GetUp only if the user is not in
							// a special move or this robot is already in a special reaction.
							if(!TagTeamController.IsThisSpecial(opponentAnimController.GetState()) || IsInSpecialMoveReaction())
							{
								//Opponent SP move is on hold till the opponent robot is in sp move reaction.
								if(newProbableState == CharacterState.GetUp)
								{
									newProbableState = CharacterState.GetOutBack;
								}
								m_objHealthSystem.ResetHealthToZero();
								m_objHealthSystem.ResetAffectedHealth();
								
								TagData tagData = AITaggingController.Instance.GetNextPlayerToTagIn();
								if(tagData != null)
								{
									AITaggingController.Instance.PerformTagInTagOut(tagData, newProbableState);
								}
							}
						} 
						else
						{
							// With no swap left, GetUp becomes Corpse and the user wins.
							if(newProbableState == CharacterState.GetUp)
							{
								newProbableState = CharacterState.Corpse;
							}
							m_objHealthSystem.ResetAffectedHealth();
							m_objHealthSystem.ResetHealthToZero();
							hIGM.GameEventsScreenHandle.ShowPlayerSpecialFinish();
							newProbableState = CharacterState.Corpse;

							hIGM.GameEventsScreenHandle.StopSpecialMoveTapping();
							
							GameStateMachine.SetState(GameState.Win_Animation);
							opponentAnimController.MySpecialCamera.SPCamState = eSpCameraState.Win;
							opponentAnimController.SetState(CharacterState.Win,0.1f);
							hIGM.LoadnPlayRobotWinVO(ePlayerType.USER_ROBOT);
							hIGM.PlayMusic(eIngameMusicType.YOU_WIN_MUSIC);
							hIGM.HideScreen("HUD");
						}
					}
					else
					{
						if(TagTeamController.GetInstance().CanSwap(RobotType.OPPONENT))
						{
							// A non-reaction state triggers a tag-out while the user is not in a
							// special move. Without a swap, the robot enters WeakStance once and
							// the rip-off bubble QTE starts.
							if(!TagTeamController.IsThisReaction(newProbableState) && !TagTeamController.IsThisSpecial(opponentAnimController.GetState()))
							{
								//swap the player
								newProbableState = CharacterState.GetOut;
								hIGM.GameEventsScreenHandle.ShowOpponentKO();
								m_objHealthSystem.ResetHealthToZero();
								m_objHealthSystem.ResetAffectedHealth();
								
								//swap next robot if state is not fall down
								if(newProbableState != CharacterState.FallDown)
								{
									TagData tagData = AITaggingController.Instance.GetNextPlayerToTagIn();
									if(tagData != null)
									{
										AITaggingController.Instance.PerformTagInTagOut(tagData, newProbableState);
									}
								}
							}
						}
						else if(state != CharacterState.WeakStance)
						{
							newProbableState = CharacterState.WeakStance;
							
							hIGM.GameEventsScreenHandle.StartRipOffBubblePopQTEvents();
						}
					}
				}
			}

			else
			{
				// Outside tag mode, the HUD timer pauses as soon as either robot is at or below
				// zero health when SetState is called on it.
				hIGM.PauseHUDTimer();
				
				if(m_ePlayerType == ePlayerType.USER_ROBOT)
				{
					if(opponentAnimController.m_objHealthSystem.CurrentHealth <= 0)
					{
						m_objHealthSystem.CurrentHealth = 0.1f;
						return false;
					}
					
					// The user's GetUp becomes Corpse. Any other state becomes FallDown unless a
					// rip is required, and the opponent wins.
					if(newProbableState == CharacterState.GetUp)
					{
						hIGM.GameEventsScreenHandle.ShowOpponentSpecialFinish();
						newProbableState = CharacterState.Corpse;
					}
					else	
					{
						//if Rip Required DO NOT do any thing
						if(null != observer && observer.RipCondition())
						{
							//DO NOT SET ANY STATE
							return false;
						}
						newProbableState = CharacterState.FallDown;
					}
					m_objHealthSystem.ResetAffectedHealth();
					hIGM.GameEventsScreenHandle.StopSpecialMoveTapping();
					
					GameStateMachine.SetState(GameState.Win_Animation);
					opponentAnimController.MySpecialCamera.SPCamState = eSpCameraState.Win;
					opponentAnimController.SetState(CharacterState.Win,0.1f);
					hIGM.LoadnPlayRobotWinVO(ePlayerType.OPPONENT_ROBOT);
					hIGM.PlayMusic(eIngameMusicType.YOU_LOOSE_MUSIC);
					
					hIGM.HideScreen("HUD");
					
				}
				else if(m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
				{
					// The opponent's GetUp becomes Corpse and the user wins. Any other state
					// enters WeakStance once and starts the rip-off QTE; later calls fall through
					// and return true.
					if(newProbableState == CharacterState.GetUp)
					{
						hIGM.GameEventsScreenHandle.ShowPlayerSpecialFinish();
						
						newProbableState = CharacterState.Corpse;
						m_objHealthSystem.ResetAffectedHealth();					

						hIGM.GameEventsScreenHandle.StopSpecialMoveTapping();
						
						GameStateMachine.SetState(GameState.Win_Animation);
						opponentAnimController.MySpecialCamera.SPCamState = eSpCameraState.Win;
						opponentAnimController.SetState(CharacterState.Win,0.1f);
						hIGM.LoadnPlayRobotWinVO(ePlayerType.USER_ROBOT);
						hIGM.PlayMusic(eIngameMusicType.YOU_WIN_MUSIC);
						
						hIGM.HideScreen("HUD");
					}
					else if(state != CharacterState.WeakStance)
					{
						newProbableState = CharacterState.WeakStance;
						
						hIGM.GameEventsScreenHandle.StartRipOffBubblePopQTEvents();
					}
				}
			}
		}
		return true;
	}
	
	public void StartRipoffQTE()
	{
	}

	public void SetToDead() 
	{
		// Plays the opponent-side win voice line and the lose music whichever robot this is.
		SetState(CharacterState.Corpse,0.1f);
		hIGM.GameEventsScreenHandle.StopSpecialMoveTapping();
		
		GameStateMachine.SetState(GameState.Win_Animation);
		opponentAnimController.MySpecialCamera.SPCamState = eSpCameraState.Win;
		opponentAnimController.SetState(CharacterState.Win,0.1f);
		hIGM.LoadnPlayRobotWinVO(ePlayerType.OPPONENT_ROBOT);
		hIGM.PlayMusic(eIngameMusicType.YOU_LOOSE_MUSIC);
		
		hIGM.HideScreen("HUD");
	}

	/// <summary>
	/// Runs at the end of SetState with the new state. It reads the opponent's current state to
	/// find which attack caused the reaction, and credits the attacker's gauge.
	/// </summary>
	private void UpdateHealthAndBGWhenReactionSet()
	{
		//When Reaction is Set, set the Health Value to Health Affected and assign the Health actual with a value with which bars look as per Damage.
		//Also set the Oldvalue of Health for any link between different states
		bool bIsDamageConcentrated;
		
		if(IsInReaction())
		{
			opponentAnimController.UpdateBGPNormal();

			if(opponentAnimController.robotConfiguration.RobotInformation.RobotAbility == eRobotAbility.SwiftStrikes)
			{
				if(opponentAnimController.IsInLPAttack)
				{
					// SwiftStrikes scales only LP damage: PrimaryValue 1.2 × damageVal 10 gives
					// 12, before the attacker's buff multiplier.
					m_fDamageVal = opponentAnimController.robotConfiguration.RobotInformation.m_RobotAbilityValues.PrimaryValue * opponentAnimController.animInfoList[(int)opponentAnimController.GetState()].damageVal;
				}
				else
				{
					m_fDamageVal = opponentAnimController.animInfoList[(int)opponentAnimController.GetState()].damageVal;
				}
			}
			else
			{
				m_fDamageVal = opponentAnimController.animInfoList[(int)opponentAnimController.GetState()].damageVal;
			}
			
			this.m_objHealthSystem.CalculateDamageInflicted_HPS(opponentAnimController.m_fATTACK_Buff_Multiplier * m_fDamageVal , opponentAnimController.HealthSystemReference.APS_Actual.Power, out bIsDamageConcentrated);

			if(!m_isFirstHitDone)
			{
				if(this.m_ePlayerType == ePlayerType.USER_ROBOT)
				{
					hIGM.GameEventsScreenHandle.ShowOpponentFirstAttack();
				}
				if(m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
				{
					hIGM.GameEventsScreenHandle.ShowPlayerFirstAttack();
				}
				m_isFirstHitDone = true;
			}
		}
		if(IsInBlockReaction())
		{
			opponentAnimController.UpdateBGPNormal();

			if(this.robotConfiguration.RobotInformation.RobotAbility == eRobotAbility.SteelBulwark)
			{
				if(opponentAnimController.IsInHPAttack)
				{
					// SteelBulwark is the defender's ability and scales only the block damage of
					// HP attacks.
					m_fDamageVal = this.robotConfiguration.RobotInformation.m_RobotAbilityValues.PrimaryValue * opponentAnimController.animInfoList[(int)opponentAnimController.GetState()].blockDamageVal;
				}
				else
				{
					m_fDamageVal = opponentAnimController.animInfoList[(int)opponentAnimController.GetState()].blockDamageVal;
				}
			}
			else
			{
				m_fDamageVal = opponentAnimController.animInfoList[(int)opponentAnimController.GetState()].blockDamageVal;
			}

			this.m_objHealthSystem.CalculateDamageInflicted_HPS(opponentAnimController.m_fATTACK_Buff_Multiplier * m_fDamageVal , opponentAnimController.HealthSystemReference.APS_Actual.Power, out bIsDamageConcentrated);
			
		}
		if(IsInSpecialMoveReaction())
		{
			//no decreament for special reaction as its very short and another sp move can be initiated
			m_fDamageVal = opponentAnimController.animInfoList[(int)opponentAnimController.GetState()].damageVal;
			
			this.m_objHealthSystem.CalculateDamageInflicted_HPS(opponentAnimController.m_fATTACK_Buff_Multiplier * m_fDamageVal , opponentAnimController.HealthSystemReference.APS_Actual.Power, out bIsDamageConcentrated);

			// A special reaction shows the critical-hit banner when the health system reports
			// concentrated damage.
			if(bIsDamageConcentrated)
			{
				if(m_ePlayerType == ePlayerType.USER_ROBOT)
				{
					hIGM.GameEventsScreenHandle.ShowOpponentCriticalHit();
				}
				if(m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
				{
					hIGM.GameEventsScreenHandle.ShowPlayerCriticalHit();
				}
			}
		}
	}

	private void IncrementMyComboCount()
	{
		// Stops at 5. The multiplier follows 1 - 0.1 × (count - 1), so a count of 3 gives 0.8.
		if(comboCounter < MaxComboMoves)
		{
			comboCounter++;
			ComboDamageMultiplier = 1f - (0.1f * (comboCounter -1));
		}
	}
	
	public bool CheckForWinSkip()
	{
		// With no clip the win counts as skipped. The first second of the win clip cannot be
		// skipped.
		if(null == animState )
			return true;
		//start checking skipping point
		if( animState.time < 1 )
			return false;
		
		
		bool bSkipped = false;
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				bSkipped = true;
			}
		}
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			bSkipped = true;
		}
		return bSkipped; 
		
	}
	
}
