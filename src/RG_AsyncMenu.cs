/*
 * Draws and drives a multi-screen test menu for the asynchronous multiplayer layer using Unity's
 * immediate-mode GUI. Start makes the first component the singleton, works out a scaled layout
 * from a 960x640 reference, loads fonts and textures, precomputes every Rect and opens the main
 * menu. Each OnGUI pass builds the styles once, then draws a popup, a wait box or the screen
 * picked by currentScreen. Button clicks call RG_AsyncMultiplayer and RG_AsyncController and
 * switch screens through ShowScreen, which records prevScreen for Escape navigation. The layout
 * Rects, the styles and ScrollPos are shared by all screens.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using RG_Async;

/// <summary>
/// One instance lives across scene loads; a later instance removes its own component in Start, so
/// Init and Instance always refer to the first one.
/// </summary>
public class RG_AsyncMenu : MonoBehaviour
{
    public static MyFaceBook myfacebook;

    /// <summary>
    /// Corners and centre of screenRect, set by CalculateScreenParams. AdjustDimensions places most
    /// Rects relative to these, so they must be computed first.
    /// </summary>
    private Vector2 AnchorLeftTop, AnchorRightTop, AnchorLeftBottom, AnchorRightBottom, AnchorCenter;

    /// <summary>
    /// Screen size in pixels, captured once in CalculateScreenParams; the first x and y of
    /// PopupBoxArea also read it.
    /// </summary>
    private float ScreenWidth, ScreenHeight;

    /// <summary>
    /// Every GUIStyle stays null until the first OnGUI, because ConfigStyles copies them from
    /// GUI.skin, which Unity only allows inside OnGUI; each style is then built once.
    /// </summary>
    private GUIStyle buttonStyle_1, buttonStyle_2, buttonStyle_3, buttonStyle_4, buttonStyle_5, buttonStyle_6;
    private GUIStyle boxStyle_1, boxStyle_2, boxStyle_3, boxStyle_4, boxStyle_5, boxStyle_6, popUpBoxStyle, popUpTitleBoxStyle;
    private GUIStyle textStyle_1, textStyle_2, textStyle_3, textStyle_4, textFieldStyle_1, popupTextStyle;
    private GUIStyle scrollBgStyle, scrollThumbStyle;

    private Texture2D bt_normal, bt_ro,text_bg;
    private Texture2D bt_fb_login, bt_fb_logout;
    private Texture2D bt_gp_login, bt_gp_logout;
    private Font font_regular, font_bold;

    /// <summary>
    /// baseScreen is the 960x640 reference space that every GetWidth and GetHeight literal is
    /// written in; CalculateScreenParams replaces screenRect and fullScreenRect.
    /// </summary>
    private Rect baseScreen = new Rect(0,0,960,640), screenRect = new Rect(0, 0, 960, 640), fullScreenRect = new Rect(0, 0, 960, 640);
    /// <summary>
    /// widthMulFac and heightMulFac scale the reference to the real screen (clamped to 0.5..15),
    /// fontMulFac sizes fonts, and wMulFac and hMulFac scale layout literals through GetWidth and
    /// GetHeight.
    /// </summary>
    private float widthMulFac = 1f, heightMulFac = 1f, fontMulFac = 1, wMulFac = 1, hMulFac = 1;

    //Main Menu Screen Layout
    private Rect MultiplayerBtRect, FacebookLoginRect, GooglePlusLoginRect;
    private Rect TitleTextRect, TextFieldRect, GoBtRect;
    private Rect PleaseWaitRect;

    //Home Screen Rects
    private Rect BackBtRect, NextBtRect;
    private Rect BgRect, FightHistoryBgRect, HighLightRect, ProfileBtRect, PvpBtRect, LeaderboardsBtRect, LinkAccountsBtRect,NotificationsBtRect, NotificationBadgeRect;
    private Rect SessionBgRect, RevengeBtRect, PicRect;
    private Rect ProfileTextRect, ProfilePicRect;
    private Rect EventsBtRect, RandomBtRect, FriendsBtRect;
    /// <summary>
    /// Row templates for the scrolling lists: each list screen copies UserBtRect, UserFightBtRect
    /// and UserPicRect and moves the copies down once per row.
    /// </summary>
    private Rect Event_1bt_rect, UsersBgRect, UserBtRect, UserFightBtRect, UserPicRect, YouBtRect, YouPicRect, RetryBtRect, FriendRequestBtRect;
    
    //common
    private Rect BuildVersionRect;
    private Rect LBNameRect;
    
    /// <summary>
    /// Label drawn on the highlighted tab; tab clicks set it, and so does ShowScreen for
    /// ProfileScreen.
    /// </summary>
    private string HighlightText = string.Empty;
    private string buildVersion = string.Empty;
    /// <summary>
    /// Board title chosen on the Leaderboards screen and shown above the list on LeaderboardScreen.
    /// </summary>
    private string LBName = string.Empty;
    private string titleText = string.Empty;

    [HideInInspector]
    public bool bShowIndicator = false, bShowWelcomeMessage = false;
    [HideInInspector]
    public eMenuScreens currentScreen = eMenuScreens.None, prevScreen = eMenuScreens.None;

    /// <summary>
    /// Fixed palette: bg_colour fills the page background (and, at 0.6 alpha, the busy overlay),
    /// and the text colours feed the styles built in ConfigStyles.
    /// </summary>
    Color bg_colour = new Color(0.9764706f, 0.96862745f, 0.9098039f);
    Color text_colour_black = new Color(0.13333334f, 0.13333334f, 0.13333334f);
    Color text_colour_green = new Color(0.38039216f, 0.6431373f, 0.2509804f);
    Color text_colour_grey = new Color(0.43137255f, 0.43137255f, 0.43137255f);

    /// <summary>
    /// Scroll offset shared by every list screen; ShowScreen and LogOut reset it to zero so a newly
    /// shown list starts at the top.
    /// </summary>
    Vector2 ScrollPos = Vector2.zero;
    /// <summary>
    /// The logout button Rect is in raw pixels and is not scaled by GetWidth or GetHeight.
    /// </summary>
    Rect LogoutBtRect = new Rect(20,20,64,64);

    /// <summary>
    /// Leaderboard id passed to GetGameScores for the Global board, and used as the fallback when a
    /// league has no leaderboard configuration.
    /// </summary>
    private const string GlobalLeaderboardId = "69fc3731d15a40c098b06858429594c3";

    /// <summary>
    /// Chooses which branch of the OnGUI switch draws; None is the state before Start and also
    /// marks "no previous screen" for Escape handling.
    /// </summary>
    public enum eMenuScreens
    {
        None = 0,
        MainMenuScreen = 1,
        LoginScreen = 2,
        CreateUserNameScreen = 3,
        VerifyLoginScreen = 4,
        HomeScreen = 5,
        ProfileScreen = 6,
        MatchMakingScreen = 7,
        //PVP screens
        EventsScreen = 8,
        FriendsScreen = 9,
        UserSelectionScren = 10,
        VsScreen = 11,
        IngameScreen = 12,
        SessionsScreen = 13,
        Leaderboards = 14,
        LeaderboardScreen = 15,
        LinkAccountsScreen = 16,
        NotificationsScreen = 17,
        RewardsScreen = 18,
        SelectProfileScreen = 19,
        Max = 20
    }
    /// <summary>
    /// Creates a host GameObject with this component when no instance exists. The instance field is
    /// only assigned in that component's Start, so Instance stays null until that Start has run.
    /// </summary>
    public static void Init()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("RG_Menu");
            go.AddComponent<RG_AsyncMenu>();
        }
    }
    /// <summary>
    /// Returns the singleton set in Start, or null before any component has started.
    /// </summary>
    public static RG_AsyncMenu Instance
    {
        get
        {
            
            return instance;
        }
    }
    #region Helper_Functions
    /// <summary>
    /// Scales a length from the 960x640 reference by wMulFac; with wMulFac 1.5, GetWidth(440) gives
    /// 660 pixels. GetHeight does the same with hMulFac.
    /// </summary>
    private float GetWidth(float w)
    {
        return w * wMulFac;
    }
    private float GetHeight(float h)
    {
        return h * hMulFac;
    }
    void InitialiseFacebookHandler()
	{
		MyFaceBook myfacebook = MyFaceBook.Instance;
	}

    /// <summary>
    /// Derives the scaled drawing area from the screen size. Trace for 1920x1080: widthMulFac 2 and
    /// heightMulFac 1.6875; fontMulFac 1 + 2 * 0.09 = 1.18; cx 480 and cy 220; screenRect = (240,
    /// 110, 1920 - 480 = 1440, 1080 - 220 = 860); wMulFac 1440 / 960 = 1.5 and hMulFac 860 / 640 =
    /// 1.34375.
    /// </summary>
    void CalculateScreenParams()
    {
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;

        widthMulFac = ScreenWidth / baseScreen.width;
        heightMulFac = ScreenHeight / baseScreen.height;

        // Clamps both factors to the range 0.5..15 before they are used for fonts and for the
        // screenRect size.
        float mFacMax = 15;
        if (widthMulFac > mFacMax) { widthMulFac = mFacMax; }
        else if (widthMulFac < 0.5f) { widthMulFac = 0.5f; }

        if (heightMulFac > mFacMax) { heightMulFac = mFacMax; }
        else if (heightMulFac < 0.5f) { heightMulFac = 0.5f; }

        // Fonts follow the width but grow slowly above 1: a width factor of 2 gives 1.18, and any
        // result above 3 is capped at 3. Below 1 the font factor equals the width factor, e.g.
        // 0.833 on an 800-pixel-wide screen.
        fontMulFac = widthMulFac;

        if (widthMulFac > 1.0f)
            fontMulFac = 1.0f + widthMulFac * 0.09f;

        if (fontMulFac > 3)
            fontMulFac = 3;

        // Half of the space beyond the reference size. Screens smaller than 960x640 get 0, so
        // screenRect then starts at the origin and equals the scaled reference, e.g. 800x480 at
        // factors 0.833 and 0.75.
        float cx = (ScreenWidth - baseScreen.width) / 2.0f, cy = (ScreenHeight - baseScreen.height) / 2.0f;
        if (cx < 0) cx = 0;
        if (cy < 0) cy = 0;

        // Covers the whole screen; OnGUI fills it with the page background box each pass.
        fullScreenRect = new Rect(0, 0, ScreenWidth, ScreenHeight);

        // Insets by cx/2 and cy/2 on each side, which leaves a quarter of the surplus as margin on
        // each side; at 1920 wide the surplus is 960, so each margin is 240.
        screenRect = new Rect(
        baseScreen.x + cx/2,//left 
        baseScreen.y + cy /2,//top 
        (baseScreen.width * widthMulFac) - 2 * ( (baseScreen.x + cx/2))  ,
        (baseScreen.height * heightMulFac ) -  2 * ( (baseScreen.y + cy/2)) );

        AnchorLeftTop = new Vector2(screenRect.x, screenRect.y);
        AnchorLeftBottom = new Vector2(screenRect.x, screenRect.y + screenRect.height);
        AnchorRightTop = new Vector2(screenRect.x + screenRect.width, screenRect.y);
        AnchorRightBottom = new Vector2(screenRect.x + screenRect.width, screenRect.y + screenRect.height);
        AnchorCenter = new Vector2(screenRect.x + screenRect.width / 2.0f, screenRect.y + screenRect.height / 2.0f);

        // Layout factors come from the inset screenRect rather than the raw screen, so Rects sized
        // with GetWidth and GetHeight fit inside the margins.
        wMulFac = screenRect.width / baseScreen.width;
        hMulFac = screenRect.height / baseScreen.height;

        RG_ExternDeclarations.NativeLog("Screen := " + ScreenWidth + " x " + ScreenHeight, RG_ExternDeclarations.LogType.Normal);
        RG_ExternDeclarations.NativeLog("cx := " + cx + " cy := " + cy,RG_ExternDeclarations.LogType.Normal);
        RG_ExternDeclarations.NativeLog("screenRect := " + screenRect, RG_ExternDeclarations.LogType.Normal);
        RG_ExternDeclarations.NativeLog("widthMulFac := " + widthMulFac + " heightMulFac := " + heightMulFac, RG_ExternDeclarations.LogType.Normal);
        RG_ExternDeclarations.NativeLog("wMulFac := " + wMulFac + " hMulFac := " + hMulFac, RG_ExternDeclarations.LogType.Normal);
    }
    /// <summary>
    /// Switches the drawn screen and records the one being left in prevScreen. It also resets the
    /// shared scroll offset and runs entry actions for some screens. Callers that want a different
    /// prevScreen, such as the Escape handler, overwrite it after this returns.
    /// </summary>
    public void ShowScreen(eMenuScreens newScreen)
    {
        ScrollPos = Vector2.zero;

        prevScreen = currentScreen;
        currentScreen = newScreen;
        
        if (currentScreen == eMenuScreens.ProfileScreen)
        {
            HighLightRect = ProfileBtRect;
            HighlightText = "Profile";
            // The welcome popup opens at most once per time the flag is set and never while
            // another popup is open; the flag is cleared first so later visits to the profile skip
            // it.
            if (bShowWelcomeMessage && !bShowPopup)
            {
                bShowWelcomeMessage = false;
                ConfigurePopup("Welcome Back!! " + RG_AsyncMultiplayer.UserName, "Alert");
            }
        }
        else if (currentScreen == eMenuScreens.IngameScreen)
        {
            // Random.Range with int arguments excludes the maximum, so score is 10..999 and frand
            // is a whole number 1..99. The values 51..99 (49 of 99) give Win and 1..50 give Loss.
            score = UnityEngine.Random.Range(10, 1000);

            float frand = UnityEngine.Random.Range(1,100);
            fightResult = frand > 50 ? RG_AsyncMultiplayer.RG_Result_Type.Win : RG_AsyncMultiplayer.RG_Result_Type.Loss;
        }
        else if (currentScreen == eMenuScreens.UserSelectionScren)
        {
            // Requests a fresh user list each time the user-selection screen opens; that screen
            // draws whatever RG_AsyncMultiplayer.UserList holds at each pass.
            RG_AsyncMultiplayer.Instance.GetUsers(5,null,null);
        }
    }
    #endregion

    #region GUI_Functions
    /// <summary>
    /// Builds a solid-colour texture by filling width*height pixels and uploading them with Apply.
    /// Every caller asks for 2x2 (4 pixels), which GUI styles stretch over the whole control.
    /// </summary>
    private Texture2D MakeTex(int width, int height, Color col)
    {
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; i++)
            pix[i] = col;
        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();
        return result;
    }
    /// <summary>
    /// Builds every GUIStyle once, guarded by bConfigStyles and by each style's null check. It has
    /// to run inside OnGUI because it copies from GUI.skin, and after AdjustDimensions because
    /// popupTextStyle takes its width from PopupBoxArea. Font sizes use the fontMulFac from Start
    /// and are not recomputed later.
    /// </summary>
    void ConfigStyles()
    {
        if (!bConfigStyles)
        {
            if (buttonStyle_1 == null)
            {
                buttonStyle_1 = new GUIStyle(GUI.skin.button);
                buttonStyle_1.normal.textColor = text_colour_black;
                buttonStyle_1.active.textColor = text_colour_black;
                buttonStyle_1.hover.textColor = text_colour_black;
                buttonStyle_1.font = font_regular;
                buttonStyle_1.fontSize = (int)(25 * fontMulFac);
                // buttonStyle_1 is the standard button, with bt_normal at rest and bt_ro on press
                // and hover; most buttons use it.
                buttonStyle_1.normal.background = bt_normal;
                buttonStyle_1.active.background = bt_ro;
                buttonStyle_1.hover.background = bt_ro;

                buttonStyle_1.padding.bottom = buttonStyle_1.padding.top = buttonStyle_1.padding.right = buttonStyle_1.padding.left = 4;
            }
            if (buttonStyle_2 == null)
            {
                // buttonStyle_2 has no fixed normal background. OnGUI assigns normal.background
                // just before each use (logout, GP and FB buttons), so whichever texture was set
                // last before a Button call is the one drawn.
                buttonStyle_2 = new GUIStyle(GUI.skin.button);
                buttonStyle_2.normal.textColor = text_colour_black;
                buttonStyle_2.active.textColor = text_colour_black;
                buttonStyle_2.hover.textColor = text_colour_black;
                buttonStyle_2.font = font_regular;
                buttonStyle_2.fontSize = (int)(30 * fontMulFac);
                buttonStyle_2.active.background = bt_ro;
                buttonStyle_2.normal.background = null;
                buttonStyle_2.hover.background = null;

                buttonStyle_2.padding.bottom = buttonStyle_2.padding.top = buttonStyle_2.padding.right = buttonStyle_2.padding.left = 4;
            }
            if (buttonStyle_3 == null)
            {
                buttonStyle_3 = new GUIStyle(GUI.skin.button);
                // buttonStyle_3 is a left-aligned grey bar for list rows drawn as Box or Button.
                buttonStyle_3.normal.textColor = Color.white;
                buttonStyle_3.active.textColor = Color.white;
                buttonStyle_3.hover.textColor = Color.white;
                buttonStyle_3.font = font_regular;
                buttonStyle_3.fontSize = (int)(18 * fontMulFac);
                buttonStyle_3.active.background = bt_ro;
                buttonStyle_3.normal.background = MakeTex(2, 2, new Color32(0x5d, 0x5d, 0x5d, 0xff));
                // Hover reuses the normal fill, so list rows don't change on mouse-over.
                buttonStyle_3.hover.background = buttonStyle_3.normal.background;
                buttonStyle_3.padding.bottom = buttonStyle_3.padding.top = buttonStyle_3.padding.right = buttonStyle_3.padding.left = 4;
                buttonStyle_3.alignment = TextAnchor.MiddleLeft;
            }

            if (buttonStyle_4 == null)
            {
                // buttonStyle_4 uses the pressed texture in every state; it draws the highlighted
                // tab over the tab row.
                buttonStyle_4 = new GUIStyle(GUI.skin.button);
                buttonStyle_4.normal.textColor = text_colour_black;
                buttonStyle_4.active.textColor = text_colour_black;
                buttonStyle_4.hover.textColor = text_colour_black;
                buttonStyle_4.font = font_regular;
                buttonStyle_4.fontSize = (int)(25 * fontMulFac);
                buttonStyle_4.normal.background = bt_ro;
                buttonStyle_4.active.background = bt_ro;
                buttonStyle_4.hover.background = bt_ro;

                buttonStyle_4.padding.bottom = buttonStyle_4.padding.top = buttonStyle_4.padding.right = buttonStyle_4.padding.left = 4;
            }
            if (buttonStyle_5 == null)
            {
                // buttonStyle_5 is the green-backed style of the "+" friend-request buttons.
                buttonStyle_5 = new GUIStyle(GUI.skin.button);
                buttonStyle_5.normal.textColor = text_colour_black;
                buttonStyle_5.active.textColor = text_colour_black;
                buttonStyle_5.hover.textColor = text_colour_black;
                buttonStyle_5.font = font_regular;
                buttonStyle_5.fontSize = (int)(34 * fontMulFac);
                buttonStyle_5.normal.background = MakeTex(2, 2, text_colour_green);
                buttonStyle_5.active.background = bt_ro;
                buttonStyle_5.hover.background = bt_ro;

                buttonStyle_5.padding.bottom = buttonStyle_5.padding.top = buttonStyle_5.padding.right = buttonStyle_5.padding.left = 4;
            }
            if (buttonStyle_6 == null)
            {
                // buttonStyle_6 is red-backed and styles the pending friend-request count badge.
                buttonStyle_6 = new GUIStyle(GUI.skin.button);
                buttonStyle_6.normal.textColor = text_colour_black;
                buttonStyle_6.active.textColor = text_colour_black;
                buttonStyle_6.hover.textColor = text_colour_black;
                buttonStyle_6.font = font_regular;
                buttonStyle_6.fontSize = (int)(20 * fontMulFac);
                buttonStyle_6.normal.background = MakeTex(2, 2, Color.red);
                buttonStyle_6.active.background = bt_ro;
                buttonStyle_6.hover.background = bt_ro;

                buttonStyle_6.padding.bottom = buttonStyle_6.padding.top = buttonStyle_6.padding.right = buttonStyle_6.padding.left = 4;
            }
            if (boxStyle_1 == null)
            {
                boxStyle_1 = new GUIStyle(GUI.skin.box);
                boxStyle_1.normal.background = MakeTex(2, 2,bg_colour);
            }
            if (boxStyle_2 == null)
            {
                boxStyle_2 = new GUIStyle(GUI.skin.box);
                boxStyle_2.normal.background = MakeTex(2, 2, Color.gray);
                boxStyle_2.font = font_bold;
                boxStyle_2.fontSize = (int)(25 * fontMulFac);
                boxStyle_2.normal.textColor = text_colour_black;
                boxStyle_2.alignment = TextAnchor.MiddleCenter;
            }
            if (boxStyle_3 == null)
            {
                boxStyle_3 = new GUIStyle(GUI.skin.box);
                boxStyle_3.normal.background = MakeTex(2, 2, new Color32(0x9B, 0x9B, 0x9B, 0xFF));
                boxStyle_3.font = font_regular;
                boxStyle_3.normal.textColor = Color.white;
                boxStyle_3.fontSize = (int)(20 * fontMulFac);
            }
            if (boxStyle_4 == null)
            {
                boxStyle_4 = new GUIStyle(GUI.skin.box);
                boxStyle_4.normal.background = MakeTex(2, 2, new Color32(0x80, 0x80, 0x80, 0xFF));
                boxStyle_4.font = font_bold;
                boxStyle_4.normal.textColor = Color.white;
                boxStyle_4.fontSize = (int)(25 * fontMulFac);
                boxStyle_4.alignment = TextAnchor.UpperCenter;
            }
            if (boxStyle_5 == null)
            {
                boxStyle_5 = new GUIStyle(GUI.skin.box);
                boxStyle_5.normal.background = MakeTex(2, 2, new Color32(0x5d, 0x5d, 0x5d, 0xff));
                boxStyle_5.font = font_bold;
                boxStyle_5.normal.textColor = Color.white;
                boxStyle_5.fontSize = (int)(15 * fontMulFac);
                boxStyle_5.alignment = TextAnchor.UpperLeft;
            }
            if (boxStyle_6 == null)
            {
                // boxStyle_6 is the page background at 0.6 alpha, used for the full-screen box
                // while bShowIndicator is set.
                boxStyle_6 = new GUIStyle(GUI.skin.box);
                Color tCol = new Color(bg_colour.r, bg_colour.g, bg_colour.b, 0.6f);
                boxStyle_6.normal.background = MakeTex(2, 2, tCol);
            }
            if (popUpBoxStyle == null)
            {
                popUpBoxStyle = new GUIStyle(GUI.skin.box);
                popUpBoxStyle.normal.background = MakeTex(2, 2, new Color32(0x70, 0x70, 0x70, 0xFF));
                popUpBoxStyle.font = font_regular;
                popUpBoxStyle.normal.textColor = Color.white;
                popUpBoxStyle.fontSize = (int)(18 * fontMulFac);
            }
            if (popUpTitleBoxStyle == null)
            {
                popUpTitleBoxStyle = new GUIStyle(GUI.skin.box);
                popUpTitleBoxStyle.normal.background = MakeTex(2, 2, new Color32(0x92, 0x92, 0x92, 0xFF));
                popUpTitleBoxStyle.font = font_bold;
                popUpTitleBoxStyle.normal.textColor = Color.white;
                popUpTitleBoxStyle.fontSize = (int)(25 * fontMulFac);
                popUpTitleBoxStyle.alignment = TextAnchor.MiddleCenter;
            }
            if (textStyle_1 == null)
            {
                textStyle_1 = new GUIStyle(GUI.skin.label);
                textStyle_1.normal.textColor = text_colour_green;
                textStyle_1.font = font_bold;
                textStyle_1.fontSize = (int)(30 * fontMulFac);
                textStyle_1.hover.background = new Texture2D(2, 2);
                textStyle_1.padding.bottom = textStyle_1.padding.top = textStyle_1.padding.right = textStyle_1.padding.left = 2;
                textStyle_1.alignment = TextAnchor.UpperCenter;
            }
            if (textStyle_2 == null)
            {
                textStyle_2 = new GUIStyle(GUI.skin.label);
                textStyle_2.normal.textColor = text_colour_grey;
                textStyle_2.font = font_regular;
                textStyle_2.fontSize = (int)(18 * fontMulFac);
                textStyle_2.hover.background = new Texture2D(2, 2);
                textStyle_2.padding.bottom = textStyle_2.padding.top = textStyle_2.padding.right = textStyle_2.padding.left = 2;
                textStyle_2.alignment = TextAnchor.UpperCenter;
            }
            if (textStyle_3 == null)
            {
                textStyle_3 = new GUIStyle(GUI.skin.label);
                textStyle_3.normal.textColor = Color.white;
                textStyle_3.font = font_regular;
                textStyle_3.fontSize = (int)(22 * fontMulFac);
                textStyle_3.hover.background = new Texture2D(2, 2);
                textStyle_3.padding.bottom = textStyle_3.padding.top = textStyle_3.padding.right = textStyle_3.padding.left = 2;
            }
            if (textStyle_4 == null)
            {
                textStyle_4 = new GUIStyle(GUI.skin.label);
                textStyle_4.normal.textColor = Color.white;
                textStyle_4.font = font_bold;
                textStyle_4.fontSize = (int)(25 * fontMulFac);
                textStyle_4.hover.background = new Texture2D(2, 2);
                textStyle_4.padding.bottom = textStyle_4.padding.top = textStyle_4.padding.right = textStyle_4.padding.left = 2;
                textStyle_4.alignment = TextAnchor.UpperCenter;
            }
            if (textFieldStyle_1 == null)
            {
                textFieldStyle_1 = new GUIStyle(GUI.skin.textField);
                textFieldStyle_1.normal.textColor = text_colour_black;
                textFieldStyle_1.active.textColor = text_colour_black;
                textFieldStyle_1.normal.background = text_bg;
                textFieldStyle_1.active.background = text_bg;
                textFieldStyle_1.font = font_regular;
                textFieldStyle_1.fontSize = (int)(30 * fontMulFac);
                textFieldStyle_1.focused.textColor = text_colour_black;
                textFieldStyle_1.hover.background = new Texture2D(2, 2);
                textFieldStyle_1.padding.bottom = textFieldStyle_1.padding.top = textFieldStyle_1.padding.right = textFieldStyle_1.padding.left = 2;
            }
            if (popupTextStyle == null)
            {
                popupTextStyle = new GUIStyle(GUI.skin.label);
                popupTextStyle.font = font_bold;
                popupTextStyle.normal.textColor = Color.white;
                
                // A fixed width plus word wrap keeps long popup messages within the popup's width.
                // This reads PopupBoxArea, which AdjustDimensions fills in Start before the first
                // OnGUI.
                popupTextStyle.fixedWidth = PopupBoxArea.width;
                popupTextStyle.wordWrap = true;

                popupTextStyle.fontSize = (int)(18 * fontMulFac);
                popupTextStyle.hover.background = new Texture2D(2, 2);
                popupTextStyle.padding.bottom = popupTextStyle.padding.top = popupTextStyle.padding.right = popupTextStyle.padding.left = 2;
            }
            if (scrollBgStyle == null)
            {
                scrollBgStyle = new GUIStyle(GUI.skin.verticalScrollbar);
                scrollBgStyle.normal.background = MakeTex(2,2, new Color32(0xCC, 0xFF, 0x62, 0xFF));
                // Assigning into GUI.skin changes the vertical scrollbar for later controls drawn
                // with this skin, including the scroll views below that pass
                // GUI.skin.verticalScrollbar.
                GUI.skin.verticalScrollbar = scrollBgStyle;
            }
            if (scrollThumbStyle == null)
            {
                scrollThumbStyle = new GUIStyle(GUI.skin.verticalScrollbarThumb);
                scrollThumbStyle.normal.background = MakeTex(2, 2, text_colour_green);
                GUI.skin.verticalScrollbarThumb = scrollThumbStyle;
            }
            // Set only after all styles exist; OnGUI checks the same flag, so later passes skip
            // this method.
            bConfigStyles = true;
        }
    }

    #endregion

    #region Initialization_Functions
    /// <summary>
    /// Loads fonts and button textures from Resources by path. Resources.Load returns null for a
    /// missing asset and the "as" casts give null on a type mismatch, so a wrong path leaves the
    /// matching style without that font or background.
    /// </summary>
    void Load()
    {
        font_regular = Resources.Load("RG_AsyncRes/Fonts/Aero_Matics_Regular") as Font;
        font_bold = Resources.Load("RG_AsyncRes/Fonts/Aero_Matics_Bold") as Font;

        bt_logout = Resources.Load("RG_AsyncRes/logout") as Texture2D;
        bt_normal = Resources.Load("RG_AsyncRes/bt_normal") as Texture2D;
        bt_ro = Resources.Load("RG_AsyncRes/bt_ro") as Texture2D;
        bt_fb_login = Resources.Load("RG_AsyncRes/f_login") as Texture2D;
        bt_fb_logout = Resources.Load("RG_AsyncRes/f_logout") as Texture2D;
        bt_gp_login = Resources.Load("RG_AsyncRes/g_plus_login") as Texture2D;
        bt_gp_logout = Resources.Load("RG_AsyncRes/g_plus_logout") as Texture2D;

        text_bg = Resources.Load("RG_AsyncRes/text_bg") as Texture2D;
    }
    /// <summary>
    /// Precomputes every layout Rect from screenRect, the anchors and GetWidth/GetHeight, so
    /// CalculateScreenParams must run first. Later Rects are derived from earlier ones (BgRect,
    /// then FightHistoryBgRect, then SessionBgRect), so statement order matters. The numbers in the
    /// comments below assume a 960x640 screen, where every factor is 1 and AnchorCenter is (480,
    /// 320).
    /// </summary>
    private void AdjustDimensions()
    {
        BuildVersionRect = new Rect(screenRect.x,screenRect.y + GetHeight(1),screenRect.width, GetHeight(40));
        // GetBuildVersion returns null off Android, and concatenating null yields an empty string,
        // so the label then begins with " device id := ".
        buildVersion = GetBuildVersion() + " device id := " + RG_AsyncMultiplayer.DeviceID;

        // Text field 440 wide, centred on AnchorCenter.x; the next line replaces the constructor's
        // x. The GO button sits 20 to its right on the same row.
        TextFieldRect = new Rect(screenRect.x, screenRect.y + GetHeight(235), GetWidth(440), GetHeight(60));
        TextFieldRect.x = AnchorCenter.x - TextFieldRect.width / 2.0f;

        TitleTextRect = new Rect(screenRect.x, screenRect.y + GetHeight(25), screenRect.width, GetHeight(60));

        GoBtRect = new Rect(TextFieldRect.x + TextFieldRect.width + GetWidth(20), TextFieldRect.y , GetWidth(100), GetHeight(60));

        GooglePlusLoginRect = new Rect(screenRect.x, screenRect.y + GetHeight(336), GetWidth(190), GetHeight(40));
        GooglePlusLoginRect.x = AnchorCenter.x - GooglePlusLoginRect.width / 2.0f;

        FacebookLoginRect = new Rect(screenRect.x, screenRect.y + GetHeight(390), GetWidth(190), GetHeight(40));
        FacebookLoginRect.x = AnchorCenter.x - FacebookLoginRect.width / 2.0f;

        // The main-menu button and the please-wait box are centred on both axes; at 960x640 the
        // 325x60 button lands at (317.5, 290).
        MultiplayerBtRect = new Rect(0, 0, GetWidth(325), GetHeight(60));
        MultiplayerBtRect.x = AnchorCenter.x - MultiplayerBtRect.width / 2.0f;
        MultiplayerBtRect.y = AnchorCenter.y - MultiplayerBtRect.height / 2.0f;

        PleaseWaitRect = new Rect(0,0, GetWidth(200), GetHeight(60));
        PleaseWaitRect.x = AnchorCenter.x - PleaseWaitRect.width / 2.0f;
        PleaseWaitRect.y = AnchorCenter.y - PleaseWaitRect.height / 2.0f;

        // Main content panel of 920x450, centred horizontally and starting 180 above the centre: x
        // = 480 - 460 = 20, y = 320 - 180 = 140.
        float BgWidth = GetWidth(920), BgHeight = GetHeight(450);
        BgRect = new Rect(screenRect.x, screenRect.y, BgWidth, BgHeight);
        BgRect.x = AnchorCenter.x - BgRect.width / 2.0f;
        BgRect.y = AnchorCenter.y - GetHeight(180);

        // The fight-history panel is right-aligned inside BgRect and centred vertically: x = 20 +
        // 920 - 480 = 460, y = 140 + (450 - 430) / 2 = 150.
        float FightHistoryWidth = GetWidth(480), FightHistoryHeight = GetHeight(430);
        FightHistoryBgRect = new Rect(screenRect.x, screenRect.y, FightHistoryWidth, FightHistoryHeight);
        FightHistoryBgRect.x = BgRect.x + BgRect.width - FightHistoryBgRect.width;
        FightHistoryBgRect.y = BgRect.y + (BgRect.height - FightHistoryBgRect.height)/2.0f;

        // First session row, inset 10 from the panel sides and 40 below its top to clear the panel
        // title; ShowSessions moves copies of this row down by its height plus 20.
        SessionBgRect = new Rect(
        FightHistoryBgRect.x + GetWidth(10),
        FightHistoryBgRect.y + GetHeight(40),
        FightHistoryBgRect.width - GetWidth(20),
        GetHeight(70));

        // Square opponent picture as tall as the row, right-aligned with a 5 inset. The Revenge
        // button sits 10 to its left, centred vertically at (70 - 35) / 2 = 17.5 below the row
        // top.
        PicRect = new Rect(SessionBgRect.x, SessionBgRect.y, SessionBgRect.height, SessionBgRect.height);
        PicRect.x = SessionBgRect.x + SessionBgRect.width - PicRect.width - GetWidth(5);
        PicRect.y = SessionBgRect.y;

        RevengeBtRect = new Rect(SessionBgRect.x, SessionBgRect.y, GetWidth(90), GetHeight(35));
        RevengeBtRect.x = SessionBgRect.x + SessionBgRect.width - PicRect.width - GetWidth(5) - RevengeBtRect.width - GetWidth(10);
        RevengeBtRect.y = SessionBgRect.y + (SessionBgRect.height - RevengeBtRect.height) / 2.0f;


        // Tab row: vgap serves here as the tab count (5) and hgap as the gap, so each tab is (920
        // - 6 * 15) / 5 = 166 wide, leaving 15 at both ends of BgRect. The row starts 38 above
        // BgRect and is 40 tall, so it overlaps the panel top by 2.
        float vgap = 5, hgap = GetWidth(15), 
            width = (BgRect.width - (1 + vgap) * hgap) / vgap,
            x = BgRect.x, y = BgRect.y - GetHeight(38), height = GetHeight(40);

        ProfileBtRect = new Rect(BgRect.x + hgap, y, width, height);
        PvpBtRect = new Rect(ProfileBtRect.x + ProfileBtRect.width + hgap, y, width, height);
        LeaderboardsBtRect = new Rect(PvpBtRect.x + PvpBtRect.width + hgap, y, width, height);
        LinkAccountsBtRect = new Rect(LeaderboardsBtRect.x + LeaderboardsBtRect.width + hgap, y, width, height);
        NotificationsBtRect = new Rect(LinkAccountsBtRect.x + LinkAccountsBtRect.width + hgap, y, width, height);
        // A 30x30 square just above the left end of the Notifications tab.
        NotificationBadgeRect = new Rect(NotificationsBtRect.x, NotificationsBtRect.y - GetHeight(30), GetWidth(30), GetHeight(30));

        // Profile text runs from 25 inside BgRect's left edge to 25 short of the fight-history
        // panel. The next line replaces the constructor's width, e.g. 460 - 45 - 25 = 390, and the
        // 90x90 picture sits at the right end of that area (x 345).
        ProfileTextRect = new Rect(BgRect.x + GetWidth(25), BgRect.y + GetHeight(25), BgRect.width - FightHistoryBgRect.width - GetWidth(25), BgRect.height - GetHeight(25));
        ProfileTextRect.width = FightHistoryBgRect.x - ProfileTextRect.x - GetWidth(25);

        ProfilePicRect = new Rect(ProfileTextRect.x + ProfileTextRect.width - GetWidth(90), ProfileTextRect.y, GetWidth(90), GetHeight(90));

        // Three PVP-type buttons stacked with 20 between them; vgap is reused as the button count.
        // The stack is 3 * 50 + 2 * 20 = 190 high, so y = 140 + (450 - 190) / 2 = 270. x centres
        // the column on half of FightHistoryBgRect.x: 460 / 2 - 82.5 = 147.5.
        hgap = GetHeight(20); width = GetWidth(165); height = GetHeight(50); vgap = 3;
        x = (BgRect.x + BgRect.width - FightHistoryBgRect.width) / 2.0f - width/2.0f;
        y = BgRect.y + (BgRect.height - vgap * height - (vgap - 1) * hgap) / 2.0f;
        EventsBtRect = new Rect(x, y, width, height);
        RandomBtRect = new Rect(x, EventsBtRect.y + EventsBtRect.height + hgap, width, height);
        FriendsBtRect = new Rect(x, RandomBtRect.y + RandomBtRect.height + hgap, width, height);


        // The same column with a count of 5: y = 140 + (450 - 250 - 80) / 2 = 200.
        hgap = GetHeight(20); width = GetWidth(165); height = GetHeight(50); vgap = 5;
        x = (BgRect.x + BgRect.width - FightHistoryBgRect.width) / 2.0f - width / 2.0f;
        y = BgRect.y + (BgRect.height - vgap * height - (vgap - 1) * hgap) / 2.0f;
        Event_1bt_rect = new Rect(x, y, width, height);
        
        // List area: a copy of BgRect moved down by half a row and shortened by a full row, so at
        // 960x640 it is at y 180 with height 370. The 660x80 row template is centred in it at x =
        // 20 + (920 - 660) / 2 = 150.
        UsersBgRect = new Rect(BgRect);
        UserBtRect = new Rect(UsersBgRect.x,UsersBgRect.y,GetWidth( 660),GetHeight(80));
        UsersBgRect.y = BgRect.y + UserBtRect.height / 2.0f;
        UsersBgRect.height = BgRect.height - UserBtRect.height;
        UserBtRect.x = UsersBgRect.x + (UsersBgRect.width - UserBtRect.width)/2.0f;
        UserBtRect.y = UsersBgRect.y;

        // Row action button of 95x40, 25 from the row's right end and centred vertically (20 below
        // the row top). The row picture is an 80x80 square 10 to the left of it, at x 600.
        UserFightBtRect = new Rect(UserBtRect.x,UserBtRect.y,GetWidth(95),GetHeight(40));
        UserFightBtRect.x = UserBtRect.x + UserBtRect.width - UserFightBtRect.width - GetWidth(25);
        UserFightBtRect.y = UserBtRect.y + (UserBtRect.height - UserFightBtRect.height)/2.0f;

        UserPicRect = new Rect(UserBtRect.x, UserBtRect.y, UserBtRect.height, UserBtRect.height);
        UserPicRect.x = UserBtRect.x + UserBtRect.width - UserFightBtRect.width -GetWidth(25) - UserPicRect.width - GetWidth(10);
        UserPicRect.y = UserBtRect.y + (UserBtRect.height - UserPicRect.height) / 2.0f;

        // "You" row for the leaderboard screen, 660x60 and centred like the rows. It is placed in
        // the last row slot of the list area plus a small gap: 180 + 10 + 370 - 80 = 480 at
        // 960x640.
        YouBtRect = new Rect(UsersBgRect.x, UsersBgRect.y, GetWidth(660), GetHeight(60));
        YouBtRect.x = UsersBgRect.x + (UsersBgRect.width - YouBtRect.width) / 2.0f;
        YouBtRect.y = UsersBgRect.y + hgap/2*heightMulFac + UsersBgRect.height- UserBtRect.height;

        // Square picture as tall as the You row, centred on the same x as the list row pictures:
        // 600 + (80 - 60) / 2 = 610.
        YouPicRect = new Rect(YouBtRect.x,YouBtRect.y, YouBtRect.height,YouBtRect.height);

        YouPicRect.x = UserPicRect.x + (UserPicRect.width - YouPicRect.width) / 2.0f;
        YouPicRect.y = YouBtRect.y + (YouBtRect.height - YouPicRect.height) / 2.0f;

        // Popup of 415x350 centred on AnchorCenter; the next two lines replace the constructor's x
        // and y. The title band is 50 high, the message fills the remaining 300, and Close is
        // centred 20 above the popup's bottom.
        PopupBoxArea = new Rect(ScreenWidth * 0.5f - GetWidth(415), ScreenHeight * 0.5f - GetHeight(350), GetWidth(415), GetHeight(350));
        PopupBoxArea.x = AnchorCenter.x - PopupBoxArea.width / 2.0f;
        PopupBoxArea.y = AnchorCenter.y - PopupBoxArea.height / 2.0f;

        MessageTitleRect = new Rect(PopupBoxArea.x, PopupBoxArea.y, PopupBoxArea.width, GetHeight(50));
        MessageRect = new Rect(PopupBoxArea.x, MessageTitleRect.y + MessageTitleRect.height, PopupBoxArea.width, PopupBoxArea.height - MessageTitleRect.height);

        CloseBtRect = new Rect(0,0,GetWidth(100), GetHeight(35) );
        CloseBtRect.x = PopupBoxArea.x + (PopupBoxArea.width - CloseBtRect.width)/2.0f;
        CloseBtRect.y = PopupBoxArea.y + PopupBoxArea.height - CloseBtRect.height - GetHeight(20);
        
        ActionBtRect = new Rect(0, 0, GetWidth(100), GetHeight(35));
        ActionBtRect.x = PopupBoxArea.x + (PopupBoxArea.width - ActionBtRect.width) / 2.0f;
        ActionBtRect.y = PopupBoxArea.y - PopupBoxArea.height - ActionBtRect.height - GetHeight(20);

        // Board-name label, 40 high, directly above the list area.
        LBNameRect = new Rect(UsersBgRect.x,UsersBgRect.y - GetHeight(40),screenRect.width,GetHeight(40));

        // PLAY is centred horizontally 100 above the bottom of screenRect, at x 420 and y 500. The
        // "+" button on the same row spans x 345..395, ending 25 left of PLAY.
        RetryBtRect = new Rect(BgRect.x, BgRect.y, GetWidth(120), GetHeight(40));
        RetryBtRect.x = AnchorCenter.x - RetryBtRect.width / 2.0f;
        RetryBtRect.y = AnchorLeftBottom.y - RetryBtRect.height - GetHeight(100);

        FriendRequestBtRect = new Rect(BgRect.x, BgRect.y, GetWidth(50), GetHeight(40));
        FriendRequestBtRect.x = AnchorCenter.x - FriendRequestBtRect.width/2f - FriendRequestBtRect.width - GetWidth(60);
        FriendRequestBtRect.y = AnchorLeftBottom.y - FriendRequestBtRect.height - GetHeight(100);

        // Back sits at the bottom left and Next at the bottom right of screenRect, each inset 20
        // and ending 5 above the bottom. The next line replaces NextBtRect's constructor x to
        // right-align it at 960 - 165 - 20 = 775.
        BackBtRect = new Rect(AnchorLeftBottom.x + GetWidth(20), AnchorLeftBottom.y - GetHeight(50), GetWidth(165), GetHeight(45));

        NextBtRect = new Rect(AnchorRightBottom.x + GetWidth(20), AnchorRightBottom.y - GetHeight(50), GetWidth(165), GetHeight(45));
        NextBtRect.x = AnchorRightBottom.x - NextBtRect.width - GetWidth(20);
    }
    /// <summary>
    /// On Android, reads versionName for a fixed package through JNI proxies, each released by its
    /// using block; on any other platform it returns null.
    /// </summary>
    private string GetBuildVersion()
    {
        string versionStr = null;
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
                    {
                        using (AndroidJavaObject appInfo = pm.Call<AndroidJavaObject>("getPackageInfo", "com.seldetro.async", 0))
                        {
                            versionStr = appInfo.Get<string>("versionName");
                            RG_ExternDeclarations.NativeLog("versionStr : " + versionStr, RG_ExternDeclarations.LogType.Normal);
                        }
                    }
                }
            }
        }
        return versionStr;
    }
    /// <summary>
    /// Configures global settings before the controller is created; Start runs this before any
    /// layout or screen work.
    /// </summary>
    private void Initialize()
    {
        Globals.RG_AsyncConfigureSettings();
        RG_AsyncController.Init();
    }
    void Awake()
    {
    }
    #endregion

    #region Start_Functions
    /// <summary>
    /// The first instance becomes the singleton and persists across scene loads; a later one
    /// removes only this component. Order matters: the screen factors come before AdjustDimensions,
    /// which reads them through GetWidth and GetHeight. The layout comes before ShowScreen and the
    /// first OnGUI, whose ConfigStyles reads PopupBoxArea.
    /// </summary>
    void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);

            Initialize();

            CalculateScreenParams();
            Load();
            AdjustDimensions();
            ShowScreen(eMenuScreens.MainMenuScreen);
        }
        else
        {
            Destroy(this);
        }
    }
    #endregion

    #region Common_Layout
    /// <summary>
    /// Draws the five tabs shared by the logged-in screens; a click sets the highlight and switches
    /// screen. The panel box is drawn after the tabs, so it covers their 2-pixel overlap. The
    /// active tab is then drawn again with buttonStyle_4 on top, and its return value is ignored.
    /// </summary>
    void CreateHomeScreenLayout()
    {
        if (GUI.Button(ProfileBtRect, "Profile", buttonStyle_1))
        {
            HighLightRect = ProfileBtRect;
            HighlightText = "Profile";
            ShowScreen(eMenuScreens.ProfileScreen);
        }
        if (GUI.Button(PvpBtRect, "PVP", buttonStyle_1))
        {
            HighLightRect = PvpBtRect;
            HighlightText = "PVP";
            ShowScreen(eMenuScreens.MatchMakingScreen);
        }
        if (GUI.Button(LeaderboardsBtRect, "Leaderboards", buttonStyle_1))
        {
            HighLightRect = LeaderboardsBtRect;
            HighlightText = "Leaderboards";
            ShowScreen(eMenuScreens.Leaderboards);
        }
        if (GUI.Button(LinkAccountsBtRect, "Link Accounts", buttonStyle_1))
        {
            HighLightRect = LinkAccountsBtRect;
            HighlightText = "Link Accounts";
            ShowScreen(eMenuScreens.LinkAccountsScreen);
        }
        if (GUI.Button(NotificationsBtRect, "Notifications", buttonStyle_1))
        {
            HighLightRect = NotificationsBtRect;
            HighlightText = "Notifications";
            ShowScreen(eMenuScreens.NotificationsScreen);
        }
        // The badge shows the count of pending friend-request replies and is drawn only when a
        // player is loaded and that count is above zero.
        if (RG_AsyncMultiplayer.Instance.CurrentPlayer != null && RG_AsyncMultiplayer.Instance.CurrentPlayer.friendRequests.PendingReplies > 0)
        {
            GUI.Box(NotificationBadgeRect, "" + RG_AsyncMultiplayer.Instance.CurrentPlayer.friendRequests.PendingReplies,buttonStyle_6);
        }

        GUI.Box(BgRect, "", boxStyle_3);
        GUI.Button(HighLightRect, HighlightText, buttonStyle_4);
    }
    /// <summary>
    /// Draws the fight-history panel and a scrolling list of the current player's sessions. The
    /// content height assumes 25 rows when there is no player or no session, e.g. 25 * (70 + 20) =
    /// 2250 at 960x640.
    /// </summary>
    void ShowSessions()
    {
        GUI.Box(FightHistoryBgRect, "FIGHT HISTORY", boxStyle_4);

        int len = RG_AsyncMultiplayer.Instance.CurrentPlayer != null && RG_AsyncMultiplayer.Instance.CurrentPlayer.sessions.count > 0 ? RG_AsyncMultiplayer.Instance.CurrentPlayer.sessions.count : 25;

        Rect srect = FightHistoryBgRect;
        srect.y = FightHistoryBgRect.y + GetHeight(40);
        srect.height -= GetHeight(40);
        // The view is 10 wider than the panel, which moves the vertical scrollbar's right edge
        // past the panel.
        srect.width = FightHistoryBgRect.width + GetWidth(10);

        Rect crect = srect;
        crect.height = len * (SessionBgRect.height + GetHeight(20));
        
        // crect keeps srect's position, so at zero scroll the content coordinates match the screen
        // coordinates and the screen-space row Rects can be used unchanged.
        ScrollPos = GUI.BeginScrollView(srect, ScrollPos, crect, GUIStyle.none, GUI.skin.verticalScrollbar);

        Rect bgrect = SessionBgRect;
        Rect brect = RevengeBtRect;
        Rect prect = PicRect;

        if (RG_AsyncMultiplayer.Instance.CurrentPlayer != null && RG_AsyncMultiplayer.Instance.CurrentPlayer.sessions.count > 0)
        {
            int i = 0;
            foreach (RG_Session session in RG_AsyncMultiplayer.Instance.CurrentPlayer.sessions.sessionList)
            {
                // The first row uses the templates as they are; each later row moves down by its
                // height plus 20 and re-centres the Revenge button and the picture on it.
                if (i > 0)
                {
                    bgrect.y += bgrect.height + GetHeight(20);

                    
                    brect.x = bgrect.x + bgrect.width - brect.width - GetWidth(10) - prect.width - GetWidth(5);
                    brect.y = bgrect.y + (bgrect.height - brect.height)/2.0f;
                    prect.y = bgrect.y;
                }

                // A session with a null or empty leagueId is labelled Global; otherwise its
                // leagueName is shown.
                string sret = string.Format("From {0} To {1}\nResult {2}\nLeague {3}", session.from_user,session.to_user, session.result, string.IsNullOrEmpty(session.leagueId) ? "Global" : session.leagueName);
                GUI.Box(bgrect,sret , boxStyle_5);

                // The && short-circuits, so the Revenge button is drawn and clickable only for
                // sessions in the CanTakeRevenge state.
                if (session.state == RG_AsyncMultiplayer.RG_Session_State.CanTakeRevenge && GUI.Button(brect, "Revenge", buttonStyle_1))
                {
                    RG_ExternDeclarations.NativeLog("from_state := " + session.from_state + " to_state := " + session.to_state + " state := " + session.state, RG_ExternDeclarations.LogType.Normal);
                    RG_AsyncMultiplayer.Instance.TakeRevenge(session, null);
                }
                // The opponent picture is drawn only when GetOppnPic returns a texture; otherwise
                // that slot stays empty.
                if (session.GetOppnPic() != null)
                    GUI.DrawTexture(prect, session.GetOppnPic());
                i++;
            }
        }
        GUI.EndScrollView();
    }
    /// <summary>
    /// Shared by the login and create-username screens: title, hint, a 20-character text field and
    /// GO. Each pass sends the stored uName through ValidateUserName before the field draws it, so
    /// the field shows the validated text and the edited result is stored back in uName.
    /// </summary>
    void ShowCreateUserNameLayout()
    {
        Rect UsertitleTextRect = TitleTextRect;
        UsertitleTextRect.y = TextFieldRect.y - TitleTextRect.height - GetHeight(50);
        GUI.Label(UsertitleTextRect, "CREATE USERNAME", textStyle_1);
        UsertitleTextRect.y = UsertitleTextRect.y + GetHeight(45);
        GUI.Label(UsertitleTextRect, "(3 to 20 characters in length and unique)", textStyle_2);
        uName = GUI.TextField(TextFieldRect, RG_AsyncController.Instance.ValidateUserName(uName), 20, textFieldStyle_1);
        if (GUI.Button(GoBtRect, "GO", buttonStyle_1))
        {
            RG_AsyncController.Instance.CreateLogin(null);
        }
        // The disclaimer is placed 40 above the bottom of screenRect and reuses the title Rect's
        // width and height.
        UsertitleTextRect.y = AnchorLeftBottom.y - GetHeight(40);
        GUI.Label(UsertitleTextRect, "*This will be your display name and once entered this cannot be changed.", textStyle_2);
    }
    /// <summary>
    /// Asks the controller to log out, then clears local navigation state. It sets currentScreen
    /// directly rather than through ShowScreen, so the caller's following
    /// ShowScreen(MainMenuScreen) records MainMenuScreen as prevScreen.
    /// </summary>
    void LogOut()
    {
        RG_AsyncController.Instance.LogOut();
        bShowWelcomeMessage = false;
        currentScreen = eMenuScreens.MainMenuScreen;
        prevScreen = eMenuScreens.None;
        ScrollPos = Vector2.zero;
    }
    #endregion

    #region OnGUI_Function
    /// <summary>
    /// Immediate-mode entry point, called several times per frame for layout, input and repaint
    /// events. Everything below is redrawn on each call, and a button check returns true only on
    /// its click event. Drawing order: background, build label, Escape handling, then one of popup,
    /// wait box, or logout button plus the current screen.
    /// </summary>
    void OnGUI()
    {
        if (!bConfigStyles)
        {
            ConfigStyles();
        }

        // While bShowIndicator is set, the background uses the translucent boxStyle_6 instead of
        // the solid page colour.
        GUI.Box(fullScreenRect, "", bShowIndicator ? boxStyle_6 : boxStyle_1);
                
        GUI.Label(BuildVersionRect, buildVersion, textStyle_2);
            
        // Reacts only to the key-up event for Escape, so one press steps back exactly once.
        if (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape && !bShowIndicator)
        {
            // Escape steps back. On the main menu it quits. Otherwise it returns once to
            // prevScreen and clears it, or, with no previous screen, goes to the profile and marks
            // the main menu as previous. Trace from EventsScreen entered via MatchMakingScreen:
            // MatchMakingScreen, then ProfileScreen, then MainMenuScreen, then quit.
            if (currentScreen == eMenuScreens.MainMenuScreen)
            {
                Application.Quit();
                return;
            }
            else if (prevScreen != eMenuScreens.None)
            {
                ShowScreen(prevScreen);
                // Cleared after ShowScreen, which had set it to the screen just left, so the next
                // Escape does not bounce back there.
                prevScreen = eMenuScreens.None;
            }
            else
            {
                if (currentScreen != eMenuScreens.ProfileScreen)
                {
                    ShowScreen(eMenuScreens.ProfileScreen);
                    // Set after ShowScreen so that the next Escape from the profile goes to the
                    // main menu.
                    prevScreen = eMenuScreens.MainMenuScreen;
                }
            }
        }

        // An open popup is modal: only its box, title, message and buttons are drawn, so no screen
        // control or logout button can be clicked until it closes.
        if (bShowPopup)
        {
            GUI.Box(PopupBoxArea, "", popUpBoxStyle);
            GUI.Box(MessageTitleRect, popupTitle, popUpTitleBoxStyle);
            GUI.Label(MessageRect, popupMsg, popupTextStyle);
            // A popup button is drawn only when its label is non-empty; ConfigurePopup sets Close
            // and clears the action label, so its popups show Close alone.
            if (!string.IsNullOrEmpty(closeBtText) && GUI.Button(CloseBtRect, closeBtText, buttonStyle_1))
            {
                // Closing a popup on the verify-login screen also returns to the login screen; on
                // other screens it only hides the popup.
                switch (currentScreen)
                {
                    case eMenuScreens.VerifyLoginScreen:
                        {
                            ShowScreen(eMenuScreens.LoginScreen);
                        }
                        break;
                }
                // Hidden after any screen switch, so the popup closes on the same click.
                bShowPopup = false;
            }

            if (!string.IsNullOrEmpty(actionBtText) && GUI.Button(ActionBtRect, actionBtText, buttonStyle_1))
            {
                bShowPopup = false;
            }
        }
        else
        {
            // Disables every control drawn below while the indicator is on.
            GUI.enabled = !bShowIndicator;

            if (bShowIndicator)
            {
                // While the indicator is on, the wait box replaces every screen and the logout
                // button.
                GUI.Box(PleaseWaitRect, "Please Wait ...", boxStyle_2);
            }
            else
            {
                //Top Right Logout Button
                buttonStyle_2.normal.background = bt_logout;
                // Uses buttonStyle_2 with the logout texture set just above. After logging out,
                // return stops this pass from drawing the screen that was just left.
                if(GUI.Button(LogoutBtRect,"",buttonStyle_2))
                {
                    LogOut();
                    ShowScreen(eMenuScreens.MainMenuScreen);
                    return;
                }
                switch (currentScreen)
                {
                    case eMenuScreens.MainMenuScreen:
                        {
                            GUI.Label(TitleTextRect, "GAME MENU NEW", textStyle_1);
                            if (GUI.Button(MultiplayerBtRect, "Multiplayer", buttonStyle_1))
                            {

                                // Starts the multiplayer layer; this branch itself does not change
                                // screen.
                                RG_AsyncMultiplayer.Init();

                            }
                        }
                        break;
                    case eMenuScreens.LoginScreen:
                        {
                            ShowCreateUserNameLayout();

                            // The "or" label sits at 300 in reference units, between the username
                            // field row (235) and the GP login button (336).
                            Rect UsertitleTextRect = TitleTextRect;
                            UsertitleTextRect.y = screenRect.y + GetHeight(300);
                            GUI.Label(UsertitleTextRect, "or", textStyle_2);

                            // buttonStyle_2's background is swapped right before each image
                            // button, because both buttons share the one style.
                            buttonStyle_2.normal.background = bt_gp_login;
                            if (GUI.Button(GooglePlusLoginRect, "", buttonStyle_2))
                            {
                                RG_AsyncController.Instance.TryGPLogin(null);
                            }
                            buttonStyle_2.normal.background = bt_fb_login;
                            if (GUI.Button(FacebookLoginRect, "", buttonStyle_2))
                            {
                                RG_AsyncController.Instance.TryFBLogin(null);
                            }
                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.MainMenuScreen);
                            }
                        }
                        break;
                    case eMenuScreens.CreateUserNameScreen:
                        {
                            ShowCreateUserNameLayout();
                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.LoginScreen);
                            }
                        }
                        break;
                    case eMenuScreens.HomeScreen:
                        {
                            GUI.Label(TitleTextRect, "HOME MENU", textStyle_1);
                            CreateHomeScreenLayout();
                            ShowSessions();
                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.MainMenuScreen);
                            }
                        }
                        break;
                    case eMenuScreens.ProfileScreen:
                        {
                            GUI.Label(TitleTextRect, "USER PROFILE", textStyle_1);
                            CreateHomeScreenLayout();

                            // profileDetails stays empty when no player is loaded, so the label
                            // draws nothing.
                            string profileDetails = string.Empty;
                            RG_Player crntPlayer = RG_AsyncMultiplayer.Instance.CurrentPlayer;
                            if (crntPlayer != null)
                            {
                                // Placeholders are numbered out of argument order: {10} and {11}
                                // are wins and losses, shown right after Played. The ratio is wins
                                // / played * 100 with two decimals, e.g. 7 wins of 20 played gives
                                // 35.00%. When nothing has been played it shows 0 instead of
                                // dividing by zero.
                                profileDetails = string.Format("UserName := {0}\nName := {1} {2}\nCountry := {3}\nPlayed := {4}\nWins := {10}\nLosses := {11}\nWinLoss Ratio := {5:0.00}%\nActive Wins := {6}\nPassive Wins := {7}\nActive Losses := {8}\nPassive Losses := {9}",
                                crntPlayer.userName,crntPlayer.firstName,crntPlayer.lastName, crntPlayer.country, 
                                crntPlayer.profileScores.played,
                                crntPlayer.profileScores.played > 0 ? (float)crntPlayer.profileScores.wins / (float)crntPlayer.profileScores.played * 100f : 0, 
                                crntPlayer.profileScores.aWins,crntPlayer.profileScores.pWins,
                                crntPlayer.profileScores.aLosses,crntPlayer.profileScores.pLosses,
                                crntPlayer.profileScores.wins, crntPlayer.profileScores.losses);
                            }
                            GUI.Label(ProfileTextRect, profileDetails, textStyle_3);

                            //show profile image also here
                            if (crntPlayer != null && crntPlayer.GetPic() != null)
                                GUI.DrawTexture(ProfilePicRect, crntPlayer.GetPic());
                            ShowSessions();

                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.MainMenuScreen);
                            }
                        }
                        break;
                    case eMenuScreens.MatchMakingScreen:
                        {
                            GUI.Label(TitleTextRect, "PVP TYPES", textStyle_1);
                            CreateHomeScreenLayout();

                            if (GUI.Button(EventsBtRect, "EVENTS", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.EventsScreen);
                            }
                            if (GUI.Button(RandomBtRect, "RANDOM", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.UserSelectionScren);
                            }
                            if (GUI.Button(FriendsBtRect, "FRIENDS", buttonStyle_1))
                            {
                            }
                            ShowSessions();

                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.ProfileScreen);
                            }
                        }
                        break;

                    case eMenuScreens.EventsScreen:
                        {
                            GUI.Label(TitleTextRect, "EVENTS", textStyle_1);
                            CreateHomeScreenLayout();

                            // The content height counts every league (one row when leagues is
                            // null), but only leagues with Started status are drawn and move the
                            // row position down.
                            int len = RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues != null ? RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.count : 1;

                            Rect crect = UsersBgRect;
                            crect.height = len * (UserBtRect.height + GetHeight(20));

                            ScrollPos = GUI.BeginScrollView(UsersBgRect, ScrollPos, crect, GUIStyle.none, GUI.skin.verticalScrollbar);

                            Rect bgrect = UserBtRect;
                            Rect brect = UserFightBtRect;

                            if (RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues != null && RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.count > 0)
                            {
                                foreach (RG_League league in RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.leagueList)
                                {
                                    if (league.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
                                    {
                                        string strEvent = string.Format("{0} {1}", league.name, league.description);

                                        GUI.Box(bgrect, strEvent, buttonStyle_3);
                                        if (GUI.Button(brect, "Select", buttonStyle_1))
                                        {
                                            // The league is looked up again by id before
                                            // SelectLeague. Opening the user list from here makes
                                            // EventsScreen its prevScreen, which is what makes
                                            // that screen fight within CurrentLeague.
                                            RG_League selLeague = RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.GetLeague(league.id);
                                            RG_AsyncMultiplayer.Instance.SelectLeague(selLeague);
                                            ShowScreen(eMenuScreens.UserSelectionScren);
                                        }

                                        bgrect.y += UserBtRect.height + GetHeight(20);
                                        brect.y = bgrect.y + (bgrect.height - brect.height) / 2.0f;
                                    }
                                }
                            }
                            else
                            {
                                GUI.Label(UsersBgRect, "No Leagues Present", textStyle_1);
                            }

                            GUI.EndScrollView();
                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.MatchMakingScreen);
                            }
                        }
                        break;
                    case eMenuScreens.UserSelectionScren:
                        {
                            GUI.Label(TitleTextRect, "USERS", textStyle_1);
                            CreateHomeScreenLayout();
                            
                            // Pads the scroll content to 10 rows while the list is null or empty.
                            int len = RG_AsyncMultiplayer.Instance.UserList == null || RG_AsyncMultiplayer.Instance.UserList.Count <= 0 ? 10 : RG_AsyncMultiplayer.Instance.UserList.Count;

                            Rect crect = UsersBgRect;
                            crect.height = len * (UserBtRect.height + GetHeight(20));

                            ScrollPos = GUI.BeginScrollView(UsersBgRect, ScrollPos, crect, GUIStyle.none, GUI.skin.verticalScrollbar);

                            Rect bgrect = UserBtRect;
                            Rect brect = UserFightBtRect;
                            Rect prect = UserPicRect;

                            if (RG_AsyncMultiplayer.Instance.UserList != null && RG_AsyncMultiplayer.Instance.UserList.Count > 0)
                            {
                                RG_League selLeague = null;
                                // A league applies only when this screen was entered from
                                // EventsScreen. Entering through RANDOM leaves prevScreen as
                                // MatchMakingScreen, so selLeague stays null.
                                if (prevScreen == eMenuScreens.EventsScreen)
                                    selLeague = RG_AsyncMultiplayer.Instance.CurrentLeague;
                                foreach (RG_User user in RG_AsyncMultiplayer.Instance.UserList)
                                {
                                    string allstr = string.Format("{0} Played {1} Wins {2}", user.userName,user.profileScores.played,user.profileScores.wins);
                                    GUI.Box(bgrect,allstr, buttonStyle_3);
                                    if (GUI.Button(brect, "Fight ", buttonStyle_1))
                                    {
                                        RG_AsyncMultiplayer.Instance.SelectOpponent(user, null, selLeague);
                                        ShowScreen(eMenuScreens.VsScreen);
                                    }
                                    if (user.GetPic() != null)
                                        GUI.DrawTexture(prect, user.GetPic());
                                    bgrect.y += UserBtRect.height + GetHeight(20);
                                    brect.y = bgrect.y + (bgrect.height - brect.height) / 2.0f;
                                    prect.y = bgrect.y;
                                }
                            }
                            GUI.EndScrollView();
                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.MatchMakingScreen);
                            }
                        }
                        break;
                    case eMenuScreens.FriendsScreen:
                        {
                            GUI.Label(TitleTextRect, "FRIENDS", textStyle_1);
                            CreateHomeScreenLayout();

                            // The content height comes from friends.count, while the rows come
                            // from friendList.Count.
                            int len = RG_AsyncMultiplayer.Instance.CurrentPlayer.friends.count;

                            Rect crect = UsersBgRect;
                            crect.height = len * (UserBtRect.height + GetHeight(20));

                            ScrollPos = GUI.BeginScrollView(UsersBgRect, ScrollPos, crect, GUIStyle.none, GUI.skin.verticalScrollbar);

                            Rect bgrect = UserBtRect;
                            Rect brect = UserFightBtRect;
                            Rect prect = UserPicRect;

                            // Each friend row moves down by the row height plus 20, whatever the
                            // friend's status.
                            if (RG_AsyncMultiplayer.Instance.CurrentPlayer.friends.count > 0)
                            {
                                for (int i = 0; i < RG_AsyncMultiplayer.Instance.CurrentPlayer.friends.friendList.Count; i++)
                                {
                                    RG_Friend rFriend = RG_AsyncMultiplayer.Instance.CurrentPlayer.friends.friendList[i];
                                    string allstr = string.Format("{0} {1} status {2}", rFriend.firstName, rFriend.lastName,rFriend.status.ToString());
                                    // Only friends with Playing status show a user name and the
                                    // Fight label; the others are labelled Invite.
                                    if (rFriend.status == RG_AsyncMultiplayer.RG_Friend_Status.Playing)
                                    {
                                        allstr += " userName " + rFriend.userName;
                                    }
                                    GUI.Box(bgrect, allstr, buttonStyle_3);

                                    if (GUI.Button(brect, rFriend.status == RG_AsyncMultiplayer.RG_Friend_Status.Playing ? "Fight" : "Invite", buttonStyle_1))
                                    {
                                        if (rFriend.status == RG_AsyncMultiplayer.RG_Friend_Status.Playing)
                                        {
                                            if (rFriend.user != null)
                                            {
                                                // A Playing friend with a non-null user is fought
                                                // through the one-argument SelectOpponent, without
                                                // the extra arguments passed on the user list
                                                // screen.
                                                RG_AsyncMultiplayer.Instance.SelectOpponent(rFriend.user);
                                                ShowScreen(eMenuScreens.VsScreen);
                                            }
                                        }
                                    }
                                    if (rFriend.GetPic() != null)
                                        GUI.DrawTexture(prect, rFriend.GetPic());
                                    bgrect.y += UserBtRect.height + GetHeight(20);
                                    brect.y = bgrect.y + (bgrect.height - brect.height) / 2.0f;
                                    prect.y = bgrect.y;
                                }
                            }
                            else
                            {
                                GUI.Label(UsersBgRect, "No Friends Found!", textStyle_1);
                            }
                            GUI.EndScrollView();
                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.MatchMakingScreen);
                            }
                        }
                        break;
                    case eMenuScreens.LinkAccountsScreen:
                        {
                            GUI.Label(TitleTextRect, "LINK ACCOUNTS TO USERNAME", textStyle_1);
                            CreateHomeScreenLayout();

                            // Linking reuses the login button textures. Once IsGPLinked or
                            // IsFBLinked is true, the linked id is printed 10 to the right of that
                            // button.
                            buttonStyle_2.normal.background = bt_gp_login;
                            if (GUI.Button(GooglePlusLoginRect, "", buttonStyle_2))
                            {
                                RG_AsyncController.Instance.TryLinkGPAccount(null);
                            }
                            if (RG_AsyncMultiplayer.Instance.CurrentPlayer.IsGPLinked)
                            {
                                Rect UsertitleTextRect = GooglePlusLoginRect;
                                UsertitleTextRect.x = GooglePlusLoginRect.x + GooglePlusLoginRect.width + GetWidth(10);
                                GUI.Label(UsertitleTextRect, RG_AsyncMultiplayer.Instance.CurrentPlayer.login.GP_ID,textStyle_2);
                            }

                            buttonStyle_2.normal.background = bt_fb_login;
                            if (GUI.Button(FacebookLoginRect, "", buttonStyle_2))
                            {
                                RG_AsyncController.Instance.TryLinkFBAccount(null);
                            }
                            if (RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinked)
                            {
                                Rect UsertitleTextRect = FacebookLoginRect;
                                UsertitleTextRect.x = FacebookLoginRect.x + FacebookLoginRect.width + GetWidth(10);
                                GUI.Label(UsertitleTextRect, RG_AsyncMultiplayer.Instance.CurrentPlayer.login.FB_ID, textStyle_2);
                            }

                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.ProfileScreen);
                            }
                        }
                        break;
                    case eMenuScreens.Leaderboards:
                        {
                            GUI.Label(TitleTextRect, "LEADERBOARDS", textStyle_1);
                            CreateHomeScreenLayout();

                            // One row for the fixed Global entry plus one per league, or one more
                            // when leagues is null.
                            int len = +1 + (RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues != null ? RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.count : 1);

                            Rect crect = UsersBgRect;
                            crect.height = len * (UserBtRect.height + GetHeight(20));

                            ScrollPos = GUI.BeginScrollView(UsersBgRect, ScrollPos, crect, GUIStyle.none, GUI.skin.verticalScrollbar);

                            Rect bgrect = UserBtRect;
                            Rect brect = UserFightBtRect;

                            // The Global row asks for 10 scores from GlobalLeaderboardId; LBName
                            // is saved so the next screen can title the list.
                            if (GUI.Button(bgrect, "Global", buttonStyle_3))
                            {
                                LBName = "Global";

                                RG_AsyncMultiplayer.Instance.GetGameScores(GlobalLeaderboardId,10);
                                ShowScreen(eMenuScreens.LeaderboardScreen);
                            }
                            bgrect.y += UserBtRect.height + GetHeight(20);
                            brect.y = bgrect.y + (bgrect.height - brect.height) / 2.0f;
                            if (RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues != null && RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.count > 0)
                            {
                                foreach (RG_League rLeague in RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.leagueList)
                                {
                                    // Leagues that haven't started neither draw a row nor move the
                                    // next row down.
                                    if (rLeague.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
                                    {
                                        string strEvent = string.Format("{0} {1}", rLeague.name, rLeague.description);

                                        if (GUI.Button(bgrect, strEvent, buttonStyle_3))
                                        {
                                            RG_League selLeague = RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.GetLeague(rLeague.id);
                                            // A league with leaderboard configs uses the id of its
                                            // first config; one without falls back to the global
                                            // board and name.
                                            if(selLeague != null && selLeague.leaderboardConfigs != null && selLeague.leaderboardConfigs.Count > 0)
                                            {
                                                LBName = selLeague.name;
                                                RG_AsyncMultiplayer.Instance.GetGameScores(selLeague.leaderboardConfigs[0].id,10);
                                            }
                                            else
                                            {
                                                LBName = "Global";
                                                RG_AsyncMultiplayer.Instance.GetGameScores(GlobalLeaderboardId,10);
                                            }
                                            ShowScreen(eMenuScreens.LeaderboardScreen);
                                        }

                                        bgrect.y += UserBtRect.height + GetHeight(20);
                                        brect.y = bgrect.y + (bgrect.height - brect.height) / 2.0f;
                                    }
                                }
                            }
                            GUI.EndScrollView();

                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.ProfileScreen);
                            }
                        }
                        break;
                    case eMenuScreens.LeaderboardScreen:
                        {
                            GUI.Label(TitleTextRect, "LEADERBOARDS ", textStyle_1);
                            CreateHomeScreenLayout();

                            // Here the names are swapped compared with the other lists. crect is
                            // the visible area (the list area minus one row: 370 - 80 = 290 at
                            // 960x640, leaving room for the You row below it). srect is the
                            // content, sized for 15 rows until scores exist.
                            int len = 15;
                            if (RG_AsyncMultiplayer.Instance != null && RG_AsyncMultiplayer.Instance.GameScores != null && RG_AsyncMultiplayer.Instance.GameScores.global != null)
                                len = RG_AsyncMultiplayer.Instance.GameScores.global.Count;

                            Rect crect = UsersBgRect;
                            crect.height = UsersBgRect.height - UserBtRect.height;

                            Rect srect = UsersBgRect;
                            srect.height = len * (UserBtRect.height + GetHeight(20));

                            ScrollPos = GUI.BeginScrollView(crect, ScrollPos, srect, GUIStyle.none, GUI.skin.verticalScrollbar);
                            
                            Rect bgrect = UserBtRect;
                            Rect brect = UserFightBtRect;
                            Rect prect = UserPicRect;

                            // The "+" button sits two button widths (100) left of the row picture
                            // and is centred on the row: diff = (80 - 40) / 2 = 20.
                            Rect rect = FriendRequestBtRect;
                            rect.x = UserPicRect.x - 2 * FriendRequestBtRect.width;
                            float diff = (UserPicRect.height - FriendRequestBtRect.height) * 0.5f;
                            rect.y = UserPicRect.y + diff;

                            if (RG_AsyncMultiplayer.Instance != null && RG_AsyncMultiplayer.Instance.GameScores != null && RG_AsyncMultiplayer.Instance.GameScores.global != null)
                            {
                                for (int i = 0; i < RG_AsyncMultiplayer.Instance.GameScores.global.Count; i++)
                                {
                                    string allstr = string.Empty;
                                    allstr = string.Format("Rank {0}\nName {1}\nScore {2} Delta {3} Played {4}", 
                                        RG_AsyncMultiplayer.Instance.GameScores.global[i].rank, RG_AsyncMultiplayer.Instance.GameScores.global[i].userName,
                                        RG_AsyncMultiplayer.Instance.GameScores.global[i].score, RG_AsyncMultiplayer.Instance.GameScores.global[i].delta, RG_AsyncMultiplayer.Instance.GameScores.global[i].profileScores.played);
                                    GUI.Box(bgrect, allstr, buttonStyle_3);
                                    if (RG_AsyncMultiplayer.Instance.GameScores.global[i].GetPic() != null)
                                        GUI.DrawTexture(prect, RG_AsyncMultiplayer.Instance.GameScores.global[i].GetPic());

                                    // The local player's own entry, matched by user name, gets no
                                    // friend-request button.
                                    if (RG_AsyncMultiplayer.Instance.GameScores.global[i].userName != RG_AsyncMultiplayer.UserName)
                                    {
                                        if (GUI.Button(rect, "+", buttonStyle_5))
                                        {
                                            // GetUser may return null, and an empty list is then
                                            // sent; GetProfileScores is then called on the same
                                            // entry.
                                            List<RG_User> appusers = new List<RG_User>();
                                            RG_User appuser = RG_AsyncMultiplayer.Instance.GameScores.global[i].GetUser();
                                            if (appuser != null)
                                                appusers.Add(appuser);
                                            RG_AsyncMultiplayer.Instance.SendFriendRequests(appusers);
                                            RG_AsyncMultiplayer.Instance.GameScores.global[i].GetProfileScores();
                                        }
                                    }

                                    bgrect.y += UserBtRect.height + GetHeight(20);
                                    brect.y = bgrect.y + (bgrect.height - brect.height) / 2.0f;
                                    prect.y = bgrect.y;
                                    rect.y = bgrect.y + diff;
                                }
                            
                                // Both branches end the scroll view before anything outside it is
                                // drawn, such as the You row and the board name.
                                GUI.EndScrollView();

                                if (RG_AsyncMultiplayer.Instance.GameScores.you != null)
                                {
                                    string allstr = string.Format("You Rank {0}\nScore {1} Delta {2} Played {3} Entries {4}",
                                        RG_AsyncMultiplayer.Instance.GameScores.you.rank,
                                        RG_AsyncMultiplayer.Instance.GameScores.you.score, RG_AsyncMultiplayer.Instance.GameScores.you.delta, RG_AsyncMultiplayer.Instance.GameScores.you.profileScores.played, RG_AsyncMultiplayer.Instance.GameScores.totalEntries);
                                    // The You row is a Button only for its look; its click result
                                    // is not used.
                                    GUI.Button(YouBtRect, allstr, buttonStyle_3);
                                    if (RG_AsyncMultiplayer.Instance.CurrentPlayer.GetPic() != null)
                                        GUI.DrawTexture(YouPicRect, RG_AsyncMultiplayer.Instance.CurrentPlayer.GetPic());
                                }
                            }
                            else
                            {
                                // With no scores, the message fills the visible area and the
                                // scroll view is closed here instead of after the loop.
                                GUI.Label(crect, "No Records Found!", textStyle_1);
                                GUI.EndScrollView();
                            }

                            // Shows the board name chosen on the Leaderboards screen above the
                            // list.
                            GUI.Label(LBNameRect, LBName, textStyle_4);

                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.Leaderboards);
                            }
                        }
                        break;
                    case eMenuScreens.NotificationsScreen:
                        {
                            GUI.Label(TitleTextRect, "NOTIFICATIONS", textStyle_1);

                            CreateHomeScreenLayout();

                            // The content height counts every request, including the player's own,
                            // which are skipped below.
                            int len = RG_AsyncMultiplayer.Instance.CurrentPlayer.friendRequests.count;

                            Rect crect = UsersBgRect;
                            crect.height = len * (UserBtRect.height + GetHeight(20));

                            ScrollPos = GUI.BeginScrollView(UsersBgRect, ScrollPos, crect, GUIStyle.none, GUI.skin.verticalScrollbar);

                            Rect bgrect = UserBtRect;
                            Rect brect = UserFightBtRect;
                            Rect bgbrect = UserFightBtRect;
                            Rect prect = UserPicRect;
                            // Deny sits 10 to the left of the row picture; Accept keeps the usual
                            // action slot at the right end.
                            bgbrect.x = prect.x - bgbrect.width - GetWidth(10);

                            // len counts all requests, so when every entry is the player's own,
                            // neither rows nor the empty message are drawn.
                            if (len > 0)
                            {
                                foreach (RG_FriendRequest appuser in RG_AsyncMultiplayer.Instance.CurrentPlayer.friendRequests.requestList)
                                {
                                    // Requests whose userName is the local player's are skipped
                                    // and do not move the row position down.
                                    if (appuser.userName != RG_AsyncMultiplayer.UserName)
                                    {
                                        string allstr = string.Format("Friend Request {0}", appuser.userName);
                                        GUI.Box(bgrect, allstr, buttonStyle_3);
                                        // Unreplied requests show Accept and Deny, which call
                                        // ReplyFriendRequest with true or false. Once bReplied is
                                        // set, the action slot shows Accepted or Denied instead.
                                        if (!appuser.bReplied)
                                        {
                                            if (GUI.Button(brect, "Accept", buttonStyle_1))
                                            {
                                                RG_AsyncMultiplayer.Instance.ReplyFriendRequest(appuser, true);
                                            }
                                            if (GUI.Button(bgbrect, "Deny", buttonStyle_1))
                                            {
                                                RG_AsyncMultiplayer.Instance.ReplyFriendRequest(appuser, false);
                                            }
                                        }
                                        if (appuser.bReplied)
                                        {
                                            GUI.Label(brect, appuser.bAccepted ? "Accepted" : "Denied", textStyle_3);
                                        }
                                        if (appuser.GetPic() != null)
                                            GUI.DrawTexture(prect, appuser.GetPic());

                                        bgrect.y += UserBtRect.height + GetHeight(20);
                                        brect.y = bgrect.y + (bgrect.height - brect.height) / 2.0f;
                                        bgbrect.y = bgrect.y + (bgrect.height - bgbrect.height) / 2.0f;
                                        prect.y = bgrect.y;
                                    }
                                }
                            }
                            else
                            {
                                GUI.Label(UsersBgRect, "No Records Found!", textStyle_1);
                            }

                            GUI.EndScrollView();

                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.MatchMakingScreen);
                            }
                        }
                        break;
                    case eMenuScreens.VsScreen:
                        {
                            GUI.Label(TitleTextRect, "VS", textStyle_1);
                            CreateHomeScreenLayout();

                            // Placeholder text until both the current player and the opponent are
                            // known.
                            string sstr = "Player 1 VS Player 2";
                            if (RG_AsyncMultiplayer.Instance.CurrentPlayer != null && RG_AsyncMultiplayer.Instance.CurrentOpponent != null)
                            {
                                sstr = string.Format("{0}     VS     {1}", RG_AsyncMultiplayer.Instance.CurrentPlayer.userName, RG_AsyncMultiplayer.Instance.CurrentOpponent.userName);
                            }
                            GUI.Box(BgRect, sstr, boxStyle_2);
                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.MatchMakingScreen);
                            }
                            // Fight enters IngameScreen, whose ShowScreen branch rolls a new score
                            // and result.
                            if (GUI.Button(NextBtRect, "Fight", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.IngameScreen);
                            }
                        }
                        break;
                    case eMenuScreens.IngameScreen:
                        {
                            GUI.Label(TitleTextRect, "FIGHT SCREEN", textStyle_1);
                            CreateHomeScreenLayout();

                            string strFightResult = string.Format("score := {0}\n\nResult := {1}", score, fightResult);
                            GUI.Box(BgRect, strFightResult, boxStyle_2);

                            // PLAY re-rolls score and result with the same rule used on entering
                            // the screen.
                            if (GUI.Button(RetryBtRect, "PLAY", buttonStyle_1))
                            {
                                score = UnityEngine.Random.Range(10, 1000);

                                float frand = UnityEngine.Random.Range(1, 100);
                                fightResult = frand > 50 ? RG_AsyncMultiplayer.RG_Result_Type.Win : RG_AsyncMultiplayer.RG_Result_Type.Loss;
                            }

                            // Sends a friend request to the current opponent as a one-item list.
                            if (GUI.Button(FriendRequestBtRect, "+", buttonStyle_5))
                            {
                                List<RG_User> appusers = new List<RG_User>();
                                appusers.Add(RG_AsyncMultiplayer.Instance.CurrentOpponent);
                                RG_AsyncMultiplayer.Instance.SendFriendRequests(appusers);
                            }

                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.MatchMakingScreen);
                            }
                            if (GUI.Button(NextBtRect, "Next", buttonStyle_1))
                            {
                                // With a session open, its result and from_score are filled from
                                // the roll and the session is sent, and this branch leaves the
                                // screen unchanged. With no session, Next returns to the profile.
                                if (RG_AsyncMultiplayer.Instance.CurrentSession != null)
                                {
                                    RG_AsyncMultiplayer.Instance.CurrentSession.result = fightResult;
                                    RG_AsyncMultiplayer.Instance.CurrentSession.from_score = score;
                                    RG_AsyncMultiplayer.Instance.SendSession(RG_AsyncMultiplayer.Instance.CurrentSession);
                                }
                                else
                                {
                                    ShowScreen(eMenuScreens.ProfileScreen);
                                }
                            }
                        }
                        break;
                    case eMenuScreens.SelectProfileScreen:
                        {
                            GUI.Label(TitleTextRect, "SELECT PROFILE", textStyle_1);

                            // Room for the saved logins plus 3 extra rows, one of them taken by
                            // Create New, or 10 rows when there are none.
                            int len = RG_AsyncController.Instance.ValidLoginDetails != null && RG_AsyncController.Instance.ValidLoginDetails.Count > 0 ? RG_AsyncController.Instance.ValidLoginDetails.Count + 3 : 10;

                            Rect crect = UsersBgRect;
                            crect.height = len * (UserBtRect.height + GetHeight(20));

                            ScrollPos = GUI.BeginScrollView(UsersBgRect, ScrollPos, crect, GUIStyle.none, GUI.skin.verticalScrollbar);

                            Rect bgrect = UserBtRect;
                            Rect brect = UserFightBtRect;
                            Rect prect = UserPicRect;

                            if (RG_AsyncController.Instance.ValidLoginDetails != null && RG_AsyncController.Instance.ValidLoginDetails.Count > 0)
                            {
                                // || short-circuits: when the row itself is clicked, the Select
                                // button is not processed in that event. Either click opens the
                                // login screen to make a new profile.
                                if (GUI.Button(bgrect, "Create New", buttonStyle_3) || GUI.Button(brect, "Select ", buttonStyle_1))
                                {
                                    ShowScreen(eMenuScreens.LoginScreen);
                                }
                                bgrect.y += UserBtRect.height + GetHeight(20);
                                brect.y = bgrect.y + (bgrect.height - brect.height) / 2.0f;
                                prect.y = bgrect.y;

                                // Each saved login gets a row whose Select logs in with it through
                                // the controller. Its picture is drawn only when it has a picUrl
                                // and GetPic returns a texture.
                                foreach (RG_Login appuser in RG_AsyncController.Instance.ValidLoginDetails)
                                {
                                    string allstr = string.Format("UserName {0}", appuser.userName);
                                    GUI.Box(bgrect, allstr, buttonStyle_3);
                                    if (GUI.Button(brect, "Select ", buttonStyle_1))
                                    {
                                        RG_AsyncController.Instance.LoginWith(appuser);
                                    }
                                    if (string.IsNullOrEmpty(appuser.picUrl) == false && appuser.GetPic() != null)
                                        GUI.DrawTexture(prect, appuser.GetPic());
                                    bgrect.y += UserBtRect.height + GetHeight(20);
                                    brect.y = bgrect.y + (bgrect.height - brect.height) / 2.0f;
                                    prect.y = bgrect.y;
                                }
                            }
                            GUI.EndScrollView();

                            if (GUI.Button(BackBtRect, "Back", buttonStyle_1))
                            {
                                ShowScreen(eMenuScreens.MainMenuScreen);
                            }
                        }
                        break;
                }
            }
        }            
    }
    #endregion

    #region Colback_For_Popup
    /// <summary>
    /// Opens a modal popup with only a Close button. Prefixing string.Empty turns a null msg or
    /// title into an empty string. The popup stays up until Close is pressed, and the close handler
    /// in OnGUI may also change screen.
    /// </summary>
    public void ConfigurePopup(string msg, string title = "Alert")
    {
        Debug.Log("ConfigurePopup := " + msg);
        bShowPopup = true;
        popupMsg = string.Empty + msg;
        popupTitle = string.Empty + title;
        closeBtText = "Close";
        actionBtText = string.Empty;
    }
    #endregion

    #region InGame_Variables
    
    /// <summary>
    /// bConfigStyles guards the one-time style setup in OnGUI; bShowPopup makes OnGUI draw only the
    /// popup.
    /// </summary>
    bool bConfigStyles = false, bShowPopup = false;

    const int buttonHeight = 40;
    /// <summary>
    /// Popup Rects computed in AdjustDimensions; popupTextStyle copies PopupBoxArea's width when it
    /// is first built.
    /// </summary>
    Rect PopupBoxArea, CloseBtRect,ActionBtRect, MessageRect, MessageTitleRect;
    /// <summary>
    /// score and fightResult hold the simulated fight roll from ShowScreen or the PLAY button until
    /// Next copies them into the current session.
    /// </summary>
    float score = 0;
    RG_AsyncMultiplayer.RG_Result_Type fightResult = RG_AsyncMultiplayer.RG_Result_Type.None;
    
    /// <summary>
    /// Defaults until ConfigurePopup replaces them; a non-empty actionBtText shows a second button
    /// whose click only closes the popup.
    /// </summary>
    string popupTitle = "Alert", popupMsg = "Test Message", closeBtText = "Close", actionBtText = "Confirm";
    /// <summary>
    /// Loaded in Load and assigned to buttonStyle_2 before each draw of the logout button.
    /// </summary>
    Texture2D bt_logout;
    #endregion

    /// <summary>
    /// Text of the username field, passed through ValidateUserName on every pass.
    /// </summary>
    string uName = string.Empty;

    /// <summary>
    /// Set in Start by the first component to start; Init and Instance read it.
    /// </summary>
    private static RG_AsyncMenu instance = null;
}
