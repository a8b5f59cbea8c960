/*
 * Drives a computer-controlled fighter by watching both characters' animation controllers and
 * setting states on its own controller. Start parses each settings asset's text data into its
 * tables and picks the active settings, while StateSet callbacks keep a combo counter and an
 * opponent-attacking flag current. Each Update passes a chain of gates, then a hold timer and a
 * delayed-execution timer, and only at the settings' update rate builds a 3-bit status and rolls
 * an action from the matching probability row. Most actions go through SetStateAfterDelay, which
 * arms delayedState and a random delay; CheckDelayedExecution later applies it together with
 * delayedHoldTime as a hold.
 */
using UnityEngine;
using System.Globalization;

public class AIController : AnimationControllerObserver
{
	/// <summary>
	/// Static, so every instance shares it; SetDiffculty sets it true for settings index 3 and
	/// false for any other index.
	/// </summary>
	public static bool bPracticeModeFight = false;
    public GameObject opponent;

    /// <summary>
    /// One settings asset per difficulty, indexed by settingsIndex; Start fills the tables of each
    /// entry that has an aiDataFile.
    /// </summary>
    public AISettings[] settingsArray = new AISettings[4];

	//Only used internally by the AI.
	private enum AIState{ Other, Combo, SpecialMove }
    private AIState aiState;
	
	private float timeSinceLastUpdate;
		
    private AnimationController myAnimController;
    private AnimationController oppAnimController;

    private bool bHold;
    private float holdTime;

    /// <summary>
    /// Pools for RandomlySelectUpperAttack and RandomlySelectLowerAttack, which each pick one entry
    /// uniformly.
    /// </summary>
    static CharacterState[] UpperAttackStates = {CharacterState.LeftPunch, CharacterState.RightPunch,
                                                CharacterState.RightHook, CharacterState.LeftUppercut};
    static CharacterState[] LowerAttackStates = { CharacterState.LowerLeftHook };

    /// <summary>
    /// State applied by CheckDelayedExecution once executionDelayElapsed runs out.
    /// </summary>
    CharacterState delayedState = CharacterState.Stance;

    private int settingsIndex;
    private AISettings settings; //last difficulty used.	

    private bool bOpponentAttacking;

    /// <summary>
    /// Seconds left before delayedState fires; CheckDelayedExecution counts it down, and while it
    /// is positive SetStateAfterDelay ignores new requests.
    /// </summary>
    private float executionDelayElapsed;
    /// <summary>
    /// Hold length applied along with delayedState when it fires; zero means no hold, because
    /// SetHold ignores values that are not positive.
    /// </summary>
    private float delayedHoldTime;
    private bool bDelayedExecution;

    private float idlePeriodElapsed;
    private bool bIdling;

    /// <summary>
    /// Set by Collided and cleared by CheckMoveAway, which ends a backward move when it sees the
    /// flag.
    /// </summary>
    private bool bCollidedWithRing;

    private int consecutiveBasicAttackNumber; //Track how many attacks we combo during attackning phase.

	//Need to listen to every move made to properly react and is a convenient spot put particular difficulty functionality
    public override void StateSet(CharacterState state, AnimationController animC)
    {
        //Could use "state" param here for a more accurate state set, but opted for checking current state vars
        if (animC == myAnimController)
        {
            // Being hit drops any hold, except during a block reaction, so a block keeps its hold
            // through the impact.
            if (myAnimController.IsInReaction() || myAnimController.IsInSpecialMoveReaction())
            {
                if (!myAnimController.IsInBlockReaction()) bHold = false;
            }
            // Counts consecutive state changes that leave this character in an action; any other
            // state resets it to 0. SetProbableState forces Attack from 2 on, and Attack ends the
            // chain at 4.
            if (myAnimController.IsInAction()) consecutiveBasicAttackNumber++;
            else consecutiveBasicAttackNumber = 0;
        }
        else if (animC == oppAnimController)
        {
            // Refreshed on every opponent state change; SetStateAfterDelay clears it, so a
            // scheduled reaction consumes the signal until the opponent changes state again.
            bOpponentAttacking = oppAnimController.IsInAction();
        }
    }

