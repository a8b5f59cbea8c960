/// <summary>
/// Constant tables for the challenge text format: integer limits, the separators and field keys
/// read by the category, challenge and fight parsers, gacha item names, and reward type codes.
/// These values are matched against text-file contents, so changing one changes what the data files
/// must contain. Some values repeat across groups, such as CN for both category and challenge
/// names, which works because each parser reads only its own lines.
/// </summary>
public class Ch_Int_Const
{
	public const int MAX_FTMOD_COUNT  = 3;
	public const int MAX_CHCOND_COUNT = 3;
	public const int MAX_REWARD_COUNT = 3;
	public const int MAX_FIGHT_COUNT  = 12;
}
public class Ch_Txt_Const
{
	/// <summary>
	/// ':' splits each comma-separated field into key and value, and '-' splits a value further, as
	/// in the C_UXV unlock text.
	/// </summary>
	public const char KEY_VAL_SEPARATOR	= ':';
	public const char VAL_SEPARATOR		= '-';
	/// <summary>
	/// This is the same character that ChCategory replaces with a space between date and time.
	/// </summary>
	public const char TIME_VAL_SEPARATOR = '|';
	public const string RANDOM			= "Random";
	public const string TIER			= "Tier";

	//category keys
	public const string CT_KEY			= "key";
	/// <summary>
	/// ChCategory uppercases keys before matching them against these, so they must stay uppercase.
	/// </summary>
	public const string CT_NAME			= "CN";
	public const string CT_STARTTIME	= "ST";
	public const string CT_ENDTIME		= "ET";
	public const string CT_SUB_CAT		= "SC";

	public const string CH_KEY				= "key";
	public const string CH_CATEGORY			= "CAT";
	public const string CH_SUB_CATEGORY 	= "SUB_CAT";
	public const string CH_NAME				= "CN";
	public const string CH_GRAND_REWARD		= "GR";
	public const string CH_ABOUT			= "C_ABT";
	public const string CH_SHOW_NEW_TAG		= "C_NEW";
	public const string CH_BOX_TYPE			= "C_BT";
	public const string CH_INSANT_ABOUT		= "C_INST_ABT";

	/// <summary>
	/// PopulateChCond takes the condition index from the fourth character on, so these prefixes
	/// must stay three characters long.
	/// </summary>
	public const string CH_COND				= "C_C";
	public const string CH_COND_VAL			= "C_V";
	public const string CH_COND_VTXT		= "C_VT";
	public const string CH_COND_TXT			= "C_T";

	/// <summary>
	/// ChChallenge.PopulateInformation matches these by prefix, checking C_UC before C_UV, C_UT and
	/// C_UXV.
	/// </summary>
	public const string CH_UCOND			= "C_UC";
	public const string CH_UCOND_VAL		= "C_UV";
	public const string CH_UCOND_TXT		= "C_UT";
	public const string CH_UCOND_VTXT		= "C_UXV";
	
	public const string FT_KEY				= "key";
	public const string FT_ENERGY_CON		= "E_C";
	public const string FT_ARENA			= "AR";
	public const string FT_DIFFICULTY		= "DIFFI";
	public const string FT_AI_BOOST			= "AI_BT";
	public const string FT_AI_ROBOT			= "AI_R";
	public const string FT_AI_BAPS_MIN		= "AI_APS_MIN";
	public const string FT_AI_BAPS_MAX		= "AI_APS_MAX";
	public const string FT_IGNORE_DIFFI		= "IGNORE_DIFFI";
	public const string FT_AI_CP			= "AI_CP";
	public const string FT_RW				= "F_RW";
	public const string FT_CR_DMG_FNAME		= "C_DMG";

	public const string FT_COND				= "F_C";
	public const string FT_COND_VAL			= "F_V";
	public const string FT_COND_TXT			= "F_T";

	public const string FT_RW_COND			= "R_C";
	public const string FT_RW_TXT			= "R_T";
	public const string FT_RW_VAL			= "R_V";
	public const string FT_RW_RW			= "R_R";
	public const string FT_CP_TEXTURE_TYPE	= "TT";
	public const string FT_CP_MAIN_COLOR	= "MC";
	public const string FT_CP_SEC_COLOR		= "SC";
	public const string FT_CP_THIRD_COLOR	= "TC";
	
	public const string ROBOT_TIER			= "T";
	public const string ROBOT_NAME			= "RN";

	//Upgrade Robot
	public const string UPG_BUFF			= "BU";
	public const string UPG_RIP_OFF			= "RO";
	
	public const string BASE_HPS			= "HPS";
	//AI CP Body Parts
	public const string BODYPART_HEAD		= "HD";
	public const string BODYPART_TORSO		= "TO";
	public const string BODYPART_LLEG		= "LL";
	public const string BODYPART_RLEG		= "RL";
	public const string BODYPART_LHAND		= "LH";
	public const string BODYPART_RHAND		= "RH";
	
	//AI Animations
	public const string ANIM_INTRO			= "I";
	
	public const string ANIM_SP1			= "SP1";
	public const string ANIM_SP2			= "SP2";
	public const string ANIM_SP3			= "SP3";
	public const string ANIM_RIP			= "RIP";
	
	public const string ANIM_HMOVE1			= "HM1";
	public const string ANIM_HMOVE2			= "HM2";
	public const string ANIM_HMOVE3			= "HM3";
	public const string ANIM_HMOVE4			= "HM4";
	public const string ANIM_HMOVE5			= "HM5";
	
	public const string ANIM_WIN			= "W";

	public const string ELEMENT_COND		= "EL_COND";
	public const string PART_NO				= "P_NO";
	public const string CAT_TYPE				= "C_TYPE";
}
public class GachaItemName_Const
{
	public const string FULL_HEALTH 	= "fullhealth";
	public const string DOUBLE_DAMAGE 	= "doubledamage";
	public const string FULL_DEFENSE	= "fulldefense";
	public const string FULL_BG			= "fullbattlegauge";
	public const string GOLD			= "gold";
	public const string SILVER			= "silver";
	public const string BRONZE			= "bronze";
	
}
/// <summary>
/// These are short reward type codes. Some letters also appear as values in other classes; for
/// example, T is both TRANSFORM_TOKEN here and ROBOT_TIER in Ch_Txt_Const.
/// </summary>
public class Ch_FtRwType_Const
{
	public const string COIN	= "C";
	public const string CASH	= "G";
	public const string ENERGY_CORE	= "E";
	public const string B_DDMG	= "B_DD";
	public const string B_FHEALTH		= "B_FH";
	public const string B_FDEFENCE		= "B_FD";
	public const string B_FBATTLEGAUGE	= "B_FBG";
	public const string PART	= "P";
	public const string ROBOT	= "R";
	
	//Munition
	public const string FIRE			= "FIRE";
	public const string DARKMATTER		= "DARKMATTER";
	public const string ELECTRIC		= "ELECTRIC";
	public const string ICE				= "ICE";

	//transform token
	public const string TRANSFORM_TOKEN  = "T";
}
