/*
 * Chooses the reward offers shown to the player from text config files, picked by spending tier,
 * player level and the number of weeks since a stored start time. The constructor loads a
 * key-to-reward dictionary from the rewards file, and one level-sorted offer list per user type
 * from that type's own file. GetOffersList works out the current week and takes the list for
 * Globals.UserType. It finds the highest level entry the player has reached, splits that week's
 * column on '-' into reward keys and returns the matching rewards. UpdateTitleOfferTime fixes the
 * start time that the week count measures from.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

// Info of a single reward
public class TitleOfferInfo
{ 
    public TitleOfferType m_eRewardType;

    // Reward val holds different val for different type
    public string m_sRewardVal;
    // Dicounts on diff amt of gold
    public int[] m_arrDisc = new int[4];
}//TitleOfferInfo

// Holds Rewards info per level
public class TitleOffers
{
    public int m_iLevel;
    /// <summary>
    /// One entry per week column after the level, each holding '-'-separated reward keys.
    /// </summary>
    public List<string> m_listRewards = new List<string>();
}//TitleOffers

// Handles Title Offers storage / fetch
public class TitleOffersHandler
{
    /// <summary>
    /// Recomputed on each GetOffersList call and used as the index into a level entry's reward
    /// columns.
    /// </summary>
    public int m_iCurrWeek ;
    
    // dictionary consisting of configured rewards
    private Dictionary<string, TitleOfferInfo> m_dictTitleRewards = new Dictionary<string, TitleOfferInfo>();
    // List of offers per week based on rank. Can make a robust list such as valuelist of dictionarylist
    private List<TitleOffers> m_listNPUOffers = new List<TitleOffers>();
    private List<TitleOffers> m_listMinnowOffers = new List<TitleOffers>();
    private List<TitleOffers> m_listDolphinOffers = new List<TitleOffers>();
    private List<TitleOffers> m_listWhaleOffers = new List<TitleOffers>();
    
    private int m_iMaxWeeks = 10;
    
    /// <summary>
    /// All five config files are read on the first Instance access, so later changes to the files
    /// are not picked up.
    /// </summary>
    private TitleOffersHandler()
    {
        ReadRewardsData();
        ReadOffersData(eUserType.NPU);
        ReadOffersData(eUserType.MINNOW);
        ReadOffersData(eUserType.DOLPHIN);
        ReadOffersData(eUserType.WHALE);
    }//TitleOffersHandler
    
    //instance (Singleton Pattern)
    private static TitleOffersHandler instance = null;
    public static TitleOffersHandler Instance
    {
        get
        {
            if ( instance == null )
            {
                instance = new TitleOffersHandler();
            }
            return instance;
        }
    }//Instance
    
	public void Init()
	{

	}
	
    // Read All rewards available from file
    private void ReadRewardsData()
    {
        // Read data from file
        string strFileData = Utility.GetFileData("title_offers" + "/" + "rewards" + ".txt");
        
        string[] arrFileLines = strFileData.Split(new char[] {'\n'});
        // Read lines and Parse reward info
        foreach (string strLine in arrFileLines)
        {
            // Ignore lines which are commented or null or empty
            if ( strLine.StartsWith("#") || string.IsNullOrEmpty(strLine))
            {
                continue;
            }
            
            // Parse line
            string[] arrInfo = strLine.Split(new char[] {','});
            TitleOfferInfo offerObject = new TitleOfferInfo();
            // Keys are stored trimmed and uppercased, and the dictionary compares
            // case-sensitively, so a reward key from an offer file matches only in that form.
            string key = arrInfo[0].Trim().ToUpper();
              offerObject.m_eRewardType = (TitleOfferType) Enum.Parse(typeof(TitleOfferType), arrInfo[1].Trim().ToUpper());
              offerObject.m_sRewardVal = arrInfo[2];
              // Each line needs at least seven comma-separated columns: key, type, value and four
              // discount values.
              for (int i = 0; i < 4; ++i)
              {
                  offerObject.m_arrDisc[i] = Globals.ConvertToInt(arrInfo[3+i]);
                }
              
              // Add throws if the same key appears on two lines.
              m_dictTitleRewards.Add(key, offerObject);    
        }//foreach
    }//ReadRewardsData
    
    // Read offer availabe for each weak
    private void ReadOffersData(eUserType eType)
    {
        // Read data from file
        string strFileData = Utility.GetFileData("title_offers" + "/" + eType.ToString().ToLower() + "_offers.txt");
        
        string[] arrFileLines = strFileData.Split(new char[] {'\n'});
        // Read lines and Parse reward info
        foreach (string strLine in arrFileLines)
        {
            // Ignore lines which are commented or null or empty
            if ( strLine.StartsWith("#") || string.IsNullOrEmpty(strLine))
            {
                continue;
            }
            
            // Parse line
            string[] arrInfo = strLine.Split(new char[] {','});
            
            TitleOffers offerObject = new TitleOffers();
            // Column 0 is the level threshold, and each later column, trimmed, is one week's
            // reward keys.
            offerObject.m_iLevel = Globals.ConvertToInt(arrInfo[0]);
            
            for (int i = 1; i < arrInfo.Length; ++i)
            {
                offerObject.m_listRewards.Add(arrInfo[i].Trim());
            }
            
            // Rows go to the list for the file's user type. After the loop that list is sorted by
            // level, highest first, which GetRankwiseOffer depends on.
            switch (eType)
            {
            case eUserType.NPU: m_listNPUOffers.Add(offerObject);break;
            case eUserType.MINNOW: m_listMinnowOffers.Add(offerObject);break;
            case eUserType.DOLPHIN: m_listDolphinOffers.Add(offerObject);break;
            case eUserType.WHALE: m_listWhaleOffers.Add(offerObject);break;
                }
            }//foreach
        
        // descending order of levels
        if (eType == eUserType.NPU)
            m_listNPUOffers = m_listNPUOffers.OrderByDescending(OfferInfo => OfferInfo.m_iLevel).ToList();
        if(eType == eUserType.MINNOW)
            m_listMinnowOffers = m_listMinnowOffers.OrderByDescending(OfferInfo => OfferInfo.m_iLevel).ToList();
        if(eType == eUserType.DOLPHIN)
            m_listDolphinOffers = m_listDolphinOffers.OrderByDescending(OfferInfo => OfferInfo.m_iLevel).ToList();
        if(eType == eUserType.WHALE)
            m_listWhaleOffers = m_listWhaleOffers.OrderByDescending(OfferInfo => OfferInfo.m_iLevel).ToList();
    }//ReadOffersData
    
    // calculate offer based on rank / currlevel
    private List<TitleOffers> GetList()
    {
        // Any user type other than WHALE, DOLPHIN or MINNOW falls back to the NPU list.
        if(Globals.UserType == eUserType.WHALE)
            return m_listWhaleOffers;
        else if(Globals.UserType == eUserType.DOLPHIN)
            return m_listDolphinOffers;
        else if(Globals.UserType == eUserType.MINNOW)
            return m_listMinnowOffers;
        return m_listNPUOffers;
    }
    
    private TitleOffers GetRankwiseOffer()
    {
        List<TitleOffers> m_listOffers = GetList();
        // Lists are sorted highest level first, so the first entry at or below the player's level
        // is the best one reached. For levels 20, 10 and 1 and a player at 15, the level 10 entry
        // is returned; a player below every threshold gets null.
        foreach(TitleOffers obj in m_listOffers)
        {
            if(SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel >= obj.m_iLevel)
            {
                return obj;
            }
        }
        return null;
    }//GetRankwiseOffer
    
    public static void UpdateTitleOfferTime()
    {
        // Writes the start time only when it is missing or empty, so repeat calls keep the first
        // value and the week count keeps running from it.
        if( CustomPlayerPref.HasKey("TitleOfferTime") == false || string.IsNullOrEmpty(CustomPlayerPref.GetString("TitleOfferTime")) == true)
        {
            String time = Globals.GetDateTime().Ticks.ToString();
            CustomPlayerPref.SetString("TitleOfferTime",time, true);
        }
    }//UpdateTitleOfferTime
    
    private void UpdateOfferWeek()
    {
        String timeString = CustomPlayerPref.GetString("TitleOfferTime");
        if(string.IsNullOrEmpty(timeString) == true)
        {
            UpdateTitleOfferTime();
            m_iCurrWeek = 0;
        }
        else
        {
            long elapsedTicks = Convert.ToInt64(timeString);
            DateTime installedTime = new DateTime(elapsedTicks);
            DateTime now = new DateTime(Globals.GetDateTime().Ticks);
            TimeSpan elapsedDays = now - installedTime;
            // Whole elapsed days are divided by 7: 10 days gives week 1, 0 to 6 days gives week 0,
            // and a clock set before the start time also gives 0.
            if(elapsedDays.Days > 0)
            {
                m_iCurrWeek = elapsedDays.Days/7;
            }
            else
            {
                m_iCurrWeek = 0;
            }

            // Week 10 or later is replaced by m_iMaxWeeks % 10, which is 0 with m_iMaxWeeks at 10,
            // so 75 days (week 10) maps back to week 0.
            if(m_iCurrWeek >= m_iMaxWeeks)
            {
                m_iCurrWeek =  m_iMaxWeeks % 10;
            }
        }//else
    }//UpdateOfferWeek
    
    public List<TitleOfferInfo> GetOffersList()
    {
        UpdateOfferWeek();
        List<TitleOfferInfo> offersList = new List<TitleOfferInfo>();
        TitleOffers m_pOffers = GetRankwiseOffer();
        if(m_pOffers != null)
        {
            // The chosen level entry needs a column for the current week index. That column is
            // split on '-' and each part is looked up as a reward key, with unknown keys skipped.
            string[] arr = Globals.Split(m_pOffers.m_listRewards[m_iCurrWeek],'-', false);
            for(int i=0; i < arr.Length; ++i)
            {
                TitleOfferInfo obj = null;
                if(m_dictTitleRewards.TryGetValue(arr[i],out obj))
                {
                    offersList.Add(obj);
                }
            }
        }
        
        // Empty when the player is below every level threshold or no key matches.
        return offersList;
    }//GetOffersList
}//TitleOffersHandler