    //////CHARACTERCONTROLBRIDGE ALTERATIONS////////
	//Need to be aware when we collide with a boundary, so we don't take
	//a backward move based on probabilities when we can't move backwards.
    public override void Collided()
    {
        bCollidedWithRing = true;
    }
    //////CHARACTERCONTROLBRIDGE ALTERATIONS////////

    //not being used for the 3D game
    public override void OnHitFrame(AnimationController objAC) { }

    //not being used for the 3D game
    public override bool RipCondition() { return true; }

    public void SetDiffculty(int index)
    {
        // index must be a valid position in settingsArray, otherwise the lookup below throws.
        settingsIndex = index;
        
        //Grant the player extra leeway in practice mode only.
        if (settingsIndex == 3)
        {
        	bPracticeModeFight = true;
        }else{
        	bPracticeModeFight = false;
        }

        settings = settingsArray[settingsIndex];            
    }

    public int GetDifficulty() { return settingsIndex; }

    void Start()
    {
        myAnimController = GetComponent<AnimationController>();
        oppAnimController = opponent.GetComponent<AnimationController>();

        // Preread all AI settings
        foreach (AISettings S in settingsArray)
        {
            // Settings without a data file keep whatever table values they already hold.
            if (S.aiDataFile == null) continue;
            AISettings current = S;
            ReadAIDatafromFile(ref current);
        }
        // Chosen after parsing, so the active entry reflects the file data; settingsIndex is 0
        // unless SetDiffculty ran first.
        settings = settingsArray[settingsIndex];

        GameStateMachine.SetState(GameState.Fight_With_AI);                
    }

	//STATE MACHINE
    void Update()
    {
		//If Zinc is not locked into a fixed position.
        if (!myAnimController.IsReadyToAct)
        	return;

		//If Zinc is busy reacting to hits, return.
		if((myAnimController.IsInReaction() || myAnimController.IsInSpecialMoveReaction())){
			return;
		}

        CharacterState myState = myAnimController.GetState();
        CharacterState oppState = oppAnimController.GetState();

		//If either character is down, in a windup, or is sacking, return.		
        if (myState == CharacterState.Knockdown 
        	|| myState == CharacterState.Win 
        	|| myState == CharacterState.FallDown 
        	|| oppState == CharacterState.FallDown 
        	|| oppState == CharacterState.Corpse) return;

		// While the console is open, no timers advance and no decision is made.
		if (Console.bConsoleOpened) {return;}


		//If Zinc has been forced to an in action state while we are walking, force a stance state.
		if (myState == CharacterState.Forward) CheckMoveForward();
        // Backward movement ends here each frame once out of the move-away range or after hitting
        // the ring; this runs before the hold check, so it can cut a hold short.
        if (myState == CharacterState.Backward) CheckMoveAway();
        
        
        // Accumulates even while a hold or delayed action blocks the decision, so the first
        // decision after those end can run at once.
        timeSinceLastUpdate += Time.deltaTime;

        //If Zinc is locked in a position, return.
        if (CheckStateHold()) return;
        // If there are actions waiting to happen, return.
        if (CheckDelayedExecution()) return;
        //Only once per the update rate do we want this AI update to actually do anything.
        if (timeSinceLastUpdate < GetUpdateSpeed()) return;

        timeSinceLastUpdate = 0;

        string prob = string.Empty;
        int status = 0;
        prob += "NoWindowOfOpp | ";
        // Bit 2 means out of range, bit 1 low stamina and bit 0 an opponent that is not attacking,
        // giving rows 0-7 of the eight-row table. Example: out of range with normal stamina
        // against an idle opponent gives 4 | 0 | 1 = 5.
        status = System.Convert.ToInt32(!InRange()) << 2
                | System.Convert.ToInt32(IsStaminaLow()) << 1
                | System.Convert.ToInt32(!OpponentAttacking());

        SetProbableState(status);
    }

