/*
 * Saves a build-your-own robot (BYOR) and handles the main screen's reward and login flows. Part
 * selections held in TempRobotData are moved into the custom robot data, and the robot, parts,
 * animations, snapshots and a per-slot intro voice clip are persisted. The file also formats
 * unlock-condition messages, computes a career completion percentage, turns remote and local push
 * payloads and a reward file into rewards, and passes many UI toggles to the user data screen.
 * OnEnable and OnDisable attach and detach handlers for currency spending and for the
 * RG_AsyncMultiplayer callbacks. Those callbacks run the login flow: wait popups, profile searches
 * by Facebook or device ID, login, and the follow-up account updates.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using RG_Async;

public sealed partial class MainController : MonoBehaviour
{
    #region BYOR - START
    /// <summary>
    /// Only when editing an existing robot with its data loaded, each of the six part slots that is
    /// empty on the robot but filled in TempRobotData is committed: equipped at the robot's tier,
    /// swapped onto the 3D model, recorded, then cleared from the temp data so it is not applied
    /// twice. Owned parts and animations are written to prefs on every call, even when no robot is
    /// being edited.
    /// </summary>
    public void SaveBYORData(bool bDestroy = false)
    {
        if (m_objCustomRobotData != null && bIsEditRobot)
        {
            // The loop index is cast to eBodyPartType, so the first six enum values must follow
            // the same order as the CustomRobotPartInfo entries.
            for (int i = 0; i < 6; i++)
            {
                // A slot already holding a part keeps it, and its pending temp entry is left
                // untouched.
                if (string.IsNullOrEmpty(m_objCustomRobotData.CustomRobotPartInfo[i]) &&
                    TempRobotData.Instance.m_objTempPartsInfo != null && 
                    !string.IsNullOrEmpty(TempRobotData.Instance.m_objTempPartsInfo[i]))
                {
                    OwnedParts.Instance.EquipPart(TempRobotData.Instance.m_objTempPartsInfo[i], (eBodyPartType)i, m_objCustomRobotData.CustomRobotTier);
                    // League and element are passed as fixed values here, whatever the part.
                    m_objCustomRobot.ChangeRobotPart((eBodyPartType)i, TempRobotData.Instance.m_objTempPartsInfo[i], eLeague.BRONZE, eElement.FIRE, false);
                    m_objCustomRobotData.CustomRobotPartInfo[i] = TempRobotData.Instance.m_objTempPartsInfo[i];
                    TempRobotData.Instance.m_objTempPartsInfo[i] = string.Empty;

                }
            }
            CustomRobotHandler.Instance.SaveCustomRobot(m_objCustomRobotData);
            // Setting -1 clears the remembered temp slot before the temp data is written to prefs.
            TempRobotData.Instance.m_iSlotIndex = -1;
            TempRobotData.Instance.SaveTempDataToPrefs();
        }

        // Destroying the model is independent of the edit check, so it also happens when nothing
        // was saved.
        if (bDestroy)
        {
            m_objCustomRobot.DestroyRobot();
            m_objCustomRobot = null;
        }
        OwnedParts.Instance.SaveAllTiersDataToPrefs();
        OwnedAnims.Instance.SaveAnimDataToPrefs();
    } //SaveBYORData

    /// <summary>
    /// Adds up the HPS of every filled part slot, looking each part up by name, m_eSelectedTier and
    /// slot type, and stores the total on the robot data. Empty slots add nothing, so a robot with
    /// no parts gets the value of a new APS. m_objCustomRobotData must already be set.
    /// </summary>
    void UpdateTotalHPS()
    {
        APS totalHPS = new APS();
        for (int i = 0; i < 6; i++)
        {
            if (!string.IsNullOrEmpty(m_objCustomRobotData.CustomRobotPartInfo[i]))
            {
                RobotPartsData objPart = RobotParts.Instance.GetPartInfo(m_objCustomRobotData.CustomRobotPartInfo[i], m_eSelectedTier, (eBodyPartType)i);
                // Uses APS's own + operator. For example, two filled slots give the default APS
                // plus both parts' HPS.
                totalHPS += objPart.HPS;
            }
        }
        if (Debug.isDebugBuild)
            Debug.Log("GetTotolHPS : " + totalHPS.ToString());
        m_objCustomRobotData.CustomRobotHPS = totalHPS;
    }

    /// <summary>
    /// Need to update it while clicking ok/ cancel, on exit of BYOR
    /// </summary>
    public void SaveBYORUnsavedData(bool bDestroy = false)
    {
        // Unlike SaveBYORData, pending temp parts are not merged and the robot itself is not
        // saved. Only the model teardown and the prefs writes happen.
        if (bDestroy)
        {
            m_objCustomRobot.DestroyRobot();
            m_objCustomRobot = null;
        }
        OwnedParts.Instance.SaveAllTiersDataToPrefs();
        OwnedAnims.Instance.SaveAnimDataToPrefs();
    }

    public bool IsLegendRobot(string robotName)
    {
        return CRobotsInfo.Instance.IsLegendRobot(robotName);
    }

    /// <summary>
    /// Splits the condition on '_'. For "RO", the second field is shown as an upper-cased robot
    /// name. For "TM" and "TA", the third field minus its first character is a zero-based fight
    /// index that is shown one-based: with a third field of "b4", Substring(1) gives "4", which is
    /// shown as "5". The two fight prefixes differ only in the mode text. Any other prefix returns
    /// an empty string. Fight conditions need at least three fields.
    /// </summary>
    public string GetMessageForUnlockedCondition(string aUnlockCond)
    {
        string[] sFirstSplit = Globals.Split(aUnlockCond, '_');
        if (Globals.Equals(sFirstSplit[0], "RO"))
        {
            string sRobotName = sFirstSplit[1]; // First String

            return BaseScreen.GetValueText("unlocked_after_text") + " " + sRobotName.ToUpper();
        }
        else if (Globals.Equals(sFirstSplit[0], "TM"))
        {
            // The first character of each numeric field is dropped before conversion.
            int iTierIndex = Globals.ConvertToInt(sFirstSplit[1].Substring(1));
            int iFightCount = Globals.ConvertToInt(sFirstSplit[2].Substring(1));
            // Unlocked at: Tournament Fight 5
            return BaseScreen.GetValueText("unlocked_at_text") + " " + BaseScreen.GetValueText("tournament_text") + " " +
                BaseScreen.GetValueText("fight_text") + " " + ((iFightCount) + 1);


        }
        else if (Globals.Equals(sFirstSplit[0], "TA"))
        {
            int iTierIndex = Globals.ConvertToInt(sFirstSplit[1].Substring(1));
            int iFightCount = Globals.ConvertToInt(sFirstSplit[2].Substring(1));
            // Unlocked at: Earn Mode Fight 5
            return BaseScreen.GetValueText("unlocked_at_text") + " " + BaseScreen.GetValueText("earn_mode_text") + " " +
                BaseScreen.GetValueText("fight_text") + " " + ((iFightCount) + 1);

        }
        return string.Empty;
    }

    public void UpdateRobotInfo()
    {
        obj_NewOwnedRobotScreen.UpdateRobotInfo();
    }
    #endregion

    #region BYOR - END

    /// <summary>
    /// Builds a fresh model from the saved data, saves the robot and its voice clip, schedules the
    /// snapshots, and then commits pending parts through SaveBYORData. Any existing model is
    /// destroyed first so the photo shows the robot as it is now stored.
    /// </summary>
    public void SaveBYOR()
    {
        SoundMangerHandle.PlaySound(SoundEffect.BYOR_Robot_created);
        if (m_objCustomRobot != null)
        {
            m_objCustomRobot.DestroyRobot();
            m_objCustomRobot = null;
        }
        if (m_objCustomRobotData == null)
        {
            // With no robot data loaded, the data is fetched for the slot of the player's selected
            // custom robot.
            m_objCustomRobotData = CustomRobotHandler.Instance.GetCustomRobotInfo(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot);
        }
        if (m_objCustomRobot == null)
        {
            m_objCustomRobot = new CustomRobot(m_objCustomRobotData, Globals.BYORCubemapName, false, false, true, true);
        }
        // The model is put into its menu stance before the delayed photo is taken.
        m_objCustomRobot.PlayMenuStanceAnimation();
        
        GameObject objCamera = GameObject.Find("RobotSnapshotCamera");
        if (objCamera != null)
        {
        }

        CustomRobotHandler.Instance.SaveCustomRobot(m_objCustomRobotData);
        // The clip is saved under this slot's number, and the flag is cleared so a later save does
        // not write it again.
        if (bIsVORecorded)
        {
            SaveVOSound(m_objCustomRobotData.CustomRobotSlot);
            bIsVORecorded = false;
        }
        Transform objRobotTransform = m_objCustomRobot.GetRobotTransform();
        // The layer change on the robot's transform hierarchy happens before the delayed photo is
        // taken.
        Utility.ChangeLayer(objRobotTransform, "ROBOT");
        // Invoke looks the method up by its name string, so renaming TakePhoto breaks it without a
        // compile error. It runs 0.25 s later, after this method has returned.
        Invoke("TakePhoto", 0.25f);


        // bDestroy keeps its default of false, so the model just built stays in the scene until
        // the delayed photo runs.
        SaveBYORData();

        // The player's displayed robot name follows the custom robot's name, and the on-screen
        // user data is refreshed afterwards.
        SecureData.UserData.Instance.PlayerRobotName = m_objCustomRobotData.CustomRobotName;
        UpdateUserDataOnScreen();
    }

    /// <summary>
    /// Both snapshots are keyed by the slot of m_objCustomRobotData as it is when the delayed call
    /// fires.
    /// </summary>
    private void TakePhoto()
    {
        TakeIconSnapShot(m_objCustomRobotData.CustomRobotSlot);
        TakeSnapShot(m_objCustomRobotData.CustomRobotSlot);
    }

    /// <summary>
    /// The file name "Robot_IntroVO_" plus the slot number must match the names used by LoadVOSound
    /// and IsVOSoundExist.
    /// </summary>
    public void SaveVOSound(int slotIndex)
    {
        if (bIsVORecorded) // Added so save file only if we record.
        {
            Debug.LogError(" Name : Robot_IntroVO_" + slotIndex);
            // With no clip held, nothing is written, but the recorded flag is still cleared below.
            if (tempVOClip != null)
            {
                microphoneCapture.SaveFile("Robot_IntroVO_" + slotIndex);
            }

            bIsVORecorded = false;
        }
    }

    /// <summary>
    /// Coroutine: clears the current clip, reads the slot's WAV file from persistentDataPath, and
    /// on success hands it to microphoneCapture, plays or toggles it, and caches the result in
    /// tempVOClip. On an error the message is only logged in debug builds and tempVOClip stays
    /// null.
    /// </summary>
    public IEnumerator LoadVOSound(int slotIndex)
    {
        tempVOClip = null;
        microphoneCapture.ResetSound();
        WWW sound = new WWW("file://" + Path.Combine(Application.persistentDataPath, "Robot_IntroVO_" + slotIndex + ".wav"));
        while (!sound.isDone)
        {
            if(Debug.isDebugBuild)
                Debug.Log("LOADING AUDIO");
        }
        AudioClip audio = sound.GetAudioClip(false, false, AudioType.WAV);
        yield return sound;
        if (!string.IsNullOrEmpty(sound.error))
        {
            if(Debug.isDebugBuild)
                Debug.Log("Error is " + sound.error); // outputs WWW valid error msg
        }
        else
        {
            // The clip is named after the file so it can be told apart once it is assigned.
            audio.name = "Robot_IntroVO_" + slotIndex;
            microphoneCapture.AssignCurrentSound(audio);
            microphoneCapture.PlayStopCurrentSound();
            tempVOClip = microphoneCapture.GetCurrentClip();
        }
    }

    public bool IsVOSoundExist(int slotIndex)
    {
        string fileName = "Robot_IntroVO_" + slotIndex;
        // Without a capture component, the method reports that no file exists instead of
        // dereferencing null.
        if (microphoneCapture == null)
            return false;
        else
            return microphoneCapture.IsFileExist(fileName);
    }
    public void ResetVOSound()
    {
        microphoneCapture.ResetSound();
    }
   

    public void UpdateByorStarterPackCustomPopup(StarterPack pack)
    {
        Debug.Log("UpdateByorStarterPackCustomPopup -> "+ (obj_ByorStarterpackPopUp!=null && obj_ByorStarterpackPopUp.isActiveAndEnabled));
        // A purchase update is dropped when the popup is missing or inactive. The log above runs
        // in every build.
        if (obj_ByorStarterpackPopUp != null && obj_ByorStarterpackPopUp.isActiveAndEnabled)
        {
            obj_ByorStarterpackPopUp.UpdateStarterPackPurchased(pack);
        }
    }


    public int GetMaxFightCountInLadder(int tier)
    {
        return obj_CareerScreen.GetMaxFightCountInLadder(tier);
    }
    public string GetArenaName(eGameModes aM)
    {
        return obj_CareerScreen.GetArenaName(aM);
    }
    /// <summary>
    /// For each tier, ladder fights count in full once that ladder is completed, otherwise as the
    /// progress made so far. Tournament fights count the current fight index for the current tier,
    /// the full total for earlier tiers and nothing for later tiers. The result is 100 × (count +
    /// 1) / 145, so a count of 28 gives 100 × 29 / 145 = 20. It is not clamped and goes above 100
    /// once the count passes 144.
    /// </summary>
    public float GetCareerCompletionPercentage()
    {
        int totalFight = 145;
        int fightWon = 0;
        float percentage = 0;

        for (int i = 0; i < Tournament.Instance.GetTierCount(); i++)
        {
            // Adds the ladder contribution for this tier.
            if (Ladder.IsLadderCompleted(i))
            {
                fightWon += GetMaxFightCountInLadder(i);
            }
            else
            {
                fightWon += obj_CareerScreen.GetProgressionInLadder(i);
            }

            // Adds the tournament contribution for this tier.
            if (Tournament.Instance.CurrentProgressedTier == i)
            {
                fightWon += Tournament.Instance.PlayerProgressionFightIndex;
            }
            else if (Tournament.Instance.CurrentProgressedTier > i)
            {
                fightWon += Tournament.Instance.GetTotalFights(i);
            }
        }

        percentage = (100f * (fightWon + 1)) / totalFight;

        return percentage;
    }
    #endregion
    #region Claim Reward Screen Code
    /// <summary>
    /// A pending remote reward payload is processed once and then cleared whether or not it changed
    /// anything, so it is never reprocessed. The UI refresh and the animation happen only when data
    /// changed.
    /// </summary>
    private void CheckForRewardPushNotification()
    {
        if (!string.IsNullOrEmpty(Globals.rewardDataPayload))
        {
            bool bIsModified = Globals.ProcessRewardData();
            Globals.rewardDataPayload = null;

            if (bIsModified)
            {
                UpdateUserDataOnScreen();
                RunAnimation("You got Reward.");
            }
        }
    }

    


    /// <summary>
    /// The local push payload is split on '|'. Its first field chooses which of three received
    /// flags to set, and only when processing changed data. Values other than "1", "2" and "3" set
    /// no flag but still refresh the screen and show the popup.
    /// </summary>
    public void CheckForRewardLocalPushNotification()
    {
        if (!string.IsNullOrEmpty(Globals.localPushPayload))
        {
            string[] iPushData = Globals.localPushPayload.Split('|');
            // The payload is copied because the global is nulled before the reward popup is built
            // from it.
            string LocalPushDataToSend = Globals.localPushPayload;
            bool bIsModified = Globals.ProcessLocalPushRewardData();

            if (bIsModified)
            {
                switch (iPushData[0])
                {
                    case ("1"):
                        {
                            Globals.IsFirstPushRewardRecieved = true;
                        } break;
                    case ("2"):
                        {
                            Globals.IsSecondPushRewardRecieved = true;
                        }
                        break;
                    case ("3"):
                        {
                            Globals.IsThirdPushRewardRecieved = true;
                        }
                        break;
                }
            }

            // The payload is cleared even when processing changed nothing.
            Globals.localPushPayload = null;
          
            if (bIsModified)
            {
                // When the time-based challenge popup is marked active and present, it is closed
                // before the reward popup is shown.
                if (Globals.bIsTimeBasedChallengedPopUpActive && obj_TimeBasedChallengePopup != null)
                    obj_TimeBasedChallengePopup.HideScreen();
                UpdateUserDataOnScreen();
                ShowLocalPushRewardPopUp(LocalPushDataToSend);
               
                
            }
        }
    }

    /// <summary>
    /// Most of the inbox, gacha, battery and back-button methods below forward straight to the user
    /// data screen and keep no state of their own.
    /// </summary>
    public void EnableInbox()
    {
        obj_UserDataScreen.ActivateInboxBtn();
    }
    public void DisableInbox()
    {
        obj_UserDataScreen.DisableInboxBtn();
    }

    public void UpdateInboxPosForTut()
    {
        obj_UserDataScreen.UpdateInboxPosForTut();
    }

    public void ResetInboxPos()
    {
        obj_UserDataScreen.ResetCommunicationBtnPos();
    }

    public void HideInboxTutorial()
    {
        obj_NewOwnedRobotScreen.HideInboxTutorial();
    }
    public void ActivateGachaInventoryBtn()
    {
        obj_UserDataScreen.ActivateGachaInventoryBtn();
    }
    public void DisableGachaInventoryBtn()
    {
        obj_UserDataScreen.DisableGachaInventoryBtn();
    }
    public void DisableBatteryTapButton()
    {
        obj_UserDataScreen.DisableBatteryTapButton();
    }
    public void EnableBatteryTapButton()
    {
        obj_UserDataScreen.EnableBatteryTapButton();
    }

    public void DisablePvPBatteryTapButton()
    {
        obj_UserDataScreen.DisablePvPBatteryTapButton();
    }

    public void EnablePvPBatteryTapButton()
    {
        obj_UserDataScreen.EnablePvPBatteryTapButton();
    }
    public void EnableBackButton()
    {
        obj_UserDataScreen.ShowBackButton();
    }
    public void DisableBackButton()
    {
        obj_UserDataScreen.HideBackButton();
    }

    public void SetUserDataZ(float value)
    {
        // Only the local z changes; x and y are kept.
        obj_UserDataScreen.transform.localPosition = new Vector3(obj_UserDataScreen.transform.localPosition.x, obj_UserDataScreen.transform.localPosition.y, value);
    }

    public void SetMinistoreData(eStoreType aType, int aInsuffcientBy, string aScreen, string aItem)
    {
        // Only stores the values on the ministore popup; showing the popup is left to the caller.
        obj_CMinistorePopUpScreen.eCurrencyType = aType;
        obj_CMinistorePopUpScreen.iInsufficientBy = aInsuffcientBy;
        obj_CMinistorePopUpScreen.m_sSourceScreen = aScreen;
        obj_CMinistorePopUpScreen.m_sItemName = aItem;
    }

    public RewardBoxPopup GetRewardBoxPopupPtr()
    {
        return obj_RewardBoxPopup;
    }

    /// <summary>
    /// Reads per-tier module rewards from a text file and weights each one by the player's progress
    /// in tournaments, ladders, tag ladders and challenge cards. The truncated sum is granted as
    /// each of four elemental currencies and shown in a reward box popup.
    /// </summary>
    public void OldUserModuleReward()
    {
        float moduleRewardCount = 0.0f;
        int[] oneSingleFightModuleRewards = new int[5];
        int[] ladderModuleRewards = new int[5];
        int[] tagProgressionModuleRewards = new int[2];
        int[] chllengeCardBattleModuleRewards = new int[1];

        string sContent = Utility.GetFileData("reward_data/mod_rewards.txt");
        string[] lines = Globals.Split(sContent, '\n');
        int iLineIndex = -1;
        foreach (string line in lines)
        {
            // The index is advanced before blank and '#' lines are skipped, so those lines still
            // count toward the fixed row positions.
            iLineIndex = iLineIndex + 1;
            if (string.IsNullOrEmpty(line) || line.StartsWith("#"))
                continue;

            string[] fields = Globals.Split(line, ',');
            // Rows are picked by their zero-based line position in the file (1, 4, 7 and 10), not
            // by their content.
            switch (iLineIndex)
            {
                case 1:
                    {
                        for (int k = 0; k < oneSingleFightModuleRewards.Length; k++)
                        {
                            // Column 0 is skipped; the values start at column 1.
                            oneSingleFightModuleRewards[k] = Globals.ConvertToInt(fields[k + 1]);
                        }
                    }
                    break;
                case 4:
                    {
                        for (int k = 0; k < ladderModuleRewards.Length; k++)
                        {
                            ladderModuleRewards[k] = Globals.ConvertToInt(fields[k + 1]);
                        }
                    }
                    break;
                case 7:
                    {
                        for (int k = 0; k < tagProgressionModuleRewards.Length; k++)
                        {
                            tagProgressionModuleRewards[k] = Globals.ConvertToInt(fields[k + 1]);
                        }
                    }
                    break;
                case 10:
                    {
                        for (int k = 0; k < chllengeCardBattleModuleRewards.Length; k++)
                        {
                            chllengeCardBattleModuleRewards[k] = Globals.ConvertToInt(fields[k + 1]);
                        }
                    }
                    break;
            }
        }

        #region oneSingleFightModuleRewards
        for (int i = 0; i < 5; ++i)
        {
            float oneSingleFightRewardCountMultiplier = 0;

            // Once every tournament fight is complete, all five tiers count in full.
            if (Tournament.Instance.IsAllTournamentFightComplete)
            {
                oneSingleFightRewardCountMultiplier = 1.0f;
            }
            else
            {

                if (i > Tournament.Instance.CurrentProgressedTier)
                {
                    oneSingleFightRewardCountMultiplier = 0.0f;
                }
                else if (i < Tournament.Instance.CurrentProgressedTier)
                {
                    oneSingleFightRewardCountMultiplier = 1.0f;
                }
                else
                {
                    // For the current tier, the weight is the selected fight over that tier's
                    // total fights. Fight 3 of 12 gives 0.25, so a reward of 40 adds 10.
                    oneSingleFightRewardCountMultiplier = (Tournament.Instance.SelectedTournamentFight) * (1f / Tournament.Instance.GetTotalFights(i));
                }
            }

            moduleRewardCount = moduleRewardCount + oneSingleFightRewardCountMultiplier * (oneSingleFightModuleRewards[i]);
        }
        #endregion

        #region ladderModuleRewards
        for (int i = 0; i < 5; ++i)
        {
            // A completed ladder counts as 1. Otherwise fights before the current one count, so
            // fight number 6 of 10 gives 5 / 10 = 0.5.
            float ladderRewardCountMultiplier = Ladder.IsLadderCompleted(i)
                ? 1.0f : ((LadderHandler.Instance.m_arrLadderData[i].GetLadderFightNo() - 1) * (1f / LadderHandler.Instance.m_arrLadderData[i].GetMaxLadderFights()));

            moduleRewardCount = moduleRewardCount + ladderRewardCountMultiplier * (ladderModuleRewards[i]);
        }
        #endregion

        #region tagLadderModuleRewards
        // The tag progression controller is initialised before its checkpoints and fight counts
        // are read.
        TagProgressionController.Init();
        for (int i = 0; i < 2; ++i)
        {
            int totalIteration = TagProgressionController.Instance.GetLadderCheckPoint((eTagLadderType)i);
            int maxIteration = TagProgressionController.Instance.noOfFights[i];

            // The float casts avoid integer division. Checkpoint 3 of 12 gives 0.25.
            float tagRewardCountMultiplier = (float)totalIteration / (float)maxIteration;

            moduleRewardCount = moduleRewardCount + tagRewardCountMultiplier * (tagProgressionModuleRewards[i]);
        }

        #endregion
        #region challengeCardModuleRewards
        // The challenge completion percentage is scaled to a 0–1 weight on the single challenge
        // reward.
        moduleRewardCount = moduleRewardCount + (GetChCompletionPercentage() / 100.0f) * (chllengeCardBattleModuleRewards[0]);

        #endregion
        Debug.Log("Total OldUserReward " + moduleRewardCount);
        RewardBox moduleRewardBox = new RewardBox();
        moduleRewardBox.m_boxID = null;
        moduleRewardBox.m_boxType = null;
        moduleRewardBox.m_rewardItems = new List<RewardItem>();

        // Each of the first four eElement values gets the same truncated amount, so a total of
        // 37.8 grants 37 of each.
        for (int i = 0; i < 4; i++)
        {
            SecureData.UserData.Instance.Balance.AddElementalCurrency((eElement)i, (int)moduleRewardCount);

            //First is Type
            moduleRewardBox.m_rewardItems.Add(new RewardItem("Modules", ((eElement)i).ToString(), (int)moduleRewardCount));
        }


        //Open reward screen
        GetRewardBoxPopupPtr().ShowAnimation(true);
        // The box is parsed after ShowAnimation(true) and before the popup is shown.
        GetRewardBoxPopupPtr().ParseRewardBoxes(moduleRewardBox, true);
        ShowCustomPopUp(ePopupType.REWARDBOX_POPUP);
        Globals.RewardOldUserModules = 2;
    }

    #endregion
    #region Unity_Region
    void OnEnable()
    {
        RegisterEventHandlers();
        // Spending gold and silver feeds XP. These subscriptions must stay paired with the
        // removals in OnDisable.
        SecureData.UserData.PlayerGameCurrency.OnCashSpent += OnCashSpent;
        SecureData.UserData.PlayerGameCurrency.OnCoinSpent += OnCoinSpent;
    }

    void OnDisable()
    {
        UnRegisterEventHandlers();
        SecureData.UserData.PlayerGameCurrency.OnCashSpent -= OnCashSpent;
        SecureData.UserData.PlayerGameCurrency.OnCoinSpent -= OnCoinSpent;
    }

    void OnCashSpent(int count)
    {
        // The amount spent is passed on unchanged as the XP count.
        UpdateXp(UserLevel.eXPCategory.GOLD_SPENT, count);
    }

    void OnCoinSpent(int count)
    {
        UpdateXp(UserLevel.eXPCategory.SILVER_SPENT, count);
    }

    private void RegisterEventHandlers()
    {
        // The events are accessed through the type, so they are static. Every handler added here
        // must also be removed in UnRegisterEventHandlers, or the events keep calling this
        // component after it is disabled.
        RG_AsyncMultiplayer.OnNetworkFailureEvent += OnNetworkFailureEvent;
        RG_AsyncMultiplayer.OnNetworkSuccessEvent += OnNetworkSuccessEvent;
        RG_AsyncMultiplayer.OnServerErrorEvent += OnServerErrorEvent;
        RG_AsyncMultiplayer.OnServerUnderMaintenanceEvent += OnServerUnderMaintenanceEvent;
        RG_AsyncMultiplayer.OnStartIndicatorEvent += OnStartIndicatorEvent;
        RG_AsyncMultiplayer.OnStopIndicatorEvent += OnStopIndicatorEvent;
        RG_AsyncMultiplayer.OnCreateLoginSuccessEvent += OnCreateLoginSuccessEvent;
        RG_AsyncMultiplayer.OnCreateLoginFailureEvent += OnCreateLoginFailureEvent;
        RG_AsyncMultiplayer.OnSearchProfilesSuccessEvent += OnSearchProfilesSuccessEvent;
        RG_AsyncMultiplayer.OnSearchProfilesFailureEvent += OnSearchProfilesFailureEvent;
        RG_AsyncMultiplayer.OnAsyncSuccessEvent += OnAsyncSuccessEvent;
        RG_AsyncMultiplayer.OnAsyncFailedEvent += OnAsyncFailedEvent;
        RG_AsyncMultiplayer.OnLoginSuccessEvent += OnLoginSuccessEvent;
        RG_AsyncMultiplayer.OnLoginFailureEvent += OnLoginFailureEvent;
        RG_AsyncMultiplayer.OnLinkAccountSuccessEvent += OnLinkAccountSuccessEvent;
        RG_AsyncMultiplayer.OnLinkAccountFailureEvent += OnLinkAccountFailureEvent;
        RG_AsyncMultiplayer.OnGetUserSavedDataSuccessEvent += OnGetUserSavedDataSuccessEvent;
        RG_AsyncMultiplayer.OnGetUserSavedDataFailureEvent += OnGetUserSavedDataFailureEvent;
        RG_AsyncMultiplayer.OnUpdatePlayerSavedDataSuccessEvent += OnUpdatePlayerSavedDataSuccessEvent;
        RG_AsyncMultiplayer.OnUpdatePlayerSavedDataFailureEvent += OnUpdatePlayerSavedDataFailureEvent;
    }

    private void UnRegisterEventHandlers()
    {
        RG_AsyncMultiplayer.OnNetworkFailureEvent -= OnNetworkFailureEvent;
        RG_AsyncMultiplayer.OnNetworkSuccessEvent -= OnNetworkSuccessEvent;
        RG_AsyncMultiplayer.OnServerErrorEvent -= OnServerErrorEvent;
        RG_AsyncMultiplayer.OnServerUnderMaintenanceEvent -= OnServerUnderMaintenanceEvent;
        RG_AsyncMultiplayer.OnStartIndicatorEvent -= OnStartIndicatorEvent;
        RG_AsyncMultiplayer.OnStopIndicatorEvent -= OnStopIndicatorEvent;
        RG_AsyncMultiplayer.OnCreateLoginSuccessEvent -= OnCreateLoginSuccessEvent;
        RG_AsyncMultiplayer.OnCreateLoginFailureEvent -= OnCreateLoginFailureEvent;
        RG_AsyncMultiplayer.OnSearchProfilesSuccessEvent -= OnSearchProfilesSuccessEvent;
        RG_AsyncMultiplayer.OnSearchProfilesFailureEvent -= OnSearchProfilesFailureEvent;
        RG_AsyncMultiplayer.OnAsyncSuccessEvent -= OnAsyncSuccessEvent;
        RG_AsyncMultiplayer.OnAsyncFailedEvent -= OnAsyncFailedEvent;
        RG_AsyncMultiplayer.OnLoginSuccessEvent -= OnLoginSuccessEvent;
        RG_AsyncMultiplayer.OnLoginFailureEvent -= OnLoginFailureEvent;
        RG_AsyncMultiplayer.OnLinkAccountSuccessEvent -= OnLinkAccountSuccessEvent;
        RG_AsyncMultiplayer.OnLinkAccountFailureEvent -= OnLinkAccountFailureEvent;
        RG_AsyncMultiplayer.OnGetUserSavedDataSuccessEvent -= OnGetUserSavedDataSuccessEvent;
        RG_AsyncMultiplayer.OnGetUserSavedDataFailureEvent -= OnGetUserSavedDataFailureEvent;
        RG_AsyncMultiplayer.OnUpdatePlayerSavedDataSuccessEvent -= OnUpdatePlayerSavedDataSuccessEvent;
        RG_AsyncMultiplayer.OnUpdatePlayerSavedDataFailureEvent -= OnUpdatePlayerSavedDataFailureEvent;
    }

    #endregion

    #region RG_CallBacks

    private void OnNetworkFailureEvent(int errorCode, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnNetworkFailureEvent");
        Debug.Log(" >>>> Tag: " + tag);
        // The request tag is passed on so the connection-loss handling can tell which call failed.
        HandleConnectionLoss(tag);
    }

    private void OnNetworkSuccessEvent(string tag)
    {
        Debug.Log(" >>>> OnNetworkSuccessEvent");
    }

    private void OnServerErrorEvent(int errorCode, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnServerErrorEvent");
        Debug.Log(" >>>> Tag: " + tag);
        HandleServerError(tag);
    }

    private void OnServerUnderMaintenanceEvent(string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnServerUnderMaintenanceEvent");
        Debug.Log(" >>>> Tag: " + tag);
        OnServerUnderMaintainenceGeneric();
    }

    private void OnStartIndicatorEvent()
    {
        // bStartIndicator records that a network call is in progress.
        bStartIndicator = true;
        if (!dontShowCommonLoading)
        {
            ShowCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);
        }
    }

    private void OnStopIndicatorEvent()
    {
        bStartIndicator = false;
        if (!dontShowCommonLoading)
        {
            // The wait popup is hidden 0.5 s later through a string-based Invoke of
            // HidePleaseWait.
            Invoke("HidePleaseWait", 0.5f);
        }
        else
        {
            // Suppressing the popup lasts for one start/stop cycle only; the flag is reset here.
            dontShowCommonLoading = false;
        }
    }

    private void OnCreateLoginSuccessEvent(RG_Player player, string tag)
    {
        Debug.Log(" >>>> OnCreateLoginSuccessEvent");
        // After a login is created, a valid Facebook session triggers a profile search by Facebook
        // id with verifyLinkType set to Facebook.
        if (MyFaceBook.Instance.IsSessionValid)
        {
            verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
            SearchProfiles_FB();
        }
    }

    private void OnCreateLoginFailureEvent(int errorCode, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnCreateLoginFailureEvent");
        loginFailReason = errorMsg;
        Debug.Log(" >>>> OnCreateLoginFailureEvent : loginFailReason " + loginFailReason);
        // The failure text is kept in loginFailReason and shown on the PvP login screen.
        obj_PVPLoginScreen.LoginFailPopup(loginFailReason);
    }

    private void OnAsyncSuccessEvent(double timeInsec, string tag)
    {
        Debug.Log(" >>>> OnAsyncSuccessEvent");
        Application.runInBackground = false;
        RG_ExternDeclarations.NativeLog("OnAsyncSuccessEvent " + timeInsec);
        // A zero time is taken to mean no network, so nothing else happens, including clearing
        // isUserDidFBLoggin.
        if (timeInsec != 0) // Network available
        {
            if (RG_AsyncMultiplayer.IsLoginCreated)
            {
                Debug.Log(" >>>> LIVE EVENT : Logging user - " + RG_AsyncMultiplayer.UserName);
                PvPData.Instance.UserName = userName = RG_AsyncMultiplayer.UserName;
                loginType = RG_AsyncMultiplayer.LoginType;
                // An account that already exists logs in with its stored user name and login type,
                // tagged "LOGIN".
                RG_AsyncMultiplayer.Instance.Login(userName, loginType, "LOGIN");
            }
            else
            {
                bool isLoggedInFB = false;
                // A valid Facebook session with a known Facebook id searches profiles by Facebook,
                // filling FB_ID first when it is empty.
                if (!isLoggedInFB && MyFaceBook.Instance.IsSessionValid && !string.IsNullOrEmpty(MyFaceBook.facebookId))
                {
                    Debug.Log(" >>>> -----------!!OnAsyncSuccessEvent...............MyFaceBook.Instance.IsSessionValid!");
                    isLoggedInFB = true;
                    bInitialLoginCheck = false;
                    verifyLoginType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
                    if (string.IsNullOrEmpty(FB_ID))
                    {
                        FB_ID = MyFaceBook.facebookId;
                    }
                    SearchProfiles_FB();
                }

                if (!isLoggedInFB)
                {
                    // Check if the player is already logged in with the UserName
                    bInitialLoginCheck = true;
                    // Otherwise profiles are searched by device ID, with bInitialLoginCheck set to
                    // true, unlike the Facebook path.
                    SearchProfiles_DeviceID();

                }
            }

            // Make the flag false, so that the popup isn't shown everytime.
            Globals.isUserDidFBLoggin = false;
        }
    }

    private void OnAsyncFailedEvent(int errorCode, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnAsyncFailedEvent");
    }

    private void OnLoginSuccessEvent(RG_Player player, string tag)
    {
        Debug.Log(" >>>> OnLoginSuccessEvent");
        // When analytics is enabled, a PvP login event is sent as a semicolon-separated record of
        // screen, login type, user id and status, followed by empty fields.
        if (Globals.gRGAEnable)
        {
            string login_type = string.Empty;
            string pvp_userid = string.Empty;
            string login_status = string.Empty;

            // Any login type other than UserName is reported as "Facebook".
            if (loginType == RG_AsyncMultiplayer.RG_Login_Type.UserName)
            {
                login_type = "Custom";
            }
            else
            {
                login_type = "Facebook";
            }

            pvp_userid = PvPData.Instance.UserName;
            login_status = "Success";

            RalletecMobileAnalyticsManager.getInstance().SendEvent("PVP_Login",
            "Login_Screen;" + login_type + ";" + pvp_userid + ";" + login_status + ";;;;;;;;",
            string.Empty, string.Empty, string.Empty);
        }
        Globals.IsUserLoggedIn = true;
        HideCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);
        // The welcome screen is shown only once per login screen, for new users.
        if (isNewUser && !obj_PVPLoginScreen.welcomeScreenShown)
        {
            obj_PVPLoginScreen.currentScreen = PVPLoginScreens.USER_WELCOME;
            ShowCustomPopUp(ePopupType.PVP_LOGIN_POPUP);
        }
        // Returning users download their progression. Other users re-initialise the screen unless
        // the PvP button started the login.
        if (isReturningUser)
        {
            Globals.DownloadProgression();
        }
        else if (!Globals.IsPvPBtnClicked)
        {
            InitScreen();
        }

        string PNToken = Globals.PNAccessToken;
        // A push device token is registered only when the player object and a token are both
        // present.
        if (player != null && !string.IsNullOrEmpty(PNToken))
        {
            RG_AsyncMultiplayer.Instance.RegisterDeviceToken(PNToken, null);
        }

        SetAccessToken(RG_AsyncMultiplayer.RG_Login_Type.None);
        // If new user purchased with FB credits and created the account
        if (MyFaceBook.Instance.IsSessionValid &&  !RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinked && !RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(FB_ID))
        {
            Debug.Log(" >>>> IsUserNotLoggedIn :: PVP user created and logging out side.....!");
            // Reached when a Facebook session is valid but the current player is not linked to it.
            // A profile search by Facebook follows.
            verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
            SearchProfiles_FB();
        }
        else if (socialLoginType != RG_AsyncMultiplayer.RG_Login_Type.None)
        {
            // Social data for the chosen login type is updated. A Facebook choice on an account
            // not linked to this Facebook id then links it with the stored id, email and picture
            // URL.
            UpdatePlayerSocialData(socialLoginType);
            if (socialLoginType == RG_AsyncMultiplayer.RG_Login_Type.Facebook && !RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(FB_ID))
            {
                // The user chose to login with fb credits but he already has a custom account without linking with his fb.
                RG_AsyncMultiplayer.Instance.LinkFBAccount(FB_ID, FB_Email, FB_PicUrl, "LINK_FB_ACCOUNT");
            }
        }


        // Login completed 
        // Check whether there are any more user names left to update and update it
        if (ValidLoginDetails != null && ValidLoginDetails.Count > 0)
        {
            // Every stored user name other than the one just logged in gets UpdateDeviceID with an
            // empty device ID and the UserName login type.
            foreach (RG_Login validLogin in ValidLoginDetails)
            {
                if (RG_AsyncMultiplayer.UserName != validLogin.userName)
                {
                    RG_AsyncMultiplayer.Instance.UpdateDeviceID(string.Empty, validLogin.userName, RG_AsyncMultiplayer.RG_Login_Type.UserName, null);
                }
            }
        }


        // Users who are neither new nor returning request their saved game data from the server,
        // tagged "GameSync_TimeMismatch".
        if (!isReturningUser && !isNewUser)
        {
            Debug.Log (">>>>>>>>>>>> User already Created just Login ....Show Pop Up if The user has Greater data on PB server...Force user to sync the data ....");
            RequestReturningUserGameData(PvPData.Instance.UserName,"GameSync_TimeMismatch");
        }
    }
    #endregion
}
