/*
 * Runs the pre-fight screen of challenge mode. It builds the fights ladder for the selected
 * challenge, sets up the opponent robot in global state, and shows the player and opponent cards,
 * modifiers, rewards, buffs and ad offers before it launches the fight. Start finds the UI
 * handles, wires the callbacks and hides the screen. ShowScreen later refreshes everything through
 * UpdateScreen, whose call to SetFightItemSelected makes InitFightInfo write Globals.opponentRobot
 * before UpdateFightInfoSection reads it. The selection (challenge key, fight index, fight key)
 * lives in ChStaticData statics shared with the main controller, and a persisted tutorial step
 * decides whether the arrow tutorial or the intro fade animation runs.
 */
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gets popup helpers (ShowPopUpMessage, ClosePopUpMessage, GetValueText, SetTextFontSize) and the
/// m_CM and m_RB root transforms from PopupMessageScreen, since they are used here without being
/// declared. The IScreen members sit in the IMENU region.
/// </summary>
public class Challenge_FightsScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Tutorial steps are stored in prefs as their int value and compared with &gt;= in
    /// SetupTutorial, so new steps must go before eOVER to keep that comparison and the saved
    /// values meaningful.
    /// </summary>
    private enum eTUTORIAL_STEPS
    {
        eABOUT, eOVER
    }

    /// <summary>
    /// Pref key that holds the int value of eTUTORIAL_STEPS. ShowScreen and the static
    /// IsChallengeFtueOver read it, and StartFight writes eOVER to it.
    /// </summary>
    const string CHF_TUT_STATUS_KEY = "key_chf_tut_status";
    /// <summary>
    /// Current tutorial step, reloaded from prefs in every ShowScreen before SetupTutorial runs.
    /// Until then it holds the enum default, eABOUT.
    /// </summary>
    eTUTORIAL_STEPS eTutorialStatus;

    /// <summary>
    /// Root of the tutorial overlay under m_CM. It holds the "max_text" label and the two arrow
    /// transforms animated by AnimateTutArrow.
    /// </summary>
    private Transform m_Tut = null;
    MainController m_objMainControllerHandle;
    /// <summary>
    /// Static, so the index passed to ShowScreen is shared by all instances and returned by
    /// GetIndex; m_iSubIndex works the same way for GetSubIndex.
    /// </summary>
    static int m_iIndex;
    static int m_iSubIndex;
    /// <summary>
    /// Fight index that UpdateScreen selects first. ChPrefs returns -1 for it in some cases, and
    /// UpdateScreen turns that into 0 so that SetFightItemSelected gets a valid list index.
    /// </summary>
    int m_FightIdxToWin;

    /// <summary>
    /// Ladder root. It holds twelve slot buttons named fight0 to fight11 plus the "pointer" and
    /// "circpointer" markers, and code finds all of them by those names.
    /// </summary>
    Transform m_ObjProgChallenge;
    UIButton m_objFightButton;
    /// <summary>
    /// Category list fetched in ShowScreen. It stays null until the first ShowScreen, so
    /// FixedUpdate does nothing before the screen has been shown once.
    /// </summary>
    List<ChCategory> cats;


    #region INFO_BUBBLE

    /// <summary>
    /// The "info_section" bubble panel, which is also a button. Tapping it hides it, and it shares
    /// CallbackInfoBtnClicked with m_btnInfo, which tells the two apart by object name.
    /// </summary>
    UIButton m_InfoBubbles;
    UIStateToggleBtn m_btnInfo;

    #endregion

    /// <summary>
    /// Reset to false in every ShowScreen and set to true only by CallbackRecordingBtnClicked.
    /// </summary>
    bool m_bIsRecordingEnabled;

    UIButton m_btnRecording;
    UIButton m_btnRecordState;



    #region Admonetization
    /// <summary>
    /// The "playvideo" panel under m_RB. ShowHideAdMonetization shows it only for AD_BUTTON ad
    /// info, when a video is available and CheckAttempts passes.
    /// </summary>
    Transform m_transPlayVideo;
    SpriteText m_txtReward;
    UIButton m_objPlayVideoBtn;
    #endregion


    #region ExpectedRewardSection Variables

    /// <summary>
    /// Daily-challenge reward panel. GetAllHandler hides it, and UpdateFightInfoSection shows it in
    /// place of the three reward slots when all three rewards need a fight win.
    /// </summary>
    Transform m_trans_DC_ft_reward;
    Transform m_trans_glow;
    Transform m_trans_DC_tick_image;

    #endregion

    #region FIGHT_INFO_SECTION_VARS

    /// <summary>
    /// Card instances that UpdateFightInfoSection rebuilds on every refresh. The previous instance
    /// is unparented and destroyed before a new one is created under the matching spawn transform.
    /// </summary>
    Transform m_transPlayerRobotThumb;
    Transform m_transOpponentRobotThumb;
    Transform m_transPlayerRobotSpawn;
    Transform m_transOpponentRobotSpawn;

    /// <summary>
    /// Tappable buff panel with a player half and an opponent half. Each half has one icon per buff
    /// type, and the Show* buff methods switch those icons on and off.
    /// </summary>
    Transform m_transBuffSection;
    Transform m_transPlayerBuffSection;
    Transform m_transOpponentBuffSection;
    UIButton m_objPlayerBuffBuyBtn;

    Transform m_trans_player_fullhealth;
    Transform m_trans_player_fullBG;
    Transform m_trans_player_doubledamage;
    Transform m_trans_player_fulldefense;
    Transform m_trans_player_buy_icon;

    Transform m_trans_opp_fullhealth;
    Transform m_trans_opp_fullBG;
    Transform m_trans_opp_doubledamage;
    Transform m_trans_opp_fulldefense;

    /// <summary>
    /// Scale for the robot image on a custom player card; legend player cards and all opponent
    /// cards use the unit scale in m_OpponentCardScaleFactor.
    /// </summary>
    Vector3 m_PlayerCardScaleFactor = new Vector3(1.1f, 1.1f,1f);
    Vector3 m_OpponentCardScaleFactor = new Vector3(1f, 1f, 1f);
    #endregion

    /// <summary>
    /// Returns true while the tutorial still has to be shown, and ShowScreen uses that to choose
    /// the selection pulse over the intro animation and the contextual offer. Once the step is
    /// eOVER, it stops the arrow loop and hides the overlay. Otherwise it restarts the arrow loop,
    /// disables the back button and fills the tutorial text.
    /// </summary>
    bool SetupTutorial(int i = 0)
    {
        if (eTutorialStatus >= eTUTORIAL_STEPS.eOVER)
        {
            // Stopping by name works because AnimateTutArrow is only ever started with the string
            // overload of StartCoroutine.
            StopCoroutine("AnimateTutArrow");
            m_Tut.gameObject.SetActive(false);
            return false;
        }


        // Stopping before starting keeps a single arrow loop running when ShowScreen is called
        // again while the tutorial is still open.
        StopCoroutine("AnimateTutArrow");
        StartCoroutine("AnimateTutArrow");

        m_objMainControllerHandle.DisableBackButton();


        m_Tut.gameObject.SetActive(true);

        // Joins two localized lines with a newline into the one tutorial label.
        Utility.FindTransform(m_Tut, "max_text").GetComponent<SpriteText>().Text = GetValueText("ch_tut_prefight_text1") + "\n" + GetValueText("ch_tut_prefight_text2"); ;

        return true;
    }

    /// <summary>
    /// Reports whether input may be taken: true only once the tutorial step is exactly eOVER.
    /// </summary>
    bool TakeInput()
    {
        if (eTutorialStatus != eTUTORIAL_STEPS.eOVER)
            return false;

        return true;
    }

    /// <summary>
    /// Endless bounce loop for the two tutorial arrows. Each 0.13 s move ends before the 0.16 s
    /// wait does, so the next move starts from a settled position. The second half reverses the
    /// signs of the first, so the arrows swing back and forth in opposite directions. It ends
    /// through StopCoroutine("AnimateTutArrow") or when the GameObject is deactivated.
    /// </summary>
    IEnumerator AnimateTutArrow()
    {
        while (true)
        {
            m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(Utility.FindTransform(m_Tut, "challenge_arrow_up"),
                                                            0.15f, 0.13f, 0.0f);
            m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(Utility.FindTransform(m_Tut, "challenge_arrow_down"),
                                                            -0.15f, 0.13f, 0.0f);
            yield return new WaitForSeconds(0.16f);


            m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(Utility.FindTransform(m_Tut, "challenge_arrow_up"),
                                                            -0.15f, 0.13f, 0.0f);
            m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(Utility.FindTransform(m_Tut, "challenge_arrow_down"),
                                                            0.15f, 0.13f, 0.0f);
            yield return new WaitForSeconds(0.16f);
        }
    }

    /// <summary>
    /// Refreshes the 12-slot ladder for the selected challenge. The label reads "&lt;fight_text&gt;
    /// &lt;selected+1&gt; / &lt;count&gt;". Slots beyond the need-to-win index are disabled, the
    /// pointer moves into the selected slot, and slots past the fight count are hidden. With 5
    /// fights and a need-to-win index of 2, fight0 to fight2 can be tapped, fight3 and fight4 show
    /// but are locked, and fight5 to fight11 are hidden.
    /// </summary>
    public void SetupFightsLadder()
    {
        ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
        // A value of -1 turns off locking, so every existing fight stays tappable.
        int min_fight_index_need_to_win = ChPrefs.FightIndexNeedToWin(ch.m_Key);
        (Utility.FindTransform(m_ObjProgChallenge, "prog_status").GetComponent<SpriteText>()).Text = GetValueText("fight_text") + " " + (ChStaticData.m_CHFtSelected + 1) + " / " + ch.GetAllFights().Count;

        // All slots are made active first, so slots hidden for a shorter challenge come back when
        // a longer one is shown.
        for (int i = 0; i < 12; i++)
        {
            Transform trans_fight_item = Utility.FindTransform(m_ObjProgChallenge, "fight" + i);
            trans_fight_item.gameObject.SetActive(true);
        }

        Transform pointer = Utility.FindTransform(m_ObjProgChallenge, "pointer");
        List<ChFight> fights = m_objMainControllerHandle.GetSelectedCh().GetAllFights();
        for (int i = 0; i < fights.Count; i++)
        {
            Transform trans_fight_item = Utility.FindTransform(m_ObjProgChallenge, "fight" + i);
            // A slot is locked only when locking is on and its index is past the need-to-win
            // index; the need-to-win slot itself stays tappable.
            if ((min_fight_index_need_to_win != -1) && (i > min_fight_index_need_to_win))
            {
                trans_fight_item.gameObject.GetComponent<UIButton>().controlIsEnabled = false;

            }
            else
            {
                trans_fight_item.gameObject.GetComponent<UIButton>().controlIsEnabled = true;

                // The pointer only moves for an unlocked slot. If the selected index is locked,
                // the pointer stays under its previous parent.
                if (i == ChStaticData.m_CHFtSelected)
                {
                    // Parenting the pointer to the slot and zeroing x and y centres it on that
                    // slot; the small z offset of 0.01 keeps it in front of or behind the slot
                    // depending on the camera.
                    pointer.parent = trans_fight_item;
                    pointer.localPosition = new Vector3(0.0f, 0.0f, 0.01f);
                }
            }
        }

        if (fights.Count < 12)//if number of fights <12 then hide the extra fights
        {
            for (int i = fights.Count; i < 12; i++)
            {
                Transform trans_fight_item = Utility.FindTransform(m_ObjProgChallenge, "fight" + i);
                trans_fight_item.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Takes the slot index from the button name after the "fight" prefix, so "fight7" selects
    /// index 7. Renaming the slot objects would break this.
    /// </summary>
    public void FightsLadderItemClicked(IUIObject obj)
    {
        int button_index = Globals.ConvertToInt(obj.name.Substring("fight".Length));
        SetFightItemSelected(button_index);
    }
    /// <summary>
    /// Central selection step. The statics are written first because InitFightInfo, GetOpponentAPS
    /// and GetOpponentElemet read ChStaticData. InitFightInfo has to set Globals.opponentRobot
    /// before UpdateFightInfoSection draws the cards. itemIndex must be a valid index into the
    /// fight list, or the indexer throws.
    /// </summary>
    public void SetFightItemSelected(int itemIndex)
    {
        List<ChFight> fights = m_objMainControllerHandle.GetSelectedCh().GetAllFights();
        ChStaticData.m_CHFtSelected = itemIndex;
        ChStaticData.m_CHSelectedFtKey = fights[itemIndex].m_Key;

        InitFightInfo();
        SetupFightsLadder();
        UpdateFightInfoSection();
        ShowHideTappableBuffSection();

        ShowHideAdMonetization();
    }
    /// <summary>
    /// Rank 0 in the hard-coded APS marks a dynamic opponent. Its APS is looked up per challenge
    /// key and fight index, and on the first miss it is generated and saved, so later visits show
    /// the same stats. Any non-zero rank returns the hard-coded APS unchanged.
    /// </summary>
    public APS GetOpponentAPS(ChFight ft)
    {
        if (ft.m_OppoData.m_HardcodedAPS.Rank == 0)
        {
            APS _aps = ChDynamicAPSPref.Instance.GetChallengeOppAps(ChStaticData.m_CHSelectedChKey, ChStaticData.m_CHFtSelected);
            if (_aps == null)
            {
                _aps = ChallengesInfo.Instance.GenerateOpponentAPS(ft);
                ChDynamicAPSPref.Instance.SaveChallengeOppAps(ChStaticData.m_CHSelectedChKey, ChStaticData.m_CHFtSelected, _aps);
            }
            return _aps;
        }
        else
            return ft.m_OppoData.m_HardcodedAPS;
    }
    /// <summary>
    /// A stored value of -1 means no element has been saved yet. The first call saves
    /// genratedElement and returns it; every later call for the same challenge and fight returns
    /// the saved element and ignores the argument. If FIRE is saved on the first view, a later view
    /// still gets FIRE even when the player's robot now gives a different conditional element.
    /// </summary>
    public eElement GetOpponentElemet(ChFight ft, eElement genratedElement)
    {
        int _oppEle = ChDynamicAPSPref.Instance.GetChallengeOppElement(ChStaticData.m_CHSelectedChKey, ChStaticData.m_CHFtSelected);
        if (_oppEle == -1)
        {
            ChDynamicAPSPref.Instance.SaveChallengeOppElement(ChStaticData.m_CHSelectedChKey, ChStaticData.m_CHFtSelected, (int)genratedElement);
            _oppEle = (int)genratedElement;
        }
        return (eElement)_oppEle;
    }
    /// <summary>
    /// Sets Globals.playerRobot to the selected robot and builds Globals.opponentRobot for the
    /// selected fight. When body parts are defined, it builds a custom robot from 6 part entries
    /// and 11 animation entries with random rules applied. Otherwise it uses a named robot with no
    /// custom data. It then resolves the opponent APS, optionally adds elemental parts and
    /// overrides the APS with the tier.
    /// </summary>
    private void InitFightInfo()
    {
        ChFight ft = m_objMainControllerHandle.GetSelectedFt();

        Globals.playerRobot = SecureData.UserData.Instance.SelectedRobot;
        RobotInfo oppRobo;
        CustomRobotData info3D = null;
        if (ft.m_OppoData.m_BodyPartsOf != null)
        {
            // The custom robot uses slot 0 and takes its tier and display name from the fight's
            // opponent data.
            info3D = new CustomRobotData();
            info3D.CustomRobotSlot = 0;
            info3D.CustomRobotTier = (eTier)ft.m_OppoData.m_Tier;
            info3D.CustomRobotDisplayName = ft.m_OppoData.m_Name;
            for (int i = 0; i < 6; i++)
            {
                info3D.CustomRobotPartInfo[i] = ft.m_OppoData.m_BodyPartsOf[i];
            }
            // The part random rule runs only after all six parts are copied, so it sees the full
            // part set. It is called with -1 and league NONE.
            Globals.ImplementPartsRandomRule(-1, info3D, eLeague.NONE);

            for (int i = 0; i < 11; i++)
            {
                info3D.CustomRobotAnimInfo[i] = ft.m_OppoData.m_AnimOf[i];
            }
            // Same pattern for animations: all 11 are copied first, then the random rule works on
            // the filled array.
            Globals.ImplementAnimsRandomRule(info3D.CustomRobotAnimInfo);
            // The AI rip-off level global is only set for custom-part opponents; named opponents
            // leave the previous value in place.
            Globals.aiRipOffLevel = ft.m_OppoData.m_RipOffLevel;
            oppRobo = new RobotInfo(info3D.CustomRobotName);
            oppRobo.CustomRobotData = info3D;
        }
        else
        {
            oppRobo = new RobotInfo(ft.m_OppoData.m_Name);
            oppRobo.CustomRobotData = null;
        }

        APS oppAPS = GetOpponentAPS(ft);

        //Add custom elemental parts to the robot:
        if ((ft.m_OppoData.m_rpsCondition != eRpsElementCond.NONE) && (ft.m_OppoData.m_noOfElemetalPart > 0) && (ft.m_OppoData.m_partCatagory != eRobotCategory.NONE))
        {
            // The element is derived from the player robot and the fight's condition, then pinned
            // per challenge and fight by GetOpponentElemet, so it stays stable across visits.
            eElement oppElemntType = Globals.GetConditionalElement(Globals.playerRobot, ft.m_OppoData.m_rpsCondition);

            oppElemntType = GetOpponentElemet(ft, oppElemntType);

            // A NONE element leaves the parts as they are. Otherwise the given number of parts in
            // the given category become elemental, and info3D is modified in place through ref.
            if (oppElemntType != eElement.NONE)
                Globals.GenerateElementalParts(ref info3D, oppElemntType, ft.m_OppoData.m_noOfElemetalPart, ft.m_OppoData.m_partCatagory);
        }

        // CustomRobotData.CustomRobotTier is only assigned in the m_BodyPartsOf branch above. The
        // other branch sets CustomRobotData to null, so the robot keeps its own tier there.
        oppRobo.SetOverriddenAPS(oppAPS, (oppRobo.CustomRobotData != null) ? (int)(oppRobo.CustomRobotData.CustomRobotTier) : oppRobo.MyTier);
        // Global hand-off read by UpdateFightInfoSection, RPS lookups and StartFightProcedure's
        // paint step.
        Globals.opponentRobot = oppRobo;
    }

    /// <summary>
    /// Turns the prepared selection into a running fight. It resets and fills the analysis data,
    /// eases the fight using the stored retry count, loads critical damage data, paints the
    /// opponent, picks the arena, tears down the menu robot, uploads progression and loads the
    /// "Loading" level. InitFightInfo must have run first because the paint step writes to
    /// Globals.opponentRobot.
    /// </summary>
    public void StartFightProcedure()
    {
        FightAnalysisData.Instance.ResetAnalysisData();

        FightAnalysisData.Instance.FightModePlayed = eGameModes.CHALLENGE;
        ChFight ft = m_objMainControllerHandle.GetSelectedFt();
        // The retry count stored for this challenge and fight index is passed in, so the easing
        // depends on earlier attempts at this exact fight.
        ChallengesInfo.Instance.MakeFightEasy(ft, ChDynamicAPSPref.Instance.GetChallengeOppRetryCount(ChStaticData.m_CHSelectedChKey, ChStaticData.m_CHFtSelected));
        FightAnalysisData.Instance.PlayerBuff = SecureData.UserData.Instance.CurrentTappableBuff;
        FightAnalysisData.Instance.OpponentBuff = ft.m_Boost;
        FightAnalysisData.Instance.CriticalDamageFileName = ft.m_CDmgFileName;
        // The string "no" means the fight has no critical damage file, so nothing is read.
        if ((!Globals.Equals(FightAnalysisData.Instance.CriticalDamageFileName, "no")))
        {
            CriticalDamageSystem.Instance.ReadCriticalDamageData(ft.m_CDmgFileName);
        }

        //Apply Paint jobs
        ChFight.PaintData pdata = ft.GetPaintData();
        // The variable name says player, but it holds the opponent, so the paint job below
        // recolours the opponent robot.
        RobotInfo plrRef = Globals.opponentRobot;

        // A texture value of "random" picks with the integer Random.Range(0, 2), which returns 0
        // or 1, so only the first two texture types can be chosen. Any other value is upper-cased
        // and parsed as an eTextureType name, and Enum.Parse throws for names it does not know.
        if (Globals.Equals("random", pdata.m_TextureType))
        {
            plrRef.GetRobotColorPackInfo().SelectedTexture = (eTextureType)UnityEngine.Random.Range(0, 2);
        }
        else
        {
            plrRef.GetRobotColorPackInfo().SelectedTexture = (eTextureType)System.Enum.Parse(typeof(eTextureType), pdata.m_TextureType.ToUpper());
        }

        // The colour settings are objects returned from the colour pack, and the code writes their
        // fields directly; the three blocks below do the same for the main, second and third
        // colour.
        SelectedColorInfo colorinfo = plrRef.GetRobotColorPackInfo().GetMainColorProperties();
        if (Globals.Equals("random", pdata.m_MainColor))
        {
            colorinfo.ColorPackId = Globals.GenerateColorPackID();
            colorinfo.ColorIndex = UnityEngine.Random.Range(0, 2);
        }
        else
        {
            // A non-random colour is written as "<pack>-<index>". For example "NAME-1" splits into
            // "NAME", which is upper-cased and parsed into a COLOR_PACK_ID, and 1 as the colour
            // index. Random colours get a generated pack and index 0 or 1.
            string[] mainColorInfo = Globals.Split(pdata.m_MainColor, '-');
            colorinfo.ColorPackId = (COLOR_PACK_ID)System.Enum.Parse(typeof(COLOR_PACK_ID), mainColorInfo[0].ToUpper());
            colorinfo.ColorIndex = Globals.ConvertToInt(mainColorInfo[1]);
        }

        colorinfo = plrRef.GetRobotColorPackInfo().GetSecondColorProperties();
        if (Globals.Equals("random", pdata.m_IIndColor))
        {
            colorinfo.ColorPackId = Globals.GenerateColorPackID();
            colorinfo.ColorIndex = UnityEngine.Random.Range(0, 2);
        }
        else
        {
            string[] secColorInfo = Globals.Split(pdata.m_IIndColor, '-');
            colorinfo.ColorPackId = (COLOR_PACK_ID)System.Enum.Parse(typeof(COLOR_PACK_ID), secColorInfo[0].ToUpper());
            colorinfo.ColorIndex = Globals.ConvertToInt(secColorInfo[1]);
        }

        colorinfo = plrRef.GetRobotColorPackInfo().GetThirdColorProperties();
        if (Globals.Equals("random", pdata.m_IIIrdColor))
        {
            colorinfo.ColorPackId = Globals.GenerateColorPackID();
            colorinfo.ColorIndex = UnityEngine.Random.Range(0, 2);
        }
        else
        {
            string[] tertColorInfo = Globals.Split(pdata.m_IIIrdColor, '-');
            colorinfo.ColorPackId = (COLOR_PACK_ID)System.Enum.Parse(typeof(COLOR_PACK_ID), tertColorInfo[0].ToUpper());
            colorinfo.ColorIndex = Globals.ConvertToInt(tertColorInfo[1]);
        }

        Globals.LastScreenInfo.Contoller = 0;

        // The chosen arena is also stored as the previous arena, and GetArenaName avoids that name
        // on the next random pick.
        Globals.NextLeveltoLoad = GetArenaName();
        ChStaticData.m_PrvsArenaName = Globals.NextLeveltoLoad;

        // Destroys the menu's 3D custom robot and clears the static reference before the level
        // changes.
        if (MainController.m_objCustomRobot != null)
        {
            MainController.m_objCustomRobot.DestroyRobot();
            MainController.m_objCustomRobot = null;
        }
       
        // The loading type and the play-animation flag are set before the scene load so they are
        // already in place when the "Loading" level starts.
        Globals.UploadProgressionData();
        Globals.eCurrLoadingType = eLoadingType.LOADING2;
        ChStaticData.m_bPlayAnimation = true;
        Application.LoadLevel("Loading");
    }


    /// <summary>
    /// Resolves the fight's arena field. "Random" picks from all arenas listed in
    /// challenges/CH_Arena.txt, a value starting with "Tier" picks from the first file line that
    /// starts with that value, and anything else is returned as written. In every random case the
    /// previous arena is rerolled so the same arena does not come up twice in a row.
    /// </summary>
    private string GetArenaName()
    {
        ChFight ft = m_objMainControllerHandle.GetSelectedFt();
        if (Globals.Equals(ft.m_Arena, "Random"))
        {
            // The file is read as lines of comma-separated fields whose first field is a key.
            // Empty lines and lines starting with "#" are skipped.
            string arena_data = Utility.GetFileData("challenges/CH_Arena.txt");
            string[] arena_list = Globals.Split(arena_data, '\n');
            string arena_name_list = string.Empty;
            foreach (string line in arena_list)
            {
                if (string.IsNullOrEmpty(line) || line.StartsWith("#"))
                    continue;

                // Keeps everything after the first comma of each line, so the key field is dropped
                // and the arena names of all lines are joined into one comma-ended list.
                arena_name_list += line.Substring(line.IndexOf(",") + 1) + ",";
            }

            string[] arena_names = Globals.Split(arena_name_list, ',');
            // With integer arguments Random.Range excludes the maximum, so the index runs from 0
            // to Length-3.
            string rnd_arena = arena_names[UnityEngine.Random.Range(0, arena_names.Length - 2)];
            // Rerolls until the name differs from the arena used last time.
            while (Globals.Equals(ChStaticData.m_PrvsArenaName, rnd_arena))
            {
                rnd_arena = arena_names[UnityEngine.Random.Range(0, arena_names.Length - 2)];
            }
            return rnd_arena;
        }
        else if (Globals.StartsWith(ft.m_Arena, "Tier"))
        {
            string arena_data = Utility.GetFileData("challenges/CH_Arena.txt");
            string[] arena_list = Globals.Split(arena_data, '\n');

            for (int arena_ind = 0; arena_ind < arena_list.Length; arena_ind++)
            {
                if (string.IsNullOrEmpty(arena_list[arena_ind]) || arena_list[arena_ind].StartsWith("#"))
                    continue;
                if(Globals.StartsWith(arena_list[arena_ind], ft.m_Arena))
                {
                    // Field 0 is the tier key; fields 1 and later are arena names for that tier.
                    string[] arena_names = Globals.Split(arena_list[arena_ind], ',');
                    // Short lines take field 1, or field 2 when field 1 was the previous arena.
                    // For "Tier1,A,B", A is returned unless A was last used, in which case B is
                    // returned.
                    if(arena_names.Length<=3)
                    {
                        if (Globals.Equals(ChStaticData.m_PrvsArenaName, arena_names[1]))
                            return arena_names[2];
                        return arena_names[1];
                    }
                    else
                    {
                        // Longer lines pick a random index from 1 to Length-2, since the integer
                        // maximum is excluded, and reroll while the pick equals the previous
                        // arena.
                        string arenaName = arena_names[UnityEngine.Random.Range(1, arena_names.Length - 1)];
                        while (Globals.Equals(ChStaticData.m_PrvsArenaName, arenaName))
                        {
                            arenaName = arena_names[UnityEngine.Random.Range(1, arena_names.Length - 1)];
                        }
                        return arenaName;
                    }                     
                }
            }
            // No matching tier line: the raw arena value is returned.
            return ft.m_Arena;
        }
        else
        {
            return ft.m_Arena;
        }
    }


    /// <summary>
    /// The order matters: GetAllHandler fills the fields that InitScreen uses, and HideScreen
    /// leaves the screen inactive until ShowScreen is called.
    /// </summary>
    void Start()
    {
        base.Start();

        GetAllHandler();
        InitScreen();
        HideScreen();
    }

    /// <summary>
    /// Looks up the main controller on the "MainUIController" object only once, then caches the
    /// fixed UI handles under m_CM and m_RB by name. A renamed child would make FindTransform fail
    /// at startup.
    /// </summary>
    public void GetAllHandler()
    {
        if (m_objMainControllerHandle == null)
        {
            GameObject objMainController = GameObject.Find("MainUIController");
            m_objMainControllerHandle = objMainController.GetComponent<MainController>();
        }

        m_ObjProgChallenge = Utility.FindTransform(m_CM, "Prog_challenge");
        m_objFightButton = Utility.FindTransform(m_RB, "cta_btn").GetComponent<UIButton>();
        m_Tut = Utility.FindTransform(m_CM, "Tutorial");

        m_InfoBubbles = Utility.FindTransform(m_CM, "info_section").GetComponent<UIButton>();
        // The bubble panel is wired here while the toggle button is wired in InitScreen; both use
        // the same callback.
        m_InfoBubbles.SetValueChangedDelegate(CallbackInfoBtnClicked);
        m_btnInfo = Utility.FindTransform(m_RB, "Info_button").GetComponent<UIStateToggleBtn>();

        m_btnRecording = Utility.FindTransform(m_CM, "recording_btn").GetComponent<UIButton>();

        m_btnRecordState = Utility.FindTransform(m_CM, "record_state").GetComponent<UIButton>();

        m_transPlayVideo = Utility.FindTransform(m_RB, "playvideo");
        m_txtReward = Utility.FindTransform(m_transPlayVideo, "reward_txt").GetComponent<SpriteText>();
        m_objPlayVideoBtn = Utility.FindTransform(m_transPlayVideo, "playvideo_btn").GetComponent<UIButton>();

        m_trans_DC_ft_reward = Utility.FindTransform(m_CM, "DC_ft_reward");
        // The daily-challenge panel starts hidden; UpdateFightInfoSection is the only place that
        // shows it.
        m_trans_DC_ft_reward.gameObject.SetActive(false);
        m_trans_glow = Utility.FindTransform(m_trans_DC_ft_reward, "glow");
    }

    /// <summary>
    /// Builds the fight-info section, including the modifier and reward instances, and then
    /// connects the info toggle, recording and play-video buttons.
    /// </summary>
    public void InitScreen()
    {
        InitFightInfoSection();

        m_btnInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);
        m_btnRecording.SetValueChangedDelegate(CallbackRecordingBtnClicked);
        m_objPlayVideoBtn.SetValueChangedDelegate(CallbackVideoPlayBtnClicked);
    }

    /// <summary>
    /// A tap on the bubble panel closes it and resets the toggle to RESTING. A toggle tap only does
    /// something while this screen is current. In the INFO state it shows the bubbles and hides the
    /// fight button, and in any other state it hides the bubbles and shows the fight button again.
    /// </summary>
    void CallbackInfoBtnClicked(IUIObject obj)
    {
        if (obj.name == "info_section")
        {
            m_InfoBubbles.gameObject.SetActive(false);
            m_btnInfo.SetToggleState((int)UIStateToggleBtn.eInfoStates.RESTING, true);
        }
        else if (m_objMainControllerHandle.CurrentScreenName == "challenge_fights_screen")
        {
            UIStateToggleBtn btn = (UIStateToggleBtn)obj;

            if (btn.GetToggleState() == (int)UIStateToggleBtn.eInfoStates.INFO)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("##################### Info_Button_Tapped :" + m_objMainControllerHandle.CurrentScreenName);
                }

                // Analytics are sent only when the global analytics flag is on; the event carries
                // the current screen name.
                if (Globals.gRGAEnable)
                 RalletecMobileAnalyticsManager.getInstance().SendEvent("Info_Button_Tapped", m_objMainControllerHandle.CurrentScreenName, string.Empty, string.Empty, string.Empty);

                m_InfoBubbles.gameObject.SetActive(true);
                Utility.FindTransform(m_RB, "cta_btn").GetComponent<UIButton>().gameObject.SetActive(false);

            }
            else
            {
                m_InfoBubbles.gameObject.SetActive(false);
                Utility.FindTransform(m_RB, "cta_btn").GetComponent<UIButton>().gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Keeps Globals.IsTimeBasedCategoryActive up to date every physics step from the first
    /// time-based category. Once that category's time is over the flag goes false; while its time
    /// is valid the flag goes true; in between it is left unchanged. CheckTimeExpiredOnClickEvent
    /// reads the flag.
    /// </summary>
    void FixedUpdate()
    {
        if (cats != null)
        {
            for (int ct = 0; ct < cats.Count; ct++)
            {
                if (cats[ct].IsCategoryTimeBased()) //If the current category is a time based category like TIMED ACTION and TIMED DEFENCE
                {
                    if (cats[ct].IsTimeOver())
                    {
                        Globals.IsTimeBasedCategoryActive = false;
                    }
                    else if (cats[ct].IsCategoryTimeValid())
                    {
                        Globals.IsTimeBasedCategoryActive = true; //Daily time is started
                    }
                    break; //Category Found
                }
            }
        }
    }

    /// <summary>
    /// When the current ad info is in FIGHT_BUTTON mode, a video is available and the attempt count
    /// matches, tapping Fight opens the watch-video popup instead of fighting. In FIGHT_BUTTON mode
    /// FightFunctionality calls StartFight. Otherwise the fight starts at once.
    /// </summary>
    public void ClickedFightButton(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Fight_button);

        // The null check must stay first, because CheckAttempts reads the ad info without checking
        // it; the && short-circuit protects it.
        if ((AdMonetizationHandler.Instance.m_currAdmoneInfo != null) && (AdMonetizationHandler.Instance.m_currAdmoneInfo.eBtnMode == eButtonMode.FIGHT_BUTTON) && 
            (Globals.bIsPlayVideoAvaiable) && CheckAttempts())
        {
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);
        }
        else
        {
            StartFight();
        }
    }

    /// <summary>
    /// Runs the checks before a fight, in order: challenge expiry for "TIME" keys, time-based
    /// category validity, tutorial completion, then battery. Only when all pass does it consume
    /// energy, start the fight procedure, send analytics and reset the ad reward.
    /// </summary>
    public void StartFight()
    {
        ChChallenge selCh = m_objMainControllerHandle.GetSelectedCh();
        if (selCh.m_Key.Contains("TIME"))
        {
            int index = TimeBasedChallenges.Instance.GetChallengeIndex(selCh.m_Key);
            long _endTime = TimeBasedChallenges.Instance.GetChallengeEndTimeTicks(index);

            // The challenge counts as expired when its end time is now or in the past, or when the
            // expired flag equals 1. The selected fight is reset to 0, and the popup callback
            // sends the player to CareerScreen.
            if ((_endTime - Globals.GetDateTime_NoPlugin().Ticks <= 0) || (TimeBasedChallenges.Instance.IsChallengeExpired(index) == 1))
            {
                ChStaticData.m_CHFtSelected = 0;
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("challenge_expired_text"), GetValueText("challenge_expired_1_text"), null, CallBackChallengeOver);

                return;
            }
        }

        if (CheckTimeExpiredOnClickEvent())
            return;

        // The tutorial is marked over and saved before the battery check, so a tap without enough
        // battery still ends the tutorial for good.
        eTutorialStatus = eTUTORIAL_STEPS.eOVER;
        CustomPlayerPref.SetInt(CHF_TUT_STATUS_KEY, (int)eTutorialStatus);
        ChFight ft = m_objMainControllerHandle.GetSelectedFt();
        int energyNeeded = ft.GetEnergyRequired();
        // Battery below the fight's energy cost opens the battery popup and stops. Equal energy is
        // enough.
        if (SecureData.UserData.Instance.RobotBattery.BatteryLevel < energyNeeded)
        {
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.BATTERY);
            return;
        }
        // Energy is taken and recorded for challenge mode before the level load starts in
        // StartFightProcedure.
        SecureData.UserData.Instance.RobotBattery.ConsumeBatteryLevelByValue(energyNeeded);
        SecureData.UserData.Instance.RobotBattery.SetBatteryRequiredForFight(eGameModes.CHALLENGE, energyNeeded);
        SecureData.UserData.Instance.SelectedRobot.RobotAbility = eRobotAbility.None;
        StartFightProcedure();

        ChallengesRGA.SendRGA("Challenges_Fight_Start", string.Empty);
        ChallengesRGA.SendRGA("Challenges_Fight_Start2", string.Empty);
        AdMonetizationHandler.Instance.ResetCurrentReward();
    }

    /// <summary>
    /// Only the categories keyed "RC4" and "RC6" are checked. When FixedUpdate has cleared the
    /// global time flag, a popup returns the player to the mode selection screen and the caller
    /// stops.
    /// </summary>
    bool CheckTimeExpiredOnClickEvent()
    {
        if ((ChStaticData.m_CHSelectedCatKey == "RC4") || (ChStaticData.m_CHSelectedCatKey == "RC6"))
        {
            if (!Globals.IsTimeBasedCategoryActive)
            {
                //Cat is Time based
                //Its Invalid Now
                //Goto ChCategory Screen
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("time_zone_expired_text"), GetValueText("time_zone__expired_1_text"), null, CallBackTimeBasedCatOver);
                return true;
            }
        }

        return false;
    }

    void CallBackTimeBasedCatOver(IUIObject obj)
    {
        ClosePopUpMessage();
        m_objMainControllerHandle.ShowScreen("challenge_mode_selection");
    }

    void CallBackChallengeOver(IUIObject obj)
    {
        ClosePopUpMessage();
        m_objMainControllerHandle.ShowScreen("CareerScreen");
    }

    /// <summary>
    /// Static check usable without an instance. It is true only when the key exists and holds
    /// eOVER; a missing key counts as not over.
    /// </summary>
    public static bool IsChallengeFtueOver()
    {
        if (CustomPlayerPref.HasKey(CHF_TUT_STATUS_KEY))
        {
            eTUTORIAL_STEPS ct_stat = (eTUTORIAL_STEPS)CustomPlayerPref.GetInt(CHF_TUT_STATUS_KEY);

            if (ct_stat == eTUTORIAL_STEPS.eOVER)
                return true;
            return false;
        }

        return false;
    }
    #region IMENU
    /// <summary>
    /// Shows and fully refreshes the screen. It stores the indices, hides the recording button,
    /// caches video availability in a global, loads categories, runs UpdateScreen, starts modifier
    /// and fight-button fade loops, loads the tutorial step and then runs either the tutorial pulse
    /// or the intro animation with an optional contextual offer.
    /// </summary>
    public void ShowScreen(int index, int subIndex)
    {
        m_iIndex = index;
        m_iSubIndex = subIndex;

        transform.gameObject.SetActive(true);

        m_bIsRecordingEnabled = false;
        m_btnRecording.gameObject.SetActive(false);

        // Ad info checks and CheckAttempts callers read this global, so it is refreshed on every
        // show.
        if (RGAdSupportManager.IsVideoAvailable("CHALLENGE_AD_PREFIGHT"))
        {
            Globals.bIsPlayVideoAvaiable = true;
        }
        else
        {
            Globals.bIsPlayVideoAvaiable = false;
        }

        Debug.Log("Admonetization : fyber free boost -> " + Globals.bIsPlayVideoAvaiable);

        cats = ChallengesInfo.Instance.GetChCategories();

        ShowHideTappableBuffSection();

        UpdateScreen();

        // Each of the three modifier slots is hidden, then shown with a looping fade only if the
        // fight has a modifier for it. The text is filled in UpdateFightInfoSection; only the
        // character size is set here.
        for (int mod_num = 0; mod_num < 3; mod_num++)
        {
            Transform trans_modifier = Utility.FindTransform(m_CM, "modifier_" + mod_num);
            trans_modifier.gameObject.SetActive(false);

            List<ChFight.ModifierData> modifiers_list = m_objMainControllerHandle.GetSelectedFt().GetAllMods();
            if (mod_num < modifiers_list.Count)
            {
                SpriteText modtxt = trans_modifier.Find("modifier_text").GetComponent<SpriteText>();
                modtxt.characterSize = 0.85f;

                trans_modifier.gameObject.SetActive(true);
                m_objMainControllerHandle.obj_FadeSystem.LoopBetween(trans_modifier, 0.25f, 1f, 0.7f, 0.0f);
            }

        }

        // Loaded after UpdateScreen and just before SetupTutorial, which depends on it. A missing
        // key means the tutorial has not started.
        if (CustomPlayerPref.HasKey(CHF_TUT_STATUS_KEY))
        {
            eTutorialStatus = (eTUTORIAL_STEPS)CustomPlayerPref.GetInt(CHF_TUT_STATUS_KEY);
        }
        else
        {
            eTutorialStatus = eTUTORIAL_STEPS.eABOUT;
        }

        m_objMainControllerHandle.obj_FadeSystem.LoopBetween(m_objFightButton.transform, 0f, 1f, 0.4f, 0.0f);
        ChangSpriteTextObject(transform.gameObject);





        // The tutorial path skips both the intro animation and the contextual offer popup.
        if (SetupTutorial())
            StartCoroutine(animateSelection());
        else
        {
            StartCoroutine("animate");

            if (ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.CHALLENGE_PREFIGHT) != null)
            {
                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
            }
        }
    }

    /// <summary>
    /// Intro reveal. It blocks all UI input, makes the warning, modifier, reward and ladder
    /// sections transparent at once and pushes m_RB back 50 units on z. Then it fades in the
    /// warning, each modifier 0.1 s apart and the reward section. The reward section's fade
    /// callback, show_aps, continues the sequence, and input is unblocked only at the end of
    /// show_rest_anim.
    /// </summary>
    IEnumerator animate()
    {
        UIManager.instance.blockInput = true;

        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "warning_section"), 0.0f, 0.0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "ft_mod_pos0"), 0.0f, 0.0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "ft_mod_pos1"), 0.0f, 0.0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "ft_mod_pos2"), 0.0f, 0.0f);

        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "reward_section"), 0.0f, 0.0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "reward_heading"), 0.0f, 0.0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "ft_rew_pos0"), 0.0f, 0.0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "ft_rew_pos1"), 0.0f, 0.0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "ft_rew_pos2"), 0.0f, 0.0f);

        // This +50 is undone by the -50 in show_rest_anim. Both must stay paired, or m_RB ends up
        // 50 units further back after every show.
        m_RB.localPosition = new Vector3(m_RB.localPosition.x, m_RB.localPosition.y, m_RB.localPosition.z + 50f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_ObjProgChallenge, 0.0f, 0.0f);


        yield return new WaitForSeconds(0.2f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "warning_section"), 0.0f, 0.0f);

        ChFight ft = m_objMainControllerHandle.GetSelectedFt();

        yield return new WaitForSeconds(0.2f);
        // The number of modifier fades follows the fight's modifier count, so unused positions
        // stay transparent.
        for (int i = 0; i < ft.GetAllMods().Count; i++)
        {
            m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "ft_mod_pos" + i), 0.0f, 0.1f);

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.1f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "reward_section"), 0.0f, 0.1f, show_aps);

        m_btnRecording.gameObject.SetActive(false);
    }

    /// <summary>
    /// Completion callback for the reward section fade; it continues the reveal by starting
    /// show_rest_anim by name.
    /// </summary>
    public void show_aps()
    {
        StartCoroutine("show_rest_anim");
    }


    /// <summary>
    /// Second half of the reveal. The reward heading and the three reward slots appear 0.1 s apart
    /// with a sound each, the ladder fades in, m_RB comes forward again, the selection pulse starts
    /// and UI input is unblocked. About 0.75 s of waits pass from start to unblock.
    /// </summary>
    public IEnumerator show_rest_anim()
    {
        yield return new WaitForSeconds(0.1f);

        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "reward_heading"), 0.0f, 0.1f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "ft_rew_pos0"), 0.0f, 0.2f);
        SoundMangerHandle.PlaySound(SoundEffect.BYOR_Fight_Reward_Appear);

        yield return new WaitForSeconds(0.1f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "ft_rew_pos1"), 0.0f, 0.2f);
        SoundMangerHandle.PlaySound(SoundEffect.BYOR_Fight_Reward_Appear);

        yield return new WaitForSeconds(0.1f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "ft_rew_pos2"), 0.0f, 0.2f);
        SoundMangerHandle.PlaySound(SoundEffect.BYOR_Fight_Reward_Appear);

        yield return new WaitForSeconds(0.1f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_ObjProgChallenge, 0.5f, 0.0f);

        yield return new WaitForSeconds(0.3f);
        m_RB.localPosition = new Vector3(m_RB.localPosition.x, m_RB.localPosition.y, m_RB.localPosition.z - 50f);

        yield return new WaitForSeconds(0.05f);
        StopCoroutine(animateSelection());
        StartCoroutine(animateSelection());

        UIManager.instance.blockInput = false;
    }

    /// <summary>
    /// Endless pulse on the ladder's "circpointer". Each cycle scales it up to 1.3 while fading it
    /// out over 0.7 s, waits 0.8 s so the tween finishes, then snaps it back to scale 1 and full
    /// opacity. It ends only when the GameObject is deactivated, which stops all coroutines on this
    /// behaviour.
    /// </summary>
    IEnumerator animateSelection()
    {
        Transform t = Utility.FindTransform(m_ObjProgChallenge, "circpointer");

        m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(t, 1.0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(t, 0f, 0.0f);

        while (true)
        {
            m_objMainControllerHandle.obj_ScaleSystem.GetScaled(t, 1.3f, 0.7f, 0.0f);
            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(t, 0.7f, 0.0f);
            yield return new WaitForSeconds(0.8f);

            t.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_objMainControllerHandle.obj_FadeSystem.BeOpaque(t, 0f, 0.0f);
        }
    }

    /// <summary>
    /// Clears the looping fades and rotations, such as the fight button and modifier loops, and
    /// then deactivates the screen. Deactivation also ends the endless coroutines AnimateTutArrow
    /// and animateSelection.
    /// </summary>
    public void HideScreen()
    {
        m_objMainControllerHandle.obj_FadeSystem.RemoveLoops();
        m_objMainControllerHandle.obj_RotateSystem.RemoveLoops();

        transform.gameObject.SetActive(false);
    }
    /// <summary>
    /// Selects the need-to-win fight (0 when ChPrefs gives -1) and sets the heading. For the two
    /// weekly "D3" time keys, the challenge name is a format string whose {0} is filled with the
    /// localized weekday of the challenge start. SetFightItemSelected already refreshes the info
    /// and buff sections; the calls after it run those again. It then closes the info bubbles.
    /// </summary>
    public void UpdateScreen()
    {

        m_FightIdxToWin = ChPrefs.FightIndexNeedToWin(ChStaticData.m_CHSelectedChKey);

        if (m_FightIdxToWin == -1)
            m_FightIdxToWin = 0;

        Transform warning_section = Utility.FindTransform(m_CM, "warning_section");

        ChChallenge selCh = m_objMainControllerHandle.GetSelectedCh();
        if (selCh.m_Key.Contains("TIME_NPU_D3") || selCh.m_Key.Contains("TIME_PU_D3"))
        {
            int chIndex = TimeBasedChallenges.Instance.GetChallengeIndex(selCh.m_Key);
            long startTicks = TimeBasedChallenges.Instance.GetChallengeStartTimeTicks(chIndex);
            // The stored ticks become a DateTime. DayOfWeek.ToString gives the English day name,
            // for example "Tuesday", which is used as the localization key.
            System.DateTime startDate = new System.DateTime(startTicks);
            string dayOfWeek = startDate.DayOfWeek.ToString();
            Utility.FindTransform(warning_section, "ch_prefight_heading_text").GetComponent<SpriteText>().Text = string.Format(selCh.GetChName(), GetValueText(dayOfWeek));
            
        }
        else
        {
            Utility.FindTransform(warning_section, "ch_prefight_heading_text").GetComponent<SpriteText>().Text = m_objMainControllerHandle.GetSelectedCh().GetChName();
        }
        SetFightItemSelected(m_FightIdxToWin);
        UpdateFightInfoSection();
        ShowHideTappableBuffSection();

        m_InfoBubbles.gameObject.SetActive(false);
        m_btnInfo.SetToggleState((int)UIStateToggleBtn.eInfoStates.RESTING, true);
        ChangSpriteTextObject(gameObject);
    }
    public void ShowPanel(string strPanelName)
    {

    }
    public void HidePanel()
    {
    }
    /// <summary>
    /// When the info bubbles are open, Back only closes them and returns "NONE" so the screen
    /// stays. Otherwise it clears the fade loops and names the challenge screen as the target.
    /// </summary>
    public string GetBackScreenName()
    {
        if ( (m_btnInfo != null) && (m_btnInfo.GetToggleState() == (int)UIStateToggleBtn.eInfoStates.INFO) )
        {
            m_btnInfo.SetToggleState((int)UIStateToggleBtn.eInfoStates.RESTING, true);
            return "NONE";
        }
        m_objMainControllerHandle.obj_FadeSystem.RemoveLoops();
        return "challenge_screen_new";
    }

    public int GetIndex()
    {
        return m_iIndex;
    }

    public int GetSubIndex()
    {
        return m_iSubIndex;
    }
    #endregion

    #region FIGHT_INFO_SECTION_FUNCTIONS
    /// <summary>
    /// Finds the card spawns and every buff icon. It creates three modifier and three reward
    /// instances under ft_mod_posN and ft_rew_posN. The names modifier_N and reward_N are how
    /// ShowScreen and UpdateFightInfoSection find them. Finally it connects the ladder slots, the
    /// buff buy button and the fight button.
    /// </summary>
    void InitFightInfoSection()
    {
        m_transPlayerRobotSpawn = Utility.FindTransform(m_CM, "player_robot");
        m_transOpponentRobotSpawn = Utility.FindTransform(m_CM, "opponent_robot");

        m_transBuffSection = Utility.FindTransform(m_CM, "tappablebuff_section");
        m_transPlayerBuffSection = Utility.FindTransform(m_transBuffSection, "player_section");
        m_transOpponentBuffSection = Utility.FindTransform(m_transBuffSection, "opponent_section");

        m_trans_player_fullhealth = Utility.FindTransform(m_transPlayerBuffSection, "buff_icon_FULL_HEALTH");
        m_trans_player_fullBG = Utility.FindTransform(m_transPlayerBuffSection, "buff_icon_FULL_BATTLEGUAGE");
        m_trans_player_doubledamage = Utility.FindTransform(m_transPlayerBuffSection, "buff_icon_DOUBLE_DAMAGE");
        m_trans_player_fulldefense = Utility.FindTransform(m_transPlayerBuffSection, "buff_icon_FULL_DEFENSE");

        m_trans_opp_fullhealth = Utility.FindTransform(m_transOpponentBuffSection, "buff_icon_FULL_HEALTH");
        m_trans_opp_fullBG = Utility.FindTransform(m_transOpponentBuffSection, "buff_icon_FULL_BATTLEGUAGE");
        m_trans_opp_doubledamage = Utility.FindTransform(m_transOpponentBuffSection, "buff_icon_DOUBLE_DAMAGE");
        m_trans_opp_fulldefense = Utility.FindTransform(m_transOpponentBuffSection, "buff_icon_FULL_DEFENSE");

        m_objPlayerBuffBuyBtn = Utility.FindTransform(m_transPlayerBuffSection, "buff_bg").GetComponent<UIButton>();
        m_trans_player_buy_icon = Utility.FindTransform(m_transPlayerBuffSection, "buy_icon");

        //Load fr the modifier prefab
        GameObject srcPrefab = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/Challenges/ft_modifier", null, typeof(GameObject)));
        // The loaded prefab is instantiated once as a template, cloned three times, and the
        // template is destroyed right after.
        for (int i = 0; i < 3; i++)
        {
            GameObject newInstance = GameObject.Instantiate(srcPrefab) as GameObject;
            newInstance.name = "modifier_" + i;
            Transform pos_trans = Utility.FindTransform(m_CM, "ft_mod_pos" + i);
            newInstance.transform.parent = pos_trans;
            newInstance.transform.localPosition = Vector3.zero;
            newInstance.transform.localScale = Vector3.one;
        }
        Destroy(srcPrefab);


        //Load fr the reward prefab
        srcPrefab = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/Challenges/ft_reward", null, typeof(GameObject)));
        for (int i = 0; i < 3; i++)
        {
            GameObject newInstance = GameObject.Instantiate(srcPrefab) as GameObject;
            newInstance.name = "reward_" + i;
            Transform pos_trans = Utility.FindTransform(m_CM, "ft_rew_pos" + i);
            newInstance.transform.parent = pos_trans;
            newInstance.transform.localPosition = Vector3.zero;
            newInstance.transform.localScale = Vector3.one;
        }
        Destroy(srcPrefab);

        List<ChFight> fights = m_objMainControllerHandle.GetSelectedCh().GetAllFights();

        // All twelve slots get the click handler whatever the fight count; SetupFightsLadder hides
        // and locks the unused ones.
        for (int i = 0; i < 12; i++)
        {
            Transform trans_fight_item = Utility.FindTransform(m_ObjProgChallenge, "fight" + i);
            trans_fight_item.GetComponent<UIButton>().SetValueChangedDelegate(FightsLadderItemClicked);
        }

        m_objPlayerBuffBuyBtn.SetValueChangedDelegate(CallBackPlayerBuffButtonClicked);
        m_objFightButton.SetValueChangedDelegate(ClickedFightButton);
    }

    /// <summary>
    /// Rebuilds everything that depends on the selected fight: both robot cards with rank, image,
    /// name and elemental info, the modifier texts, the reward value and the three reward slots, or
    /// the daily-challenge panel in their place. It reads Globals.playerRobot and
    /// Globals.opponentRobot, so InitFightInfo must have run for the current selection.
    /// </summary>
    void UpdateFightInfoSection()
    {
        if (m_transPlayerRobotThumb != null)
        {
            // Unparenting before Destroy matters: Unity destroys objects only at the end of the
            // frame, so without it a name lookup in this frame could still find the old card.
            m_transPlayerRobotThumb.parent = null;
            Destroy(m_transPlayerRobotThumb.gameObject);
        }

        // Both cards use this local offset under their spawn transforms.
        Vector3 vCardPos = new Vector3(0.0f, -4.69f, 0.0f);

        if (Globals.playerRobot.IsCustomRobot)
            m_transPlayerRobotThumb = (Transform)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/byor_card_modeselection", null, typeof(Transform)));
        else
            m_transPlayerRobotThumb = (Transform)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/legend_card_modeselection", null, typeof(Transform)));

        m_transPlayerRobotThumb.parent = m_transPlayerRobotSpawn;
        m_transPlayerRobotThumb.localPosition = vCardPos;
        m_transPlayerRobotThumb.localScale = Vector3.one;


        // The card is named after the robot because SetModeSelectionBoisCardForBYOR builds the
        // legend card texture path from robot_card.name.
        m_transPlayerRobotThumb.name = Globals.playerRobot.RobotName;
        //Change the Rank Text
        Transform trans_robot_rank = m_transPlayerRobotThumb.Find("Label");
        trans_robot_rank.Find("myrobot_rank_value").GetComponent<SpriteText>().Text = Globals.RANK_SYMBOL + Globals.playerRobot.MyAPS.Rank;
        
        //Change The Card Decal
        if (Globals.playerRobot.IsCustomRobot)
            SetModeSelectionBoisCardForBYOR(Globals.playerRobot, m_transPlayerRobotThumb, m_PlayerCardScaleFactor);
        else
            SetModeSelectionBoisCardForBYOR(Globals.playerRobot, m_transPlayerRobotThumb, m_OpponentCardScaleFactor);

        //Checks and displays the RPS info
        float[] percents = RPSsystem.Instance.GetRPSDamagePercent(Globals.playerRobot, Globals.opponentRobot);
        // Element 0 of the RPS damage array is passed on for the card's bonus or disadvantage
        // text. Only custom robots can carry an element; legend robots count as NONE.
        eElement player_element = (Globals.playerRobot.IsCustomRobot) ? Globals.playerRobot.CustomRobotData.IsAnyPartElement() : eElement.NONE;
        SetRPSinfo(Globals.playerRobot.IsCustomRobot, m_transPlayerRobotThumb, percents[0], player_element);

        if (Globals.playerRobot.IsCustomRobot)
        {
            // The element icon opens the RPS comparison popup from the player card only; the
            // opponent card's icon is hidden below.
            Utility.FindTransform(m_transPlayerRobotThumb, "element_icon").GetComponent<UIButton>().SetValueChangedDelegate(CallbackElementIconClicked);

            SpriteText rps_ele = Utility.FindTransform(m_transPlayerRobotThumb, "rps_element").GetComponent<SpriteText>();
            rps_ele.Text = Globals.GetElementSymbol(player_element);
            if (player_element != eElement.NONE)
            {
                // A robot with an element shows its symbol, so the rank label moves to (-1.5, 0,
                // -0.5) to make room.
                trans_robot_rank.Find("myrobot_rank_value").localPosition = new Vector3(-1.5f, 0f, -0.5f);
            }
        }


        if (m_transOpponentRobotThumb != null)
        {
            m_transOpponentRobotThumb.parent = null;
            Destroy(m_transOpponentRobotThumb.gameObject);
        }
        if (Globals.opponentRobot.IsCustomRobot)
            m_transOpponentRobotThumb = (Transform)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/byor_card_modeselection", null, typeof(Transform)));
        else
            m_transOpponentRobotThumb = (Transform)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/legend_card_modeselection", null, typeof(Transform)));

        m_transOpponentRobotThumb.parent = m_transOpponentRobotSpawn;
        m_transOpponentRobotThumb.localPosition = vCardPos;
        m_transOpponentRobotThumb.localScale = Vector3.one;

        m_transOpponentRobotThumb.name = Globals.opponentRobot.RobotName;
        Transform trans_robot_rankO = m_transOpponentRobotThumb.Find("Label");
        trans_robot_rankO.Find("myrobot_rank_value").GetComponent<SpriteText>().Text = Globals.RANK_SYMBOL + Globals.opponentRobot.MyAPS.Rank;

        //Change fs_opponent_card
        SetModeSelectionBoisCardForOpponent(Globals.opponentRobot, m_transOpponentRobotThumb, m_OpponentCardScaleFactor);

        //Checks and displays the RPS info
        float[] percento = RPSsystem.Instance.GetRPSDamagePercent(Globals.opponentRobot, Globals.playerRobot);
        eElement opponent_element = (Globals.opponentRobot.IsCustomRobot) ? Globals.opponentRobot.CustomRobotData.IsAnyPartElement() : eElement.NONE;
        SetRPSinfo(Globals.opponentRobot.IsCustomRobot, m_transOpponentRobotThumb, percento[0], opponent_element);

        if (Globals.opponentRobot.IsCustomRobot)
        {
            Utility.FindTransform(m_transOpponentRobotThumb, "element_icon").gameObject.SetActive(false);

            SpriteText rps_ele = Utility.FindTransform(m_transOpponentRobotThumb, "rps_element").GetComponent<SpriteText>();
            rps_ele.Text = Globals.GetElementSymbol(opponent_element);

            if (opponent_element != eElement.NONE)
            {
                trans_robot_rankO.Find("myrobot_rank_value").localPosition = new Vector3(-1.5f, 0f, -0.5f);
            }
        }

        //Display the modifiers list
        List<ChFight.ModifierData> modifiers_list = m_objMainControllerHandle.GetSelectedFt().GetAllMods();
        // Modifier slots beyond the fight's modifier count stay hidden; the rest get the modifier
        // text.
        for (int mod_num = 0; mod_num < 3; mod_num++)
        {
            Transform trans_modifier = Utility.FindTransform(m_CM, "modifier_" + mod_num);
            trans_modifier.gameObject.SetActive(false);

            if (mod_num < modifiers_list.Count)
            {
                SpriteText modtxt = trans_modifier.Find("modifier_text").GetComponent<SpriteText>();
                modtxt.Text = modifiers_list[mod_num].GetText();
                trans_modifier.gameObject.SetActive(true);
            }
        }

        //Display the Rewards list
        if (ChPrefs.FightIndexNeedToWin(m_objMainControllerHandle.GetSelectedCh().m_Key) == -1)
        {
            // When ChPrefs gives -1, or a need-to-win index past the selected fight, the label
            // shows 20% of the fight reward, truncated; otherwise it shows the full reward. A
            // reward of 250 gives 50, and 99 gives 19 because 19.8 is cut to 19.
            Utility.FindTransform(m_CM, "rewardvalue_txt").GetComponent<SpriteText>().Text = ((int)(((int)m_objMainControllerHandle.GetSelectedFt().m_FtReward) * 0.2f)).ToString();
        }
        else if (ChPrefs.FightIndexNeedToWin(m_objMainControllerHandle.GetSelectedCh().m_Key) > ChStaticData.m_CHFtSelected)
        {
            Utility.FindTransform(m_CM, "rewardvalue_txt").GetComponent<SpriteText>().Text = ((int)(((int)m_objMainControllerHandle.GetSelectedFt().m_FtReward) * 0.2f)).ToString();
        }
        else
            Utility.FindTransform(m_CM, "rewardvalue_txt").GetComponent<SpriteText>().Text = ((m_objMainControllerHandle.GetSelectedFt().m_FtReward)).ToString();

        // Up to three rewards are shown. Each reward string is split on '-': field 0 is the type
        // code and field 1 usually the amount. "C-500" shows a coin icon with "500x". Module types
        // load a prefab named after the lower-cased type. "P" builds the thumbnail path
        // byor/thumbnails/<field2>_<field1> in lower case and shows no amount. Other codes pick a
        // booster or energy core icon.
        List<ChFight.RewardData> rws_list = m_objMainControllerHandle.GetSelectedFt().GetAllRewards();
        for (int i = 0; i < 3; i++)
        {
            Transform trans_reward = Utility.FindTransform(m_CM, "reward_" + i);
            trans_reward.gameObject.SetActive(false);

            if (i < rws_list.Count)
            {
                SpriteText rcond_txt = trans_reward.Find("rcond_text").GetComponent<SpriteText>();
                rcond_txt.Text = rws_list[i].GetText();

                trans_reward.gameObject.SetActive(true);

                //Set the images
                Transform reward_img = trans_reward.Find("reward_img");
                // byor_img is reused and only switched on for "P" rewards, so it is hidden first
                // for every slot.
                GameObject byor_img = Utility.FindTransform(trans_reward, "byor_img").gameObject;
                byor_img.SetActive(false);

                // The slot's old icon, named reward_N_img, is unparented and destroyed before a
                // new one is made; unparenting keeps it out of name lookups during this frame.
                Transform trans_evt_img = Utility.FindTransform(reward_img, "reward_" + i + "_img");
                if (trans_evt_img)
                {
                    trans_evt_img.parent = null;
                    Destroy(trans_evt_img.gameObject);
                }

                GameObject newrewardImageContainer = null;

                string[] s_rewards = Globals.Split(rws_list[i].m_Rw, '-');
                SpriteText rewardVal = trans_reward.Find("reward_value").GetComponent<SpriteText>();

                // Won rewards turn grey with the collect background, tick and green glow; rewards
                // not yet won turn white with the red glow.
                if (rws_list[i].m_Won)
                {
                    rcond_txt.SetColor(Color.grey);
                    Utility.FindTransform(trans_reward, "reward_collect_bg").gameObject.SetActive(true);
                    Utility.FindTransform(trans_reward, "tick_img").gameObject.SetActive(true);

                    Utility.FindTransform(trans_reward, "glow_red").gameObject.SetActive(false);
                    Utility.FindTransform(trans_reward, "glow_green").gameObject.SetActive(true);
                    rewardVal.SetColor(Color.grey);
                }
                else
                {
                    rcond_txt.SetColor(Color.white);
                    Utility.FindTransform(trans_reward, "reward_collect_bg").gameObject.SetActive(false);
                    Utility.FindTransform(trans_reward, "tick_img").gameObject.SetActive(false);

                    Utility.FindTransform(trans_reward, "glow_red").gameObject.SetActive(true);
                    Utility.FindTransform(trans_reward, "glow_green").gameObject.SetActive(false);
                    rewardVal.SetColor(Color.white);
                }

                if (Globals.Equals(s_rewards[0], "C"))
                {
                    newrewardImageContainer = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/coin_icon", null, typeof(GameObject)));
                    newrewardImageContainer.name = "reward_" + i + "_img";
                    newrewardImageContainer.transform.parent = reward_img;
                    newrewardImageContainer.transform.localPosition = Vector3.zero;
                    rewardVal.Text = string.Format("{0}x", s_rewards[1]);
                }
                else if (Globals.Equals(s_rewards[0], "FIRE") ||
                    Globals.Equals(s_rewards[0], "DARKMATTER") ||
                    Globals.Equals(s_rewards[0], "ELECTRIC") ||
                    Globals.Equals(s_rewards[0], "ICE"))
                {
                    newrewardImageContainer = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/modules/" + s_rewards[0].ToLower(), null, typeof(GameObject)));
                    newrewardImageContainer.name = "reward_" + i + "_img";
                    newrewardImageContainer.transform.parent = reward_img;
                    newrewardImageContainer.transform.localPosition = Vector3.zero;
                    rewardVal.Text = string.Format("{0}x", s_rewards[1]);
                }
                else if (Globals.Equals(s_rewards[0], "P"))
                {
                    // Lower-case fields 2 and 1 form the thumbnail key. If the texture is missing,
                    // the image keeps its previous material texture.
                    string key = "byor/thumbnails/" + s_rewards[2].ToLower() + "_" + s_rewards[1].ToLower();
                    Texture decal = (Texture)AssetBundles.LoadResource(key, null, typeof(Texture));

                    if (decal != null)
                    {
                        byor_img.GetComponent<Renderer>().material.SetTexture("_MainTex", decal);
                    }

                    byor_img.name = "byor_img";
                    byor_img.transform.parent = reward_img;
                    byor_img.transform.localPosition = Vector3.zero;
                    byor_img.SetActive(true);
                    rewardVal.Text = string.Empty;
                }
                else
                {
                    
                    // The codes are upper-cased before the switch, so lower-case booster and
                    // energy codes still match.
                    switch (s_rewards[0].ToUpper())
                    {
                        case "B_DD":
                            newrewardImageContainer = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/trophy/booster_doubledamage", null, typeof(GameObject)));
                            break;
                        case "B_FBG":
                            newrewardImageContainer = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/trophy/booster_fullbattlegauge", null, typeof(GameObject)));
                            break;
                        case "B_FD":
                            newrewardImageContainer = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/trophy/booster_fulldefense", null, typeof(GameObject)));
                            break;
                        case "B_FH":
                            newrewardImageContainer = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/trophy/booster_fullhealth", null, typeof(GameObject)));
                            break;
                        case "E":
                            newrewardImageContainer = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/trophy/energycore", null, typeof(GameObject)));
                            break;
                    }

                    newrewardImageContainer.name = "reward_" + i + "_img";
                    newrewardImageContainer.transform.parent = reward_img;
                    newrewardImageContainer.transform.localPosition = Vector3.zero;
                    rewardVal.Text = string.Format("{0}x", s_rewards[1]);
                }
            }
        }
        // When there are at least three rewards and the first three all need a fight win, the
        // three slots are hidden and the daily-challenge panel takes their place. Its text depends
        // on whether ChPrefs reports any rewards won for this challenge and fight index. The
        // objective shown is the daily challenge's current objective.
        if (rws_list.Count >= 3 && rws_list[0].m_Cond == Ch_FtRw_Const.RW_WIN_FIGHT && rws_list[1].m_Cond == Ch_FtRw_Const.RW_WIN_FIGHT && rws_list[2].m_Cond == Ch_FtRw_Const.RW_WIN_FIGHT)
        {
            for (int i = 0; i < 3; i++)
            {
                Transform trans_reward = Utility.FindTransform(m_CM, "reward_" + i);
                trans_reward.gameObject.SetActive(false);
            }

            m_trans_DC_ft_reward.gameObject.SetActive(true);
            SpriteText txt_status_msg = Utility.FindTransform(m_trans_DC_ft_reward, "dc_text").GetComponent<SpriteText>();

            ObjectiveInfo obj = null;

            // More than zero rewards won for this fight shows the replay text and the achieved
            // objective line; zero shows the banner text and the objective's condition.
            if (ChPrefs.RewardsWonForFight(m_objMainControllerHandle.GetSelectedCh().m_Key, ChStaticData.m_CHFtSelected) > 0)
            {
                txt_status_msg.Text = GetValueText("DC_replay_rewards_text");

                if (obj == null)
                {
                    obj = DailyChallenge.Instance.m_objDailyChallengeSO.m_listObjectives[DailyChallenge.Instance.m_iCurrObjectiveID];
                    SetObjectiveText(obj, true);
                }
            }
            else
            {
                txt_status_msg.Text = GetValueText("DC_home_screen_banner_text");

                if (obj == null)
                {
                    obj = DailyChallenge.Instance.m_objDailyChallengeSO.m_listObjectives[DailyChallenge.Instance.m_iCurrObjectiveID];
                    SetObjectiveText(obj, false);
                }
            }
        }
        else
        {
            // In the normal layout the reward heading comes back, since SetObjectiveText hides it
            // for the daily-challenge layout.
            Utility.FindTransform(m_CM, "reward_heading").gameObject.SetActive(true);
            m_trans_DC_ft_reward.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Fills the daily-challenge condition line and hides the reward heading. When the objective is
    /// achieved, the line is white and shows the replay text plus the same 20%-or-full reward rule
    /// used in UpdateFightInfoSection. Otherwise it uses a fixed RGBA colour and the localized
    /// "DC_&lt;condition&gt;" text, formatted with the objective's parameters and upper-cased.
    /// </summary>
    private void SetObjectiveText(ObjectiveInfo obj, bool bAllRewardsAchieved)
    {
        Utility.FindTransform(m_CM, "reward_heading").gameObject.SetActive(false);
        SpriteText txt_obj_cond = Utility.FindTransform(m_trans_DC_ft_reward, "cond_text").GetComponent<SpriteText>();
        Color loss_color = new Color(0.98f, 0.72f, 0.29f, 1.0f);

        if (bAllRewardsAchieved)
        {
            txt_obj_cond.SetColor(Color.white);

            if (ChPrefs.FightIndexNeedToWin(m_objMainControllerHandle.GetSelectedCh().m_Key) == -1)
            {
                // Same reward rule as the main reward label: 20%, truncated, when ChPrefs gives -1
                // or the need-to-win index is past the selected fight, and the full amount
                // otherwise.
                txt_obj_cond.Text = GetValueText("DC_replay_rewards_desc_text") + Globals.SILVER_SYMBOL + ((int)(((int)m_objMainControllerHandle.GetSelectedFt().m_FtReward) * 0.2f)).ToString();
            }
            else if (ChPrefs.FightIndexNeedToWin(m_objMainControllerHandle.GetSelectedCh().m_Key) > ChStaticData.m_CHFtSelected)
            {
                txt_obj_cond.Text = GetValueText("DC_replay_rewards_desc_text") + Globals.SILVER_SYMBOL + ((int)(((int)m_objMainControllerHandle.GetSelectedFt().m_FtReward) * 0.2f)).ToString();
            }
            else
                txt_obj_cond.Text = GetValueText("DC_replay_rewards_desc_text") + Globals.SILVER_SYMBOL + ((m_objMainControllerHandle.GetSelectedFt().m_FtReward)).ToString();
        }
        else
        {
            txt_obj_cond.SetColor(loss_color);

            // Conditions not listed in this switch leave the label with whatever text it already
            // had.
            switch (obj.m_ChallengeCnd)
            {

                case Ch_FtRw_Const.RW_DEFEAT_OPPO_IN_TIME:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_USE_SP_X_OPPO_HP_Y:
                    // Two-value conditions keep their values in one "X-Y" string. "3-50" splits
                    // into {0}=3 and {1}=50 for the format string, so the parameter must contain a
                    // '-' or temp[1] throws.
                    string[] temp = obj.m_CndParam.Split(new char[] { '-' });
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), temp[0],temp[1]).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_USE_SP_X_Y_TIMES:
                    string[] temp2 = obj.m_CndParam.Split(new char[] { '-' });
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), temp2[0], temp2[1]).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_USE_SP_X_TO_FINISH:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_BLOCK_X_TIMES:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_BLOCK_X_SUCCESSFULLY_TIMES:
                 txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                    break;
                 case Ch_FtRw_Const.RW_COUNTER_OPPO_X_TIMES:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_HATK_TO_FINISH:
                    // Conditions that take no value use the localized text directly, without
                    // string.Format.
                    txt_obj_cond.Text = GetValueText("DC_" + obj.m_ChallengeCnd).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_HATK_MAX_X_TIMES:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_HATK_MIN_X_TIMES:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                 
                    break;
                case Ch_FtRw_Const.RW_LATK_TO_FINISH:
                    txt_obj_cond.Text = GetValueText("DC_" + obj.m_ChallengeCnd).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_LATK_MAX_X_TIMES:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_LATK_MIN_X_TIMES:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_MISS_HATK_X_TIMES:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper().ToUpper();
                    break;
                case Ch_FtRw_Const.RW_MISS_LATK_X_TIMES:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_DEFEAT_OPPO_X_HP_REMAIN:
                    txt_obj_cond.Text = string.Format(GetValueText("DC_" + obj.m_ChallengeCnd), obj.m_CndParam).ToUpper();
                    break;
                case Ch_FtRw_Const.RW_NO_SPECIAL_USED:
                    txt_obj_cond.Text = GetValueText("DC_" + obj.m_ChallengeCnd).ToUpper();
                    break;
            }
        }
    }

    /// <summary>
    /// Elemental info is shown only when both global robots are custom and both have an element.
    /// The test reads the globals, not the parameters, so both cards show or hide it together. A
    /// positive percent gives a green arrow rotated 90 and bonus text, a negative one a red arrow
    /// rotated -90 and disadvantage text, and zero gives neutral white text with no arrow.
    /// </summary>
    void SetRPSinfo(bool isCustom, Transform trans, float percent, eElement elementType)
    {
        if (Globals.playerRobot.IsCustomRobot && Globals.opponentRobot.IsCustomRobot && 
            Globals.playerRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE && 
            Globals.opponentRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE)
        {
            Transform trasn_rpsinfo = Utility.FindTransform(trans, "rps_info");
            UIButton rps_arrow = Utility.FindTransform(trasn_rpsinfo, "rps_arrow").GetComponent<UIButton>();
            SpriteText rps_text = Utility.FindTransform(trasn_rpsinfo, "rps_desc_text").GetComponent<SpriteText>();

            // With the elemental panel shown, the rank label always moves aside, even on cards
            // whose own element code did not move it.
            Utility.FindTransform(trans, "myrobot_rank_value").localPosition = new Vector3(-1.5f, 0f, -0.5f);

            trasn_rpsinfo.gameObject.SetActive(true);

            rps_arrow.Color = (percent > 0) ? Color.green : Color.red;
            rps_arrow.transform.localEulerAngles = (percent > 0) ? new Vector3(0f, 0f, 90f) : new Vector3(0f, 0f, -90f);
            if (percent == 0)
            {
                rps_text.Text = GetValueText("elemental_neutral_text");
                rps_text.Color = Color.white;

                rps_arrow.gameObject.SetActive(false);
            }
            else
            {
                // The percent is written with two decimals, and positives get an explicit "+":
                // 0.25 becomes "+0.25" and -0.1 becomes "-0.10", both inserted into the localized
                // format string.
                rps_text.Text = string.Format(GetValueText((percent > 0) ? "elemental_bonus_text" : "elemental_disadv_text"), (percent > 0) ? "+" + percent.ToString("0.00") : percent.ToString("0.00"));
                rps_text.Color = (percent > 0) ? Color.green : Color.red;

                rps_arrow.gameObject.SetActive(true);
            }
        }
        else
        {
            // Custom cards have their elemental panel hidden here; legend cards are left alone.
            if (isCustom)
            {
                Utility.FindTransform(trans, "rps_info").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Loads the medium bios card texture whose path is built from the card's object name with a
    /// fixed "_card_0" suffix, applies it if found, and always sets the card's own scale.
    /// </summary>
    public void SetModeSelectionBoisCardDecal(Transform robot_card, Vector3 scale, eCustomizationDecal DecalValue = eCustomizationDecal.INVALID_INDEX)
    {
        string fileName = string.Empty;
        string robotName = robot_card.name;

        fileName = "robotscards_ab/robot_bios_cards_medium/" + robotName + "_card_" + 0; //WE DONT WANT DECAL [For now]


        //This function is to set a dummy card for the mode selection BOIS
        Texture snapshot = (Texture)AssetBundles.LoadResource(fileName.Trim(), null, typeof(Texture));

        if (snapshot != null)
        {
            robot_card.GetComponent<Renderer>().material.mainTexture = snapshot;

        }
        robot_card.localScale = scale;
    }
    /// <summary>
    /// Sets the card image and name. A custom robot uses the portrait snapshot of its custom robot
    /// slot. A legend robot loads a texture by card object name, so the card must already carry the
    /// robot name. A missing texture keeps the current image and only logs in debug builds. The
    /// scale goes on the robot_img child, not the card root.
    /// </summary>
    public void SetModeSelectionBoisCardForBYOR(RobotInfo roboInfo, Transform robot_card, Vector3 scale)
    {
        Texture snapshot = null;
        Transform robotImg = robot_card.Find("robot_img");
        if (roboInfo.IsCustomRobot)
        {
            snapshot = Utility.GetRobotSnapshot(roboInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
        }
        else
        {
            string fileName = "robotscards_ab/robot_bios_cards_medium/" + robot_card.name + "_card_" + 0; //WE DONT WANT DECAL [For now]
            snapshot = (Texture)AssetBundles.LoadResource(fileName.Trim(), null, typeof(Texture));
        }

        if (snapshot != null)
        {
            robotImg.GetComponent<Renderer>().material.mainTexture = snapshot;
        }
        else
        {
            if (Debug.isDebugBuild)
                Debug.Log("Image Not found......!");
        }

        //Set Name
        if (roboInfo.IsCustomRobot)
            robot_card.Find("ovelay").Find("txt_robot_name").GetComponent<SpriteText>().Text = roboInfo.CustomRobotData.CustomRobotDisplayName.ToUpper();
        else
            robot_card.Find("ovelay").Find("txt_robot_name").GetComponent<SpriteText>().Text = roboInfo.RobotName.ToUpper();

        robotImg.localScale = scale;
    }

    /// <summary>
    /// The opponent card always uses one fixed placeholder texture, whatever robot it is, so only
    /// the name tells opponents apart. The name follows the same custom or legend rule as the
    /// player card.
    /// </summary>
    public void SetModeSelectionBoisCardForOpponent(RobotInfo roboInfo, Transform robot_card, Vector3 scale)
    {
        Transform robotImg = robot_card.Find("robot_img");
        string fileName = "byor/robotcards/fs_opponent_card";

        //This function is to set a dummy card for the mode selection BOIS
        Texture snapshot = (Texture)AssetBundles.LoadResource(fileName.Trim(), null, typeof(Texture));

        if (snapshot != null)
        {
            robotImg.GetComponent<Renderer>().material.mainTexture = snapshot;

        }

        if (roboInfo.IsCustomRobot)
            robot_card.Find("ovelay").Find("txt_robot_name").GetComponent<SpriteText>().Text = roboInfo.CustomRobotData.CustomRobotDisplayName.ToUpper();
        else
            robot_card.Find("ovelay").Find("txt_robot_name").GetComponent<SpriteText>().Text = roboInfo.RobotName.ToUpper();

        robotImg.localScale = scale;
    }

    /// <summary>
    /// Despite its name, this always shows the buff panel and both halves, then refreshes the
    /// opponent's and the player's buff contents.
    /// </summary>
    private void ShowHideTappableBuffSection()
    {
        m_transBuffSection.gameObject.SetActive(true);

        m_transOpponentBuffSection.gameObject.SetActive(true);
        ShowOpponentSelectedBuff();


        m_transPlayerBuffSection.gameObject.SetActive(true);
        ShowPlayerBuffSectionContents();


    }
    /// <summary>
    /// Shows the selected fight's opponent buff for display only: its button is disabled, every
    /// icon is switched off, and then the icon matching the fight's boost is switched on. INVALID
    /// leaves all icons off and clears the name. For languages other than English the name's font
    /// size is adjusted by its localization key.
    /// </summary>
    void ShowOpponentSelectedBuff()
    {

        ChFight selFight = m_objMainControllerHandle.GetSelectedFt();

        Utility.FindTransform(m_transOpponentBuffSection, "buff_bg").GetComponent<UIButton>().controlIsEnabled = false;

        m_trans_opp_fullhealth.gameObject.SetActive(false);
        m_trans_opp_fullBG.gameObject.SetActive(false);
        m_trans_opp_doubledamage.gameObject.SetActive(false);
        m_trans_opp_fulldefense.gameObject.SetActive(false);

        switch (selFight.m_Boost)
        {
            case eTappableBuff.INVALID:
                m_trans_opp_fullhealth.gameObject.SetActive(false);
                Utility.FindTransform(m_transOpponentBuffSection, "buff_name").GetComponent<SpriteText>().Text = string.Empty;
                break;
            case eTappableBuff.FULL_HEALTH:
                m_trans_opp_fullhealth.gameObject.SetActive(true);
                Utility.FindTransform(m_transOpponentBuffSection, "buff_name").GetComponent<SpriteText>().Text = GetValueText("boost_fh");
                if (m_eSelectedLanguage != eLangauges.English)
                {
                    SetTextFontSize(Utility.FindTransform(m_transOpponentBuffSection, "buff_name").GetComponent<SpriteText>(), "boost_fh");
                }
                break;
            case eTappableBuff.FULL_BATTLEGUAGE:

                m_trans_opp_fullBG.gameObject.SetActive(true);
                Utility.FindTransform(m_transOpponentBuffSection, "buff_name").GetComponent<SpriteText>().Text = GetValueText("boost_fb");
                if (m_eSelectedLanguage != eLangauges.English)
                {
                    SetTextFontSize(Utility.FindTransform(m_transOpponentBuffSection, "buff_name").GetComponent<SpriteText>(), "boost_fb");
                }
                break;
            case eTappableBuff.DOUBLE_DAMAGE:
                m_trans_opp_doubledamage.gameObject.SetActive(true);
                Utility.FindTransform(m_transOpponentBuffSection, "buff_name").GetComponent<SpriteText>().Text = GetValueText("boost_dd");
                if (m_eSelectedLanguage != eLangauges.English)
                {
                    SetTextFontSize(Utility.FindTransform(m_transOpponentBuffSection, "buff_name").GetComponent<SpriteText>(), "boost_dd");
                }
                break;
            case eTappableBuff.FULL_DEFENSE:
                m_trans_opp_fulldefense.gameObject.SetActive(true);
                Utility.FindTransform(m_transOpponentBuffSection, "buff_name").GetComponent<SpriteText>().Text = GetValueText("boost_fd");
                if (m_eSelectedLanguage != eLangauges.English)
                {
                    SetTextFontSize(Utility.FindTransform(m_transOpponentBuffSection, "buff_name").GetComponent<SpriteText>(), "boost_fd");
                }
                break;
        }
    }

    /// <summary>
    /// Shows the player's current tappable buff. With no buff (INVALID) the buy icon and the header
    /// text appear; otherwise the matching buff icon and name appear. The buy button stays active
    /// in every case, so a buff can be bought or changed at any time. GiveReward calls this again
    /// after equipping a boost.
    /// </summary>
    public void ShowPlayerBuffSectionContents()
    {
        m_trans_player_buy_icon.gameObject.SetActive(false);
        m_trans_player_fullhealth.gameObject.SetActive(false);
        m_trans_player_fullBG.gameObject.SetActive(false);
        m_trans_player_doubledamage.gameObject.SetActive(false);
        m_trans_player_fulldefense.gameObject.SetActive(false);

        switch (SecureData.UserData.Instance.CurrentTappableBuff)
        {
            case eTappableBuff.INVALID:
                m_trans_player_buy_icon.gameObject.SetActive(true);
                Utility.FindTransform(m_transPlayerBuffSection, "buff_name").GetComponent<SpriteText>().Text = GetValueText("tappable_buff_header");
                if (m_eSelectedLanguage != eLangauges.English)
                {
                    SetTextFontSize(Utility.FindTransform(m_transPlayerBuffSection, "buff_name").GetComponent<SpriteText>(), "tappable_buff_header");
                }
                break;
            case eTappableBuff.FULL_HEALTH:
                m_trans_player_fullhealth.gameObject.SetActive(true);
                Utility.FindTransform(m_transPlayerBuffSection, "buff_name").GetComponent<SpriteText>().Text = GetValueText("boost_fh");
                if (m_eSelectedLanguage != eLangauges.English)
                {
                    SetTextFontSize(Utility.FindTransform(m_transPlayerBuffSection, "buff_name").GetComponent<SpriteText>(), "boost_fh");
                }
                break;
            case eTappableBuff.FULL_BATTLEGUAGE:
                m_trans_player_fullBG.gameObject.SetActive(true);
                Utility.FindTransform(m_transPlayerBuffSection, "buff_name").GetComponent<SpriteText>().Text = GetValueText("boost_fb");
                if (m_eSelectedLanguage != eLangauges.English)
                {
                    SetTextFontSize(Utility.FindTransform(m_transPlayerBuffSection, "buff_name").GetComponent<SpriteText>(), "boost_fb");
                }
                break;
            case eTappableBuff.DOUBLE_DAMAGE:
                m_trans_player_doubledamage.gameObject.SetActive(true);
                Utility.FindTransform(m_transPlayerBuffSection, "buff_name").GetComponent<SpriteText>().Text = GetValueText("boost_dd");
                if (m_eSelectedLanguage != eLangauges.English)
                {
                    SetTextFontSize(Utility.FindTransform(m_transPlayerBuffSection, "buff_name").GetComponent<SpriteText>(), "boost_dd");
                }
                break;
            case eTappableBuff.FULL_DEFENSE:
                m_trans_player_fulldefense.gameObject.SetActive(true);
                Utility.FindTransform(m_transPlayerBuffSection, "buff_name").GetComponent<SpriteText>().Text = GetValueText("boost_fd");
                if (m_eSelectedLanguage != eLangauges.English)
                {
                    SetTextFontSize(Utility.FindTransform(m_transPlayerBuffSection, "buff_name").GetComponent<SpriteText>(), "boost_fd");
                }
                break;
        }
        m_objPlayerBuffBuyBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sends the analytics event on every call, but opens the tappable buff popup only when the
    /// sender carries the buy button's name.
    /// </summary>
    void CallBackPlayerBuffButtonClicked(IUIObject obj)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("##################### Buff_Shop_Tapped : " + m_objMainControllerHandle.CurrentScreenName);
        }

        if (Globals.gRGAEnable)
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Buff_Shop_Tapped", m_objMainControllerHandle.CurrentScreenName, string.Empty, string.Empty, string.Empty);

        if (obj.name == m_objPlayerBuffBuyBtn.gameObject.name)
        {
            SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.TAPPABLE_BUFF);
        }
    }

    /// <summary>
    /// The analytics payload names the mode as "&lt;challengeKey&gt;_&lt;fightIndex&gt;"; a key
    /// "CH3" with fight index 2 gives "CH3_2". Then the RPS comparison popup opens.
    /// </summary>
    void CallbackElementIconClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        
        if(Globals.gRGAEnable)
        {            
            ChCategory chCat = ChallengesInfo.Instance.GetChCategories()[ChStaticData.m_CHCatSelected];
            ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
            string gameMode = ch.m_Key + "_" + ChStaticData.m_CHFtSelected;
            Globals.SendRGA("RPS_Comparison_PopUp", eGameModes.CHALLENGE.ToString(), gameMode, "Clicks", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.RPS_COMPARISON_POPUP);
    }

    /// <summary>
    /// Shows the record state button and turns on the recording flag; ShowScreen resets both the
    /// flag and the recording button.
    /// </summary>
    void CallbackRecordingBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        m_btnRecordState.gameObject.SetActive(true);

        m_bIsRecordingEnabled = true;
    }

    /// <summary>
    /// Finds the prefight ad for the selected fight. The ad info is cleared first, and fight keys
    /// containing "TIME" never get one. Other keys must have exactly one '_'. The number after "CH"
    /// in the first part is the occurrence and the number after "F" in the second is the round, so
    /// "CH3_F2" gives occurrence 3, round 2. AD_BUTTON info drives the play-video panel; any other
    /// mode hides it, and missing info hides it as well.
    /// </summary>
    void ShowHideAdMonetization()
    {
        AdMonetizationHandler.Instance.m_currAdmoneInfo = null;
        if(!ChStaticData.m_CHSelectedFtKey.Contains("TIME"))
        {
            int iOccurence = 0;
            int iRound = 0;
            string[] ftInfo = ChStaticData.m_CHSelectedFtKey.Split('_');

            if(ftInfo.Length == 2)
            {
                iOccurence = Globals.ConvertToInt(ftInfo[0].Substring(ftInfo[0].IndexOf("CH") + 2));
                iRound = Globals.ConvertToInt(ftInfo[1].Substring(ftInfo[1].IndexOf("F") + 1));

                AdMonetizationHandler.Instance.m_currAdmoneInfo = AdMonetizationHandler.Instance.IsAdAvailable(eGameModes.CHALLENGE, iOccurence, iRound, eZoneId.PREFIGHT);
                if (AdMonetizationHandler.Instance.m_currAdmoneInfo != null)
                {
                    if (AdMonetizationHandler.Instance.m_currAdmoneInfo.eBtnMode == eButtonMode.AD_BUTTON)
                    {
                        EnableDisableFreeVideoBtn();
                    }
                    else
                    {
                        m_transPlayVideo.gameObject.SetActive(false);
                    }
                }
            }           
        }

        // Catches every path that left the ad info null, including TIME keys and malformed keys,
        // and hides the panel.
        if(AdMonetizationHandler.Instance.m_currAdmoneInfo == null)
        {
            m_transPlayVideo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the reward label and shows the play-video panel only when a video is available and
    /// CheckAttempts passes.
    /// </summary>
    void EnableDisableFreeVideoBtn()
    {
        m_txtReward.Text = string.Empty;
        if (Globals.bIsPlayVideoAvaiable && CheckAttempts())
        {
            m_transPlayVideo.gameObject.SetActive(true);
        }
        else
        {
            m_transPlayVideo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True only when the stored attempt key is this fight's key and the attempt count exactly
    /// equals the ad's required attempts. With 2 required attempts the offer shows at count 2 only;
    /// after GiveReward raises it to 3 the offer disappears. The ad info must be non-null when this
    /// is called.
    /// </summary>
    bool CheckAttempts()
    {
        if (Globals.Equals(ChallengesInfo.Instance.chFtAttemptKey, ChStaticData.m_CHSelectedFtKey) &&
            ChallengesInfo.Instance.chFtAttemptCount == AdMonetizationHandler.Instance.m_currAdmoneInfo.iAttempts)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The panel is hidden as soon as the popup opens, so the offer cannot be tapped twice.
    /// </summary>
    void CallbackVideoPlayBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);
        m_transPlayVideo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles the skip path of the ad popup. In FIGHT_BUTTON mode the fight starts right away; in
    /// AD_BUTTON mode nothing more happens. In either mode a "Skip" analytics event is sent when
    /// analytics are on. Nothing happens when there is no ad info.
    /// </summary>
    public void FightFunctionality(bool isSkiped)
    {
        if(AdMonetizationHandler.Instance.m_currAdmoneInfo != null)
        {
            if (AdMonetizationHandler.Instance.m_currAdmoneInfo.eBtnMode == eButtonMode.AD_BUTTON)
            {
            }
            else if (AdMonetizationHandler.Instance.m_currAdmoneInfo.eBtnMode == eButtonMode.FIGHT_BUTTON)
            {
                StartFight();
            }

            if (Globals.gRGAEnable)
            {
                string startUpEvent = "Ad_Rewards_Popup";
                // Underscores in the fight key become dots in the analytics mode field, so
                // "CH3_F2" is reported as "CH3.F2".
                string gameMode = ChStaticData.m_CHSelectedFtKey.Replace('_', '.');
                string btnMode = AdMonetizationHandler.Instance.m_currAdmoneInfo.eBtnMode.ToString();
                string rewardCurrency = string.Empty;        //Canbe Empty
                string specifyReward = string.Empty;         //Canbe Empty
                string rewardType = string.Empty;            //Canbe Empty
                string rewardSubType = string.Empty;         //Canbe Empty
                string rewardQuantity = string.Empty;        //Canbe Empty
                string customParam = string.Empty;           //Canbe Empty
                string screenName = m_objMainControllerHandle.CurrentScreenName;
                string buttonClicked = "Skip";
                string videoPlayStatus = string.Empty;       //Canbe Empty

                // The payload is eleven fields joined with ';'. Empty fields still take their
                // position, so the order must match across the Skip, Watch_Video and Claim events.
                RalletecMobileAnalyticsManager.getInstance().SendEvent(startUpEvent, gameMode + ";" + btnMode + ";" + rewardCurrency + ";" +
                    specifyReward + ";" + rewardType + ";" + rewardSubType + ";" + rewardQuantity + ";" + customParam + ";" + screenName + ";" +
                    buttonClicked + ";" + videoPlayStatus, string.Empty, string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// Without an internet connection it shows a warning popup that closes itself on OK, and stops.
    /// Otherwise it sends the "Watch_Video" event and shows the rewarded video if one is still
    /// available. The analytics step reads the ad info, so that info must be set whenever analytics
    /// are on.
    /// </summary>
    public void ShowVideoAd()
    {
        if (!Utility.CheckInternetConnection())
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, (IUIObject callback) =>
            {
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            });
            return;
        }

        if (Globals.gRGAEnable)
        {
            string startUpEvent = "Ad_Rewards_Popup";
            string gameMode = ChStaticData.m_CHSelectedFtKey.Replace('_', '.');
            string btnMode = AdMonetizationHandler.Instance.m_currAdmoneInfo.eBtnMode.ToString();
            string rewardCurrency = string.Empty;        //Canbe Empty
            string specifyReward = string.Empty;         //Canbe Empty
            string rewardType = string.Empty;            //Canbe Empty
            string rewardSubType = string.Empty;         //Canbe Empty
            string rewardQuantity = string.Empty;        //Canbe Empty
            string customParam = string.Empty;           //Canbe Empty
            string screenName = m_objMainControllerHandle.CurrentScreenName;
            string buttonClicked = "Watch_Video";
            string videoPlayStatus = string.Empty;       //Canbe Empty

            RalletecMobileAnalyticsManager.getInstance().SendEvent(startUpEvent, gameMode + ";" + btnMode + ";" + rewardCurrency + ";" +
                specifyReward + ";" + rewardType + ";" + rewardSubType + ";" + rewardQuantity + ";" + customParam + ";" + screenName + ";" +
                buttonClicked + ";" + videoPlayStatus, string.Empty, string.Empty, string.Empty);
        }

        if (RGAdSupportManager.IsVideoAvailable("CHALLENGE_AD_PREFIGHT"))
        {
            // The ad is shown with a null callback; the reward is granted separately through
            // AddFreeReward.
            RGAdSupportManager.ShowVideoRewardAd("CHALLENGE_AD_PREFIGHT", null);
        }
    }

    /// <summary>
    /// Opens the reward popup first and then grants the reward; the granting itself is done in
    /// GiveReward.
    /// </summary>
    public void AddFreeReward()
    {
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ADMONETIZATION_REWARD_POPUP);
        GiveReward();
    }

    /// <summary>
    /// Grants the current ad reward and raises the attempt count, which makes CheckAttempts fail
    /// for this count and removes the offer. Currency subtypes containing "grind" add coins and
    /// those containing "premium" add cash, so a subtype containing both grants both. Energy cores
    /// and shards go into the gacha inventory, and modules add elemental currency.
    /// REWARD_MULTIPLIER and CONVERSION grant nothing here. It then sends a "Claim" event and
    /// refreshes the on-screen user data.
    /// </summary>
    void GiveReward()
    {        
        if(AdMonetizationHandler.Instance.m_currAdmoneInfo != null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Admonetization : " + AdMonetizationHandler.Instance.m_currAdmoneInfo.ToString());
            }
            ChallengesInfo.Instance.chFtAttemptCount++;
            string rewardCurrency = string.Empty;        //Canbe Empty
            string rewardQuantity = string.Empty;        //Canbe Empty
            string playerTotalAmount = string.Empty;       //Canbe Empty
            switch (AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType)
            {
                case eAdMoneRewardType.CURRENCY:
                    // Before the coins are added, the conversion tracker is told about the ad
                    // source and the quantity when its enable flag is set.
                    if (AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower().Contains("grind"))
                    {
                        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                        {
                            Dictionary<string, long> converting = new Dictionary<string, long>();
                            converting.Add("CHALLENGE_AD", -1L);
                            converting.Add("SILVER_COINS_SOURCE", (long)AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
                            RGGameOfWhalesManager.Converting("CHALLENGE_AD_REWARD", converting);
                        }
                        SecureData.UserData.Instance.Balance.AddCoins(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
                        rewardCurrency = "1";
                        rewardQuantity = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString();
                        playerTotalAmount = SecureData.UserData.Instance.Balance.Coins.ToString();
                    }
                    if (AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower().Contains("premium"))
                    {
                        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                        {
                            Dictionary<string, long> converting = new Dictionary<string, long>();
                            converting.Add("CHALLENGE_AD", -1L);
                            converting.Add("GOLD_COINS_SOURCE", (long)AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
                            RGGameOfWhalesManager.Converting("CHALLENGE_AD_REWARD", converting);
                        }
                        SecureData.UserData.Instance.Balance.AddCash(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
                        rewardCurrency = "3";
                        rewardQuantity = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString();
                        playerTotalAmount = SecureData.UserData.Instance.Balance.Cash.ToString();
                    }
                    break;
                case eAdMoneRewardType.ENERGYCORE:
                    GachaCard gainedGachaCard = new GachaCard();
                    gainedGachaCard.CardType = eCardType.EnergyCore;
                    gainedGachaCard.Item = "energycore";
                    gainedGachaCard.SubItem = string.Empty;
                    gainedGachaCard.Qty = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;

                    GachaInventoryData.Instance.AddGachaCard(gainedGachaCard);
                    break;
                // A boost is equipped right away only when no buff is active, and the buff panel
                // is refreshed. Otherwise it goes into the inventory as a booster card named by
                // the lower-cased subtype, so an active buff is never replaced.
                case eAdMoneRewardType.BOOST:
                    eTappableBuff tbuf = AdMonetizationHandler.Instance.GetBufType(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);

                    if (SecureData.UserData.Instance.CurrentTappableBuff == eTappableBuff.INVALID)
                    {
                        SecureData.UserData.Instance.CurrentTappableBuff = tbuf;
                        ShowPlayerBuffSectionContents();
                    }
                    else
                    {
                        //Add the boost to inventory
                        GachaCard gainedBoosterCard = new GachaCard();
                        gainedBoosterCard.CardType = eCardType.Booster;
                        gainedBoosterCard.Item = AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower();
                        gainedBoosterCard.SubItem = string.Empty;
                        gainedBoosterCard.Qty = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;

                        GachaInventoryData.Instance.AddGachaCard(gainedBoosterCard);
                    }
                    break;
                case eAdMoneRewardType.REWARD_MULTIPLIER:
                    break;
                case eAdMoneRewardType.DAMAGE_MULTIPLIER:
                    //Do Damage multiplier operation
                    AdMonetizationHandler.Instance.m_fDamageFactor = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity / 100f;
                    break;
                case eAdMoneRewardType.CONVERSION:
                    break;
                case eAdMoneRewardType.MODULES:
                    // The subtype must be an eElement name in any case, since it is upper-cased
                    // before Enum.Parse, which throws for unknown names.
                    eElement elmnt = (eElement)System.Enum.Parse(typeof(eElement), AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToUpper());
                    SecureData.UserData.Instance.Balance.AddElementalCurrency(elmnt, AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
                    rewardCurrency = Globals.GetElementRGAId(elmnt);
                    rewardQuantity = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString();
                    playerTotalAmount = SecureData.UserData.Instance.Balance.GetElementalCurrency(elmnt).ToString();
                    break;

                case eAdMoneRewardType.SHARDS:
                    GachaCard gainedGachaCard1 = new GachaCard();
                    gainedGachaCard1.CardType = eCardType.Shards;
                    gainedGachaCard1.Item = "shards";
                    gainedGachaCard1.SubItem = string.Empty;
                    gainedGachaCard1.Qty = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
                    GachaInventoryData.Instance.AddGachaCard(gainedGachaCard1);
                    rewardCurrency = "10";
                    rewardQuantity = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString();
                    playerTotalAmount = SecureData.UserData.Instance.Balance.Shards.ToString();
                    break;
            }

            if (Globals.gRGAEnable)
            {
                string startUpEvent = "Ad_Rewards_Popup";
                string gameMode = ChStaticData.m_CHSelectedFtKey.Replace('_', '.');
                string btnMode = AdMonetizationHandler.Instance.m_currAdmoneInfo.eBtnMode.ToString();
                string videoPlayStatus = string.Empty;       //Canbe Empty
                string specifyReward = string.Empty;         //Canbe Empty
                string rewardType = AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString();            
                string rewardSubType = AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType;         
                string rewardQuantity1 = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString();        
                string customParam = string.Empty;           //Canbe Empty
                string screenName = m_objMainControllerHandle.CurrentScreenName;
                string buttonClicked = "Claim";
                string rewardSource = "Source";        

                // Unlike the Skip and Watch_Video events, the currency id, granted quantity and
                // new balance are passed as separate arguments; they stay empty for reward types
                // that do not set them.
                RalletecMobileAnalyticsManager.getInstance().SendEvent(startUpEvent, gameMode + ";" + btnMode + ";" + videoPlayStatus + ";" +
                    specifyReward + ";" + rewardType + ";" + rewardSubType + ";" + rewardQuantity1 + ";" + customParam + ";" + screenName + ";" +
                    buttonClicked + ";" + rewardSource, rewardCurrency, rewardQuantity, playerTotalAmount);
            }
            m_objMainControllerHandle.UpdateUserDataOnScreen();
        }
    }
    #endregion
}
