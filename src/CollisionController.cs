/*
 * Decides how this robot reacts when the opponent's attack lands. A reaction table read from a
 * config file maps the opponent's current state to a default, blocking, dodge-left and dodge-right
 * reaction, and CollisionDetection applies the one matching this robot's own state. A double
 * uppercut on an unprotected robot is instead settled by a random roll against a knockdown table,
 * shared by all instances and loaded once. Outside tag mode Start fetches both animation
 * controllers itself; in tag mode they must be passed through Tag_Assign or Tag_Setup before
 * CollisionDetection runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollisionController : MonoBehaviour
{
    /// <summary>
    /// One row of the reaction table: what to play when hit normally, while blocking, and while
    /// dodging left or right.
    /// </summary>
    private struct ReactionState
    {
        public CharacterState reactionState;
        public CharacterState UpperBlockState;
        public CharacterState DodgeLeftState;
        public CharacterState DodgeRightState;
    }

    public GameObject opponent;
    private AnimationController opponentAnimController;
    private AnimationController myAnimController;

    /// <summary>
    /// Keyed by the attacking opponent's state; a state with no row makes GetReactionState throw,
    /// and a duplicate row makes loading throw.
    /// </summary>
    private Dictionary<CharacterState, ReactionState> reactionStateList = new Dictionary<CharacterState, ReactionState>();

    /// <summary>
    /// Rows are player tiers, four at most, and columns are opponent health bands (below 20, 20 to
    /// 49, 50 and above), holding percentages; static, so it is loaded once for all instances.
    /// </summary>
    public static int[,] KnockdownPobabilities = null;
    // Use this for initialization
    void Start()
    {
        if (!Globals.isTagMode)
        {
            myAnimController = GetComponent<AnimationController>();
            opponentAnimController = opponent.GetComponent<AnimationController>();
        }
        // Both tables are filled here, so CollisionDetection called before Start finds an empty
        // reaction table.
        ReadReactionDataFile();
        ReadKnockdownProbabilitiesData();
    }

    public void Tag_Assign(AnimationController playerAnimCntr, AnimationController opponentAnimCntr)
    {
        myAnimController = playerAnimCntr;
        opponentAnimController = opponentAnimCntr;
        opponent = opponentAnimCntr.gameObject;
    }
    /// <summary>
    /// Performs the same assignment as Tag_Assign.
    /// </summary>
    public void Tag_Setup(AnimationController playerAnimCntr, AnimationController opponentAnimCntr)
    {
        myAnimController = playerAnimCntr;
        opponentAnimController = opponentAnimCntr;
        opponent = opponentAnimCntr.gameObject;
    }
    public bool CollisionDetection()
    {
        bool bDoCollisionOccured = false;

        {
            CharacterState characterState = CharacterState.None;

            // Pairs the opponent's current state with this robot's own state to pick the reaction.
            characterState = GetReactionState(opponentAnimController.GetState(), myAnimController.GetState(), myAnimController.IsInBackward());

                if (characterState != CharacterState.None)
                {
                    bDoCollisionOccured = true;
                    // Only a real reaction changes this robot's state, passing 0.1f to SetState;
                    // None leaves the state alone and returns false.
                    myAnimController.SetState(characterState, 0.1f);
                }
        }
        return bDoCollisionOccured;
    }

    private CharacterState GetReactionState(CharacterState opponentState,CharacterState myState, bool isInBackward)
    {
        ReactionState reactState = reactionStateList[opponentState];
        CharacterState reactionState = reactState.reactionState;

        switch (myState)
        {
            // While getting in or out, a hit has no effect.
            case CharacterState.GetIn:
            case CharacterState.GetOutChest:
            case CharacterState.GetOutBack:
            case CharacterState.GetOut:
                reactionState = CharacterState.None;
                break;

            case CharacterState.UpperBlock:
            case CharacterState.LeftPunchBlockReaction:
            case CharacterState.RightPunchBlockReaction:
            case CharacterState.LeftUppercutBlockReaction:
            case CharacterState.RightHookBlockReaction:
            case CharacterState.LowerLeftHookBlockReaction:
            case CharacterState.RightLowercutBlockReaction:
            case CharacterState.DoubleUppercutBlockReaction:
            case CharacterState.AggressiveRightPunchBlockReaction:
            case CharacterState.PowerfulRightHookBlockReaction:
            case CharacterState.ForwardBlock:
            case CharacterState.BackwardBlock:
                reactionState = reactState.UpperBlockState;
                break;

            case CharacterState.DodgeLeft:
                {
                    reactionState = reactState.DodgeLeftState;
                    break;
                }
            case CharacterState.DodgeRight:
                {
                    reactionState = reactState.DodgeRightState;
                    break;
                }

            // An unprotected robot hit by a double uppercut rolls for knockdown instead of taking
            // the table's default reaction.
            default:
                if (opponentState == CharacterState.DoubleUppercut)
                {
                    reactionState = GetKnockdownProbableState();
                }
                else
                    reactionState = reactState.reactionState;
                break;
        }
        return reactionState;
    }

    private void ReadKnockdownProbabilitiesData()
    {
        if (KnockdownPobabilities == null)
        {
            // Data lines fill rows in file order; each line's first value is skipped and the next
            // three become the health bands, so more than four data lines overflow the array.
            KnockdownPobabilities = new int[4, 3];
            string reactionDataTxt = Utility.GetFileData("AIConfig/KnockdownProbabilities.txt");
            string[] dataList = Globals.Split(reactionDataTxt, '\n');
            int loopCounter = 0;
            foreach (string dataLine in dataList)
            {
                if (!(dataLine.StartsWith("#") || dataLine.Trim() == string.Empty))
                {
                    // skip comment & empty lines
                    string[] values = dataLine.Split(',');
                    KnockdownPobabilities[loopCounter, 0] = Convert.ToInt32(values[1]);
                    KnockdownPobabilities[loopCounter, 1] = Convert.ToInt32(values[2]);
                    KnockdownPobabilities[loopCounter, 2] = Convert.ToInt32(values[3]);

                    ++loopCounter;
                }
            }
        }
    }



    public CharacterState GetKnockdownProbableState()
    {
        // During the upgrade tutorial against 'zeus' the roll is skipped, so that fight always
        // plays the ordinary reaction.
        if (Globals.TutorialScreenInfo.bIsUpgradeFTUEActive && opponentAnimController.RobotConfiguration.Robot_Name == "zeus")
        {
            return CharacterState.DoubleUppercutReaction;
        }

        System.Random gen = new System.Random();
        double prob = gen.NextDouble();

        
        float knockdownProbability = 0.0f;

        // The health bands check the opponent's current health, while the row comes from the
        // player robot's tier.
        if (opponentAnimController.HealthSystemReference.CurrentHealth >= 50)
            knockdownProbability = KnockdownPobabilities[Globals.playerRobot.MyTier, 2];
        else if (opponentAnimController.HealthSystemReference.CurrentHealth >= 20)
            knockdownProbability = KnockdownPobabilities[Globals.playerRobot.MyTier, 1];
        else
            knockdownProbability = KnockdownPobabilities[Globals.playerRobot.MyTier, 0];

        knockdownProbability /= 100;

        // A knockdown happens when the roll in [0,1) is below the percentage: with 30, a roll of
        // 0.25 gives -0.05 and knocks down, 0.40 does not; 0 never knocks down and 100 always
        // does.
        prob = prob - knockdownProbability;
        if (prob < 0)
        {
            return CharacterState.Knockdown;
        }
        else
            return CharacterState.DoubleUppercutReaction;
    }

    private void ReadReactionDataFile()
    {
        string reactionDataTxt = Utility.GetFileData("config/reaction/reactiondata.txt");
        string[] dataList = Globals.Split(reactionDataTxt, '\n');
        foreach (string dataLine in dataList)
        {
            if (!(dataLine.StartsWith("#") || dataLine.Trim() == string.Empty))
            {
                // skip comment & empty lines
                string[] values = dataLine.Split(',');
                ReactionState reacState;
                reacState = new ReactionState();

                // Columns are opponent state, default, block, dodge-left and dodge-right reaction;
                // each name is trimmed, which also strips a carriage return left by the '\n'
                // split, and Enum.Parse throws on a name CharacterState lacks.
                reacState.reactionState = (CharacterState)Enum.Parse(typeof(CharacterState), values[1].Trim());
                reacState.UpperBlockState = (CharacterState)Enum.Parse(typeof(CharacterState), values[2].Trim());
                reacState.DodgeLeftState = (CharacterState)Enum.Parse(typeof(CharacterState), values[3].Trim());
                reacState.DodgeRightState = (CharacterState)Enum.Parse(typeof(CharacterState), values[4].Trim());

                reactionStateList.Add((CharacterState)Enum.Parse(typeof(CharacterState), values[0].Trim()), reacState);
            }
        }
    }
}