    /////////////////////////////////////////UPDATE HELPERS////////////////////////////////////////
    bool OpponentNotHit()
    {
        return oppAnimController.IsInReaction() &&
                !oppAnimController.IsInBlockReaction() &&
                !myAnimController.IsInSpecialMoveReaction();
    }
    float GetUpdateSpeed()
    {
        // Element 0 is the decision interval within attack range, element 1 the interval outside
        // it.
        if (InRange())
            return settings.AIUpdateStepSecsInOutRange[0];
        return settings.AIUpdateStepSecsInOutRange[1];
    }
    /// <summary>
    /// Returns true on every frame a delayed action is pending, including the frame it fires, so
    /// Update makes no new decision then. The state and hold are applied only if the controller is
    /// ready to act; otherwise the action is dropped but the flag is still cleared.
    /// </summary>
    bool CheckDelayedExecution()
    {
        if (!bDelayedExecution) return false;

        executionDelayElapsed -= Time.deltaTime;
        if (executionDelayElapsed > 0.0f)
            return true;

        if (myAnimController.IsReadyToAct)
        {
            SetState(delayedState);
            SetHold(delayedHoldTime);
        }
        delayedHoldTime = 0.0f;
        bDelayedExecution = false;
        return true;
    }
    /// <summary>
    /// Picks a column of row indx by roulette selection. rVal is drawn from 0-100 and each column's
    /// weight is subtracted until rVal reaches 0 or below. If the row sums to less than rVal, i
    /// ends at TotalIndicies and the default branch logs an error and takes no action.
    /// </summary>
    void SetProbableState(int indx)
    {
        //Chain attacks
        if (consecutiveBasicAttackNumber >= 2)
        {
            Attack();
            return;
        }  
        
        float[,] probTable = null;

        probTable = settings.probabilities;

        //getting probability of each state
        float rVal = Random.value * 100f;
        int i = 0;
        // Example: weights 40, 30, 30 with rVal 55 leave 15 after column 0 and -15 after column 1,
        // so column 1 is chosen.
        for (; i < (int)AIProbabilityIndicies.TotalIndicies; ++i)
        {
            rVal -= probTable[indx, i];
            if (rVal <= 0)
                break;
        }
        switch (i)
        {
            case (int)AIProbabilityIndicies.Attack:
                Attack();
                break;
            case (int)AIProbabilityIndicies.Block:
                Block();
                break;
            case (int)AIProbabilityIndicies.Evading:
                Evade();
                break;
            case (int)AIProbabilityIndicies.MoveTowards:
                MoveForward();
                break;
            case (int)AIProbabilityIndicies.MoveAway:
                MoveAway();
                break;
            case (int)AIProbabilityIndicies.Idle:
                Idle();
                break;
            case (int)AIProbabilityIndicies.Taunt:
                Taunt();
                break;
            default:
                Debug.LogError("Bad AI probabilities | rVal = " + rVal);
                break;
        }
    }
    /// <summary>
    /// Ignored while an earlier delay is still counting down, so the first request wins. The delay
    /// comes from the ExecutionDelay range through Utility.ChooseRandomValBetwRange, and
    /// bOpponentAttacking is cleared so the same opponent attack is not answered again before its
    /// next state change.
    /// </summary>
    void SetStateAfterDelay(CharacterState stateToSet)
    {
        if (executionDelayElapsed > 0.0f) return;

        bDelayedExecution = true;
        delayedState = stateToSet;
        executionDelayElapsed = Utility.ChooseRandomValBetwRange(settings.ExecutionDelay);
        OpponentAttackingSignalConsumed();
    }
    /// <summary>
    /// Cancels a pending delayed state and any hold; Attack calls it so that an older scheduled
    /// state cannot later overwrite a combo follow-up.
    /// </summary>
    void ClearDelayedState()
    {
        bDelayedExecution = false;
        bHold = false;
        executionDelayElapsed = 0.0f;
    }
    bool RoomToLeft()
    {
        return true;
    }
    bool RoomToRight()
    {
        return true;
    }
    bool OpponentLeftEvadableAction()
    {
        CharacterState oppState = oppAnimController.GetState();
        if (oppState == CharacterState.RightHook)
            return true;
        return false;
    }
    bool OpponentRightEvadableAction()
    {
        CharacterState oppState = oppAnimController.GetState();
        if (oppState == CharacterState.RightHook)
            return true;
        return false;
    }
    /// <summary>
    /// Stops walking forward, and drops any hold, once within attack range or when the opponent
    /// attacks.
    /// </summary>
    void CheckMoveForward()
    {
        if (InRange() || OpponentAttacking())
        {
            bHold = false;
            SetState(CharacterState.Stance);
        }        
    }
    void CheckMoveAway()
    {
        // Could have been locked into this state using scripted code.
        //Also if we collided with the fight boundary while adjusting our position.
        if (!InPercentRange(settings.MoveAwayRangePercent) || bCollidedWithRing)
        {
            bHold = false;
            SetState(CharacterState.Stance);
            bCollidedWithRing = false;
        }        
    }
    /// <summary>
    /// Counts holdTime down each frame. On expiry it returns to Stance if ready to act and clears
    /// both hold timers. It returns true only while the hold is still running, so Update skips
    /// decisions during that time.
    /// </summary>
    bool CheckStateHold()
    {
        if (!bHold)
            return false;

        holdTime -= Time.deltaTime;

        if (holdTime < 0.0f)
        {
            bHold = false;
            if (myAnimController.IsReadyToAct)
            {
                SetState(CharacterState.Stance);
            }

            delayedHoldTime = 0.0f;
            holdTime = 0.0f;
        }
        return bHold;
    }
    bool InRange()
    {
        float distFromOpp = Vector3.Distance(opponent.transform.position, this.transform.position);
        // A distance exactly equal to AttackRange counts as in range.
        return distFromOpp <= myAnimController.AttackRange;
    }
    /// <summary>
    /// percent scales AttackRange: with AttackRange 2 and percent 150 the limit is 3 units.
    /// </summary>
    bool InPercentRange(float percent)
    {
        float distFromOpp = Vector3.Distance(opponent.transform.position, this.transform.position);
        return distFromOpp <= (myAnimController.AttackRange * percent / 100.0f);
    }
    bool IsStaminaLow()
    {
        return myAnimController.IsStaminaLow();        
    }
    bool OpponentAttacking()
    {
        bool retval = bOpponentAttacking;
        return retval;
    }
    void OpponentAttackingSignalConsumed()
    {
        bOpponentAttacking = false;
    }
    /// <summary>
    /// Zero short-circuits to false; otherwise the result is true with probability
    /// ProbSmartDecision, which the data file stores as a percentage.
    /// </summary>
    bool SmartDecisionProbable()
    {
        if (settings.ProbSmartDecision == 0.0f)
            return false; // no smarts requested.

        return (Random.value <= settings.ProbSmartDecision);
    }
    bool CorrectBlockProbable()
    {
        return (Random.value < settings.ProbCorrectBlock);
    }
    void Evade()
    {
    }
    void Evade(bool toLeft)
    {

    }
    void Taunt()
    {
        // NO taunt for 3d Zinc.
    }
    /// <summary>
    /// Starts an idle period drawn from IdlePeriodMinMax; IsIdle counts it down and reports true
    /// until it runs out.
    /// </summary>
    void Idle()
    {
        bIdling = true;
        idlePeriodElapsed = Utility.ChooseRandomValBetwRange(settings.IdlePeriodMinMax);
    }
    bool IsIdle()
    {
        if (!bIdling) return false;

        idlePeriodElapsed -= Time.deltaTime;
        if (idlePeriodElapsed > 0.0f)
            return true;

        bIdling = false;
        return false;
    }

