/*
 * Runs a computer-controlled fighter that picks an action on a timer by rolling against weighted
 * tables loaded from a text asset. In normal mode Start loads every difficulty's data file into
 * its NewAISettings and moves the range thresholds out by the robot's reach. Tag mode skips that
 * in Start, so Tag_Setup must supply the controllers and settings before Update can act. Update
 * checks the fight state and measures the distance to the opponent, then calls SetProbableState
 * every AIUpdateStepSecs plus holdTime. SetProbableState builds a table row from the situation and
 * rolls a column, which other tables turn into a concrete CharacterState. Animation callbacks
 * (StateSet, OnHitFrame, Collided) update the shared fields that the next decision reads.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;
/// <summary>
/// Tuning values with inline defaults: min/max pairs for execution delay and hold times, single
/// probability scalars, and fixed-size choice tables of 8×7, 1×20 and 20×20.
/// </summary>
[Serializable]
public class AISettings
{
	public TextAsset	aiDataFile = new TextAsset();
	public float[] 		AIUpdateStepSecsInOutRange = new float[2] { 0.03f, 0.8f };
	public Vector2 		ExecutionDelay = new Vector2(0.02f, 0.05f);
	public Vector2 		HoldTimeBlockMinMax = new Vector2(0.6f, 1f);
	public Vector2 		MoveAwayHoldMinMax = new Vector2(0.5f, 0.7f);
	public float 		MoveAwayRangePercent = 300;
	public float 		ripoffProbability = 1;
	public float 		ProbSmartDecision = 0.5f;
	public float 		ProbCorrectBlock = 1f;
	public Vector2 		IdlePeriodMinMax = new Vector2(0.5f, 3f);
	public float[,] 	probabilities = new float[8,7];
	public float[,] 	probabilitiesOW = new float[8,7];
	public float[,] 	Attack1ChoicesSH = new float[1,20];
	public float[,] 	Attack1ChoicesSL = new float[1,20];
	public float[,] 	Attack2Choices = new float[20,20];
	public float[,] 	Attack3Choices = new float[20,20];
	public float[,] 	Attack4Choices = new float[20, 20];
}

/// <summary>
/// Registered as an AnimationControllerObserver, so the animation controller drives it through
/// Collided, StateSet, OnHitFrame and RipCondition, alongside Unity's Start and Update.
/// </summary>
public class NewAIController : AnimationControllerObserver
{
    /// <summary>
    /// Static, so every instance shares it; SetDiffculty sets it true only for settings index 1.
    /// </summary>
    public static bool bPracticeModeFight = false;
    /// <summary>
    /// One NewAISettings per difficulty. Entries without an aiDataFile are not loaded, and
    /// settingsIndex picks which entry is live in settings.
    /// </summary>
    public NewAISettings[] settingsArray  = new NewAISettings[2];
    int settingsIndex;
    NewAISettings settings;

    AnimationController myAnimController, oppAnimController;
    eRobotBehavior m_eRobotBehavior;

	float distBetween;
    public eRipOffLevel ripOffLevel = eRipOffLevel.Low;

	/// <summary>
	/// Seconds since the last decision, compared in Update against AIUpdateStepSecs plus holdTime.
	/// </summary>
	float timeSinceLastUpdate;
	/// <summary>
	/// Refreshed on every opponent state change from IsInAction. OnHitFrame clears it once the
	/// opponent's hit frame has played, so the rest of that swing no longer counts as an incoming
	/// attack.
	/// </summary>
	bool bOpponentAttacking;
	/// <summary>
	/// Set by Collided and consumed, then cleared, by CheckMoveAway.
	/// </summary>
	bool bCollidedWithRing;
    /// <summary>
    /// Extra wait added to the decision interval by Stance, MoveBackward and Block. It is zeroed
    /// when a decision fires, when the opponent starts an action, when this robot enters a
    /// non-holding state, and when a retreat is stopped.
    /// </summary>
    float holdTime;

    /// <summary>
    /// Running tally of hits traded: it rises when the opponent is hit and falls when this robot
    /// is. Each step of 3 moves smartLevel by one.
    /// </summary>
    int hitPoints;
    float rankDiffSmartFactor;
    /// <summary>
    /// Weighted measure of how often the opponent repeated its latest action move, rebuilt by
    /// UpdateStateBuffer.
    /// </summary>
    float moveRepitationFactor;
    /// <summary>
    /// The ten attack states. An index into this list is a column of the Attack and combo tables
    /// and a row of the combo tables, so this order must match the data file.
    /// </summary>
    List<CharacterState> actionMoves     = new List<CharacterState>() { CharacterState.LeftPunch, CharacterState.RightPunch, CharacterState.LowerLeftHook, CharacterState.RightHook, CharacterState.RightLowercut, CharacterState.LeftUppercut, CharacterState.AggressiveRightPunch, CharacterState.PowerfulRightHook, CharacterState.DoubleUppercut, CharacterState.PowerfulTurbo };
    /// <summary>
    /// The same ten attacks plus UpperBlock. These 11 entries are the counter table's columns, and
    /// an opponent state's index times 5 picks that table's row block.
    /// </summary>
    List<CharacterState> counterMoves    = new List<CharacterState>() { CharacterState.LeftPunch, CharacterState.RightPunch, CharacterState.LowerLeftHook, CharacterState.RightHook, CharacterState.RightLowercut, CharacterState.LeftUppercut, CharacterState.AggressiveRightPunch, CharacterState.PowerfulRightHook, CharacterState.DoubleUppercut, CharacterState.PowerfulTurbo, CharacterState.UpperBlock };
    /// <summary>
    /// Own states that keep holdTime; entering any state not listed here zeroes it in StateSet.
    /// </summary>
    List<CharacterState> holdingStates   = new List<CharacterState>() { CharacterState.Stance, CharacterState.UpperBlock, CharacterState.Backward };
    /// <summary>
    /// Light-hit reactions, worth 1 point in the hitPoints tally.
    /// </summary>
    List<CharacterState> lpReactionState = new List<CharacterState>() { CharacterState.LeftPunchReaction, CharacterState.RightPunchReaction, CharacterState.LowerLeftHookReaction, CharacterState.RightHookReaction, CharacterState.RightLowercutReaction };
    /// <summary>
    /// Heavy-hit reactions, Knockdown included, worth 2 points in the hitPoints tally.
    /// </summary>
    List<CharacterState> hpReactionState = new List<CharacterState>() { CharacterState.LeftUppercutReaction, CharacterState.AggressiveRightPunchReaction, CharacterState.PowerfulRightHookReaction, CharacterState.DoubleUppercutReaction, CharacterState.PowerfulTurboReaction, CharacterState.Knockdown };

    /// <summary>
    /// Offset 0–4 added to every probability row and counter row. StateSet moves it one step at a
    /// time and keeps it within 0..4, and GetProbableRowIndex re-rolls it to 0–2 after a run of
    /// non-attacking choices.
    /// </summary>
    int smartLevel = 2;

    /// <summary>
    /// One slot of the opponent's recent-move history. The weight stays fixed to the slot while
    /// states shift through the slots.
    /// </summary>
    struct StateBuffer
    {
        public CharacterState m_state;
        public float m_weight;
        public StateBuffer(CharacterState s, float w)
        {
            m_state = s;
            m_weight = w;
        }
    }
    

    void Start()
    {
        if (!Globals.isTagMode)
        {
            myAnimController  = GetComponent<AnimationController>();
            oppAnimController = myAnimController.Opponent.GetComponent<AnimationController>();

            // Rank gap relative to the mean rank; the ×100 and ÷100 cancel. For example, ranks 6
            // and 4 give 2 / 5 = 0.4.
            rankDiffSmartFactor = (myAnimController.HealthSystemReference.APS_Actual.Rank - oppAnimController.HealthSystemReference.APS_Actual.Rank);
            rankDiffSmartFactor = rankDiffSmartFactor / ( ( myAnimController.HealthSystemReference.APS_Actual.Rank + oppAnimController.HealthSystemReference.APS_Actual.Rank ) / 2 ) * 100;
            rankDiffSmartFactor = rankDiffSmartFactor / 100;

            // Every difficulty is loaded up front, so SetDiffculty can switch entries later
            // without reading files.
            for (int i = 0; i < settingsArray.Length; i++)
            {
                NewAISettings newAISettings = settingsArray[i];
                if (newAISettings.aiDataFile == null) { continue;}

                ReadAIDatafromFile(ref newAISettings);
                // This writes into the current settings field, so it is pointed at newAISettings
                // first.
                settings = newAISettings;
                ReadSPMoveProbabilites();
                // Medium reach adds 0.22 and Long reach adds 0.36 to both RangeMid and RangeFar;
                // any other reach keeps the file values. MinRange is never changed. For example, a
                // RangeFar of 1.5 becomes 1.86 for a Long robot.
                switch (myAnimController.HitReachType)
                {
                    case RobotHitReachType.Medium:
                        newAISettings.RangeMid += 0.22f;
                        newAISettings.RangeFar += 0.22f;
                        break;

                    case RobotHitReachType.Long:
                        newAISettings.RangeMid += 0.36f;
                        newAISettings.RangeFar += 0.36f;
                        break;
                }
            }
            // After the loop, settings holds the last entry loaded; this line points it back at
            // the selected difficulty.
            settings = settingsArray[settingsIndex];
        }
    }

    /// <summary>
    /// Swaps only the two controllers; settings and loaded tables stay as they were.
    /// </summary>
    public void Tag_Assign(AnimationController playerAnimCntr, AnimationController opponentAnimCntr)
    {
        myAnimController = playerAnimCntr;
        oppAnimController = opponentAnimCntr;
    }

    /// <summary>
    /// Does the file loading and reach widening that Start skips in tag mode. It does not read the
    /// special-move probability file and does not compute rankDiffSmartFactor.
    /// </summary>
    public void Tag_Setup(AnimationController playerAnimCntr, AnimationController opponentAnimCntr)
    {
        myAnimController = playerAnimCntr;
        oppAnimController = opponentAnimCntr;

        for (int i = 0; i < settingsArray.Length; i++)
        {
            NewAISettings newAISettings = settingsArray[i];
            if (newAISettings.aiDataFile == null) { continue; }

            ReadAIDatafromFile(ref newAISettings);
            switch (myAnimController.HitReachType)
            {
                case RobotHitReachType.Medium:
                    newAISettings.RangeMid += 0.22f;
                    newAISettings.RangeFar += 0.22f;
                    break;

                case RobotHitReachType.Long:
                    newAISettings.RangeMid += 0.36f;
                    newAISettings.RangeFar += 0.36f;
                    break;
            }
        }
        settings = settingsArray[settingsIndex];

    }

    void Update()
    {
        if (Globals.isTagMode && !TagTeamController.b_LoadingCompleted)
        {
            return;
        }

        // No decisions are made until the controller can act, and none once this robot's health
        // reaches zero.
        if (!myAnimController.IsReadyToAct) { return; }

        if (myAnimController.HealthSystemReference.CurrentHealth <= 0) { return; }

        CharacterState playerState = myAnimController.GetState();
        CharacterState oppState    = oppAnimController.GetState();

        // Tag mode also waits out tag-in and tag-out animations, and unlike the normal branch it
        // keeps running when this robot is in Win.
        if (Globals.isTagMode)
        {
            if(myAnimController.IsInGetInGetOut() || oppAnimController.IsInGetInGetOut())
            {
                return;
            }

            if (playerState == CharacterState.None || playerState == CharacterState.FallDown || playerState == CharacterState.Corpse || 
                oppState == CharacterState.FallDown || oppState == CharacterState.Corpse)
            {
                return;
            }
        }
        else if (playerState == CharacterState.None || playerState == CharacterState.Win || playerState == CharacterState.FallDown || playerState == CharacterState.Corpse ||
                 oppState == CharacterState.FallDown || oppState == CharacterState.Corpse )
        {
            return;
        }

        if (Console.bConsoleOpened) { return; }

        // Distance is refreshed every frame, before the timer check, so CheckMoveForward and
        // CheckMoveAway can stop a walk the moment the range changes instead of at the next
        // decision.
        distBetween = Vector3.Distance(oppAnimController.transform.position, transform.position);

        if (playerState == CharacterState.Forward) { CheckMoveForward();}
        if (playerState == CharacterState.Backward){ CheckMoveAway();}

        // For example, a 0.3 s step after a Block that rolled a 0.8 s hold puts the next decision
        // 1.1 s later.
        timeSinceLastUpdate += Time.deltaTime;
        if (timeSinceLastUpdate < settings.AIUpdateStepSecs + holdTime) { return;}
        timeSinceLastUpdate = 0;
        holdTime = 0;

        SetProbableState();
    }

    public override void Collided()
    {
        bCollidedWithRing = true;
    }

    public override void StateSet(CharacterState state, AnimationController objAC)
    {
        if (objAC == oppAnimController)
        {
            // Only opponent states feed the repetition history; UpdateStateBuffer ignores anything
            // that is not an action move.
            UpdateStateBuffer(state);
            bOpponentAttacking = oppAnimController.IsInAction();
            // A new opponent attack cancels any block or idle hold, so the AI reacts after the
            // plain AIUpdateStepSecs.
            if (bOpponentAttacking) { holdTime = 0; }

            if (oppAnimController.IsInReaction())
            {
                if (lpReactionState.Contains(state)) { hitPoints++; }
                if (hpReactionState.Contains(state)) { hitPoints += 2; }
            }

            if (state == CharacterState.SpecialMove1Reaction || state == CharacterState.SpecialMove2Reaction || state == CharacterState.SpecialMove3Reaction)
            {
                hitPoints += 4;
            }

            // For example, the opponent takes a heavy hit (+2) and then a light hit (+1), reaching
            // 3: smartLevel rises by one and hitPoints returns to 0. At level 4 the points keep
            // accumulating without effect.
            if (hitPoints >= 3 && smartLevel < 4)
            {
                smartLevel += 1;
                hitPoints -= 3;
            }
        }

        if (objAC == myAnimController)
        {
            if (!holdingStates.Contains(state)) { holdTime = 0;}

            if (myAnimController.IsInReaction())
            {
                if (lpReactionState.Contains(state))         { hitPoints--; }
                if (hpReactionState.Contains(state))         { hitPoints -= 2; }
            }
            if (state == CharacterState.SpecialMove1Reaction || state == CharacterState.SpecialMove2Reaction || state == CharacterState.SpecialMove3Reaction)
            {
                hitPoints -= 4;
            }

            // Mirror of the opponent branch. At -3 smartLevel drops one step and 3 points are
            // returned; at level 0 the deficit keeps growing.
            if( hitPoints <= -3 && smartLevel > 0)
            {
                smartLevel -= 1;
                hitPoints += 3;
            }
        }
    }

    public override void OnHitFrame(AnimationController objAC)
    {
        if(IsOpponentAttacking && objAC == oppAnimController)
        {
            bOpponentAttacking = false;
        }
    }

    /// <summary>
    /// The animation controller asks this whether a rip-off happens. RipOff both rolls the chance
    /// and triggers the move on success.
    /// </summary>
    public override bool RipCondition()
    {
        return RipOff();
    }

    /// <summary>
    /// Reads the file in a fixed order: the aggressive and defensive tables, then the min, mid and
    /// far ranges, the update step, four min/max pairs, the move-away percent and the
    /// aggressiveness pair, then four choice tables and the five rip-off values.
    /// </summary>
    void ReadAIDatafromFile(ref NewAISettings settings)
    {
        // startLine is a cursor that each read advances, so the file must contain exactly this
        // sequence with no comment or blank lines between entries.
        string[] datalines     = Globals.Split(settings.aiDataFile, '\n', false);
        int startLine = 0;

        // 150 rows each, because GetProbableRowIndex can reach 75 + 45 + 15 + 10 + 4 = 149.
        ReadTable(ref settings.AggressiveProbabilities	, 150, ref startLine, datalines );
        ReadTable(ref settings.DefensiveProbabilities	, 150, ref startLine, datalines );

        // Distances are divided by 100, so a file value of 150 becomes 1.5 and is compared against
        // Vector3.Distance.
        settings.MinRange    = Convert.ToSingle(datalines[startLine++], CultureInfo.InvariantCulture)/100f;
        settings.RangeMid    = Convert.ToSingle(datalines[startLine++], CultureInfo.InvariantCulture)/100f;
        settings.RangeFar    = Convert.ToSingle(datalines[startLine++], CultureInfo.InvariantCulture)/100f;
        settings.AIUpdateStepSecs = Convert.ToSingle(datalines[startLine++], CultureInfo.InvariantCulture);

        // Pair lines are written as "min,max"; only the first two fields are read.
        string[] range = datalines[startLine++].Split(',');
        settings.ExecutionDelay.x   = Convert.ToSingle(range[0], CultureInfo.InvariantCulture);
        settings.ExecutionDelay.y    = Convert.ToSingle(range[1], CultureInfo.InvariantCulture);

        range = datalines[startLine++].Split(',');
        settings.BlockHoldMinMax.x   = Convert.ToSingle(range[0], CultureInfo.InvariantCulture);
        settings.BlockHoldMinMax.y   = Convert.ToSingle(range[1], CultureInfo.InvariantCulture);

        range = datalines[startLine++].Split(',');
        settings.IdleHoldMinMax.x    = Convert.ToSingle(range[0], CultureInfo.InvariantCulture);
        settings.IdleHoldMinMax.y    = Convert.ToSingle(range[1], CultureInfo.InvariantCulture);

        range = datalines[startLine++].Split(',');
        settings.MoveAwayHoldMinMax.x = Convert.ToSingle(range[0], CultureInfo.InvariantCulture);
        settings.MoveAwayHoldMinMax.y = Convert.ToSingle(range[1], CultureInfo.InvariantCulture);

        // Also divided by 100: a value of 300 becomes 3, so a retreat stops beyond 3 × MinRange.
        settings.MoveAwayRangePercent = Convert.ToSingle(datalines[startLine++], CultureInfo.InvariantCulture)/100f;

        range = datalines[startLine++].Split(',');
        settings.ShowAggressivenessAfterMinMax.x = Globals.ConvertToFloat(range[0]);
        settings.ShowAggressivenessAfterMinMax.y = Globals.ConvertToFloat(range[1]);

        // Row counts: 3 rows for Attack (light, heavy, power and reach), 55 for counters (11
        // states × 5 smart levels), and 10 each for the two combo tables (one row per previous
        // action move).
        ReadTable(ref settings.AttackChoicesLP_HP_HPFar		, 3		, ref startLine, datalines );
        ReadTable(ref settings.AttackChoicesCounterMove		, 55	, ref startLine, datalines );
        ReadTable(ref settings.LPComboAttackChoices			, 10	, ref startLine, datalines );
        ReadTable(ref settings.HPComboAttackChoices			, 10	, ref startLine, datalines );

        // Five rip-off chances in percent, indexed by (int)ripOffLevel.
        range = datalines[startLine++].Split(',');
        settings.RipOffProbabilities[0] = Convert.ToSingle(range[0], CultureInfo.InvariantCulture);
        settings.RipOffProbabilities[1] = Convert.ToSingle(range[1], CultureInfo.InvariantCulture);
        settings.RipOffProbabilities[2] = Convert.ToSingle(range[2], CultureInfo.InvariantCulture);
        settings.RipOffProbabilities[3] = Convert.ToSingle(range[3], CultureInfo.InvariantCulture);
        settings.RipOffProbabilities[4] = Convert.ToSingle(range[4], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Parses numOfRows consecutive comma-separated lines into the rows of tableVals from column 0,
    /// then moves the shared cursor past them.
    /// </summary>
    void ReadTable(ref float[,] tableVals, int numOfRows, ref int startLine, string[] dataLines )
    {
        for (int i = 0; i < numOfRows; i++)
        {
            string[] row= dataLines[startLine+i].Split(',');
            for(int j = 0; j < row.Length; j++)
            {
                tableVals[i, j] = Convert.ToSingle(row[j], CultureInfo.InvariantCulture);
            }
        }
        startLine += numOfRows;
    }

    void ReadSPMoveProbabilites()
    {
         // Shared by every difficulty. Each call writes into whichever entry settings points at,
         // which is why Start assigns settings first.
         string strAISpProbData= Utility.GetFileData("AIConfig/AISpMoveProbabilities.txt");
         string[] lines = Globals.Split(strAISpProbData, '\n', false);
         int rowCount = 0;
         foreach (string line in lines)
         {
             // Lines starting with # and blank lines are skipped and do not use up a row.
             if (!line.StartsWith("#") && line.Trim() != string.Empty )
             {
                 // Field 0 is ignored; fields 1–3 become the three special-move weights for the
                 // row, whose index is the tier number GetSpecialMove looks up.
                 string[] Tempdata = line.Split(',');
                 settings.SpMovePobabilities[rowCount, 0] = Convert.ToInt16(Tempdata[1]);
                 settings.SpMovePobabilities[rowCount, 1] = Convert.ToInt16(Tempdata[2]);
                 settings.SpMovePobabilities[rowCount, 2] = Convert.ToInt16(Tempdata[3]);
                 rowCount++;
             }
            
         }

       
    }

    /// <summary>
    /// Picks the aggressive or defensive table, takes a situation row from GetProbableRowIndex,
    /// then rolls 0–100 and subtracts each column's weight until the total drops to zero or below.
    /// </summary>
    void SetProbableState()
    {
        float[,] probabilityMatrix = null;
        if (IsInAggressiveMode)
        {
            probabilityMatrix = settings.AggressiveProbabilities;
        }
        else
        {
            probabilityMatrix = settings.DefensiveProbabilities;
        }
        

        int rowIndex = GetProbableRowIndex();

        // For example, a row starting 20, 30 with a roll of 45 gives 45−20=25 and then 25−30=−5,
        // so column 1 (heavy punch) is chosen.
        float randomChoice = UnityEngine.Random.value * 100;
        int colIndex = 0;
        for (colIndex = 0; colIndex < 11; colIndex++)
        {
            randomChoice = randomChoice - probabilityMatrix[ rowIndex, colIndex];
            if (randomChoice <= 0) { break; }
        }

        // Columns: 0–2 attacks, 3 counter, 4 special, 5 block, 6 dash, 7 leap back, 8 walk in, 9
        // walk back, 10 idle. If the roll outlasts all 11 weights, colIndex ends at 11 and the
        // default logs an error.
        switch (colIndex)
        {
            case 0://Left punch
                // A combo is used only if the previous decision left this robot in one of the
                // action moves.
                if (previousState != CharacterState.None)
                {
                    LPComboAttack();
                }
                else
                {
                    Attack(0);
                }
                // Attacks, counters and specials reset notAttackedSince. Block, leap back, walk
                // back and idle increase it, while dash and walk forward leave it as is.
                notAttackedSince = 0;
                break;

            case 1://High punch                
                if (previousState != CharacterState.None)
                {
                    HPComboAttack();
                }
                else
                {
                    Attack(1);
                }
                notAttackedSince = 0;
                break;

            case 2://Power + reach move
                Attack(2);
                notAttackedSince = 0;
                break;
                
            case 3://Counter
                CounterMoves();
                notAttackedSince = 0;
                break;

            case 4://Special Move
                PerformSpecialMove(m_objSpstate);
                notAttackedSince = 0;
                break;

            case 5:// Block
                Block();
                notAttackedSince += 1;
                break;
                
            case 6:// dash forward
                DashForward();
                break;
                
            case 7:// leap away
                LeapBackward();
                notAttackedSince += 1;
                break;

            case 8:// move forward
                MoveForward();
                break;

            case 9:// move away
                MoveBackward();
                notAttackedSince += 1;
                break;

            case 10:// do nothing
                Stance();
                notAttackedSince += 1;
                break;
                
            default:
                Debug.LogError("Bad AI probabilities | randomChoice = " + randomChoice);
                break;
        }

        // Records the state right after the decision; anything outside actionMoves becomes None,
        // so the combo tables only see rows 0–9.
        previousState = myAnimController.GetState();
        if (!actionMoves.Contains(previousState)) { previousState = CharacterState.None;}
    }

    /// <summary>
    /// Filled by isSpecialMovePointsAchieved while the row is built, then used by column 4 of the
    /// same decision.
    /// </summary>
    CharacterState m_objSpstate = CharacterState.SpecialMove1;
    /// <summary>
    /// Row layout: +75 when a special is ready; then either +45 for a non-attacking opponent or the
    /// attacking-opponent offsets; then distance offsets; then smartLevel. Each group of five rows
    /// covers smart levels 0–4.
    /// </summary>
    int GetProbableRowIndex()
    {
        int rowIndex = 0;

        rowIndex = SpecialMoveConditions(0);
        if (!IsOpponentAttacking)
        {
            // For example, no special, an idle opponent who is not blocking, and out of range with
            // smartLevel 2 gives 45 + 15 + 10 + 2 = 72. The far and out-of-range bands cannot both
            // hold.
            rowIndex += 45;
            if (!oppAnimController.IsInBlock) { rowIndex += 15; }
            if (IsInFarRange) { rowIndex += 5; }
            if (IsInOutOfRange) { rowIndex += 10; }
        }
        else
        {
            // Against an attack: +20 if it is not a light punch. If it cannot hit, the row also
            // gains 10 (15 for a non-light attack), plus 5 when out of range; if it can hit, the
            // far (+5) or out-of-range (+10) band is added.
            int rankDifference = 10;
            if (!oppAnimController.IsInLPAttack) { rowIndex += 20; rankDifference += 5; }

            if (!oppAnimController.IsAttackAbleToHit) { rowIndex += rankDifference; if (IsInOutOfRange) { rowIndex += 5; } }
            else
            {
                if (IsInFarRange) { rowIndex += 5; }
                if (IsInOutOfRange) { rowIndex += 10; }
            }
        }

        // After an attacking choice, a threshold is rolled with Random.Range over the min/max pair
        // and truncated to int.
        if (notAttackedSince == 0 && showAggressivenessAfter == 0)
        {
            showAggressivenessAfter = (int)UnityEngine.Random.Range(settings.ShowAggressivenessAfterMinMax.x, settings.ShowAggressivenessAfterMinMax.y);
        }
        // Once enough non-attacking choices pass the threshold, the threshold is cleared and
        // smartLevel is re-rolled, to 0 or 1 at far range and to 1 or 2 otherwise. That overrides
        // any level earned from hits.
        if (notAttackedSince >= showAggressivenessAfter)
        {
            showAggressivenessAfter = 0;
            if (IsInFarRange)
            {
                smartLevel = UnityEngine.Random.value > 0.5f ? 0 : 1;
            }
            else if (IsInOutOfRange)
            {
                smartLevel = UnityEngine.Random.value > 0.5f ? 1 : 2;
            }
            else
            {
                smartLevel = UnityEngine.Random.value > 0.5f ? 1 : 2;
            }

            if (smartLevel > 4) { smartLevel = 4; }
        }
        rowIndex += SmartLevel;
        return rowIndex;
    }

    #region State Setting Functions
    /// <summary>
    /// Most state changes in this class go through here with the same 0.1f argument.
    /// </summary>
    void SetState(CharacterState state)
    {
        myAnimController.SetState(state, 0.1f);
    }

    void Stance()
    {
        // Idle also delays the next decision by a random span drawn from IdleHoldMinMax.
        holdTime = UnityEngine.Random.Range(settings.IdleHoldMinMax.x, settings.IdleHoldMinMax.y);
        SetState(CharacterState.Stance);
    }

    void MoveForward()
    {
        // Inside MinRange the robot idles instead of walking in, which also sets the idle hold.
        if (!IsInMinRange) {SetState(CharacterState.Forward);} else { Stance(); }
    }

    void DashForward()
    {
        SetState(CharacterState.DashForward);
    }

    void MoveBackward()
    {
        // The retreat runs for at least this hold. CheckMoveAway may end it sooner, and then
        // clears the hold.
        holdTime = UnityEngine.Random.Range(settings.MoveAwayHoldMinMax.x, settings.MoveAwayHoldMinMax.y);
        SetState(CharacterState.Backward);
    }

    void LeapBackward()
    {
        SetState(CharacterState.DashBackward);
    }

    void Block()
    {
        // Block holds for a random span from BlockHoldMinMax, unless the opponent starts an
        // attack, which zeroes the hold.
        holdTime = UnityEngine.Random.Range(settings.BlockHoldMinMax.x, settings.BlockHoldMinMax.y);
        SetState(CharacterState.UpperBlock);
    }
	#endregion

    /// <summary>
    /// rowIndex selects a row of AttackChoicesLP_HP_HPFar (0 light, 1 heavy, 2 power and reach). A
    /// weighted roll over its 10 columns picks the attack in actionMoves.
    /// </summary>
    void Attack(int rowIndex)
    {
        float randomChoice = UnityEngine.Random.value * 100;
        int colIndex = 0;
        for (colIndex = 0; colIndex < 10; colIndex++)
        {
            randomChoice = randomChoice - settings.AttackChoicesLP_HP_HPFar[rowIndex, colIndex];
            if (randomChoice <= 0) { break; }
        }
        
        SetState( actionMoves[colIndex] );
    }

    void CounterMoves()
    {
        // IndexOf returns -1 for an opponent state not in counterMoves. That gives −5 plus at most
        // 4, which is always negative, so no counter is made.
        int rowIndex = GetCounterMoveRowIndex();
        if (rowIndex < 0) { return; }

        float randomChoice = UnityEngine.Random.value * 100;
        int colIndex = 0;

        // Column 10 maps to UpperBlock, so a counter can come out as a block.
        for (colIndex = 0; colIndex < 11; colIndex++)
        {
            randomChoice = randomChoice - settings.AttackChoicesCounterMove[rowIndex, colIndex];
            if (randomChoice <= 0) { break; }
        }

        SetState(counterMoves[colIndex]);
    }

    /// <summary>
    /// The row is the previous action move's position in actionMoves, and the roll over that row
    /// picks the follow-up attack.
    /// </summary>
    void LPComboAttack()
    {
        float randomChoice = UnityEngine.Random.value * 100;
        int prevStateIndex = actionMoves.IndexOf(previousState);
        int colIndex = 0;

        for (colIndex = 0; colIndex < 10; colIndex++)
        {
            randomChoice = randomChoice - settings.LPComboAttackChoices[prevStateIndex, colIndex];
            if (randomChoice <= 0) { break; }
        }
        
        SetState(actionMoves[colIndex]);
    }

    /// <summary>
    /// Same weighted follow-up as LPComboAttack, but read from the heavy-combo table.
    /// </summary>
    void HPComboAttack()
    {
        float randomChoice = UnityEngine.Random.value * 100;
        int prevStateIndex = actionMoves.IndexOf(previousState);
        int colIndex = 0;

        for (colIndex = 0; colIndex < 10; colIndex++)
        {
            randomChoice = randomChoice - settings.HPComboAttackChoices[prevStateIndex, colIndex];
            if (randomChoice <= 0) { break; }
        }
        SetState(actionMoves[colIndex]);
    }

    bool RipOff()
    {
        float randomChoice = UnityEngine.Random.value*100;

        // Succeeds when the roll is at or below the level's chance: for example, a chance of 30
        // with a roll of 25 gives −5 and triggers the rip-off.
        randomChoice = randomChoice - settings.RipOffProbabilities[(int)ripOffLevel];
        if (randomChoice <= 0)
        {
            myAnimController.PerformRipOffOnQTESuccess();
            return true;
        }
        return false;
    }

    int GetCounterMoveRowIndex()
    {
        // Blocks of 5 rows per opponent state, one row per smart level: for example, opponent
        // RightPunch (index 1) at smartLevel 3 gives row 8.
        int rowIndex = counterMoves.IndexOf(oppAnimController.GetState()) * 5;

        rowIndex += SmartLevel;

        return rowIndex;
    }

    /// <summary>
    /// Called every frame while walking forward; it stops the walk once inside MinRange or when the
    /// opponent attacks.
    /// </summary>
    void CheckMoveForward()
    {
        if (IsInMinRange || IsOpponentAttacking)
        {
            SetState(CharacterState.Stance);
        }
    }

    void CheckMoveAway()
    {
        // A retreat ends past the move-away distance or after hitting the ring. The flag is
        // cleared here so a later retreat is not cut short by an old collision.
        if(IsOutOfMoveAwayRange || bCollidedWithRing)
        {
            holdTime = 0;
            SetState(CharacterState.Stance);
            bCollidedWithRing = false;
        }
    }

    int notAttackedSince = 0;
    int showAggressivenessAfter = 0;

    /// <summary>
    /// Adds 75 only when the battle meter is in special and the chosen special is already charged.
    /// That check also sets m_objSpstate as a side effect.
    /// </summary>
    int SpecialMoveConditions(int rowIndex = 0)
    {
        if (myAnimController.BattleMeter.IsInSpecial)
        {
            if (isSpecialMovePointsAchieved()) { rowIndex += 75; }
        }
        return rowIndex;
    }

    /// <summary>
    /// Above half health the pick is weighted by the robot's special level. Between a quarter and
    /// half health it uses the tier's weights from the file. Otherwise it is SpecialMove1. The
    /// result is SpecialMove1 offset by twice the chosen column.
    /// </summary>
    private CharacterState GetSpecialMove()
    {
        CharacterState character = CharacterState.None;

        if (myAnimController.HealthSystemReference.CurrentHealth > (myAnimController.HealthSystemReference.StartHealth / 2))
        {
            eSP_LEVEL level = myAnimController.RobotConfiguration.RobotInformation.eSpLevel;
            if (level >= eSP_LEVEL.LEVEL_3)
            {
                float randomPrecent = UnityEngine.Random.value * 100;
                int colIndex_1 = 0;
                // Level 3 weights are 5/10/85: for example, a roll of 12 gives 12−5=7 and then
                // 7−10=−3, which is column 1.
                int[] _RandomPrePercent = new int[] { 5, 10, 85 };
                for (colIndex_1 = 0; colIndex_1 <= _RandomPrePercent.Length; colIndex_1++)
                {
                    randomPrecent -= _RandomPrePercent[colIndex_1];
                    if (randomPrecent <= 0) { break; }
                }
                character = CharacterState.SpecialMove1 + (colIndex_1 * 2);
            }
            else if (level >= eSP_LEVEL.LEVEL_2)
            {
                float randomPrecent = UnityEngine.Random.value * 100;
                int colIndex_1 = 0;
                int[] _RandomPrePercent = new int[] { 10, 90, 0 };
                for (colIndex_1 = 0; colIndex_1 <= _RandomPrePercent.Length; colIndex_1++)
                {
                    randomPrecent -= _RandomPrePercent[colIndex_1];
                    if (randomPrecent <= 0) { break; }
                }
                character = CharacterState.SpecialMove1 + (colIndex_1 * 2);
            }
            else
            {
                float randomPrecent = UnityEngine.Random.value * 100;
                int colIndex_1 = 0;
                int[] _RandomPrePercent = new int[] { 50, 50, 0 };
                for (colIndex_1 = 0; colIndex_1 <= _RandomPrePercent.Length; colIndex_1++)
                {
                    randomPrecent -= _RandomPrePercent[colIndex_1];
                    if (randomPrecent <= 0) { break; }
                }
                character = CharacterState.SpecialMove1 + (colIndex_1 * 2);
            }
            // A full enough gauge overrides the weighted pick with a higher special.
            character = UpdateSpecialStateWrespBattleguage(character); //Get Special move On battle guage base
        }
        else if (myAnimController.HealthSystemReference.CurrentHealth < (myAnimController.HealthSystemReference.StartHealth / 2) &&
           myAnimController.HealthSystemReference.CurrentHealth >= (myAnimController.HealthSystemReference.StartHealth / 4))
        {
            float randomPrecent = UnityEngine.Random.value *  100;
            int colIndex_1 = 0;
            // The tier index is the row read from the special-move probability file.
            int Indx=RobotsNameInfoInAllTiers.Instance.GetTierofGivenRobot(myAnimController.RobotConfiguration.Robot_Name);
            
            for (colIndex_1 = 0; colIndex_1 <= 2; colIndex_1++)
            {
                randomPrecent -= settings.SpMovePobabilities[Indx, colIndex_1];
                if (randomPrecent <= 0) { break; }
            }

            character = CharacterState.SpecialMove1 + (colIndex_1 * 2);
            character = UpdateSpecialStateWrespBattleguage(character); //Get Special move On battle guage base
        }
        else
        {
                // Reached below a quarter of health, and also at exactly half, where neither
                // comparison above holds.
                character = CharacterState.SpecialMove1;
        }
        return character;
    }

    private bool isSpecialMovePointsAchieved() //Checks whether the special move points are achieved
    {
        // Assigns m_objSpstate before checking it, so the move tested here is the one
        // SetProbableState later performs.
        m_objSpstate = GetSpecialMove();
        bool isSpMoveCharaged = false;
        switch (m_objSpstate)
        {
            case CharacterState.SpecialMove1:
                if (myAnimController.BattleMeter.BattleGaugePoints >= myAnimController.BattleMeter.SP_BattleguagePoints[eSP_LEVEL.LEVEL_1])
                    isSpMoveCharaged = true;
                break;
            case CharacterState.SpecialMove2:
                if (myAnimController.BattleMeter.BattleGaugePoints >= myAnimController.BattleMeter.SP_BattleguagePoints[eSP_LEVEL.LEVEL_2])
                    isSpMoveCharaged = true;
                break;
            case CharacterState.SpecialMove3:
                if (myAnimController.BattleMeter.BattleGaugePoints >= myAnimController.BattleMeter.SP_BattleguagePoints[eSP_LEVEL.LEVEL_3])
                    isSpMoveCharaged = true;
                break;
        }
        return isSpMoveCharaged;
    }

    /* Upgrades the special move to SP III when the battle gauge reaches 75%, or to SP II when it reaches 50%;
     otherwise the given special move is kept */
    private CharacterState UpdateSpecialStateWrespBattleguage(CharacterState specialState)
    {
        if (myAnimController.BattleMeter.BattleMeterBarValue >= 0.75f)
            return CharacterState.SpecialMove3;
        else if (myAnimController.BattleMeter.BattleMeterBarValue >= 0.50f)
            return CharacterState.SpecialMove2;
        return specialState;
    }

    /// <summary>
    /// Performs the strongest special the gauge allows, but only if the requested move is no
    /// stronger. For example, enough points for level 2 with SpecialMove3 requested does nothing.
    /// The level 3 tier requires an exact match of points.
    /// </summary>
    private void PerformSpecialMove(CharacterState specialState)
    {

        if (myAnimController.BattleMeter.BattleGaugePoints == myAnimController.BattleMeter.SP_BattleguagePoints[eSP_LEVEL.LEVEL_3])
        {
            if (specialState == CharacterState.SpecialMove3
                 || specialState == CharacterState.SpecialMove2
                 || specialState == CharacterState.SpecialMove1)
                myAnimController.PerformSpecialMove(CharacterState.SpecialMove3);
        }
        else if (myAnimController.BattleMeter.BattleGaugePoints >= myAnimController.BattleMeter.SP_BattleguagePoints[eSP_LEVEL.LEVEL_2])
        {
            if (specialState == CharacterState.SpecialMove2
                || specialState == CharacterState.SpecialMove1)
                myAnimController.PerformSpecialMove(CharacterState.SpecialMove2);
        }
        else if (myAnimController.BattleMeter.BattleGaugePoints >= myAnimController.BattleMeter.SP_BattleguagePoints[eSP_LEVEL.LEVEL_1])
        {
            if (specialState == CharacterState.SpecialMove1)
                myAnimController.PerformSpecialMove(CharacterState.SpecialMove1);
        }
    }

    #region Properties

    /// <summary>
    /// DEF is never aggressive, and AGG and any unlisted behavior always are. AGGDEF stays
    /// aggressive while own health is at least half of the opponent analysis MaxHealth; DEFAGG is
    /// aggressive only below that.
    /// </summary>
    bool IsInAggressiveMode
    {
        get
        {
            switch (RobotBehavior)
            {
                case eRobotBehavior.DEF:
                    return false;
                case eRobotBehavior.AGGDEF:
                    return ( myAnimController.HealthSystemReference.CurrentHealth >= FightAnalysisData.Instance.m_objOpponentRobotAnalysisData.MaxHealth * 0.5f ) ? true: false ;
                case eRobotBehavior.DEFAGG:
                    return (myAnimController.HealthSystemReference.CurrentHealth < FightAnalysisData.Instance.m_objOpponentRobotAnalysisData.MaxHealth * 0.5f) ? true : false;
                case eRobotBehavior.AGG:
                default:
                    return true;
            }
        }
    }

    bool IsOpponentAttacking
    {
        get
        {
            return bOpponentAttacking;
        }
    }

    bool IsInMinRange
    {
        get
        {
            // The distance bands are min (≤ MinRange), far (above RangeMid up to RangeFar) and out
            // of range (beyond RangeFar).
            return distBetween <= settings.MinRange;
        }
    }

    bool IsInFarRange
    {
        get
        {
            return distBetween <= settings.RangeFar && distBetween > settings.RangeMid;
        }
    }

    bool IsInOutOfRange
    {
        get
        {
            return distBetween > settings.RangeFar;
        }
    }

    bool IsOutOfMoveAwayRange
    {
        get
        {
            // The threshold is MinRange scaled by the stored factor: for example, MinRange 1.0 × 3
            // gives a 3.0 retreat limit.
            return distBetween > settings.MinRange * settings.MoveAwayRangePercent;
        }
    }

    int SmartLevel
    {
        get
        {
            return smartLevel;
        }
    }

    /// <summary>
    /// Sums the weights of history slots that already hold this state, then shifts the states down
    /// one slot and puts the newest in slot 0. For example, matches in slots 0 and 2 give 0.7 + 0.5
    /// = 1.2.
    /// </summary>
    void UpdateStateBuffer(CharacterState state)
    {
        if (!actionMoves.Contains(state)) { return; }

        moveRepitationFactor = 0;
        foreach(StateBuffer buffer in bufferredStates)
        {
            if(buffer.m_state == state) { moveRepitationFactor += buffer.m_weight; }
        }

        bufferredStates[6].m_state = bufferredStates[5].m_state;
        bufferredStates[5].m_state = bufferredStates[4].m_state;
        bufferredStates[4].m_state = bufferredStates[3].m_state;
        bufferredStates[3].m_state = bufferredStates[2].m_state;
        bufferredStates[2].m_state = bufferredStates[1].m_state;
        bufferredStates[1].m_state = bufferredStates[0].m_state;
        bufferredStates[0].m_state = state;
    }

    /// <summary>
    /// Seven slots weighted from 0.7 for the newest down to 0.1 for the oldest, all starting at
    /// None. They are indexed directly so the struct elements are changed in place.
    /// </summary>
    StateBuffer[] bufferredStates = new StateBuffer[] { new StateBuffer(CharacterState.None,0.7f), new StateBuffer(CharacterState.None, 0.6f),
                                                        new StateBuffer(CharacterState.None,0.5f), new StateBuffer(CharacterState.None, 0.4f),
                                                        new StateBuffer(CharacterState.None,0.3f), new StateBuffer(CharacterState.None, 0.2f),
                                                        new StateBuffer(CharacterState.None,0.1f)
                                                      };
    #endregion

    /// <summary>
    /// Screen rectangles sized from the screen dimensions when the component is created.
    /// </summary>
    Rect    sopRect1                = new Rect(Screen.width - 200, (Screen.height * 0.15f), 200, 50);
    Rect    sopRect2                = new Rect(Screen.width - 200, (Screen.height * 0.15f + 20), 200, 50);
    string  sopText1, sopText2;
    CharacterState previousState;

    /// <summary>
    /// Switches the live settings immediately and sets the shared practice flag for index 1. The
    /// index must be within settingsArray.
    /// </summary>
    public void SetDiffculty( int index )
    {
        settingsIndex = index;
        if (settingsIndex == 1) bPracticeModeFight = true;
        else bPracticeModeFight = false;
        settings = settingsArray[settingsIndex];
    }

    public int GetDifficulty()
    {
        return settingsIndex;
    }

    /// <summary>
    /// Read by IsInAggressiveMode on every decision, so a change takes effect on the next roll.
    /// </summary>
    public eRobotBehavior RobotBehavior
    {
        get
        {
            return m_eRobotBehavior;
        }

        set
        {
            m_eRobotBehavior = value;
        }
    }
}
