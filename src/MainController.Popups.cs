/*
 * Routes the game's menu actions from a central controller: it shows and hides popups, switches
 * challenge sub-screens, sends scene changes through a shared loading scene, credits a
 * starter-pack purchase, and computes challenge and tag completion percentages. Scene changes
 * write the target scene, loading-screen type and the screen to return to into Globals before
 * asking for the "Loading" scene. Popup visibility is tracked in currentPopUpType and
 * previousPopUpType, which act as a two-deep stack that ShowCustomPopUp pushes and HideCustomPopUp
 * pops. The starter-pack purchase takes three calls in order: request product data, buy the
 * remembered product id, then credit the rewards on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
public sealed partial class MainController : MonoBehaviour
{
    public void UpdateUserDataScreenHeading()
    {
        // This is the only method here that checks the user data screen for null; the others call
        // obj_UserDataScreen directly.
        if (obj_UserDataScreen != null)
        {
            obj_UserDataScreen.UpdateScreenHeading();
        }
    }

    //robot_bios_cards_medium_flute1_card_9
    public static void SetPromotionalOfferBiosCard(Transform cutout_card, eCustomizationDecal DecalValue = eCustomizationDecal.INVALID_INDEX)
    {
        // Builds a bundle path of the form folder + card object name + "_card_" + integer decal
        // value; a card named "robot_bios_cards_medium_flute1" with decal value 9 gives
        // ".../robot_bios_cards_medium_flute1_card_9".
        string bios_card_name = string.Empty;
        string cutout_card_name = cutout_card.name;
        bios_card_name = "robotscards_ab/robot_bios_cards_medium/" + cutout_card_name + "_card_" +((int)DecalValue).ToString();
        Texture card_tex = (Texture)AssetBundles.LoadResource(bios_card_name.Trim(), null, typeof(Texture));
        // If no texture is found at that path, the card keeps whatever texture it already has.
        if (card_tex != null)
        {
            cutout_card.GetComponent<Renderer>().material.mainTexture = card_tex;
        }
    }

    public void UpdateXp(UserLevel.eXPCategory categoryEvent, int qty = 0)
    {
        // UpdateXP returns true only when the XP gain raised the level; the level-up popup, level
        // achievements and level leaderboard are handled only in that case.
        if (UserLevel.Instance.UpdateXP(categoryEvent, qty))
        {
            obj_UserDataScreen.ShowLevelIncreased();
            Achievement.Instance.SubmitPlayerLevelsAchievements(AchievementCallBACK);
            Leaderboard.Instance.UpdateLeaderboard_PlayerLevel(UserLevel.Instance.CurrentLevel);
        }
        // Runs on every call, level-up or not, so the on-screen XP display stays current.
        UpdateUserDataOnScreen();
    }

    public void TitleScreenButtonClicked(eTitleScreenButtons eBtn)
    {
        if (Debug.isDebugBuild) Debug.Log("#############  carrier eBtn##########" + eBtn.ToString());

        switch (eBtn)
        {
            // Career only hides the current screen and opens nothing else in this method.
            case eTitleScreenButtons.CAREER:
                this.HideCurrentScreen();
                break;
            case eTitleScreenButtons.CHALLENGE_MENU:
                this.HideCurrentScreen();
                this.ShowScreen("challenge_screen_new");
                break;
            // Facebook and Stats have empty cases, so those buttons do nothing here.
            case eTitleScreenButtons.FACEBOOK:
                break;
            case eTitleScreenButtons.GAMECENTER:
                this.ShowScreen("gamecenterpopup");
                break;
            case eTitleScreenButtons.ACHIEVEMENT:
                // Goes to the profile scene through the Loading scene, like ShowProfileScreen, but
                // leaves Globals.eCurrLoadingType and LastScreenInfo as they are.
                Globals.NextLeveltoLoad = "ProfileScene";
                Application.LoadLevel("Loading");
                break;
            case eTitleScreenButtons.SETTINGS:
                this.HideCurrentScreen();
                this.ShowScreen("options_screen");
                break;
            case eTitleScreenButtons.STATS:
                break;

        }
    }

    public void OpenStore()
    {
        if (Debug.isDebugBuild) Debug.Log("################ OpenStore ######################");
        // Drops the controller's reference to the preview robot before leaving this scene.
        if (m_objCustomRobot != null)
        {
            m_objCustomRobot = null;
        }

        // Records which screen and sub-screen were open, so the menu can be restored on return
        // from the store scene.
        Globals.LastScreenInfo.Index = m_objCurrentScreen.GetIndex();
        Globals.LastScreenInfo.SubIndex = m_objCurrentScreen.GetSubIndex();
        Globals.LastScreenInfo.Contoller = 0;
        // Chooses the loading-screen style from tournament progress: tier 3 or higher uses
        // LOADING9, tiers up to 2 use LOADING3.
        if (Tournament.Instance.CurrentProgressedTier > 2)
        {
            Globals.eCurrLoadingType = eLoadingType.LOADING9;
        }
        else
        {
            Globals.eCurrLoadingType = eLoadingType.LOADING3;
        }

        // The real target is set in Globals.NextLeveltoLoad, and the shared "Loading" scene is the
        // one loaded.
        Globals.NextLeveltoLoad = "InappScene";
        Application.LoadLevel("Loading");
    }

    public void ShowProfileScreen()
    {
        if (m_objCustomRobot != null)
        {
            m_objCustomRobot = null;
        }

        // Same return bookkeeping as OpenStore, but the tier check picks LOADING1 above tier 2 and
        // LOADING10 otherwise.
        Globals.LastScreenInfo.Index = m_objCurrentScreen.GetIndex();
        Globals.LastScreenInfo.SubIndex = m_objCurrentScreen.GetSubIndex();
        Globals.LastScreenInfo.Contoller = 0;
        if (Tournament.Instance.CurrentProgressedTier > 2)
        {
            Globals.eCurrLoadingType = eLoadingType.LOADING1;
        }
        else
        {
            Globals.eCurrLoadingType = eLoadingType.LOADING10;
        }

        Globals.NextLeveltoLoad = "ProfileScene";
        Application.LoadLevel("Loading");
    }

    // Show PB Sync to Server/Client Popup
    public void ShowPBSyncPopup()
    {
        // The sync popup goes through ShowCustomPopUp, so it joins the popup stack like other
        // tracked popups.
        ShowCustomPopUp(ePopupType.PB_SYNC_POPUP);
    }

    public void ShowFaceBookResponce(eFaceBookError errorType, string error)
    {
	    // Forwards both the error type and the message to the title screen; no handling happens
	    // here.
	    obj_TitleScreen.FaceBookCallBack(errorType, error);
    }

    /// Inapp ///////////////////////////////
    //////////////////////////////////////////
    public void ActivateGiftButton()
    {
        obj_UserDataScreen.ActivateGiftButton();
    }

    public void DeactivateGiftButton()
    {
        obj_UserDataScreen.DeactivateGiftButton();
    }


    // StarterPack PRomotion s


    public void InappForStarterPackPopUp() // StarterPack
    {
        // Without billing support the call does nothing, and no product id is stored for the later
        // buy step.
        if (Globals.IsBillingAvailable)
        {
            // Finds the purchase listener by scene object name and gives it a reference to this
            // controller; the object must exist in the loaded scene or GetComponent is called on
            // null.
            InappPurchaseListener purchaseListener = GameObject.Find("inapp_purchase_listener").GetComponent<InappPurchaseListener>();
            purchaseListener.SetMainControllerPtr(this);
            // Marks this as a user-visible purchase, not a silent background request.
            Globals.silentInAppRequest = false;

            // The starter-pack product is the seventh entry (index 6) of the offer data list; the
            // list must hold at least seven entries.
            string productId = SecureData.InAppData.Instance.m_VgpOfferDataList[6].m_InappID;
            
            string[] productIdList = { productId };
            // Stores the id so InappForStarterPackRequestSend knows what to buy after the product
            // data request.
            Globals.inappToBuyFromMenu = productId;
            m_InappPurchase.RequestData(productIdList);
        }
    }

    // Buy the requested InApp product
    public void InappForStarterPackRequestSend(List<OnlineInappData> inappOnlineDataList)
    {
        // Buys only when an id was stored by InappForStarterPackPopUp; the passed data list is not
        // read.
        if (!string.IsNullOrEmpty(Globals.inappToBuyFromMenu))
        {
            string storeId = Globals.inappToBuyFromMenu;
            // Clears the stored id before buying, so a second call does not start a second
            // purchase of the same product.
            Globals.inappToBuyFromMenu = string.Empty;
            m_InappPurchase.BuyProduct(storeId,1);

        }
    }

    public void CallBackFirstDealPurchessSucess()//StarterPack
    {
        // Stores 2 in both the persistent "PromoLaunch" preference and Globals.ShowOfferInApp once
        // the starter pack has been bought.
        CustomPlayerPref.SetInt("PromoLaunch", 2);
        Globals.ShowOfferInApp = 2;

        string robotName = "atom";

        // Credit Starter Pack Rewards
        if (!COwnedRobotsInfo.Instance.IsRobotOwned(robotName))
        {
            // These social, leaderboard and achievement updates run before the robot is added to
            // the owned list, and only if the robot was not owned yet.
            Leaderboard.Instance.UpdateLeaderboard_RobotOwned(StatsData.Instance.TotalRobotBought);
            FBFeedsEventHandler.Instance.PostFBNewsFeed_BUY_ROBOT(robotName);
            FBFeedsEventHandler.Instance.FBWallPosting_BUY_ROBOT(robotName);
            Achievement.Instance.SubmitPlayerTierAchievements(AchievementCallBACK);
            COwnedRobotsInfo.Instance.AddRobotInOwnedList(robotName, eLeague.BRONZE);
            // Granting the robot also goes through UpdateXp, which can trigger the level-up flow
            // and always refreshes the user data screen.
            UpdateXp(UserLevel.eXPCategory.BUY_ROBOT);
        }
        else
        {
            Debug.Log("Robot is allready purchease");
		}
        // Increment coins, cash and battery limit
        SecureData.UserData.Instance.Balance.AddCash(Globals.StarterPackGoldCoinsQty);
        // Cash and coins are always credited, even when the robot was already owned.
        SecureData.UserData.Instance.Balance.AddCoins(Globals.StarterPackRealCoinsQty);
        // Raises the battery cap only when the current cap is at or below the pack's value: cap 10
        // with a pack value of 15 becomes 15 and is refilled, while cap 20 stays 20 and is not
        // refilled.
        if (SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel <= Globals.StarterPackBatteryQty)
        {
            SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel = Globals.StarterPackBatteryQty;
            SecureData.UserData.Instance.RobotBattery.FillFullBattery();

            // Non-consumable purchase data is reloaded only on this branch, after the battery cap
            // changes.
            SecureData.InAppData.Instance.LoadNonConsumbaleData();
        }
        // Refreshes the displayed balances after all rewards have been credited.
        UpdateUserDataOnScreen();

        // The analytics event is sent only when Globals.gRGAEnable is set.
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("SpecialDeal", "Starterpack_buy", string.Empty, string.Empty, string.Empty);
        }
    }
    //// StarterPack /end 


    ///// End InaPP//////////////////


    private void AchievementCallBACK()
    {
        // NoOfAchievement is the "nothing pending" value; resetting to it after the animation
        // keeps the same unlock from animating twice.
        if (Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
        {
            RunAnimation(Achievement.Instance.m_eCurrAchievment);
            Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
        }
    }


    public void UpdateBatteryImage()
    {
        obj_UserDataScreen.UpdateBatteryImage();
    }
    public void PvpUpdateBatteryImage()
    {
        obj_UserDataScreen.PvPUpdateBatteryImage();
    }

    public void InAppPurchasedSucceeded()
    {
        // Direct-buy handling runs only while the reward screen is current; a purchase made on any
        // other screen gets no extra handling here.
        if (CurrentScreenName == "rewardscreen_update")
        {
            obj_Rewardscreen.CallbackDirectBuy();
        }
    }

    public void CheckAndHideFreeCoinsButtonOnTitle()
    {
        obj_TitleScreen.CheckAndHideFreeCoinsButton();
    }

    public void CallbackFromTapblebuffOnRestrtFight()
    {
        // Closes the buff popup before telling the reward screen to restart the fight.
        obj_TappableBuffPopUpScreen.HideScreen();
        obj_Rewardscreen.RestartFightFromBuff();
    }

    public void ShowLevelUpPopup()
    {
        obj_LevelUpPopUpScreen.ShowScreen();
    }
    public void HideLevelUpPopup()
    {
        obj_LevelUpPopUpScreen.HideScreen();
    }
    public bool IsLevelUpPopupActive()
    {
        // Reports the popup GameObject's own active flag; an inactive parent would not change this
        // value.
        return obj_LevelUpPopUpScreen.gameObject.activeSelf;
    }
    public void ShowCustomPopUp(ePopupType type)
    {
        // Popup stack push: PLEASE_WAIT is never tracked, and while BATTERY is current or previous
        // no type is tracked. Example: from NONE, showing FREE_COIN gives prev NONE and current
        // FREE_COIN, then showing TIER_REWARD gives prev FREE_COIN and current TIER_REWARD. A
        // third push overwrites prev, so only one earlier popup is remembered.
        if ((type != ePopupType.PLEASE_WAIT_POPUP) && (currentPopUpType != ePopupType.BATTERY) && (previousPopUpType != ePopupType.BATTERY))
        {
            Globals.bIsCustomPopUpActive = true;
            previousPopUpType = currentPopUpType;
            currentPopUpType = type;
        }

        // Shows the matching popup object whether or not the stack was updated above.
        switch (type)
        {
            case ePopupType.BATTERY:
                obj_UserDataScreen.ShowBatteryPopUp();
                break;

            case ePopupType.FREE_COIN:
                obj_FreeCoinPopup.ShowScreen(0, 0);
                break;

            case ePopupType.STARTER_PACK_PROMO:
                // STARTER_PACK_PROMO, FACEBOOK_GIFT and COMPARE_DATA_POPUP display nothing, but
                // can still become currentPopUpType through the push above.
                break;

            case ePopupType.TAPPABLE_BUFF:
                obj_TappableBuffPopUpScreen.ShowScreen();
                break;

            case ePopupType.TIER_REWARD:
                obj_TierRewardPopUp.ShowPopUp();
                break;

            case ePopupType.FACEBOOK_GIFT:
                break;

            case ePopupType.FIGHT_WARNING_POPPUP:
                obj_FightWarningPopUpScreen.ShowPopUp();
                break;

            case ePopupType.REWARDBOX_POPUP:
                obj_RewardBoxPopup.ShowPopUp();
                break;

            case ePopupType.CMINI_STORE_POPUP:
                obj_CMinistorePopUpScreen.ShowPopUp();
                break;
            case ePopupType.RECORD_ROBOT_VO_POPUP:
                m_objRecordRobotVOScreen.ShowScreen();
                break;
            case ePopupType.BYORSTARTERPACK_POPUP:
                obj_ByorStarterpackPopUp.ShowScreen();
                break;
                // ADMONETIZATION
            case ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP:
                obj_WatchVideoPopup.ShowScreen();
                break;

            case ePopupType.ADMONETIZATION_REWARD_POPUP:
                obj_AdMonetizationRewardPopup.ShowScreen();
                break;

            case ePopupType.CONTEXTUAL_OFFER_POPUP:
                obj_ContextualOfferPoup.ShowScreen();
                break;

            case ePopupType.ROBOT_DUPLICATION_POPUP:
                obj_RobotDuplicationPopup.ShowScreen();
                break;

            case ePopupType.TAG_MODE_UNLOCK_POPUP:
                obj_TagModeUnlockPopup.ShowScreen();
                break;

            case ePopupType.ELEMENT_CONVERSION_POPUP:
                obj_ElementConversionPopup.ShowScreen();
                break;

            case ePopupType.ELEMENT_INFO_POPUP:
                obj_ElementInfoPopup.ShowScreen();
                break;
            case ePopupType.SHORT_OF_MODULES_POPUP:
                obj_ShortOfModulesInfoPopup.ShowScreen();
                break;
            case ePopupType.RPS_COMPARISON_POPUP:
                obj_RPSComparisonPopup.ShowScreen();
                break;
            case ePopupType.INSTANT_CONVERSION_POPUP:
                obj_InstantConversionPopup.ShowScreen();
                break;
            case ePopupType.EXCLUSIVE_ROBOT_ABILITY_POPUP:
                obj_ExclusiveRobotAbilityPopup.ShowScreen();
                break;
            case ePopupType.TITLE_OFFER_POPUP:
                obj_TitleOfferPopup.ShowScreen();
                break;
            case ePopupType.NEWS_FEED:
                // The news feed shows only when Globals.gNewsFeedEnable is set; when it is off,
                // NEWS_FEED can still be recorded as the current popup.
                if (Debug.isDebugBuild) Debug.Log("############## Globals.BYORTutorialModeActive = " + Globals.BYORTutorialModeActive);

                if (Globals.gNewsFeedEnable)
                {
                    obj_NewsFeedScreen.ShowScreen(0, 0);
                }
                break;
            case ePopupType.COMMUNICATION_POPUP:
                obj_CommunicationPopup.ShowScreen();
                break;
            case ePopupType.FULL_UPGRADE_BYOR_POPUP:
                obj_FullUpgradeBYORPopup.ShowScreen();
                break;
            case ePopupType.FULL_UPGRADE_ACHIEVED_BYOR_POPUP:
                obj_FullUpgradeAchievedBYORPopup.ShowScreen();
                break;
            case ePopupType.FULL_UPGRADE_LEGEND_POPUP:
                obj_FullUpgradeLEGENDPopup.ShowScreen();
                break;
            case ePopupType.FULL_UPGRADE_ACHIEVED_LEGEND_POPUP:
                obj_FullUpgradeAchievedLEGENDPopup.ShowScreen();
                break;
                // Setting Active flag #####################################################
            case ePopupType.PVP_LOGIN_POPUP:
                // Opening the PvP login popup also sets isNewUser to true.
                isNewUser = true;
                obj_PVPLoginScreen.ShowScreen();
                break;
            case ePopupType.PLEASE_WAIT_POPUP:
                obj_PVPPleaseWaitScreen.ShowScreen();
                break;
            case ePopupType.PVP_WELCOMEBACK_POPUP:
                obj_PVPWelcomebackPopup.ShowScreen();
                break;
            case ePopupType.DAILY_CHALLENGE_POPUP:
                // This popup's method is spelled Showscreen, unlike the ShowScreen used by the
                // others.
                obj_DailyChallengeMilestonePopup.Showscreen();
                break;
            case ePopupType.DAILY_CHALLENGE_REWRADS_POPUP:
                obj_DailyChallenge_RewardsPopUp.ShowScreen();
                break;

            case ePopupType.PVP_RETURNINGUSER_POPUP:
                obj_PVPReturningUserScreen.ShowScreen();
                break;
            case ePopupType.PB_SYNC_POPUP:
                obj_PBSyncPopup.ShowScreen();
                break;
            case ePopupType.COMPARE_DATA_POPUP:
                break;
        }
    }

    public int NewNFCount()
    {
        // Returns 0 when the news feed screen object is missing, so callers always get a count.
        if (null != obj_NewsFeedScreen)
        {
            return obj_NewsFeedScreen.m_NewNFCount;
        }
        return 0;
    }

    public void SetNFBanner(bool value)
    {
        obj_TitleScreen.SetNewsFeedBanner(value);
    }

    public void HideCustomPopUp(ePopupType type)
    {
        // Popup stack pop, under the same PLEASE_WAIT and BATTERY rules as the push. If a previous
        // popup is remembered it becomes current again, whatever type is being hidden. Otherwise
        // the active flag is cleared only when the hidden type is the current one. Continuing the
        // show example: hiding TIER_REWARD restores FREE_COIN, and hiding FREE_COIN then sets
        // current to NONE and the flag to false.
        if ((type != ePopupType.PLEASE_WAIT_POPUP) && (currentPopUpType != ePopupType.BATTERY) && (previousPopUpType != ePopupType.BATTERY))
        {
            if (previousPopUpType != ePopupType.NONE)
            {
                currentPopUpType = previousPopUpType;
                previousPopUpType = ePopupType.NONE;
            }
            else
            {
                if (currentPopUpType == type)
                {
                    Globals.bIsCustomPopUpActive = false;
                    currentPopUpType = ePopupType.NONE;
                }
            }
        }

        switch (type)
        {
            case ePopupType.BATTERY:
                obj_UserDataScreen.HideBatteryPopUp();
                break;

            // MODULE can be hidden here but has no case in ShowCustomPopUp.
            case ePopupType.MODULE:
                obj_UserDataScreen.HideModulePopUp();
                break;

            case ePopupType.FREE_COIN:
                obj_FreeCoinPopup.HideScreen();
                break;
            case ePopupType.TAPPABLE_BUFF:
                // Refreshes the buff sections on both the prefight and challenge fight screens
                // before closing the buff popup, so they show the buff state left by the popup.
                obj_ByorPrefightScreen.ShowPlayerBuffSectionContents();
                obj_ChFightsScreen.ShowPlayerBuffSectionContents();
                obj_TappableBuffPopUpScreen.HideScreen();
                break;
            case ePopupType.TIER_REWARD:
                obj_TierRewardPopUp.HideScreen();
                break;
            case ePopupType.FACEBOOK_GIFT:
                obj_UserDataScreen.HideFacebookGiftPopUp();
                break;
            case ePopupType.FIGHT_WARNING_POPPUP:
                obj_FightWarningPopUpScreen.HideScreen();
                break;
            case ePopupType.REWARDBOX_POPUP:
                obj_RewardBoxPopup.HideScreen();
                break;
            case ePopupType.CMINI_STORE_POPUP:
                // When the mini store was opened over the contextual offer popup, the offer is
                // made current and active again, overriding the stack update above, and the marker
                // is cleared so this happens only once.
                if (ContextualOfferPoup.bIsMinistoreVisibleOnOfferPopup)
                {
                    Globals.bIsCustomPopUpActive = true;
                    ContextualOfferPoup.bIsMinistoreVisibleOnOfferPopup = false;
                    currentPopUpType=ePopupType.CONTEXTUAL_OFFER_POPUP;
                }
                obj_CMinistorePopUpScreen.HideScreen();
                break;
            case ePopupType.RECORD_ROBOT_VO_POPUP:
                m_objRecordRobotVOScreen.HideScreen();
                break;
            case ePopupType.BYORSTARTERPACK_POPUP:
                obj_ByorStarterpackPopUp.HideScreen();
                break;
                // ADMONETIZATION
            case ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP:
                obj_WatchVideoPopup.HideScreen();
                break;
            case ePopupType.ADMONETIZATION_REWARD_POPUP:
                obj_AdMonetizationRewardPopup.HideScreen();
                break;
            case ePopupType.CONTEXTUAL_OFFER_POPUP:
                obj_ContextualOfferPoup.HideScreen();
                break;
            case ePopupType.ROBOT_DUPLICATION_POPUP:
                obj_RobotDuplicationPopup.HideScreen();
                break;
            case ePopupType.TAG_MODE_UNLOCK_POPUP:
                obj_TagModeUnlockPopup.HideScreen();
                break;
            case ePopupType.ELEMENT_CONVERSION_POPUP:
                obj_ElementConversionPopup.HideScreen();
                break;
            case ePopupType.ELEMENT_INFO_POPUP:
                obj_ElementInfoPopup.HideScreen();
                break;
            case ePopupType.SHORT_OF_MODULES_POPUP:
                obj_ShortOfModulesInfoPopup.HideScreen();
                break;
            case ePopupType.RPS_COMPARISON_POPUP:
                obj_RPSComparisonPopup.HideScreen();
                break;
            case ePopupType.INSTANT_CONVERSION_POPUP:
                obj_InstantConversionPopup.HideScreen();
                break;
            case ePopupType.EXCLUSIVE_ROBOT_ABILITY_POPUP:
                obj_ExclusiveRobotAbilityPopup.HideScreen();
                break;
            case ePopupType.TITLE_OFFER_POPUP:
                obj_TitleOfferPopup.HideScreen();
                break;
            case ePopupType.NEWS_FEED:
                obj_NewsFeedScreen.HideScreen();
                break;
            case ePopupType.COMMUNICATION_POPUP:
                obj_CommunicationPopup.HideScreen();
                break;
            case ePopupType.FULL_UPGRADE_BYOR_POPUP:
                obj_FullUpgradeBYORPopup.HideScreen();
                break;
            case ePopupType.FULL_UPGRADE_ACHIEVED_BYOR_POPUP:
                obj_FullUpgradeAchievedBYORPopup.HideScreen();
                break;
            case ePopupType.FULL_UPGRADE_LEGEND_POPUP:
                obj_FullUpgradeLEGENDPopup.HideScreen();
                break;
            case ePopupType.FULL_UPGRADE_ACHIEVED_LEGEND_POPUP:
                obj_FullUpgradeAchievedLEGENDPopup.HideScreen();
                break;
            case ePopupType.PVP_LOGIN_POPUP:
                    obj_PVPLoginScreen.HideScreen();
                break;
            case ePopupType.PVP_RETURNINGUSER_POPUP:
                obj_PVPReturningUserScreen.HideScreen();
                break;
            case ePopupType.PB_SYNC_POPUP:
                obj_PBSyncPopup.HideScreen();
                break;
            case ePopupType.COMPARE_DATA_POPUP:
                break;
            case ePopupType.PVP_WELCOMEBACK_POPUP:
                obj_PVPWelcomebackPopup.HideScreen();
                break;
            case ePopupType.DAILY_CHALLENGE_POPUP:
                obj_DailyChallengeMilestonePopup.HideScreen();
                break;
            case ePopupType.DAILY_CHALLENGE_REWRADS_POPUP:
                obj_DailyChallenge_RewardsPopUp.HideScreen();
                break;
            case ePopupType.PLEASE_WAIT_POPUP:
                    obj_PVPPleaseWaitScreen.HideScreen();
                break;
        }
    }

    public void FacebookConnect()
    {
    }

    public void CallBackInviteFriendButtonButtonclicked()
    {
        
    }
    // Call Fight
    public void CallFightFunctionality()
    {
        obj_ByorPrefightScreen.FightFunctionality();
    }
    //Call Equlize Button
    public void CallEqaulizeFunctionality()
    {
    }
    public void ShowInventoryMessage(string str)
    {
        obj_UserDataScreen.ShowInventoryMessage(str);
    }

    // Check For Existing users For upgrade | Beginner tutorial
    private void CheckExistingUsers()
    {
        // For users already in the beginner tutorial, a notification step above 4 (5 or more) ends
        // the tutorial and clears the upgrade tutorial state; at 4 or below both are left as they
        // are.
        if (Globals.TutorialScreenInfo.TutorialModeActive)
        {
            if (Debug.isDebugBuild) Debug.Log("Sam Globals.TutorialScreenInfo.TutorialNotification=" + Globals.TutorialScreenInfo.TutorialNotification);
            if ((int)Globals.TutorialScreenInfo.TutorialNotification > 4)
            {
                Globals.TutorialScreenInfo.TutorialModeActive = false;
                NewUpgradeScreen.UpgradeTutState = NewUpgradeScreen.UPGRADE_TUORIAL_STATES.NONE;
            }
        }
        else
        {
            // Outside the beginner tutorial, the upgrade tutorial state is always reset to NONE.
            NewUpgradeScreen.UpgradeTutState = NewUpgradeScreen.UPGRADE_TUORIAL_STATES.NONE;
        }
    }

    // Check For Existing users For Inbox | New Training Functionality
    private void FTUTCheckExistingUsers()
    {
        // Runs only when the "IsInboxTutorialActive" preference has never been written.
        if (!CustomPlayerPref.HasKey("IsInboxTutorialActive"))
        {
            // Turns off the inbox tutorial unless the BYOR tutorial is active at a state other
            // than MODESEL_ALLMODES_UNLOCK or UPGRADE_FTUE_END.
            if (!Globals.BYORTutorialModeActive || (Globals.BYORTutorialModeActive
                 && (Globals.CurrTutorialState == eTutorialStates.MODESEL_ALLMODES_UNLOCK || Globals.CurrTutorialState == eTutorialStates.UPGRADE_FTUE_END)))
            {
                Globals.bIsInboxTutorialActive = false;
            }
        }
    }

    private void InitBlobShadows()
    {
        string _blobshadow_path;
        // Custom robots share one shadow prefab; other robots load a prefab named after the robot,
        // e.g. robot name R gives "robots_ab/R/robot_blobshadows/R_blobshadows".
        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
        {
            _blobshadow_path = "robots_ab/custom_robot/robot_blobshadows/custom_robot_blobshadows";
        }
        else
        {
            _blobshadow_path = "robots_ab/" + SecureData.UserData.Instance.SelectedRobot.RobotName + "/robot_blobshadows/" + SecureData.UserData.Instance.SelectedRobot.RobotName + "_blobshadows";
        }
        // The prefab must load; Instantiate on a missing asset fails before any foot is wired.
        GameObject blobShadow_prefab = (GameObject)Instantiate(AssetBundles.LoadResource(_blobshadow_path, null, typeof(GameObject)));

        // Both feet are wired while the shadow object is still unparented; it is attached under
        // the selected robot only after that.
        SetLeftFootBlobShadows(blobShadow_prefab, m_transUserSelectedRobot);
        SetRightFootBlobShadows(blobShadow_prefab, m_transUserSelectedRobot);

        blobShadow_prefab.transform.parent = m_transUserSelectedRobot;
    }

    private void SetLeftFootBlobShadows(GameObject BlobShadowGO, Transform RobotTransform)
    {
        // The shadow prefab must have a child named "ShadowBlobLFoot" with a BlobShadow component;
        // Transform.Find returns null when the child is missing, and reading .gameObject then
        // throws.
        GameObject blobShadow_LFoot = BlobShadowGO.transform.Find("ShadowBlobLFoot").gameObject;
        Transform leftFoot;
        // Picks the bone by robot name: if the lowercased transform name contains "metro", the
        // "Metro L Foot" bone is used, otherwise "Robot L Foot".
        if (RobotTransform.name.ToLower().Contains("metro"))
        {
            leftFoot = Utility.FindTransform(RobotTransform, "Metro L Foot");
        }
        else
        {
            leftFoot = Utility.FindTransform(RobotTransform, "Robot L Foot");
        }
        // Gives the shadow both the foot bone and the robot root to work with.
        BlobShadow blobshadow_L = blobShadow_LFoot.GetComponent<BlobShadow>();
        blobshadow_L.footTransform = leftFoot;
        blobshadow_L.RobotTrans = RobotTransform;


    }
    private void SetRightFootBlobShadows(GameObject BlobShadowGO, Transform RobotTransform)
    {
        // Mirrors the left-foot setup with the "ShadowBlobRFoot" child and the right foot bone.
        GameObject blobShadow_RFoot = BlobShadowGO.transform.Find("ShadowBlobRFoot").gameObject;
        Transform RightFoot;
        if (RobotTransform.name.ToLower().Contains("metro"))
        {
            RightFoot = Utility.FindTransform(RobotTransform, "Metro R Foot");
        }
        else
        {
            RightFoot = Utility.FindTransform(RobotTransform, "Robot R Foot");
        }
            

        BlobShadow blobshadow_R = blobShadow_RFoot.GetComponent<BlobShadow>();
        blobshadow_R.footTransform = RightFoot;
        blobshadow_R.RobotTrans = RobotTransform;
    }

    public void CheckForNewArena()
    {
        // Does nothing unless the user owns a new robot.
        if (!SecureData.UserData.Instance.bOwnedNewRobot())
        {
            return;
        }

        bool showNewArena = false;

        // When this preference is 1, the arena is always switched, skipping the random and
        // fight-count rules below.
        if (CustomPlayerPref.GetInt("FirstFightAfterPurchasingNewRobots") == 1) //Flag to force a new arena after buying a new robot
        {
            showNewArena = true;
        }
        switch (FightDetails.Instance.m_eGamemodePlayed)
        {
            case eGameModes.TOURNAMENT:
                // In tournaments, the last fight of the current tier never switches arena, even
                // when the forced flag is set.
                if (!FightAnalysisData.Instance.IsCurrentTierTournamentLastFight)
                {
                    // A float draw over [1, 101] falls below 50 about 49 times in 100, so roughly
                    // half of eligible fights switch arena.
                    float rand = UnityEngine.Random.RandomRange(1.0f, 101f);
                    if (rand < 50 || showNewArena)
                    {
                        SetNewArena();
                    }
                }
                break;
            case eGameModes.FREESPARRING:
                float rand1 = UnityEngine.Random.RandomRange(1.0f, 101f);
                if (rand1 < 50 || showNewArena)
                {
                    SetNewArena();
                }
                break;
            case eGameModes.LADDER:
                // In ladder mode the arena switches on every fight number divisible by 4 (4, 8,
                // 12, and also 0), or when forced; other game modes never switch here.
                if ( (FightAnalysisData.Instance.LadderFightNo % 4) == 0 || (showNewArena))
                {
                    SetNewArena();
                }
                break;
        }
    }
    /// <summary>
    /// Only records the next level and loading style in Globals; no scene is loaded by this method.
    /// </summary>
    private void SetNewArena()
    {
        string arena = "arena_jungle";
        Globals.eCurrLoadingType = eLoadingType.LOADING2;
        Globals.NextLeveltoLoad = arena;
        // Clears the forced-switch flag after one use, so later fights go back to the random or
        // count rules.
        if (CustomPlayerPref.GetInt("FirstFightAfterPurchasingNewRobots") == 1)
        {
            CustomPlayerPref.SetInt("FirstFightAfterPurchasingNewRobots", 0); //Update OTA Flag for First Fight after buying new Robots
        }
    }


    public ChCategory GetSelectedCat()
    {
        List<ChCategory> allCats = ChallengesInfo.Instance.GetChCategories();
        // ChStaticData.m_CHCatSelected must be a valid index; the List indexer throws when it is
        // out of range.
        return allCats[ChStaticData.m_CHCatSelected];
    }

    public ChChallenge GetSelectedCh()
    {
        List<ChCategory> allCats = ChallengesInfo.Instance.GetChCategories();
        List<ChChallenge> allChs = allCats[ChStaticData.m_CHCatSelected].GetAllChallenges();
        // The challenge is looked up by m_CHSelectedChKey inside the selected category.
        return allCats[ChStaticData.m_CHCatSelected].GetChallenge(ChStaticData.m_CHSelectedChKey);
    }
    public ChChallenge GetTimeBasedChallenge(string id)
    {
        List<ChCategory> allCats = ChallengesInfo.Instance.GetChCategories();
        // Searches categories in order and returns the first match; returns null when no category
        // has a challenge with this id.
        for (int i = 0; i < allCats.Count; i++)
        {
            ChChallenge mes = allCats[i].GiveTimeBasedChallenge(id);
            if (mes != null)
                return mes;
        }
        return null;
    }

    public ChFight GetSelectedFt()
    {
        List<ChFight> allfts = GetSelectedCh().GetAllFights();
        // m_CHFtSelected indexes the fights of the challenge chosen by GetSelectedCh.
        return allfts[ChStaticData.m_CHFtSelected];
    }

    public void RequestForRematch()
    {
        // Passes null as the clicked button, running the same fight-start code as a tap on the
        // fight button.
        obj_ChFightsScreen.ClickedFightButton(null);
    }

    /// ////CH
    public float GetChCompletionPercentage()
    {
        //out of 100%
        float maxStars = 0;
        float currStars = 0;
        List<ChCategory> allCats = ChallengesInfo.Instance.GetChCategories();
        for (int i = 0; i < allCats.Count; i++)
        {
            //Get all Challenges in a single cat.
            List<ChChallenge> allChs = allCats[i].GetAllChallenges();
            for (int j = 0; j < allChs.Count; j++)
            {
                //Get all fights in a single challenge.
                List<ChFight> allfts = allChs[j].GetAllFights();
                // Each fight is worth up to 3 stars: two challenges with 4 and 2 fights give 18
                // possible stars, and 9 won stars give 50.
                maxStars += allfts.Count * 3;

                for (int k = 0; k < allfts.Count; k++)
                {
                    // Stars won are read from challenge preferences by challenge key and fight
                    // index.
                    currStars += ChPrefs.RewardsWonForFight(allChs[j].m_Key, k);
                }
            }
        }
        // When there are no fights at all, both sums are 0 and the float division yields NaN
        // instead of throwing.
        float completionPercent = (currStars * 100) / maxStars;

        // The challenge text data is unloaded after the result has been computed, so the returned
        // value is not affected.
        ChallengesInfo.Instance.UnloadTextFileData();
        return completionPercent;
    }

    public float GetTagCompletionPercentage()
    {
        float returnValue = 0.0f;

        // Init runs first so that noOfFights and the checkpoints are available before they are
        // read.
        TagProgressionController.Init();
        int reach = 0;
        int totalReach = 0;
        // Array index i is cast to eTagLadderType, so the ladder enum order must match the order
        // of noOfFights.
        for (int i = 0; i < TagProgressionController.Instance.noOfFights.Length; i++)
        {
            reach += TagProgressionController.Instance.GetLadderCheckPoint((eTagLadderType)i);
            totalReach += TagProgressionController.Instance.noOfFights[i];
        }
        // Checkpoints reached over total fights across all ladders: checkpoints 5 and 10 against
        // 10 and 20 fights give 15/30 = 50.
        returnValue = (100.0f * reach) / totalReach;

        return returnValue;
    }
    /// ///CH End
    //************* Challenge_Screen_New *********************
    public void ShowChallengesScreen(string aS)
    {
        #region NEW
        // Builds the preview robot only if none exists, from the custom robot data or from the
        // robot name, so later calls reuse it until OpenStore or ShowProfileScreen clears it.
        if (m_objCustomRobot == null)
        {
            if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
            {
                m_objCustomRobot=new CustomRobot(SecureData.UserData.Instance.SelectedRobot.CustomRobotData, Globals.BYORCubemapName, false, false, true, true);

            }
            else
            {
                m_objCustomRobot = new CustomRobot(SecureData.UserData.Instance.SelectedRobot.RobotName, Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
            }
        }
        // For any name not listed below, only the robot setup above runs and no screen changes.
        switch (aS)
        {
            case "challenge_mode_selection":
                m_strCurrentScreenName = "challenge_mode_selection";
                // Mode selection and the challenge list use the arena camera; the fights and
                // reward screens use the other camera.
                ActivateArenaCam();
                obj_UserDataScreen.ShowScreen(0, 0);
                obj_ChallengeModeSelection.ShowScreen(0, 0);
                // Recording the current screen here is what OpenStore and ShowProfileScreen later
                // read for their return index and sub-index.
                m_objCurrentScreen = obj_ChallengeModeSelection;
                obj_UserDataScreen.ActivateGachaInventoryBtn();
                break;
            ////////*************************************
            case "challenge_screen_new":
                m_strCurrentScreenName = "challenge_screen_new";
                ActivateArenaCam();
                obj_UserDataScreen.ShowScreen(0, 0);
                obj_ChallengesScreen.ShowScreen(0, 0);
                m_objCurrentScreen = obj_ChallengesScreen;
                obj_UserDataScreen.ActivateGachaInventoryBtn();
                break;
            ////////*************************************

            // ui of choosing a fight inside a challenge
            case "challenge_fights_screen":
                m_strCurrentScreenName = "challenge_fights_screen";

                ActivateOtherCam();
                obj_UserDataScreen.ShowScreen(0, 0);
                obj_ChFightsScreen.ShowScreen(0, 0);
                m_objCurrentScreen = obj_ChFightsScreen;
                obj_UserDataScreen.ActivateGachaInventoryBtn();
                break;
            // ui of rewards
            case "challenge_reward_screen":
                m_strCurrentScreenName = "challenge_reward_screen";
                ActivateOtherCam();

                obj_ChRewardScreen.ShowScreen(0, 0);
                obj_UserDataScreen.ShowScreen(0, 0);
                // The reward screen hides the back button and, unlike the other three screens,
                // does not turn on the gacha inventory button.
                obj_UserDataScreen.HideBackButton();
                m_objCurrentScreen = obj_ChRewardScreen;
                break;
        }
        #endregion
    }

    /// <summary>
    /// Snapshot
    /// </summary>
    // Take snapshot for Robot Icon
    public void TakeSnapShot(int slot_no)
    {
        // The slot is stored on the controller before the snap, so code reading m_SelectedSlot
        // sees the slot being captured.
        m_SelectedSlot = slot_no;
        m_objSnapShotCam.TakeSnap(m_SelectedSlot);
    }
    public void TakeIconSnapShot(int slot_no)
    {
        // Same slot bookkeeping as TakeSnapShot, but the capture goes through the icon snapshot
        // camera.
        m_SelectedSlot = slot_no;
        m_objIconSnapShotCam.TakeSnap(m_SelectedSlot);
    }
}