    /// <summary>
    /// With the opponent in an action, the block-button flag schedules an upper block with a hold,
    /// and the back-button flag schedules a backward step whose hold is applied when it fires.
    /// Without an opponent action, a smart decision schedules Stance; a block-button request after
    /// it is then ignored if that delay is positive, because SetStateAfterDelay rejects requests
    /// while one is pending.
    /// </summary>
    void Block()
    {
        if (oppAnimController.IsInAction())
        {
            if (Console.bBlockButtonUsed)
            {
                // OpponentAttackIsUpper always returns true, so an upper block is scheduled with
                // probability ProbCorrectBlock. The hold is set now only if no block was scheduled.
                if (OpponentAttackIsUpper() == CorrectBlockProbable())
                {
                    SetStateAfterDelay(CharacterState.UpperBlock);
                }
                float blockTime = Utility.ChooseRandomValBetwRange(
                                    settings.HoldTimeBlockMinMax);
                // Stored so CheckDelayedExecution applies the hold when the delayed block fires.
                delayedHoldTime = blockTime;
                if (!bDelayedExecution) SetHold(blockTime);
                return;
            }
            if (Console.bBackButtonUsed)
            {
                //If stuck in the middle of moving do the user character shouldn't override.
                if (!myAnimController.IsInMovement && myAnimController.GetState() != CharacterState.Stance) return;
                SetStateAfterDelay(CharacterState.Backward);
                delayedHoldTime = Utility.ChooseRandomValBetwRange(
                                    settings.MoveAwayHoldMinMax);
                return;
            }
        }
        else
        {
            if (SmartDecisionProbable())
            {
                SetStateAfterDelay(CharacterState.Stance);
            }
            if (Console.bBlockButtonUsed)
            {
                SetStateAfterDelay(CharacterState.UpperBlock);
            }
        }
    }

