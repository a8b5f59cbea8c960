/*
 * Base behaviour for UI screens. It localizes their text, swaps their fonts by language and
 * adjusts their layout for iPhone X. Every screen shares static state: a registry of live screens
 * keyed by GameObject name, a dictionary of localized strings and font sizes, and cached font
 * assets for the current language. Start registers the screen and finds its nine anchor children.
 * It then fills the string dictionary on first use and rewrites every child SpriteText from that
 * dictionary. ChangeLangauge reloads the dictionary and refreshes each registered screen. Fonts
 * must already be loaded into the static fields, because the text refresh only hands those fields
 * to SpriteText.SetFont.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Derived screens that override Start or OnDestroy must call the base version, or the screen will
/// never be registered or unregistered and never localized.
/// </summary>
public class BaseScreen : MonoBehaviour
{
	/// <summary>
	/// Nine optional anchor children, found by the names LT, CT, RT, LM, CM, RM, LB, CB and RB.
	/// Each is null when the screen has no child of that name, so every use below checks for null.
	/// </summary>
	protected Transform m_LT;
    protected Transform m_CT;
    protected Transform m_RT;
    protected Transform m_LM;
    protected Transform m_CM;
    protected Transform m_RM;
    protected Transform m_LB;
    protected Transform m_CB;
    protected Transform m_RB;

	protected Transform myTranform;
    /// <summary>
    /// Shared by all screens. It also picks the font set and character spacing, so changing it
    /// without reloading fonts and text leaves screens mixed.
    /// </summary>
    protected static eLangauges m_eSelectedLanguage;
    /// <summary>
    /// Static, so the first screen whose Start finds an object named "SoundManager" caches it for
    /// every later screen. The music controller below is looked up per screen instead.
    /// </summary>
    protected static SoundManager SoundMangerHandle = null;
    protected MusicController MusicControllerHandle = null;
	/// <summary>
	/// Shared by all screens. It is created by the first screen to wake and reused afterwards.
	/// </summary>
	public static GameControllerHandler MyGameController = null;

    /// <summary>
    /// Maps a localization key to its text and optional size. SpriteText objects are matched to
    /// keys by their GameObject name, so renaming a text object in a prefab breaks its
    /// localization.
    /// </summary>
    static Dictionary<string, MultiLangualObject> m_lstMultiLangualData = new Dictionary<string, MultiLangualObject>();
    /// <summary>
    /// Live screens keyed by GameObject name. It is used by ChangeLangauge to refresh text on every
    /// open screen.
    /// </summary>
    static Dictionary<string, BaseScreen> m_lstScreens = new Dictionary<string, BaseScreen>();
    protected bool   FirstCalltoSnapDelegate = true;
    protected bool   FirstCalltoChangeDelegate = true;


    /// <summary>
    /// Tier colours for GetTierColor, given as 0–255 components divided by 255; for example,
    /// 195/255 ≈ 0.765.
    /// </summary>
    static Color UW1_Color = new Color(195.0f/255, 181.0f/255, 22.0f/255);
    static Color UW2_Color = new Color(0.0f, 87.0f/255.0f, 195.0f/255.0f);

    static Color WRB1_Color = new Color(190.0f/255.0f, 4.0f/255.0f, 4.0f/255.0f);
    static Color WRB2_Color = new Color(32.0f/255, 195.0f/255.0f, 0.0f);

    /// <summary>
    /// One localized entry. A font size of 0 means the file gave none and the text keeps its
    /// current size.
    /// </summary>
    class MultiLangualObject {
        public string m_strText;
        public float m_fFontSize;

        public MultiLangualObject(string txt, float size) {
            m_strText = txt;
            m_fFontSize = size;
        }
    }


    /// <summary>
    /// Cached font data and materials filled by LoadResourcesforFont. They are reloaded only when
    /// null or when a refresh is forced.
    /// </summary>
    static TextAsset MenuFontTextAsset = null;
    static Material MenuFontMaterial = null;
    static TextAsset MenuFontTextAsset_prize = null;
    static Material MenuFontMaterial_prize = null;

    static TextAsset IngameEffectFontTextAsset = null;
    static Material IngameEffectFontMaterial = null;

    static TextAsset BigEffectFontTextAsset = null;
    static Material BigEffectFontMaterial = null;

	// Use this for initialization
	void Awake () {
		// Only the first screen to wake, while the static controller is still null, loads the
		// saved preferences and instantiates the controller prefab. Later screens reuse that
		// instance.
		if (MyGameController == null) {
            CustomPlayerPref.LoadAllGameData();
			GameObject obj = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("EssentialPrefabs/GameControllerHandler"));
    		MyGameController = obj.GetComponent<GameControllerHandler>();
		}
	}

    protected virtual void Start()
    {
        // If two screens share a GameObject name, only the first is registered. OnDestroy removes
        // the entry by name, so destroying either one drops it.
        if (!m_lstScreens.ContainsKey(gameObject.name))
        {

            m_lstScreens.Add(gameObject.name, this);
        }

        myTranform = GetComponent<Transform>();

        // Transform.Find returns null for a missing child, so a screen may define any subset of
        // the anchors.
        m_LT = myTranform.Find("LT");
        m_CT = myTranform.Find("CT");
        m_RT = myTranform.Find("RT");

        m_LM = myTranform.Find("LM");
        m_CM = myTranform.Find("CM");
        m_RM = myTranform.Find("RM");
        
        m_LB = myTranform.Find("LB");
        m_CB = myTranform.Find("CB");
        m_RB = myTranform.Find("RB");

        
        // Listed screens keep full scale and move their edge anchors inward by the device offsets.
        // Every other screen is scaled instead. Because Start runs once per object, the shift is
        // applied only once.
        if(Globals.IsIPhoneX)
        {
            // Left anchors move right by the X offset and right anchors move left by it, in world
            // space. With an offset of 30, an LT at x = 100 ends at 130 and an RT at x = 900 ends
            // at 870.
            if(Globals.Equals(myTranform.name,"userdata") || 
                Globals.Equals(myTranform.name,"popup_message_screen") ||
                Globals.Equals(myTranform.name,"pvp_pleasewait_screen") ||
                Globals.Equals(myTranform.name,"HUD") ||
                Globals.Equals(myTranform.name,"pvp_returning_user_popup") ||
                Globals.Equals(myTranform.name,"pvp_welcomeback_screen") ||
                Globals.Equals(myTranform.name,"pvp_login_screen") ||
                Globals.Equals(myTranform.name,"ByorstarterPackPopUp"))
            {
                if(m_LT != null)
                {   
                    m_LT.position = new Vector3(m_LT.position.x + Globals.fIPhoneXOffsetX,m_LT.position.y,m_LT.position.z);
                }
                // The HUD keeps its middle-left and middle-right anchors in place. Only its top
                // and bottom corners are shifted.
                if(m_LM != null && !Globals.Equals(myTranform.name,"HUD"))
                {
                    m_LM.position = new Vector3(m_LM.position.x + Globals.fIPhoneXOffsetX,m_LM.position.y, m_LM.position.z);
                }
                if(m_LB != null)
                {
                    m_LB.position = new Vector3(m_LB.position.x + Globals.fIPhoneXOffsetX,m_LB.position.y, m_LB.position.z);
                }


                if(m_RT != null)
                {   
                    m_RT.position = new Vector3(m_RT.position.x - Globals.fIPhoneXOffsetX,m_RT.position.y,m_RT.position.z);
                }
                if(m_RM!=null && !Globals.Equals(myTranform.name,"HUD"))
                {
                    m_RM.position = new Vector3(m_RM.position.x - Globals.fIPhoneXOffsetX,m_RM.position.y, m_RM.position.z);
                }
                if(m_RB != null)
                {
                    m_RB.position = new Vector3(m_RB.position.x - Globals.fIPhoneXOffsetX,m_RB.position.y, m_RB.position.z);
                }
                
                // Only the bottom-centre anchor moves vertically, raised by the Y offset. CT and
                // CM are not adjusted.
                if(m_CB != null)
                {
                    m_CB.position = new Vector3(m_CB.position.x,m_CB.position.y + Globals.fIPhoneXOffsetY, m_CB.position.z);
                }
            }
            else
            {
                // Unlisted screens get a uniform x/y scale, except those in the TagTeamScene level
                // and the game events screen, which stay at their authored size.
                if(Application.loadedLevelName != "TagTeamScene" && !Globals.Equals(myTranform.name,"game_events_screen"))
                {
                    myTranform.localScale = new Vector3(Globals.fIPhoneXScaleFactor,Globals.fIPhoneXScaleFactor,1.0f);
                }
            }
        }
        
        if(SoundMangerHandle == null)
        {
            GameObject tempObj = GameObject.Find("SoundManager");
            if(tempObj != null)
            {
                SoundMangerHandle = tempObj.GetComponent<SoundManager>();
            }
        }
        if(MusicControllerHandle == null)
        {
            GameObject tempObj = GameObject.Find("MusicController");
            if(tempObj != null)
            {
                MusicControllerHandle = tempObj.GetComponent<MusicController>();
            }
        }

        // An empty dictionary means no language has been loaded yet. The first screen to start
        // therefore picks and loads the language, and later screens reuse the result.
        if (m_lstMultiLangualData.Count == 0)
        {
            SelectDefaultLangauge();
        }

        // This runs after the language load so that both the dictionary and the font fields are
        // filled before this screen's texts are rewritten.
        ChangSpriteTextObject();
    }

    protected virtual void OnDestroy()
    {
        // Removes by name, so it also removes an entry that another screen of the same name
        // registered.
        m_lstScreens.Remove(gameObject.name);
    }

    /// <summary>
    /// Saves the choice and replaces the whole dictionary with the new language's entries. It then
    /// refreshes every registered screen. Font assets are not reloaded here, so the cached font
    /// fields stay as they were before the call.
    /// </summary>
    public static void ChangeLangauge(eLangauges lang)
    {
        m_eSelectedLanguage = lang;
        CustomPlayerPref.SetInt("CurrentLangauge", (int)lang, true);
        LoadLangDataFile(lang);

        foreach (KeyValuePair<string, BaseScreen> entry in m_lstScreens)
        {
            // Unity's overloaded null check also skips screens whose objects were destroyed but
            // are still in the dictionary.
            if (entry.Value != null)
            {
                entry.Value.ChangSpriteTextObject();
            }
        }
    }

    /// <summary>
    /// Returns the stored size only when it is positive. A missing key, a size of 0 or a negative
    /// size all give 0, which SetTextFontSize treats as "use the default".
    /// </summary>
    public static float GetFontSizeofText(string keyValue)
    {
        MultiLangualObject obj = null;
        m_lstMultiLangualData.TryGetValue(keyValue, out obj);
        if (obj != null)
        {
            if (obj.m_fFontSize > 0.0f)
                return obj.m_fFontSize;
            return 0.0f;
        }
        return 0.0f;
    }
    /// <summary>
    /// Returns the literal string "NULL" for an unknown key, so a missing translation shows up as
    /// visible text rather than as an empty string.
    /// </summary>
    public static string GetValueText(string keyValue)
    {
        MultiLangualObject obj = null;
        m_lstMultiLangualData.TryGetValue(keyValue, out obj);
        if (obj != null)
            return obj.m_strText;

        return "NULL";
    }
    
    const string FILE_NAME = "MyLangFileUsedKeys.txt";
    /// <summary>
    /// Appends the key as one line to a text file in the folder formed by dropping the last five
    /// characters of the application data path. The folder and file are created first if missing.
    /// </summary>
    public static void WriteUsedLangKeysToFile(string keyValue)
    {
        StreamWriter logwritter = null;
        string filePath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }
        filePath = Path.Combine(filePath, FILE_NAME);
        // The file is created and closed empty before the appending writer below opens it.
        if (!File.Exists(filePath))
        {
            logwritter = File.CreateText(filePath);
            logwritter.Close();
        }

        // Opened in append mode, so each call adds one line and keeps what earlier calls wrote.
        using (StreamWriter log = new StreamWriter(filePath, true))
        {
            string temp = log.NewLine;
            temp = keyValue.ToString();
            log.WriteLine(temp);
        }
    }

	/// <summary>
	/// Sets the looked-up size when there is one, otherwise the given default. For example, a key
	/// stored with size -1 yields 0 here, so the default of 1.0 is applied.
	/// </summary>
	public void SetTextFontSize(SpriteText obj, string keyValue, float defaltFontSize = 1.0f)
    {
        float size = GetFontSizeofText(keyValue);
        if (size != 0.0f)
        {
            obj.SetCharacterSize(size);
        }
		else
		{
			obj.SetCharacterSize(defaltFontSize);
		}
    }
	/// <summary>
	/// Tiers 0 to 3 map to the four colours in order. Any other tier, such as -1 or 4, falls
	/// through the switch and keeps the initial tier-0 colour.
	/// </summary>
	public Color GetTierColor(int tier)
	{
		Color returnColor = UW1_Color;
		switch (tier)
		{
		case 0:
			returnColor = UW1_Color;
			break;
		case 1:
			returnColor = UW2_Color;
			break;
		case 2:
			returnColor = WRB1_Color;
			break;
		case 3:
			returnColor = WRB2_Color;
			break;
		}
		return returnColor;
	}

	/// <summary>
	/// Picks the language from the saved index and then loads fonts before the dictionary, so that
	/// the text refresh inside ChangeLangauge swaps fonts that are already loaded.
	/// </summary>
	static void SelectDefaultLangauge()
	{
        int languageIndex = CustomPlayerPref.GetInt("CurrentLangauge");
        // A stored index of 6 is handled exactly like 0, so the device language is detected
        // instead.
        if (languageIndex == 6)
        {
            languageIndex = 0;
        }
        if (languageIndex == 0)
        {
            // The device language is used only when it has a matching entry. Any other system
            // language, as well as an unrecognised one, falls back to English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    m_eSelectedLanguage = eLangauges.English;
                    break;
                case SystemLanguage.French:
                    m_eSelectedLanguage = eLangauges.French;
                    break;
                case SystemLanguage.German:
                    m_eSelectedLanguage = eLangauges.German;
                    break;
                case SystemLanguage.Italian:
                    m_eSelectedLanguage = eLangauges.Italian;
                    break;
                case SystemLanguage.Spanish:
                    m_eSelectedLanguage = eLangauges.Spanish;
                    break;
                case SystemLanguage.Chinese:
                    m_eSelectedLanguage = eLangauges.Chinese;
                    break;
                case SystemLanguage.Japanese:
                    m_eSelectedLanguage = eLangauges.Japanese;
                    break;
                case SystemLanguage.Korean:
                    m_eSelectedLanguage = eLangauges.Koriean;
                    break;
                case SystemLanguage.Russian:
                    m_eSelectedLanguage = eLangauges.Russian;
                    break;
                default:
                    m_eSelectedLanguage = eLangauges.English;
                    break;
            }
        }
        else
        {
            // Any other saved index is cast straight to the enum value with that number.
            m_eSelectedLanguage = (eLangauges)languageIndex;
        }
        // Called without arguments, so only menu and currency fonts are loaded. The in-game effect
        // font fields are set to null.
        LoadResourcesforFont();
        ChangeLangauge(m_eSelectedLanguage);
        // The analytics event is sent only when that service is enabled and the tutorial state is
        // NONE.
        if(Globals.gRGAEnable && Globals.CurrTutorialState == eTutorialStates.NONE)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Language_Selected", m_eSelectedLanguage.ToString(), string.Empty, string.Empty, string.Empty);
        }
	}

    /// <summary>
    /// Static form of the refresh below, for objects that are not BaseScreen instances. The true
    /// argument includes inactive children, so hidden texts are localized too.
    /// </summary>
    public static void ChangSpriteTextObject(GameObject go)
    {
        SpriteText[] objectList = go.GetComponentsInChildren<SpriteText>(true);

        foreach (SpriteText obj in objectList)
        {
            // The font is swapped for every SpriteText, even those whose name has no dictionary
            // entry.
            ChangeFontAssetandMaterial(obj);

            MultiLangualObject langObj = null;
            m_lstMultiLangualData.TryGetValue(obj.gameObject.name, out langObj);

            if (langObj != null)
            {
                // Only texts whose GameObject name is a dictionary key are rewritten. Others keep
                // their authored text, but still get the font swap above.
                obj.Text = GetValueText(obj.gameObject.name);
                if (langObj.m_fFontSize > 0.0f)
                {
                    obj.SetCharacterSize(langObj.m_fFontSize);
                }
            }
        }
    }

    /// <summary>
    /// Same steps as the static overload, applied to this screen's own children.
    /// </summary>
    protected void ChangSpriteTextObject()
    {
		SpriteText[] objectList = GetComponentsInChildren<SpriteText>(true);

		foreach (SpriteText obj in objectList)
		{
            ChangeFontAssetandMaterial(obj);

            MultiLangualObject langObj = null;
            m_lstMultiLangualData.TryGetValue(obj.gameObject.name, out langObj);

            if (langObj != null)
            {
                obj.Text = GetValueText(obj.gameObject.name);
                if (langObj.m_fFontSize > 0.0f)
                {
                    obj.SetCharacterSize(langObj.m_fFontSize);
                }
            }
        }
    }
    /// <summary>
    /// Fills the cached font fields for the current language. A field is loaded only while it is
    /// null, unless refreshAll forces a reload. Switching language without refreshAll therefore
    /// keeps the fonts of the previous language in fields that are already filled.
    /// </summary>
    public static void LoadResourcesforFont(bool isInGame = false, bool refreshAll = false)
    {
        switch (m_eSelectedLanguage)
        {
            case eLangauges.English:
            case eLangauges.Spanish:
            case eLangauges.Italian:
            case eLangauges.French:
            case eLangauges.German:
            case eLangauges.Portuguese:
            // The default label shares this block, so every language without its own case below
            // uses the common font paths.
            default:
                #region CommonFonts

                // With isInGame false, the effect font fields are cleared rather than left as they
                // were. A later text refresh then passes nulls to SetFont for effect-font texts.
                if(isInGame)
                {
                    if (IngameEffectFontTextAsset == null || refreshAll)
                        IngameEffectFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/efigs/ingame_effect/ta_ingameeffect", null, typeof(TextAsset));

                    if (IngameEffectFontMaterial == null || refreshAll)
                        IngameEffectFontMaterial = (Material)AssetBundles.LoadResource("fonts/efigs/ingame_effect/mat_ingameeffect", null, typeof(Material));

                    if (BigEffectFontTextAsset == null || refreshAll)
                        BigEffectFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/efigs/big_effect/ta_bigeffect", null, typeof(TextAsset));

                    if (BigEffectFontMaterial == null || refreshAll)
                        BigEffectFontMaterial = (Material)AssetBundles.LoadResource("fonts/efigs/big_effect/mat_bigeffect", null, typeof(Material));
                }
                else
                {
                    IngameEffectFontTextAsset = null;
                    IngameEffectFontMaterial = null;

                    BigEffectFontTextAsset = null;
                    BigEffectFontMaterial = null;
                }
                

                if (MenuFontTextAsset == null || refreshAll)
                    MenuFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/efigs/36_Agency FB/ta_menufont", null, typeof(TextAsset));

                if (MenuFontMaterial == null || refreshAll)
                    MenuFontMaterial = (Material)AssetBundles.LoadResource("fonts/efigs/36_Agency FB/mat_menufont", null, typeof(Material));

                // The currency font pair is loaded only in this block. The other language blocks
                // leave these two fields untouched.
                if (MenuFontTextAsset_prize == null || refreshAll)
                    MenuFontTextAsset_prize = (TextAsset)AssetBundles.LoadResource("fonts/common/32_Arial_Currency/ta_32_arial_bold_currency", null, typeof(TextAsset));

                if (MenuFontMaterial_prize == null || refreshAll)
                    MenuFontMaterial_prize = (Material)AssetBundles.LoadResource("fonts/common/32_Arial_Currency/mat_32_arial_bold_currency", null, typeof(Material));
                #endregion
                break;
            case eLangauges.Japanese:
                #region Japanese Fonts
                // Same pattern as the common block, with language-specific paths and no currency
                // font.
                if(isInGame)
                {
                    if (IngameEffectFontTextAsset == null || refreshAll)
                        IngameEffectFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/japanese/ingame_effect/ta_ingameeffect", null, typeof(TextAsset));

                    if (IngameEffectFontMaterial == null || refreshAll)
                        IngameEffectFontMaterial = (Material)AssetBundles.LoadResource("fonts/japanese/ingame_effect/mat_ingameeffect", null, typeof(Material));

                    if (BigEffectFontTextAsset == null || refreshAll)
                        BigEffectFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/japanese/big_effect/ta_bigeffect", null, typeof(TextAsset));

                    if (BigEffectFontMaterial == null || refreshAll)
                        BigEffectFontMaterial = (Material)AssetBundles.LoadResource("fonts/japanese/big_effect/mat_bigeffect", null, typeof(Material));

                }
                else
                {
                    IngameEffectFontTextAsset = null;
                    IngameEffectFontMaterial = null;

                    BigEffectFontTextAsset = null;
                    BigEffectFontMaterial = null;
                }
                
                if (MenuFontTextAsset == null || refreshAll)
                    MenuFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/japanese/menu_font/ta_menufont_agencynormal", null, typeof(TextAsset));

                if (MenuFontMaterial == null || refreshAll)
                    MenuFontMaterial = (Material)AssetBundles.LoadResource("fonts/japanese/menu_font/mat_menufont_agencynormal", null, typeof(Material));
                #endregion
                break;
            case eLangauges.Chinese:
                #region Chinese Fonts
                if(isInGame)
                {
                    if (IngameEffectFontTextAsset == null || refreshAll)
                        IngameEffectFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/chinese/ingame_effect/ta_ingameeffect", null, typeof(TextAsset));

                    if (IngameEffectFontMaterial == null || refreshAll)
                        IngameEffectFontMaterial = (Material)AssetBundles.LoadResource("fonts/chinese/ingame_effect/mat_ingameeffect", null, typeof(Material));

                    if (BigEffectFontTextAsset == null || refreshAll)
                        BigEffectFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/chinese/big_effect/ta_bigeffect", null, typeof(TextAsset));

                    if (BigEffectFontMaterial == null || refreshAll)
                        BigEffectFontMaterial = (Material)AssetBundles.LoadResource("fonts/chinese/big_effect/mat_bigeffect", null, typeof(Material));
                }
                else
                {
                    IngameEffectFontTextAsset = null;
                    IngameEffectFontMaterial = null;

                    BigEffectFontTextAsset = null;
                    BigEffectFontMaterial = null;
                }

                if (MenuFontTextAsset == null || refreshAll)
                    MenuFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/chinese/menu_font/ta_menufont_agencynormal", null, typeof(TextAsset));

                if (MenuFontMaterial == null || refreshAll)
                    MenuFontMaterial = (Material)AssetBundles.LoadResource("fonts/chinese/menu_font/mat_menufont_agencynormal", null, typeof(Material));
                #endregion
                break;
            case eLangauges.Koriean:
                #region Koriean Fonts
                if(isInGame)
                {
                    if (IngameEffectFontTextAsset == null || refreshAll)
                        IngameEffectFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/koriean/ingame_effect/ta_ingameeffect", null, typeof(TextAsset));

                    if (IngameEffectFontMaterial == null || refreshAll)
                        IngameEffectFontMaterial = (Material)AssetBundles.LoadResource("fonts/koriean/ingame_effect/mat_ingameeffect", null, typeof(Material));

                    if (BigEffectFontTextAsset == null || refreshAll)
                        BigEffectFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/koriean/big_effect/ta_bigeffect", null, typeof(TextAsset));

                    if (BigEffectFontMaterial == null || refreshAll)
                        BigEffectFontMaterial = (Material)AssetBundles.LoadResource("fonts/koriean/big_effect/mat_bigeffect", null, typeof(Material));
                }
                else
                {
                    IngameEffectFontTextAsset = null;
                    IngameEffectFontMaterial = null;

                    BigEffectFontTextAsset = null;
                    BigEffectFontMaterial = null;
                }

                if (MenuFontTextAsset == null || refreshAll)
                    MenuFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/koriean/menu_font/ta_menufont_agencynormal", null, typeof(TextAsset));

                if (MenuFontMaterial == null || refreshAll)
                    MenuFontMaterial = (Material)AssetBundles.LoadResource("fonts/koriean/menu_font/mat_menufont_agencynormal", null, typeof(Material));
                #endregion
                break;
            case eLangauges.Russian:
                #region Russian Fonts
                if(isInGame)
                {
                    if (IngameEffectFontTextAsset == null || refreshAll)
                        IngameEffectFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/russian/ingame_effect/ta_ingameeffect", null, typeof(TextAsset));

                    if (IngameEffectFontMaterial == null || refreshAll)
                        IngameEffectFontMaterial = (Material)AssetBundles.LoadResource("fonts/russian/ingame_effect/mat_ingameeffect", null, typeof(Material));

                    if (BigEffectFontTextAsset == null || refreshAll)
                        BigEffectFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/russian/big_effect/ta_bigeffect", null, typeof(TextAsset));

                    if (BigEffectFontMaterial == null || refreshAll)
                        BigEffectFontMaterial = (Material)AssetBundles.LoadResource("fonts/russian/big_effect/mat_bigeffect", null, typeof(Material));
                }
                else
                {
                    IngameEffectFontTextAsset = null;
                    IngameEffectFontMaterial = null;
                    BigEffectFontTextAsset = null;
                    BigEffectFontMaterial = null;
                }

                if (MenuFontTextAsset == null || refreshAll)
                    MenuFontTextAsset = (TextAsset)AssetBundles.LoadResource("fonts/russian/menu_font/ta_menufont_agencynormal", null, typeof(TextAsset));

                if (MenuFontMaterial == null || refreshAll)
                    MenuFontMaterial = (Material)AssetBundles.LoadResource("fonts/russian/menu_font/mat_menufont_agencynormal", null, typeof(Material));
                #endregion
                break;
        }

    }
    /// <summary>
    /// Chooses the replacement by substring of the current font name, checked in order: menufont,
    /// then ingameeffect, then bigeffect, then the currency font. Any other font is kept, but its
    /// spacing is still set below.
    /// </summary>
    static void ChangeFontAssetandMaterial(SpriteText obj)
    {
        if (obj.font.name.Contains("menufont"))
        {
            obj.SetFont(MenuFontTextAsset, MenuFontMaterial);
        }
        else if (obj.font.name.Contains("ingameeffect"))
        {
            obj.SetFont(IngameEffectFontTextAsset, IngameEffectFontMaterial);
        }
        else if (obj.font.name.Contains("bigeffect"))
        {
            obj.SetFont(BigEffectFontTextAsset, BigEffectFontMaterial);
        }
        else if (obj.font.name.Contains("32_arial_bold_currency"))
        {
            // Currency texts use the currency font only for English. Every other language shows
            // them with the menu font.
            if (m_eSelectedLanguage != eLangauges.English)
            {
                obj.SetFont(MenuFontTextAsset, MenuFontMaterial);
            }
            else
            {
                obj.SetFont(MenuFontTextAsset_prize, MenuFontMaterial_prize);
            }
        }
        ChangeFontCharaterSpacingForlangauge(obj);
    }
    
    /// <summary>
    /// Spacing is applied only to menu and effect fonts, matched by name as above. Text with any
    /// other font keeps its spacing.
    /// </summary>
    static void ChangeFontCharaterSpaceing(SpriteText obj,float fCharSpacing)
    {
        if (obj.font.name.Contains("menufont"))
        {
            obj.characterSpacing = fCharSpacing;
        }
        else if (obj.font.name.Contains("ingameeffect"))
        {
            obj.characterSpacing = fCharSpacing;
        }
        else if (obj.font.name.Contains("bigeffect"))
        {
            obj.characterSpacing = fCharSpacing;
        }
    }
    /// <summary>
    /// Japanese and Korean text is drawn at 0.9 spacing and Russian at 0.85. Every other language
    /// resets spacing to 1.0, which undoes a tighter value left from an earlier language.
    /// </summary>
    static void ChangeFontCharaterSpacingForlangauge(SpriteText obj)
    {
        switch (m_eSelectedLanguage)
        {
            case eLangauges.Japanese:
            case eLangauges.Koriean:
                ChangeFontCharaterSpaceing(obj, 0.9f);
                break;
            case eLangauges.Russian:
                ChangeFontCharaterSpaceing(obj, 0.85f);
                break;
            default:
                ChangeFontCharaterSpaceing(obj, 1.0f);
                break;
        }
    }
    /// <summary>
    /// Clears the dictionary and refills it from the language file, named after the enum in lower
    /// case. Each usable line has the form key~text~size; for example "play_btn~PLAY~1.2" stores
    /// "PLAY" with size 1.2. Fields after the third are ignored.
    /// </summary>
    static void LoadLangDataFile(eLangauges lang)
    {
        m_lstMultiLangualData.Clear();
        string fileData = Utility.GetFileData("localization/" + lang.ToString().ToLower() + ".txt");
        string[] dataList = Globals.Split(fileData, '\n', false);
        foreach (string data in dataList)
        {
            string ourStr2 = data.Trim();
            // Blank lines and lines starting with '#' are skipped. Lines without a '~' are also
            // dropped by the length check below.
            if (!string.IsNullOrEmpty(ourStr2) && !ourStr2.StartsWith("#"))
            {
                // Because '~' separates the fields, text containing '~' splits further. Its third
                // field then usually fails to parse, and the line is lost.
                string[] asset = ourStr2.Split('~');
                if (asset.Length > 1)
                {
                    try
                    {
                        float fontSize = 0.0f;
                        if (asset.Length > 2)
                        {
                            // The third '~' field is an optional font size. It is parsed with
                            // the invariant culture, and a parse failure lands in the catch below,
                            // which drops the whole line even though its text was valid.
                            fontSize = Convert.ToSingle(asset[2], CultureInfo.InvariantCulture);
                        }
                        // The key "version" has its text replaced by the application version,
                        // whatever the file says.
                        if (asset[0] == "version")
                        {
                            asset[1] = Utility.GetAPKVersion();
                        }
                        MultiLangualObject obj = new MultiLangualObject(asset[1], fontSize);
                        // A duplicate key makes Add throw. The catch below keeps the first entry
                        // and logs a warning.
                        m_lstMultiLangualData.Add(asset[0], obj);
                    }
                    catch
                    {
                        Debug.LogWarning("Key already define once " + asset[0]);
                    }
                }
            }
        }
        // The dynamic file is read after the main one. Its keys that already appear in the main
        // file are therefore rejected and keep the main file's values.
        LoadDynamicLangDataFile(lang);
    }

    /// <summary>
    /// Parses its file with the same rules as the main file and adds to the existing dictionary
    /// without clearing it.
    /// </summary>
    static void LoadDynamicLangDataFile(eLangauges lang)
    {
        string fileData = Utility.GetFileData("localization/" + lang.ToString().ToLower() + "_dynamic.txt");
        string[] dataList = Globals.Split(fileData, '\n', false);
        foreach (string data in dataList)
        {
            string ourStr2 = data.Trim();
            if (!string.IsNullOrEmpty(ourStr2) && !ourStr2.StartsWith("#"))
            {
                string[] asset = ourStr2.Split('~');
                if (asset.Length > 1)
                {
                    try
                    {
                        float fontSize = 0.0f;
                        if (asset.Length > 2)
                        {
                            fontSize = Convert.ToSingle(asset[2], CultureInfo.InvariantCulture);
                        }
                        if (asset[0] == "version")
                        {
                            asset[1] = Utility.GetAPKVersion();
                        }
                        MultiLangualObject obj = new MultiLangualObject(asset[1], fontSize);
                        m_lstMultiLangualData.Add(asset[0], obj);
                    }
                    catch
                    {
                        Debug.LogWarning("DynamicLang : Key already define once " + asset[0]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Re-reads the dynamic file for the current language. Unlike the first load, it overwrites
    /// keys that are already present, so here the dynamic values win over the main file's. Screens
    /// are not refreshed by this call.
    /// </summary>
    public static void ReloadDynamicLangDataFile()
    {
        string fileData = Utility.GetFileData("localization/" + m_eSelectedLanguage.ToString().ToLower() + "_dynamic.txt");
        string[] dataList = Globals.Split(fileData, '\n', false);
        foreach (string data in dataList)
        {
            string ourStr2 = data.Trim();
            if (!string.IsNullOrEmpty(ourStr2) && !ourStr2.StartsWith("#"))
            {
                string[] asset = ourStr2.Split('~');
                if (asset.Length > 1)
                {
                    try
                    {
                        float fontSize = 0.0f;
                        if (asset.Length > 2)
                        {
                            fontSize = Convert.ToSingle(asset[2], CultureInfo.InvariantCulture);
                        }
                        if (asset[0] == "version")
                        {
                            asset[1] = Utility.GetAPKVersion();
                        }
                        MultiLangualObject obj = new MultiLangualObject(asset[1], fontSize);
                        // Existing keys are replaced and new keys are added, so the warning below
                        // can only come from a parse failure.
                        if (m_lstMultiLangualData.ContainsKey(asset[0]))
                        {
                            m_lstMultiLangualData[asset[0]] = new MultiLangualObject(asset[1], fontSize);
                        }
                        else
                        {
                            m_lstMultiLangualData.Add(asset[0], obj);
                        }
                    }
                    catch
                    {
                        Debug.LogWarning("DynamicLang : Key already define once " + asset[0]);
                    }
                }
            }
        }
    }
}
