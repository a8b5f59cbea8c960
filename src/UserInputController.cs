/*
 * Turns on-screen touch controls and game-controller input into character state changes for the
 * local fighter each frame. Start finds the joystick and buttons under the in-game menu and loads
 * three text mapping tables. Update then calls ProcessInput, which records directions and presses
 * into the input buffer and, if the character is ready to act, picks one resulting state by
 * letting later checks overwrite earlier ones. A punch resolves through a fixed chain: buffered
 * sequence, direction-plus-button combo, move based on the current state, then a default attack.
 * While the character is busy, presses become a queued state instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UserInputController : MonoBehaviour
{
    /// <summary>
    /// Holds the recent sequence of directions and buttons; fed by ProcessInputForBuffer, queried
    /// by CheckInputBufferMove on a punch, and advanced by UpdateInputBuffer after ProcessInput in
    /// Update.
    /// </summary>
    InputBuffer inputBuffer = new InputBuffer();
    /// <summary>
    /// Keys have the form "&lt;direction&gt;+&lt;button&gt;", built from the enum names in
    /// CheckBasicCombo, for example "Right+LeftPunch"; values are the states to play.
    /// </summary>
    Dictionary<string, CharacterState> basicControlMappingList = new Dictionary<string, CharacterState>();
    /// <summary>
    /// Keys have the form "&lt;current CharacterState&gt;+&lt;button&gt;", built in
    /// CheckCurrentStateBasedMove, so the same button can map to different moves depending on what
    /// the character is doing.
    /// </summary>
    Dictionary<string, CharacterState> currentStateBasedControlMappingList = new Dictionary<string, CharacterState>();
    /// <summary>
    /// Keys have the form "&lt;current CharacterState&gt;,&lt;state to queue&gt;" with a comma,
    /// built in CheckForBufferedState; values become the animation controller's BufferedState.
    /// </summary>
    Dictionary<string, CharacterState> bufferedStateMapping = new Dictionary<string, CharacterState>();
    /// <summary>
    /// The first DpadJoystick under the in-game menu; ProcessInput and ProcessInputForBuffer read
    /// it without a null check, so Start must have found one.
    /// </summary>
    DpadJoystick Analog;

    ActionButton leftPunch;
    ActionButton rightPunch;
    ActionButton turbo;
    ActionButton block;
    ActionButton special;

    public bool showInputBuffer = true;
    /// <summary>
    /// One-shot request for a special move: ProcessInput consumes it on the next frame the
    /// character is ready, clearing it before anything else.
    /// </summary>
    public bool bSPMoveCommand = false;
    private AnimationController playerAnimController;
    /// <summary>
    /// Scratch lookup key shared by the three mapping lookups; each call overwrites it, so its
    /// value only matters within one call.
    /// </summary>
    string strTemp;
    InGameController m_objInGameControllerHandle;
    private byte state;
    private float sendStateTimer;

	// Use this for initialization
	void Start ()
    {
        // Inactive children are included so the controls are found even while the menu objects are
        // disabled.
        GameObject goMenu = GameObject.Find("ingame_menu");
        if(goMenu != null)
        {
            // Index 0 throws IndexOutOfRangeException if the menu has no DpadJoystick at all.
            Analog = goMenu.GetComponentsInChildren<DpadJoystick>(true)[0];

            ActionButton[] actionButtons = goMenu.GetComponentsInChildren<ActionButton>(true);
            foreach (ActionButton btn in actionButtons)
            {
                // Buttons are matched by GameObject name; a button with any other name is ignored,
                // and a missing one leaves its field null.
                switch (btn.name)
                {
                    case "LeftPunchButton":
                        leftPunch = btn;
                        break;

                    case "RightPunchButton":
                        rightPunch = btn;
                        break;
                    case "BlockButton":
                        block = btn;
                        break;
                    case "TurboButton":
                        turbo = btn;
                        break;
                    case "SpecialButton":
                        special = btn;
                        break;
                }
            }
        }

        state = 0;
        // All four tables are loaded before the first Update; a malformed or duplicate line throws
        // here and stops the rest from loading.
        inputBuffer.ReadBufferControlMappingFile();
        ReadBasicControlMappingFile();
        ReadCurrentStateBasedControlMappingFile();
        ReadBufferedStateMappingFile();

        goMenu = GameObject.Find("ingame_menu");
        if (goMenu != null)
        {
            m_objInGameControllerHandle = goMenu.GetComponent<InGameController>();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {

        // Input is frozen entirely during the get-in/get-out phase, for either fighter, so neither
        // the buffer nor the character state changes.
        if (GameStateMachine.GetState() == GameState.GetIn_GetOut || playerAnimController.OppAnimController.IsInGetInGetOut())
        {
            return;            
        }
        // ProcessInput runs before UpdateInputBuffer, so the buffer checks on this frame see the
        // inputs pushed this frame.
        ProcessInput();
        inputBuffer.UpdateInputBuffer();
	}

    /// <summary>
    /// The player object is looked up by name, so the scene must contain a GameObject with exactly
    /// that name carrying an AnimationController.
    /// </summary>
    public void InitController(string playerName, string opponentName)
    {
        playerAnimController = GameObject.Find(playerName).GetComponent<AnimationController>();        
    }

    /// <summary>
    /// Lets the caller hand over the controller directly instead of looking it up by name, for
    /// example when the active fighter changes.
    /// </summary>
    public void Tag_InitController(AnimationController ac)
    {
        playerAnimController = ac;        
    }

    public void ClearInputBuffer()
    {
        inputBuffer.ClearInputBuffer();
    }

    /// <summary>
    /// Precedence follows the order of assignment: stance, then walk direction, then block, then
    /// dash, then left punch, then right punch, each overwriting resultingState.
    /// </summary>
    void ProcessInput()
    {
        // Nothing happens until InitController or Tag_InitController has supplied a controller.
        if (playerAnimController == null)
            return;

        if (GameStateMachine.GetState() == GameState.Win_Animation || GameStateMachine.GetState() == GameState.GameOver)
        {
            // Clearing on win or game over stops inputs entered during the ending from firing once
            // a new fight starts.
            inputBuffer.ClearInputBuffer();
            return;
        }

        // Recording happens before the ready check so inputs made during an animation still count
        // toward buffered sequences.
        ProcessInputForBuffer();
        
        if (!playerAnimController.IsReadyToAct)
        {
            // While busy, a punch press can only queue a follow-up state; no new state is set this
            // frame.
            CheckForBufferedState();
            return;
        }
        
        //For SP Rip off , SuccessiveButton press not applicable
        if (playerAnimController.IsInSpecialMoveSuccess() || playerAnimController.IsInRipOffAction())
            return;
        // A failed special move also blocks input until the character leaves that state.
        if (playerAnimController.IsInSpecialMoveFail()) return;

        // When the rip-off quick-time event is showing, the flag is still cleared but no special
        // move fires, and normal input processing continues.
        if (bSPMoveCommand)
        {
            bSPMoveCommand = false;
            FightAnalysisData.Instance.IsHPSuccessiveButtonPress = false;

            if (m_objInGameControllerHandle.GameEventsScreenHandle.RipOffBubblePopQTEventsON == false)
            {
                playerAnimController.PerformSpecialMove(playerAnimController.BattleMeter.GetSpecialmove());
                return;
            }
        }

        if (Input.GetKeyUp(KeyCode.F1) ||
            Input.GetKeyUp(KeyCode.F2) || Input.GetKeyUp(KeyCode.F3) ||
                     special.GetPress() || BaseScreen.MyGameController.GetGCBtnPressed(eGameControllerBtn.B)) // these single action moves have more priority than other input
        {
            // Releasing F1, F2 or F3 ends the frame's processing here with no action, also
            // skipping the special button check in this frame.
            if (Input.GetKeyUp(KeyCode.F1) || Input.GetKeyUp(KeyCode.F2) || Input.GetKeyUp(KeyCode.F3))
                return;

            if (Debug.isDebugBuild)
                Debug.Log("game state>>" + GameStateMachine.GetState() + " player>> " + playerAnimController.GetState() + "opp>> " + playerAnimController.OppAnimController.GetState());

            FightAnalysisData.Instance.IsHPSuccessiveButtonPress = false;
            // When the quick-time event is showing, the special press is ignored and the frame
            // falls through to movement and punch handling.
            if (m_objInGameControllerHandle.GameEventsScreenHandle.RipOffBubblePopQTEventsON == false)
            {
                // Swipe input is switched on for every special move except SpecialMove1 and its
                // reaction.
                if(Globals.currSpecialMoveState != CharacterState.SpecialMove1 && Globals.currSpecialMoveState != CharacterState.SpecialMove1Reaction)
                    Globals.bIsSwipeEnable = true;

                playerAnimController.PerformSpecialMove(playerAnimController.BattleMeter.GetSpecialmove());
                return;
            }
        }

        // Default blend time for the state change; only the block branches shorten it to 0.05.
        float overrideTransitionTime = 0.1f;
        CharacterState resultingState = CharacterState.None;

        // Stance State needs to override any powers or punches or any other state that needs to show up from standbybased on Animcontroller implementation.
        if (playerAnimController.IsInMovement || playerAnimController.IsInBlock)
            resultingState = CharacterState.Stance;

        // Only left and right map to walking; up, down and diagonals leave resultingState
        // unchanged. The touch joystick takes priority over the controller D-pad.
        if (Analog.GetDown())
        {
            switch (Analog.GetAnalogState())
            {
                case ANALOG_STATE.RIGHT:
                    resultingState = CharacterState.Forward;
                    break;
                case ANALOG_STATE.LEFT:
                    resultingState = CharacterState.Backward;
                    break;
            }
        }
        else if(BaseScreen.MyGameController.Dpad.Down)
        {
            switch(BaseScreen.MyGameController.Dpad.DpadDirn)
            {
                case GameControllerDpadDirn.RIGHT:
                    resultingState = CharacterState.Forward;
                    break;
                case GameControllerDpadDirn.LEFT:
                    resultingState = CharacterState.Backward;
                    break;
            }
        }

        // Block works only when the block button option is enabled. Example: stick held right plus
        // block gives Forward first, then ForwardBlock with a 0.05 blend.
        if (Console.bBlockButtonUsed && block.GetDown())
        {
            FightAnalysisData.Instance.IsHPSuccessiveButtonPress = false;
            FightAnalysisData.Instance.IsLPSuccessiveButtonPress = false;
            if (Analog.GetDown())
            {
                if (Analog.GetAnalogState() == ANALOG_STATE.RIGHT)
                {
                    resultingState = CharacterState.ForwardBlock;
                }
                else if (Analog.GetAnalogState() == ANALOG_STATE.LEFT)
                {
                    resultingState = CharacterState.BackwardBlock;
                }
                else if (Analog.GetAnalogState() == ANALOG_STATE.UP)
                {
                    resultingState = CharacterState.UpperBlock;
                }
                else if (Analog.GetAnalogState() == ANALOG_STATE.DOWN)
                {
                    // Down gives the same UpperBlock as up or no direction; only left and right
                    // change the block type.
                    resultingState = CharacterState.UpperBlock;
                }
            }
            else
            {
                resultingState = CharacterState.UpperBlock;
            }
            overrideTransitionTime = 0.05f;    // quick block       
        }
        else if(Console.bBlockButtonUsed && BaseScreen.MyGameController.GetGCBtnDown(eGameControllerBtn.A))
        {
            FightAnalysisData.Instance.IsHPSuccessiveButtonPress = false;
            FightAnalysisData.Instance.IsLPSuccessiveButtonPress = false;

            if(Debug.isDebugBuild)
                Debug.Log("Game Controller Block Button Pressed = "+ BaseScreen.MyGameController.GetGCBtnDown(eGameControllerBtn.A));
            
            if (BaseScreen.MyGameController.Dpad.Down)
            {
                if(BaseScreen.MyGameController.Dpad.DpadDirn == GameControllerDpadDirn.RIGHT)
                {
                    resultingState = CharacterState.ForwardBlock;
                }
                else if(BaseScreen.MyGameController.Dpad.DpadDirn == GameControllerDpadDirn.LEFT)
                {
                    resultingState = CharacterState.BackwardBlock;
                }
                else if(BaseScreen.MyGameController.Dpad.DpadDirn == GameControllerDpadDirn.UP)
                {
                    resultingState = CharacterState.UpperBlock;
                }
                else if(BaseScreen.MyGameController.Dpad.DpadDirn == GameControllerDpadDirn.DOWN)
                {
                    resultingState = CharacterState.UpperBlock;
                }
            }
            else
            {
                resultingState = CharacterState.UpperBlock;
            }                
            overrideTransitionTime = 0.05f;    // quick block    
        }

        // A double tap overrides walking and blocking, but the 0.05 blend set by a block branch
        // stays in effect for the dash.
        if (Analog.GetDoubleTap())
        {
            switch (Analog.GetAnalogState())
            {
                case ANALOG_STATE.LEFT:
                    resultingState = CharacterState.DashBackward;
                    break;
                case ANALOG_STATE.RIGHT:
                    resultingState = CharacterState.DashForward;
                    break;
            }
        }
        else if(BaseScreen.MyGameController.Dpad.DoubleTap)
        {
            switch(BaseScreen.MyGameController.Dpad.DpadDirn)
            {
                case GameControllerDpadDirn.LEFT:
                    resultingState = CharacterState.DashBackward;
                    break;
                case GameControllerDpadDirn.RIGHT:
                    resultingState = CharacterState.DashForward;
                    break;
            }
        }

        // The touch button takes priority over controller X; both run the same four-step chain,
        // each step tried only when the previous one returned None.
        if (leftPunch.GetPress())
        {
            FightAnalysisData.Instance.IsHPSuccessiveButtonPress = false;

            // check buffered move in input buffer
            resultingState = inputBuffer.CheckInputBufferMove();
            // The direction combo is tried only while the stick is held; without a direction the
            // chain goes straight to the state-based lookup.
            if (resultingState == CharacterState.None)
            {
                // check basic combos
                if (Analog.GetDown())
                    resultingState = CheckBasicCombo(InputControl.LeftPunch, ConvertJoystickState(Analog.GetAnalogState()));
            }

            if (resultingState == CharacterState.None)
            {
                // if no combo is detected, check for state based move
                resultingState = CheckCurrentStateBasedMove(InputControl.LeftPunch, playerAnimController.GetState());
            }

            if (resultingState == CharacterState.None)
            {
                // if no state based move is performed, move with  basic action
                resultingState = CharacterState.LeftPunch;  // action
            }
        }
        else if (BaseScreen.MyGameController.GetGCBtnPressed(eGameControllerBtn.X))
        {
            FightAnalysisData.Instance.IsHPSuccessiveButtonPress = false;

            // check buffered move in input buffer
            resultingState = inputBuffer.CheckInputBufferMove();
            if (resultingState == CharacterState.None)
            {
                // check basic combos
                if (BaseScreen.MyGameController.Dpad.Down)
                    resultingState = CheckBasicCombo(InputControl.LeftPunch, MapGCDpadDirnToInputControl(BaseScreen.MyGameController.Dpad.DpadDirn));
            }

            if (resultingState == CharacterState.None)
            {
                // if no combo is detected, check for state based move
                resultingState = CheckCurrentStateBasedMove(InputControl.LeftPunch, playerAnimController.GetState());
            }

            if (resultingState == CharacterState.None)
            {
                // if no state based move is performed, move with  basic action
                resultingState = CharacterState.LeftPunch;  // action
            }
        }

        // Checked after the left punch, so pressing both in one frame keeps the right punch
        // result.
        if (rightPunch.GetPress())
        {
            FightAnalysisData.Instance.IsLPSuccessiveButtonPress = false;

            // check buffered move in input buffer
            resultingState = inputBuffer.CheckInputBufferMove();
            if (resultingState == CharacterState.None)
            {
                // check basic combos
                if (Analog.GetDown())
                    resultingState = CheckBasicCombo(InputControl.RightPunch, ConvertJoystickState(Analog.GetAnalogState()));
            }

            if (resultingState == CharacterState.None)
            {
                // if no combo is detected, check for state based move
                resultingState = CheckCurrentStateBasedMove(InputControl.RightPunch, playerAnimController.GetState());
            }

            // The default right-hand attack is LeftUppercut, not a plain punch.
            if (resultingState == CharacterState.None)
            {
                // if no state based move is performed, move with  basic action
                resultingState = CharacterState.LeftUppercut;
            }
        }
        else if (BaseScreen.MyGameController.GetGCBtnPressed(eGameControllerBtn.Y))
        {
            FightAnalysisData.Instance.IsLPSuccessiveButtonPress = false;

            // check buffered move in input buffer
            resultingState = inputBuffer.CheckInputBufferMove();
            if (resultingState == CharacterState.None)
            {
                // check basic combos
                if (BaseScreen.MyGameController.Dpad.Down)
                    resultingState = CheckBasicCombo(InputControl.RightPunch, MapGCDpadDirnToInputControl(BaseScreen.MyGameController.Dpad.DpadDirn));
            }

            if (resultingState == CharacterState.None)
            {
                // if no combo is detected, check for state based move
                resultingState = CheckCurrentStateBasedMove(InputControl.RightPunch, playerAnimController.GetState());
            }

            if (resultingState == CharacterState.None)
            {
                // if no state based move is performed, move with  basic action
                resultingState = CharacterState.LeftUppercut;
            }
        }

        if (turbo != null)
        {
            turbo.GetPress();
        }

        // None means nothing chose a state this frame, so the current animation continues.
        if (resultingState != CharacterState.None)
        {
            playerAnimController.SetState(resultingState, overrideTransitionTime);
        }
    }

    /// <summary>
    /// Only a change in stick or D-pad direction is pushed, so holding one direction records it
    /// once; the stick takes priority over the D-pad in the same frame.
    /// </summary>
    void ProcessInputForBuffer()
    {
        if (Analog.StateChange())
        {
            switch (Analog.GetAnalogState())
            {
                case ANALOG_STATE.LEFT:
                    inputBuffer.PushInputBuffer(InputControl.Left);
                    break;
                case ANALOG_STATE.RIGHT:
                    inputBuffer.PushInputBuffer(InputControl.Right);
                    break;
                case ANALOG_STATE.UP:
                    inputBuffer.PushInputBuffer(InputControl.Up);
                    break;
                case ANALOG_STATE.DOWN:
                    inputBuffer.PushInputBuffer(InputControl.Down);
                    break;
                case ANALOG_STATE.LEFT_UP:
                    inputBuffer.PushInputBuffer(InputControl.LeftUp);
                    break;
                case ANALOG_STATE.LEFT_DOWN:
                    inputBuffer.PushInputBuffer(InputControl.LeftDown);
                    break;
                case ANALOG_STATE.RIGHT_UP:
                    inputBuffer.PushInputBuffer(InputControl.RightUp);
                    break;
                case ANALOG_STATE.RIGHT_DOWN:
                    inputBuffer.PushInputBuffer(InputControl.RightDown);
                    break;
            }
        }
        else if(BaseScreen.MyGameController.Dpad.DpadDirnChange)
        {
            switch(BaseScreen.MyGameController.Dpad.DpadDirn)
            {
                case GameControllerDpadDirn.LEFT:
                    inputBuffer.PushInputBuffer(InputControl.Left);
                    break;
                case GameControllerDpadDirn.RIGHT:
                    inputBuffer.PushInputBuffer(InputControl.Right);
                    break;
                case GameControllerDpadDirn.UP:
                    inputBuffer.PushInputBuffer(InputControl.Up);
                    break;
                case GameControllerDpadDirn.DOWN:
                    inputBuffer.PushInputBuffer(InputControl.Down);
                    break;
            }
        }

        // Buttons are pushed independently, so several presses in one frame add several entries in
        // the order left punch, right punch, block.
        if (leftPunch.GetPress() || BaseScreen.MyGameController.GetGCBtnPressed(eGameControllerBtn.X))
        {
            inputBuffer.PushInputBuffer(InputControl.LeftPunch);
        }
        if (rightPunch.GetPress() || BaseScreen.MyGameController.GetGCBtnPressed(eGameControllerBtn.Y))
        {
            inputBuffer.PushInputBuffer(InputControl.RightPunch);
        }
        if (block.GetPress() || BaseScreen.MyGameController.GetGCBtnPressed(eGameControllerBtn.A))
        {
            inputBuffer.PushInputBuffer(InputControl.Block);
        }
    }

    /// <summary>
    /// Covers the eight stick directions; any other state returns None, which then fails every
    /// combo lookup.
    /// </summary>
    InputControl ConvertJoystickState(ANALOG_STATE js)
    {
        InputControl ic = InputControl.None;
        switch (js)
        {
            case ANALOG_STATE.LEFT:
                ic = InputControl.Left;
                break;
            case ANALOG_STATE.RIGHT:
                ic = InputControl.Right;
                break;
            case ANALOG_STATE.UP:
                ic = InputControl.Up;
                break;
            case ANALOG_STATE.DOWN:
                ic = InputControl.Down;
                break;
            case ANALOG_STATE.LEFT_UP:
                ic = InputControl.LeftUp;
                break;
            case ANALOG_STATE.LEFT_DOWN:
                ic = InputControl.LeftDown;
                break;
            case ANALOG_STATE.RIGHT_UP:
                ic = InputControl.RightUp;
                break;
            case ANALOG_STATE.RIGHT_DOWN:
                ic = InputControl.RightDown;
                break;
        }
        return ic;
    }

    private InputControl MapGCDpadDirnToInputControl(GameControllerDpadDirn GCDpadDirn)
    {
        InputControl ic = InputControl.None;
        switch (GCDpadDirn)
        {
            case GameControllerDpadDirn.LEFT:
                ic = InputControl.Left;
                break;
            case GameControllerDpadDirn.RIGHT:
                ic = InputControl.Right;
                break;
            case GameControllerDpadDirn.UP:
                ic = InputControl.Up;
                break;
            case GameControllerDpadDirn.DOWN:
                ic = InputControl.Down;
                break;
        }
        return ic;
    }
    

    /// <summary>
    /// Builds the key with the direction first, for example Right and LeftPunch give
    /// "Right+LeftPunch"; a missing key returns None.
    /// </summary>
    CharacterState CheckBasicCombo(InputControl actionKey, InputControl supportKey)
    {
        CharacterState ret = CharacterState.None;

        strTemp = supportKey + "+" + actionKey;
        if (basicControlMappingList.ContainsKey(strTemp))
        {
            ret = basicControlMappingList[strTemp];
        }

        return ret;
    }

    CharacterState CheckCurrentStateBasedMove(InputControl actionKey, CharacterState currentState)
    {
        CharacterState ret = CharacterState.None;

        // Example: a character in Stance pressing left punch looks up "Stance+LeftPunch"; None
        // means no state-specific move.
        strTemp = currentState + "+" + actionKey;
        if(currentStateBasedControlMappingList.ContainsKey(strTemp))
        {
            ret = currentStateBasedControlMappingList[strTemp];
        }

        return ret;
    }

    private void CheckForBufferedState()
    {
        CharacterState stateToBeBuffered = CharacterState.None;
        if (leftPunch.GetPress() || BaseScreen.MyGameController.GetGCBtnPressed(eGameControllerBtn.X))
        {
            // Left punch wins when both punches are pressed, because the right punch only fills
            // the slot while it is still None.
            if(stateToBeBuffered == CharacterState.None)
                stateToBeBuffered = CharacterState.LeftPunch;  // action
        }

        if (rightPunch.GetPress() || BaseScreen.MyGameController.GetGCBtnPressed(eGameControllerBtn.Y))
        {
            if(stateToBeBuffered == CharacterState.None)
                stateToBeBuffered = CharacterState.LeftUppercut;
        }

        // Runs even with no press, looking up "<state>,None"; only a matching table entry changes
        // BufferedState, and a later match replaces an earlier one.
        strTemp = playerAnimController.GetState() + "," + stateToBeBuffered;
        if(bufferedStateMapping.ContainsKey(strTemp))
        {
            // overwrite if player tries to buffer 2 states from same behaviour
            playerAnimController.BufferedState = bufferedStateMapping[strTemp];
        }
    }

    public void ReadBasicControlMappingFile()
    {
        // The asset must exist and be a TextAsset; otherwise textFile is null and reading its text
        // throws.
        TextAsset textFile = AssetBundles.LoadResource("data/input_control/basic_controls_mapping") as TextAsset;
        
        string theFileText = textFile.text;
        // Splitting on '\n' leaves a trailing '\r' on Windows line endings; the key is trimmed,
        // but the state part before the dash is passed to Enum.Parse as is.
        string[] lines = theFileText.Split('\n');
        foreach (string line in lines)
        {
            // Only a '#' in the very first column marks a comment; indented comments are parsed as
            // mappings.
            if (line.StartsWith("#"))
                continue;

            if (line.Trim() == String.Empty)
                continue;

            // Format is "<CharacterState>-<key>"; a line without a dash throws
            // IndexOutOfRangeException, and a repeated key makes Dictionary.Add throw
            // ArgumentException.
            string[] arr = line.Split('-');
            basicControlMappingList.Add(arr[1].Trim(), (CharacterState)Enum.Parse(typeof(CharacterState), arr[0]));
        }
    }

    public void ReadCurrentStateBasedControlMappingFile()
    {
        TextAsset textFile = AssetBundles.LoadResource("data/input_control/current_state_based_controls_mapping") as TextAsset;

        string theFileText = textFile.text;
        string[] lines = theFileText.Split('\n');
        foreach (string line in lines)
        {
            if (line.StartsWith("#"))
                continue;

            if (line.Trim() == String.Empty)
                continue;

            // Same "<CharacterState>-<key>" format as the basic table, with keys like
            // "Stance+LeftPunch"; an unknown state name makes Enum.Parse throw.
            string[] arr = line.Split('-');
            currentStateBasedControlMappingList.Add(arr[1].Trim(), (CharacterState)Enum.Parse(typeof(CharacterState), arr[0]));
        }
    }

    public void ReadBufferedStateMappingFile()
    {
        TextAsset textFile = AssetBundles.LoadResource("data/input_control/state_buffer_mapping") as TextAsset;

        string theFileText = textFile.text;
        string[] lines = theFileText.Split('\n');
        foreach (string line in lines)
        {
            if (line.StartsWith("#"))
                continue;

            if (line.Trim() == String.Empty)
                continue;

            // Keys here contain a comma, not a plus, matching the "<state>,<state>" form built in
            // CheckForBufferedState; because the split is on '-', neither side may contain a dash.
            string[] arr = line.Split('-');
            bufferedStateMapping.Add(arr[1].Trim(), (CharacterState)Enum.Parse(typeof(CharacterState), arr[0]));
        }
    }
}
