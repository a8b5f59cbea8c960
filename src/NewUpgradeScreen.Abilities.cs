/*
 * Manages the exclusive-ability panel and the shard-based robot transform on the upgrade screen. A
 * transform press checks the shard balance against the robot's transform cost. If it is enough, it
 * deducts and saves the shards, transforms the owned robot, refreshes the screen and ability
 * labels, and may send an analytics event. The section setup shows the special-ability section
 * only for non-custom exclusive robots, and each ability label is locked or unlocked by comparing
 * the robot's current league with that ability's unlock league.
 */
using System;

using System.Collections.Generic;
using UnityEngine;

public partial class NewUpgradeScreen : PopupMessageScreen, IScreen
{
    public enum UPGRADE_TUORIAL_STATES
    {
        NONE,
        BUY_UPGRADE,
        INSTANT_DELIVERY,
        EQUIP_UPGARDE,
        UPGRADE_STAGE_INFO,
        UPGRADE_PREVIEW,
        PREVIEW_INFO,
        GO_TO_EXHIBITION_FIGHT,
        EXHIBITION_FIGHT_STARTED,
        UPGRADE_TUTORIAL_COMPLETED,
    }
	/// <summary>
	/// Static, so the selected part is shared by every instance of this screen.
	/// </summary>
	static eBodyPartType		selectedPart = eBodyPartType.HEAD ;
	
	public static  Vector3 		m_PreviewCamPos         = new Vector3(-8.3f,3.5f,-1.5f );	// The preview camera position

    private class UpgradeReward
    {
        public int iTier = 0;

        public int iShowTimer = 0;
        public List<int> lstStageTimer = new List<int>();
    }

    enum eUpgradeStates
    {
        Upgrade = 0,
        UpgradeInProgress,
        Transform,
        max,
    };

