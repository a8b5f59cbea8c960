/*
 * Defines plain records for tickets, friends and scores, and a singleton that posts the game's
 * social events. The singleton's methods build localized text with BaseScreen.GetValueText or a
 * page address from an event's name, then hand it to MyFaceBook.Instance as a newsfeed message, a
 * story share or a share popup. Every posting method first checks the internet connection and the
 * session, and does nothing if either fails.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

#region SHARING_POSTING
//========================================================================================================
public class Ticket
{
    #region Variable Declaration
    /// <summary>
    /// Sender and receiver each have an id, first and last name, and a picture address.
    /// </summary>
    public string from_fb_id;
    public string from_first_name;
    public string from_last_name;
    public string from_pic_url;

    public string to_fb_id;
    public string to_first_name;
    public string to_last_name;
    public string to_pic_url;

    public eTicketType type;
    public string status;
    #endregion
}

public class FriendInfo
{
    #region Variable Declaration
    public string id;
    public string first_name;
    public string last_name;
    public string picURL;
    public string email;
    /// <summary>
    /// Stays null until a picture texture is assigned; rank defaults to 0.
    /// </summary>
    public Texture2D pic = null;
    /// <summary>
    /// The score is held as text, as it is in Score.
    /// </summary>
    public string score;
    public int rank = 0;
    public string newsfeed;
    public bool isGiftSent = false;
    #endregion
}
/// <summary>
/// A smaller record holding only an id, a text score and a rank.
/// </summary>
public class Score
{
    #region Variable Declaration
    public string id;
    public string score;
    public int rank = 0;
    #endregion
}
public class FBFeedsEventHandler //Events
{
    /// <summary>
    /// Created lazily by Instance on first access; the private constructor makes Instance the only
    /// way to get one.
    /// </summary>
    private static FBFeedsEventHandler m_objInstance;

    private FBFeedsEventHandler()
    {
    }
    
    public static FBFeedsEventHandler Instance
    {
        get
        {
            if (m_objInstance == null)
            {
                m_objInstance = new FBFeedsEventHandler();
            }
            return m_objInstance;
        }
    }

    #region Email & Tickets Delcaration
    public void PostFBNewsFeed_BUY_ROBOT(string strPurchasedRobot)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            // Looks up a localized template by key and fills it with the upper-cased robot name. A
            // single space is prefixed to every newsfeed message.
            MyFaceBook.Instance.SubmitNewsfeed(" " + String.Format(BaseScreen.GetValueText("FBFeed_BUY_ROBOT"), strPurchasedRobot.ToUpper()));
        }
    }

    public void PostFBNewsFeed_WIN_TOURNAMENT_FIGHT(string strOpponentRobot)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            MyFaceBook.Instance.SubmitNewsfeed(" " + String.Format(BaseScreen.GetValueText("FBFeed_WIN_TOURNAMENT_FIGHT"), strOpponentRobot.ToUpper()));
        }
    }

    public void PostNewsFeed_WIN_LADDER_FIGHT(int eLadderTier, int iLadderFightNo)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            // The tier's display name comes from a second lookup keyed by its number; for example,
            // tier 2 reads key "2_fullname_text". The fight number is passed as text.
            MyFaceBook.Instance.SubmitNewsfeed(" " + String.Format(BaseScreen.GetValueText("FBFeed_WIN_LADDER_FIGHT"), BaseScreen.GetValueText(eLadderTier.ToString() + "_fullname_text"), iLadderFightNo.ToString()));
        }
    }

    public void PostNewsFeed_BUY_ROBOT_DECAL(string strRobot)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            MyFaceBook.Instance.SubmitNewsfeed(" " + String.Format(BaseScreen.GetValueText("FBFeed_BUY_ROBOT_DECAL"), strRobot.ToUpper()));
        }
    }

    public void PostNewsFeed_BEAT_FRIEND_LOCALMP(string oppFriendName)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            MyFaceBook.Instance.SubmitNewsfeed(" " + String.Format(BaseScreen.GetValueText("FBFeed_BEAT_FRIEND_LOCALMP"), oppFriendName));
        }
    }

    public void PostNewsFeed_LEVEL_UP(int iNewLvlNo)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            MyFaceBook.Instance.SubmitNewsfeed(" " + String.Format(BaseScreen.GetValueText("FBFeed_LEVEL_UP"), iNewLvlNo.ToString()));
        }
    }

    public void PostNewsFeed_UNLOCK_ACHIEVEMENT(eAchievement eACH_ID, int iTotalAchUnlocked)
    {
        // The name is taken from the enum member one above eACH_ID and is computed even when
        // nothing is posted. For example, an id with value 4 uses the name of the member with
        // value 5.
        string achName = ((eAchievement)(eACH_ID + 1)).ToString();

        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            // The format arguments are the upper-cased localized achievement name, the unlocked
            // count and the constant 91.
            MyFaceBook.Instance.SubmitNewsfeed(" " + 
                String.Format(BaseScreen.GetValueText("FBFeed_UNLOCK_ACHIEVEMENT"), BaseScreen.GetValueText(achName).ToUpper(), iTotalAchUnlocked, 91));
        }
    }

    public void PostNewsFeed_UNLOCK_HALL_OF_FAME(eHallofFame eHOF_ID, int iTotalHoFUnlocked)
    {
        // The key is "Hof" followed by the id's value plus one; for example, value 0 gives "Hof1".
        string hoFName = "Hof" + ((int)(eHOF_ID + 1)).ToString();

        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            MyFaceBook.Instance.SubmitNewsfeed(" " +
                String.Format(BaseScreen.GetValueText("FBFeed_UNLOCK_HALL_OF_FAME"), 
                BaseScreen.GetValueText(hoFName), 
                iTotalHoFUnlocked,
                6));
        }
    }

    private static string robot_url = "http://www.gamestudio.example/realsteelchampions/facebook/robot.php?name=";
    private static string tier_url = "http://www.gamestudio.example/realsteelchampions/facebook/tier.php?name=";
    private static string ladder_url = "http://www.gamestudio.example/realsteelchampions/facebook/ladder.php?name=";
    private static string robot_decal_url = "http://www.gamestudio.example/realsteelchampions/facebook/robot_decal.php?name=";
    private static string hof_url = "http://www.gamestudio.example/realsteelchampions/facebook/hof.php?name=";
    private static string achievement_url = "http://www.gamestudio.example/realsteelchampions/facebook/achievement.php?name=";

    public void FBWallPosting_BUY_ROBOT(string strPurchasedRobot)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            // Story shares pass an action, an object type and a page address ending in the item's
            // name, here the lower-cased robot name.
            MyFaceBook.Instance.FacebookStorySharing("own", "robot", robot_url + strPurchasedRobot.ToLower());
        }
    }

    public void FBWallPosting_FINISH_TOURNAMENT(int tier, string strTournBossName, string myRobotName)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            // The address ends with the tier number; for example, tier 3 gives a name of 3.
            MyFaceBook.Instance.FacebookStorySharing("complete", "tier", tier_url + tier.ToString().ToUpper());
        }
    }

    public void FBWallPosting_FINISH_LADDER(string myRobotName, int eLadderTier)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {            
            MyFaceBook.Instance.FacebookStorySharing("complete", "ladder", ladder_url + eLadderTier.ToString().ToUpper());
        }
    }

    public void FBWallPosting_BUY_DECAL(string myRobotName, eCustomizationDecal decal)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            // The name joins the lower-cased robot name and the lower-cased decal name with an
            // underscore.
            MyFaceBook.Instance.FacebookStorySharing("revamp", "robot_decal", robot_decal_url + myRobotName.ToLower() + "_" + decal.ToString().ToLower());
        }
    }

    public void FBWallPosting_UNLOCK_HALL_OF_FAME(eHallofFame eHOF_ID)
    {
        string hoFName = "Hof" + ((int)(eHOF_ID + 1)).ToString();

        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            // The address ends with the lower-cased enum member name of eHOF_ID.
            MyFaceBook.Instance.FacebookStorySharing("achieve", "hall_of_fame", hof_url + eHOF_ID.ToString().ToLower());
        }
    }

    public void FBWallPosting_UnlockAchievement(eAchievement achID)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            MyFaceBook.Instance.FacebookStorySharing("earn", "achievement", achievement_url + achID.ToString().ToLower());
        }
    }

    public void FBShareWallPosting_ACHIEVEMENTS(int iTotalAchUnlocked)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            // Opens a share popup with a link built from the unlocked count and 91, a localized
            // title, text filled with the same two numbers, and an icon image.
            MyFaceBook.Instance.FacebookWallPostingPopup("http://www.gamestudio.example/realsteelchampions/canvas/2_" + iTotalAchUnlocked.ToString() + "_" + 91.ToString(),
                                        BaseScreen.GetValueText("FBShareWallPosting_ACHIEVEMENTS_Title"),
                                        String.Format(BaseScreen.GetValueText("FBShareWallPosting_ACHIEVEMENTS_Text"), iTotalAchUnlocked, 91),
                                        "http://social.gamestudio.example/Facebook/rschampions/rsc_icon.png");
        }
    }

    public void FBShareWallPosting_HALL_OF_FAME(int iTotalHoFUnlocked)
    {
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            // Same popup shape as the achievements share, with the hall of fame count and 6.
            MyFaceBook.Instance.FacebookWallPostingPopup("http://www.gamestudio.example/realsteelchampions/canvas/3_" + iTotalHoFUnlocked.ToString() + "_" + 6.ToString(),
                                        BaseScreen.GetValueText("FBShareWallPosting_HALL_OF_FAME_Title"),
                                        String.Format(BaseScreen.GetValueText("FBShareWallPosting_HALL_OF_FAME_Text"), iTotalHoFUnlocked, 6),
                                        "http://social.gamestudio.example/Facebook/rschampions/rsc_icon.png");
        }
    }

    public void FBWallPosting_SHARE_TROPHYUNLOCKED(string aRobotName)
    {
        // The message is built from the localized template and the robot name before the
        // connection and session are checked.
        string message = String.Format(BaseScreen.GetValueText("FBWallPosting_UNLOCK_ROBOT_TROPHY_Text"), aRobotName);
        if (Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
        {
            MyFaceBook.Instance.FacebookWallPostingPopup("http://social.partnerstudio.example/Facebook/wrb/wrb_trophy_icon.png",
                                                                                BaseScreen.GetValueText("FBWallPosting_UNLOCK_ROBOT_TROPHY_Title"),
                                                                                message,
                                                                                "http://social.gamestudio.example/Facebook/rschampions/rsc_icon.png");
        }
    }

    #endregion
}
#endregion
