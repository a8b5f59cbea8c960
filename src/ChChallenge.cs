/*
 * Holds one challenge parsed from a line of the challenges file: localization keys for its texts,
 * a grand reward, indexed conditions, one unlock condition, and fights loaded on demand from a
 * per-challenge file. PopulateInformation resets the condition and unlock data, fills them from
 * key:value pairs, and hands indexed condition keys to PopulateChCond. GetAllFights reads
 * challenges/<key>.txt once, numbers each fight by its position, and marks rewards already won
 * from saved preferences. GetTotalRewardsCount relies on that fight list having been loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ChChallenge
{
	/// <summary>
	/// One indexed challenge condition, made of its type, a value and the localization key of its
	/// text. GetText inserts the value into the localized text.
	/// </summary>
	public class CondData
	{
		public Ch_Cond_Const    m_Cond;
		public string           m_Val       = string.Empty;
		public string           m_TextKey   = string.Empty;

		public CondData() { }
		public string GetText()
		{
			string txt = BaseScreen.GetValueText(m_TextKey);
			txt = ChallengesInfo.Instance.FormatStringWithData(txt, m_Val);
			return txt;
		}
	}
	/// <summary>
	/// The single unlock condition. GetText inserts m_ValTxt instead of m_Val when the value was
	/// given in the language-dependent form.
	/// </summary>
	public class UnlockData
	{
		public Ch_UCond_Const    m_UCond;
		public bool				 m_IsValueLngDependent;
		public string            m_Val       = string.Empty;
		public string            m_ValTxt    = string.Empty;
		public string            m_TextKey   = string.Empty;

		public UnlockData() { }
		public string GetText()
		{
			string txt = BaseScreen.GetValueText(m_TextKey);
			if (m_IsValueLngDependent == true)
				txt = ChallengesInfo.Instance.FormatStringWithData(txt, m_ValTxt);
			else
				txt = ChallengesInfo.Instance.FormatStringWithData(txt, m_Val);
			return txt;
		}
	}

	public string       	m_Key;
	public string       	m_ChNameKey;
	public string       	m_CategoryNameKey;
	public string       	m_SubCategoryNameKey;
	public string       	m_AboutKey;
	public string       	m_InstantAboutKey;
	public bool         	m_bShowNewTag;
	public int          	m_BoxType;
	
	/// <summary>
	/// Kept as an ObscuredString from the Anti-Cheat Toolkit, which stores the value obscured in
	/// memory. GetGrandReward and SetGrandReward convert it to and from a plain string.
	/// </summary>
	private ObscuredString    m_GrandReward;
	private List<CondData>  m_CondData;
    private UnlockData      m_UnCondData;
	
	private List<ChFight>	m_Fights;
	
	//-----------------------------------------------------------
	//Functionality
	//-----------------------------------------------------------
	public string GetGrandReward()
	{
		return m_GrandReward;
	}
	public void SetGrandReward(string a)
	{
		m_GrandReward = (ObscuredString)a;
	}
	
	public string GetChName()
	{
		return BaseScreen.GetValueText(m_ChNameKey);
	}

	public string GetChAboutText()
	{
		return BaseScreen.GetValueText(m_AboutKey);
	}
	public string GetChInsantAboutText()
	{
		return BaseScreen.GetValueText(m_InstantAboutKey);
	}

	public int GetChCatagoryIndex()
	{
		// Reads the number after the first RC in the category key and makes it zero-based, so RC3
		// gives 2.
		return Globals.ConvertToInt(m_CategoryNameKey.Substring(m_CategoryNameKey.IndexOf("RC") + 2).Trim()) - 1;
	}
	public List<CondData> GetAllConds()
	{
		return m_CondData;
	}
	public CondData GetCond(int aIdx)
	{
		return m_CondData[aIdx];
	}
    public UnlockData GetUnlockCond()
    {
        return m_UnCondData;
    }
	
	public void PopulateInformation(string aStr)
	{
		string []keyValuePairData = Globals.Split(aStr, ',');
		m_Key = keyValuePairData[0];

        // Conditions and unlock data are rebuilt on every call, so re-parsing never keeps values
        // from an earlier line.
        m_CondData = null;
        m_UnCondData = new UnlockData();

		if(this.m_CondData == null)  {
			this.m_CondData = new List<CondData>();
		}

		m_CondData.RemoveRange(0, m_CondData.Count);
		for(int i=1; i<keyValuePairData.Length; ++i) {
			if(string.IsNullOrEmpty(keyValuePairData[i]) == true) {
				continue;
			}
			string []keyValue = Globals.Split(keyValuePairData[i], Ch_Txt_Const.KEY_VAL_SEPARATOR);

			// Name, category and sub-category need an exact key match. The remaining keys are
			// matched by prefix, and the first matching branch wins.
			if(Globals.Equals(keyValue[0], Ch_Txt_Const.CH_NAME)) {
				m_ChNameKey			= keyValue[1];
			}
			else if(Globals.Equals(keyValue[0], Ch_Txt_Const.CH_CATEGORY)) {
				m_CategoryNameKey	= keyValue[1];
			}
			else if(Globals.Equals(keyValue[0], Ch_Txt_Const.CH_SUB_CATEGORY)) {
				m_SubCategoryNameKey= keyValue[1];
			}
			else if(Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_COND) ||
				Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_COND_VAL) ||
				Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_COND_TXT)) { 
				// Condition keys carry an index and are handled in PopulateChCond.
				PopulateChCond(keyValue[0], keyValue[1]);
			}
			else if(Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_UCOND)) {
				if(string.IsNullOrEmpty(keyValue[1]) == false) {
					// The value is uppercased and must name a Ch_UCond_Const member, or Enum.Parse
					// throws.
					m_UnCondData.m_UCond = (Ch_UCond_Const)Enum.Parse(typeof(Ch_UCond_Const), keyValue[1].ToUpper());
				}
			}
			else if(Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_GRAND_REWARD)) {
				if(string.IsNullOrEmpty(keyValue[1]) == false) {
					SetGrandReward (keyValue[1]);
				}
			}
			else if(Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_UCOND_VAL)) {
				if(string.IsNullOrEmpty(keyValue[1]) == false) {
					m_UnCondData.m_Val = keyValue[1];
				}
			}
			else if(Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_ABOUT)) {
				m_AboutKey = keyValue[1];
			}
			else if(Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_SHOW_NEW_TAG)) {
				// Only y sets the new tag; any other value clears it.
				m_bShowNewTag = Globals.Equals(keyValue[1], "y") ? true : false;
			}
			else if(Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_BOX_TYPE)) {
				m_BoxType = Globals.ConvertToInt(keyValue[1]);
			}
			else if(Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_INSANT_ABOUT)) {
				m_InstantAboutKey = keyValue[1];
			}
			else if(Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_UCOND_TXT)) {
				if(string.IsNullOrEmpty(keyValue[1]) == false) {
					m_UnCondData.m_TextKey = keyValue[1];
				}
			}
			else if(Globals.StartsWith(keyValue[0], Ch_Txt_Const.CH_UCOND_VTXT)) {
				if(string.IsNullOrEmpty(keyValue[1]) == false) {
					// The value is a localization key and a suffix separated by '-'. The key is
					// localized and the suffix is appended after a '-'. The unlock text then uses
					// this result instead of m_Val.
					string []v = Globals.Split(keyValue[1], Ch_Txt_Const.VAL_SEPARATOR);
					m_UnCondData.m_ValTxt = BaseScreen.GetValueText(v[0]) + "-" + v[1];
					m_UnCondData.m_IsValueLngDependent = true;
				}
			}
		}
	}
	
	public int GetTotalRewardsCount()
	{
		int count = 0;
		// m_Fights is set only by GetAllFights, so that method must have run first.
		for(int i=0; i<m_Fights.Count; ++i) {
			count += m_Fights[i].GetAllRewards().Count;
		}
		return count;
	}
	
	private void PopulateChCond(string aKey, string aData)
	{
		// Empty values are ignored before the list is grown, so they never create conditions.
		if(string.IsNullOrEmpty(aData) == true) {
			return;
		}
		
		// The index is everything after the three-character prefix. For example, C_C2 gives 2, and
		// the list is padded with blank CondData entries until index 2 exists.
		int idx = Globals.ConvertToInt(aKey.Substring(3));
		
		while(idx >= m_CondData.Count) {
			CondData condData = new CondData();
			m_CondData.Add(condData);
		}
		if(Globals.StartsWith(aKey, Ch_Txt_Const.CH_COND)) {
			// The condition type is written as a number and cast to Ch_Cond_Const.
			m_CondData[idx].m_Cond = (Ch_Cond_Const)Globals.ConvertToInt(aData);
		}
		else if(Globals.StartsWith(aKey, Ch_Txt_Const.CH_COND_VAL)) {
			m_CondData[idx].m_Val = aData;
		}
		else if(Globals.StartsWith(aKey, Ch_Txt_Const.CH_COND_TXT)) {
			m_CondData[idx].m_TextKey = aData;
		}
	}
	
	public List<ChFight> GetAllFights()
	{		
		// The list is loaded once and cached.
		if(m_Fights != null)
			return m_Fights;
		m_Fights = new List<ChFight>();
		Debug.Log("GetAllFights>>"+m_Key);

		string fileName = "challenges/" + m_Key + ".txt";

		string fileData = Utility.GetFileData(fileName);
		string []fightsList = Globals.Split(fileData, '\n');
		foreach(string fight in fightsList) {
			if(string.IsNullOrEmpty(fight) == true || fight.StartsWith("#") == true) {
				continue;
			}
			ChFight ch = new ChFight ();
			ch.m_ChKey = m_Key;
			// The current count is the fight's zero-based position among the non-comment lines of
			// the file.
			ch.PopulateInformation(fight, m_Fights.Count);
			m_Fights.Add(ch);
		}

		// Won flags come from saved preferences keyed by challenge key, fight index and reward
		// index, so those indexes must follow the file order.
		for(int i=0; i<m_Fights.Count; ++i) {
			List<ChFight.RewardData> rwds = m_Fights[i].GetAllRewards();
			for(int j=0; j<rwds.Count; ++j) {
				rwds[j].m_Won = ChPrefs.HasPlayerWonRewardFor(m_Key, i, j);
			}
		}

		return m_Fights;
	}
}