    void LegendShardsTransformPressed(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        COwnedRobot myRobot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
        CRobot robotInfo = CRobotsInfo.Instance.GetRobotInfo(myRobot.m_sRobotName, myRobot.m_eCurrLeague);

        GachaCard gachCard = GachaInventoryData.Instance.GetGachaCardInfo(eCardType.Shards);
        // A missing shard card counts as insufficient. For example, 30 shards against a cost of 25
        // passes and leaves 5.
        if (gachCard != null && gachCard.Qty >= robotInfo.m_objTransformCost.Shards)
        {
            // The balance is reduced before UpdatePref so the saved card holds the new amount.
            gachCard.Qty = gachCard.Qty - robotInfo.m_objTransformCost.Shards;

            GachaInventoryData.Instance.UpdatePref(gachCard);
            COwnedRobotsInfo.Instance.TransformRobot(myRobot.m_sRobotName);
            
            m_objMainControllerHandle.UpdateUserDataOnScreen();
            UpgradeRobot.UpdateAps();
            RefreshScreen();

            //Update the labels
            UpdateAbilityValues();

            //#R1_Fight_2; 
            string sRobotName = "Legend_" + UpgradeRobot.RobotName; 
            // The tier is zero-based and shown one-based, so tier 0 at fight index 2 gives
            // ";R1_Fight_2".
            string sFightName = ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex; 
            int iRank = UpgradeRobot.MyAPS.Rank; 
            eLeague sLeague = myRobot.m_eCurrLeague; 
            int iTransformCount = UpgradeRobot.GetUpgradeCount();

            if (Globals.gRGAEnable)
            {
                string previousScreen = m_objMainControllerHandle.PreviousScreenName;
                // When the controller reports "none", the previous screen is read from the
                // back-stack, but only if that stack is not empty.
                if (Globals.Equals(previousScreen, "none") && !Globals.IsPushPopScreenListEmpty())
                {
                    Globals.ScreenBackInfo backInfo = Globals.GetScreenBackInfo();
                    previousScreen = backInfo.m_PreviousScreen;
                }
                // gachCard.Qty is read after the deduction, so the event reports the remaining
                // balance.
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade", "Legend" + sFightName + ";" + sRobotName + ";" + iRank.ToString() + ";;Transform;" + sLeague + ";" + iTransformCount + ";;" + previousScreen + ";sink", "10", robotInfo.m_objTransformCost.Shards.ToString(), gachCard.Qty.ToString());
            }
        }
        else
        {
            // Shown when the card is missing or short of shards; nothing is spent or transformed
            // on this path.
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,
                            string.Empty,
                           GetValueText("insufficient_carboncore_text"),
                           null,
                           delegate(IUIObject callback)
                           {
                               BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                               ClosePopUpMessage();
                           });
        }
    }

    void UpdateAbilitiesSection()
    {
        // Custom robots never get the special-ability section, even if their name is listed as
        // exclusive.
        if (!UpgradeRobot.IsCustomRobot && Globals.IsExclusiveRobot(UpgradeRobot.RobotName))
        {
            m_goSpecialGrp.SetActive(true);
            m_transAbilitySection.gameObject.SetActive(false);
            m_transSPAbilitySection.gameObject.SetActive(true);

            //Update the labels
            UpdateAbilityValues();
        }
        else
        {
            // The special group stays visible here too; only the two ability sections are hidden.
            m_goSpecialGrp.SetActive(true);
            m_transAbilitySection.gameObject.SetActive(false);
            m_transSPAbilitySection.gameObject.SetActive(false);
        }
    }

    void UpdateAbilityValues()
    {
        eLeague unlockLeague = CRobotsInfo.Instance.GetAbilityUnlockStage(UpgradeRobot.RobotName, eExclusiveRobotAbility.LAST_STAND);
        // Comparison is on the enum ordinals, so the ability counts as unlocked once the current
        // league reaches or passes the unlock league.
        m_btnLSState.Value = ((int)COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName).m_eCurrLeague >= (int)unlockLeague);
        // Locked abilities show the unlock league one-based with a leading space, so league
        // ordinal 2 shows " 3"; unlocked ones show no text.
        m_txtLSUnlock.Text = (m_btnLSState.Value == false) ? string.Format(BaseScreen.GetValueText("unlock_ability_text"), " " + ((int)unlockLeague + 1)) : string.Empty;

        // Same rule as Last Stand, applied to Second Wind and then Encore, each looking up the
        // owned robot again.
        unlockLeague = CRobotsInfo.Instance.GetAbilityUnlockStage(UpgradeRobot.RobotName, eExclusiveRobotAbility.SECOND_WIND);
        m_btnSWState.Value = ((int)COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName).m_eCurrLeague >= (int)unlockLeague);
        m_txtSWUnlock.Text = (m_btnSWState.Value == false) ? string.Format(BaseScreen.GetValueText("unlock_ability_text"), " " + ((int)unlockLeague + 1)) : string.Empty;

        unlockLeague = CRobotsInfo.Instance.GetAbilityUnlockStage(UpgradeRobot.RobotName, eExclusiveRobotAbility.ENCORE);
        m_btnEncoreState.Value = ((int)COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName).m_eCurrLeague >= (int)unlockLeague);
        m_txtEncoreUnlock.Text = (m_btnEncoreState.Value == false) ? string.Format(BaseScreen.GetValueText("unlock_ability_text"), " " + ((int)unlockLeague + 1)) : string.Empty;
    }

    void CallbackAbilitySelected(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // The popup reads this static name, so it must be set before the popup is shown.
        ExclusiveRobotAbilityPopup.m_sSelRobotName = UpgradeRobot.RobotName;
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.EXCLUSIVE_ROBOT_ABILITY_POPUP);
    }

    void CallbackSPORAbilitySelected(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        // Radio buttons also fire on deselection; only the newly selected button switches the
        // sections.
        if (((UIRadioBtn)obj).Value == true)
        {
            // Buttons are matched by GameObject name, so the special-ability button needs a name
            // no other button uses.
            if (obj.name.Equals(m_btnSP.name))
            {
                m_goSpecialGrp.SetActive(true);
                m_transAbilitySection.gameObject.SetActive(false);                
            }
            else
            {
                m_goSpecialGrp.SetActive(false);
                m_transAbilitySection.gameObject.SetActive(true);
            }
        }
    }
}