    /// <summary>
    /// Acts only while already moving or in Stance. delayedHoldTime is set after scheduling, so the
    /// backward walk is held that long once it fires, and CheckMoveAway can still end it early.
    /// </summary>
    void MoveAway()
    {
        //If stuck in the middle of moving do the user character shouldn't override.
        if (!myAnimController.IsInMovement && myAnimController.GetState() != CharacterState.Stance) return;

        SetStateAfterDelay(CharacterState.Backward);
        delayedHoldTime = Utility.ChooseRandomValBetwRange(
                                        settings.MoveAwayHoldMinMax);
    }

    /// <summary>
    /// Skipped while already moving. No hold is set, so CheckMoveForward ends the walk.
    /// </summary>
    void MoveForward()
    {
        if (myAnimController.IsInMovement) return;

         SetStateAfterDelay(CharacterState.Forward);
    }
    /// <summary>
    /// Attack chains by consecutiveBasicAttackNumber. At 4 the chain resets with a 2.5-second
    /// Stance hold. At 1-3 the next attack comes from Attack2, 3 or 4 choices by the current state
    /// and is set at once after any pending delay is cleared. Otherwise the opening attack is
    /// rolled from Attack1ChoicesSL when stamina is low, else from Attack1ChoicesSH, and scheduled
    /// with a delay.
    /// </summary>
    void Attack()
    {
        // Out of range nothing happens, even in the middle of a chain.
        if (!InRange()) return;

		if(consecutiveBasicAttackNumber == 4){
			consecutiveBasicAttackNumber = 0;
			SetState(CharacterState.Stance);
			SetHold(2.5f);
			return;
		}

        CharacterState newState = CharacterState.LeftPunch;

        if (consecutiveBasicAttackNumber >= 1 
        	&& consecutiveBasicAttackNumber <= 3)
        {
            switch (consecutiveBasicAttackNumber)
            {
                case 1:
                    newState = SelectNextAttackBasedOnLast(ref settings.Attack2Choices, myAnimController.GetState());
                    break;

                case 2:
                    newState = SelectNextAttackBasedOnLast(ref settings.Attack3Choices, myAnimController.GetState());
                    break;

                case 3:
                    newState = SelectNextAttackBasedOnLast(ref settings.Attack4Choices, myAnimController.GetState());
                    break;
            }

            ClearDelayedState();
            SetState(newState);
        }
        else
        {
            CharacterState pendingState;
            if (IsStaminaLow())
            {
                SelectProbableAttack(ref settings.Attack1ChoicesSL, out pendingState, out aiState);
            }
            else
            {
                SelectProbableAttack(ref settings.Attack1ChoicesSH, out pendingState, out aiState);
            }
            //In case of normal attacks, we decide on smart options
            //eg.
            // Opp Attacking => either defend or counter
            // Opp Blocking => re-decide to evade or new attack
            if (aiState == AIState.Other)
            {
                // A smart decision can override the roll: LeftPunch against an attacking opponent,
                // or a random lower attack against an UpperBlock; any other block keeps the rolled
                // attack.
                if (oppAnimController.IsInAction() || oppAnimController.IsInBlock)
                {
                    if (SmartDecisionProbable())
                    {
                        if (oppAnimController.IsInAction())
                        {
                            pendingState = CharacterState.LeftPunch;
                        }
                        else
                        {
                            if (oppAnimController.GetState() == CharacterState.UpperBlock)
                            {
                                pendingState = RandomlySelectLowerAttack();
                            }
                        }
                    }
                }
                SetStateAfterDelay(pendingState);
            }
            else
            {
                SetState(pendingState);
            }
        }
    }
    /// <summary>
    /// Uses the same roulette as SetProbableState, over row 0. The loop bound is Length, the
    /// element count, which equals the column count only for a one-row table such as the Attack1
    /// tables. Column i maps to CharacterState 20 + i, and aiState is set to Other.
    /// </summary>
    void SelectProbableAttack(ref float[,] AttackProbabilities,
                              out CharacterState atkState, out AIState aiState)
    {
        float rVal = Random.value * 100f;
        int i = 0;
        for (int len = AttackProbabilities.Length; i < len; ++i)
        {
            rVal -= AttackProbabilities[0, i];
            if (rVal <= 0)
                break;
        }

        atkState = CharacterState.None;
        aiState = AIState.Other;

        atkState = (CharacterState)(20 + i);
    }
    /// <summary>
    /// Rows are indexed by the current attack state minus 20, so the 18-row tables cover state
    /// values 20-37. Example: a current state of value 23 reads row 3, and picking column 1 returns
    /// state 21. If the row's weights never cover rVal, Stance is returned.
    /// </summary>
    CharacterState SelectNextAttackBasedOnLast(ref float[,] AttackProbabilities,
                                                CharacterState currentState)
    {
        //offset by enum start from the other states
        int startIndex = (int)currentState - 20;

        float rVal = Random.value * 100f;
        int i = 0;
        int len = AttackProbabilities.GetLength(1);
        for (; i < len; ++i)
        {
            rVal -= AttackProbabilities[startIndex, i];
            if (rVal <= 0)
                break;
        }

        if (i > len - 1)
        {
            if (i >= len && Debug.isDebugBuild)
                Debug.Log("Bad AI Action probabilities | rVal = " + rVal);
            return CharacterState.Stance;
        }

        return (CharacterState)(20 + i);
    }
    /// <summary>
    /// Durations that are not positive are ignored, leaving any running hold untouched.
    /// </summary>
    void SetHold(float holdTimeSec)
    {
        if (holdTimeSec <= 0.0f) return;

        holdTime = holdTimeSec;
        bHold = true;
    }
    /// <summary>
    /// State changes are refused while down or getting up; otherwise the state is passed on with
    /// 0.15f as the second argument.
    /// </summary>
    void SetState(CharacterState state)
    {
        if (myAnimController.GetState() == CharacterState.Corpse ||
             myAnimController.GetState() == CharacterState.FallDown ||
             myAnimController.GetState() == CharacterState.GetUp)
            return;

        myAnimController.SetState(state, 0.15f);
    }
    bool OpponentAttackIsUpper()
    {
        return true;
    }
    public static CharacterState RandomlySelectUpperAttack()
    {
        // Scales Random.value by the pool size and truncates: with 4 entries, 0.6 gives 2.4 and
        // index 2, RightHook.
        int i = (int)(UpperAttackStates.GetLength(0) * Random.value);
        return UpperAttackStates[i];
    }
    public static CharacterState RandomlySelectLowerAttack()
    {
        int i = (int)(LowerAttackStates.GetLength(0) * Random.value);
        return LowerAttackStates[i];
    }
    /// <summary>
    /// Reads lines in a fixed order, each parsed with the invariant culture so '.' is the decimal
    /// mark. The order is eight rows each of probabilities and probabilitiesOW, then one line each
    /// for update steps, execution delay, block hold, idle period, smart-decision percent,
    /// correct-block percent, move-away hold, move-away range percent and ripoff percent. One row
    /// each of Attack1ChoicesSH and Attack1ChoicesSL follows, then eighteen rows each of Attack2, 3
    /// and 4 choices, 81 lines in all.
    /// </summary>
    void ReadAIDatafromFile(ref AISettings settings)
    {
        string[] dataLines = settings.aiDataFile.text.Split('\n');

        int currentLineIndex = 0;

        // One row per status combination.
        ReadTable(ref settings.probabilities, 8, ref currentLineIndex, dataLines);
        ReadTable(ref settings.probabilitiesOW, 8, ref currentLineIndex, dataLines);
        string[] line = dataLines[currentLineIndex++].Split(',');
        // Two comma-separated values: the step within range, then the step out of range.
        settings.AIUpdateStepSecsInOutRange[0] = System.Convert.ToSingle(line[0], CultureInfo.InvariantCulture);
        settings.AIUpdateStepSecsInOutRange[1] = System.Convert.ToSingle(line[1], CultureInfo.InvariantCulture);

        line = dataLines[currentLineIndex++].Split(',');
        settings.ExecutionDelay.x = System.Convert.ToSingle(line[0], CultureInfo.InvariantCulture);
        settings.ExecutionDelay.y = System.Convert.ToSingle(line[1], CultureInfo.InvariantCulture);

        line = dataLines[currentLineIndex++].Split(',');
        settings.HoldTimeBlockMinMax.x = System.Convert.ToSingle(line[0], CultureInfo.InvariantCulture);
        settings.HoldTimeBlockMinMax.y = System.Convert.ToSingle(line[1], CultureInfo.InvariantCulture);

        line = dataLines[currentLineIndex++].Split(',');
        settings.IdlePeriodMinMax.x = System.Convert.ToSingle(line[0], CultureInfo.InvariantCulture);
        settings.IdlePeriodMinMax.y = System.Convert.ToSingle(line[1], CultureInfo.InvariantCulture);

        // Percentages become fractions: 35 is stored as 0.35.
        settings.ProbSmartDecision = System.Convert.ToSingle(dataLines[currentLineIndex++], CultureInfo.InvariantCulture) / 100.0f;
        settings.ProbCorrectBlock = System.Convert.ToSingle(dataLines[currentLineIndex++], CultureInfo.InvariantCulture) / 100.0f;

        line = dataLines[currentLineIndex++].Split(',');
        settings.MoveAwayHoldMinMax.x = System.Convert.ToSingle(line[0], CultureInfo.InvariantCulture);
        settings.MoveAwayHoldMinMax.y = System.Convert.ToSingle(line[1], CultureInfo.InvariantCulture);

        // Kept as a percentage, because InPercentRange divides by 100 itself.
        settings.MoveAwayRangePercent = System.Convert.ToSingle(dataLines[currentLineIndex++], CultureInfo.InvariantCulture);
        
        settings.ripoffProbability = System.Convert.ToSingle(dataLines[currentLineIndex++], CultureInfo.InvariantCulture) / 100.0f;

        ReadTable(ref settings.Attack1ChoicesSH, 1, ref currentLineIndex, dataLines);
        ReadTable(ref settings.Attack1ChoicesSL, 1, ref currentLineIndex, dataLines);

        ReadTable(ref settings.Attack2Choices, 18, ref currentLineIndex, dataLines);
        ReadTable(ref settings.Attack3Choices, 18, ref currentLineIndex, dataLines);
        ReadTable(ref settings.Attack4Choices, 18, ref currentLineIndex, dataLines);
    }
    /// <summary>
    /// Copies numOfRows comma-separated lines into tableVals row by row and advances startLine past
    /// them. The table must already be allocated with enough rows and at least as many columns as
    /// each line has values.
    /// </summary>
    void ReadTable(ref float[,] tableVals, int numOfRows, ref int startLine, string[] dataLines)
    {
        int i = 0;
        for (; i < numOfRows; ++i)
        {
            string[] line = dataLines[startLine + i].Split(',');
            for (int j = 0, col = line.Length; j < col; ++j)
            {
                tableVals[i, j] = System.Convert.ToSingle(line[j], CultureInfo.InvariantCulture);
            }
        }
        startLine += i;
    }
}
