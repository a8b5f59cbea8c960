/*
 * Loads starter pack definitions and tracks their purchase and expiry state. The singleton
 * constructor reads the part and animation lookup tables, then the pack rows that reference them
 * by key, then expiry flags from prefs. Each StarterPack holds its items and a list of IAP
 * choices, and UpdateStarterPackIAPInfo picks one from the user's highest purchase. Expiry works
 * per tier: UpdateStarterPackTimer starts a countdown for the current tier on its first call and
 * flags the tier expired once it ends. Times are cached in memory and saved as ticks in prefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//One row contains one particular ITEM
public class StarterPackItem
{
    /// <summary>
    /// PART and ANIMATION items take ItemInfo from the lookup tables; BOOST and LEGENDROBOT items
    /// hold one uppercased value.
    /// </summary>
    public eStaterPackItemType ItemType;

    /// <summary>
    /// Quantity of that item
    /// </summary>
    public int Quantity;

    /// <summary>
    /// Actual Item : Parts ID/ Animation ID
    /// </summary>
    public string[] ItemInfo;   
}

//ONE PACK,Contains list of item & IAP for 1 Pack
public class StarterPack
{   
    /// <summary>
    /// Loaded from prefs whenever StarterPackId is set, so the ID must be set before IsPurchased is
    /// read or written.
    /// </summary>
    private bool m_isPurchased;
    private string m_StarterPackId;   

    public eTier Tier;
    public string duration;
    /// <summary>
    /// Chosen by UpdateStarterPackIAPInfo; stays null until that method runs and finds a match.
    /// </summary>
    public IAPPack m_objGenIAPPack;
    /// <summary>
    ///  Contains list of items within a pack
    /// </summary>
    public List<StarterPackItem> ItemList = new List<StarterPackItem>();

    ///CONTAINS ALL IAP ITEM AVAILABLE FOR THIS STARTER  
    public List<IAPPack> m_listIAPPacks = new List<IAPPack>();    

    /// <summary>
    /// Starter Pack Id
    /// </summary>
    public string StarterPackId
    {
        get { return m_StarterPackId; }
        set {

            m_StarterPackId = value;

            // The ID is uppercased in the key, so "abc" and "ABC" share one stored purchase flag.
            string purchaseKey = "IsStarterPackPurchased" + "_" + m_StarterPackId.ToUpper();

            if (CustomPlayerPref.HasKey(purchaseKey))
            {
                m_isPurchased = Convert.ToBoolean(CustomPlayerPref.GetInt(purchaseKey));
            }
            else
            {
                m_isPurchased = false;
            }
        }
    }

    /// <summary>
    /// Purchased Status
    /// </summary>
    public bool IsPurchased
    { 
        get{
            return  m_isPurchased;
        }
        set{
            // Stored as 1 or 0 under the same key the StarterPackId setter reads.
            int tmpValue = Convert.ToInt16(value);
            m_isPurchased = value;
           
            CustomPlayerPref.SetInt("IsStarterPackPurchased" + "_" + StarterPackId.ToUpper(), tmpValue,true);
        }
    }

    /// <summary>
    /// Update General IAP Pack base on Max IAP of user
    /// </summary>
    public void UpdateStarterPackIAPInfo()
    {
        // Relies on entries ordered by rising m_iValue: scanning from the end picks the highest
        // threshold the user's max IAP reaches. With thresholds 0 and 50, a max of 60 picks the
        // second entry and 20 the first. If none qualifies, the current choice is kept.
        for (int i = (m_listIAPPacks.Count - 1); i>=0; i--)
        {
            if (Globals.UserMaxIAP >= m_listIAPPacks[i].m_iValue)
            {
                m_objGenIAPPack = m_listIAPPacks[i];
                return ;
            }
        }

    }

    //Used for finding product_id based on user's Max IAP Range
    public class IAPPack
    {
        /// <summary>
        /// Minimum Globals.UserMaxIAP for this entry; the first entry read from the file is always
        /// 0.
        /// </summary>
        public int m_iValue;
        public string m_sProductIdMM;
        public string m_sProductIdStore;
        public int m_iDisc;        
    }   
}
public class StarterPackData
{
    //Contains the list of STARTER PACK PARTS...
    Dictionary<string, string[]> m_dictParts = new Dictionary<string, string[]>();

    //Contains the list of STARTER PACK Animations...
    Dictionary<string, string[]> m_dictAnimations = new Dictionary<string, string[]>();

    //REST ARE COMMON FIELDS
    private List<StarterPack> m_StaterPackList = new List<StarterPack>();   

    /// <summary>
    /// How Long ( in days) starter packs should be visible to the user , after 1st time purchase 
    /// </summary>
    public int[] StarterPackExpireDuration = new int[5];

    /// <summary>
    /// These arrays have five slots indexed by (int)eTier, so only tier values 0 to 4 fit.
    /// </summary>
    public bool[] isStarterPackExpired = new bool[5]; // Is Starter Pack expired..
    public bool[] isStaterPackExpireTimeSet = new bool[5];
    private string[] StaterPackExpireKey = new string[5];
    /// <summary>
    /// Cache of expiry times keyed by each tier's prefs key.
    /// </summary>
    public Dictionary<string, DateTime> StarterPackExpireTime = new Dictionary<string, DateTime>();   

    /// <summary>
    /// Parts and animations must load before packs, because pack rows look items up in those
    /// dictionaries.
    /// </summary>
    private StarterPackData()
    {       
        ReadPartsData();
        ReadAnimationsData();
        ReadStarterPacksData();
        LoadDataFromPrefs();
    }

    #region CLASS_INSTANCE
    static StarterPackData m_objInstance=null;
    public static StarterPackData Instance
    {
        get
        {
            if(m_objInstance==null)
            {
                m_objInstance = new StarterPackData();                
            }
            return m_objInstance;
        }
    }
    #endregion

    //Reads parts info from Text FILE...
    void ReadPartsData()
    {
        // Each row is an ID followed by four values. Reading stops at the first blank line, and a
        // duplicate ID throws from Dictionary.Add.
        string strFileData = Utility.GetFileData("starterpack/Parts.txt");
        string[] strLines = strFileData.Split('\n');

        for (int i = 0; i < strLines.Length; i++)
        {
            if (string.IsNullOrEmpty(strLines[i].Trim()))
                break;

            string[] strRowValues = strLines[i].Split(',');

            string[] partInfo = new string[4];

                partInfo[0] = strRowValues[1].Trim();//Part Type, 
                partInfo[1] = strRowValues[2].Trim();
                partInfo[2] = strRowValues[3].Trim();
                partInfo[3] = strRowValues[4].Trim();

            m_dictParts.Add(strRowValues[0].Trim(), partInfo);
        }
    }

    void ReadAnimationsData()
    {
        string strFileData = Utility.GetFileData("starterpack/Animations.txt");
        string[] strLines = strFileData.Split('\n');

        for (int i = 0; i < strLines.Length; i++)
        {
            if (string.IsNullOrEmpty(strLines[i].Trim()))
                break;

            string[] strRowValues = strLines[i].Split(',');

            string[] animationInfo = new string[2]; 
 
            animationInfo[0] = strRowValues[1].Trim(); //Animation Type is first column
            animationInfo[1] = strRowValues[2].Trim(); //Animatio Name as Second Column

            // Keys are uppercased, matching the uppercased lookup in ReadStarterPacksData.
            m_dictAnimations.Add(strRowValues[0].Trim().ToUpper(), animationInfo);
        }
    }

    void ReadStarterPacksData()
    {         
        string strFileData = Utility.GetFileData("starterpack/Starter_pack.txt");
        
        string[] strLines = strFileData.Split('\n');

        string[] strRowValues;

        int i;
        // Pack rows run until the first line containing '#' or the first blank line.
        for (i = 0; !strLines[i].Contains("#"); i++)
        {
            if (string.IsNullOrEmpty(strLines[i].Trim()))
                break;
                                    
                strRowValues = strLines[i].Split(',');

                StarterPack pack = new StarterPack();

                pack.StarterPackId = strRowValues[0].Trim();      
                pack.Tier = (eTier) Enum.Parse(typeof(eTier), strRowValues[1].Trim());

                int j = 2;
                // Columns 2 to 25 hold eight triples of type, quantity and info key, starting at
                // 2, 5, 8 and so on up to 23. A triple with an empty type cell is skipped.
                for (; j < 26; j += 3)
                {
                    if (!string.IsNullOrEmpty(strRowValues[j].Trim()))
                    {
                        StarterPackItem item = new StarterPackItem();

                        //PART OR ANIMATION OR BOOST
                        item.ItemType = (eStaterPackItemType) Enum.Parse(typeof(eStaterPackItemType), strRowValues[j].Trim());
                       
                        //ITEM QUANTITY I.E. NO. OF BOOST OR NO OF PARTS ANIMATION
                        item.Quantity = int.Parse(strRowValues[j + 1]);
                        
                        switch (item.ItemType)
                        { 
                            case eStaterPackItemType.PART:
                                {
                                    string keyForPartInfo = strRowValues[j + 2].Trim().ToUpper();
                                    // A key missing from the table throws KeyNotFoundException.
                                    item.ItemInfo = m_dictParts[keyForPartInfo];
                                    break;
                                }
                            case eStaterPackItemType.ANIMATION: 
                                {
                                    string keyForAnimInfo = strRowValues[j + 2].Trim().ToUpper();
                                    item.ItemInfo = m_dictAnimations[keyForAnimInfo]; 
                                    break;
                                }
                            case eStaterPackItemType.BOOST:
                                {                                                                     
                                    //Customized for BOOST
                                    item.ItemInfo = new string[1];
                                    item.ItemInfo[0] = strRowValues[j + 2].Trim().ToUpper();
                                    break; 
                                }
                                
                            case eStaterPackItemType.LEGENDROBOT:
                                {
                                    //Customized for BOOST LEGENDROBOT--- N = legend robot
                                    item.ItemInfo = new string[1];
                                    item.ItemInfo[0] = strRowValues[j + 2].Trim().ToUpper();
                                    break;
                                }
                        }                                           
                        //Adding Each item in list to Create A PACK
                        pack.ItemList.Add(item);
                    }
                }

                // Columns 26 to 28 give the default IAP entry with threshold 0; columns 29 to 32
                // give a second entry with its own threshold.
                StarterPack.IAPPack IAP = new StarterPack.IAPPack();
                IAP.m_iValue = 0;
                IAP.m_sProductIdMM = strRowValues[26].Trim().ToLower();
                IAP.m_sProductIdStore = strRowValues[27].Trim().ToLower();
                IAP.m_iDisc = Globals.ConvertToInt(strRowValues[28]);
                pack.m_listIAPPacks.Add(IAP);
                StarterPack.IAPPack IAPLegend = new StarterPack.IAPPack();
                IAPLegend.m_iValue = Globals.ConvertToInt(strRowValues[29]);
                IAPLegend.m_sProductIdMM = strRowValues[30].Trim().ToLower();
                IAPLegend.m_sProductIdStore = strRowValues[31].Trim().ToLower();
                IAPLegend.m_iDisc = Globals.ConvertToInt(strRowValues[32]);
                pack.m_listIAPPacks.Add(IAPLegend);
                
                m_StaterPackList.Add(pack);                             
        }
        // Steps past the line that ended the loop. Column 1 of the next line is the expiry
        // duration in days, copied to all five tiers.
        i++;
        strRowValues = strLines[i].Split(',');

        for (int q = 0; q < 5; q++)
        {
            StarterPackExpireDuration[q] = short.Parse(strRowValues[1].Trim());
        }
        for (int w = 0; w < isStarterPackExpired.Length;w++)
        {
            // Flags are read under the tier's enum name, the same key SetStarterPackExpired
            // writes.
            isStarterPackExpired[w] = Convert.ToBoolean(CustomPlayerPref.GetInt("StarterPackExpired_" + ((eTier)w)));
        }   
    }

    /// <summary>
    /// Logs the loaded tables and packs, only in a debug build.
    /// </summary>
    private void ShowData()
    {
        if (Debug.isDebugBuild)
        {
            Debug.LogError("------------ STARTER PACK : PART INFORMATION -----------------");
            foreach (KeyValuePair<string, string[]> parts in m_dictParts)
            {
                string[] values = parts.Value;

                Debug.LogError("PART ID : " + parts.Key);

                Debug.LogError("PART TYPE : " + values[0]);

                Debug.LogError("ROBOT NAME  : " + values[1]);

                Debug.LogError("LEAGUE  : " + values[2]);
            }

            if (Debug.isDebugBuild)
                Debug.Log("------------ STARTER PACK : ANIMATION INFORMATION -----------------");

            foreach (KeyValuePair<string, string[]> animations in m_dictAnimations)
            {
                string[] values = animations.Value;

                if (Debug.isDebugBuild)
                    Debug.Log("ANIMATION ID : " + animations.Key);

                if (Debug.isDebugBuild)
                    Debug.Log("ANIMATION TYPE : " + values[0]);

                if (Debug.isDebugBuild)
                    Debug.Log("ROBOT NAME  : " + values[1]);                       
            } 

            if (Debug.isDebugBuild)
                Debug.Log("------------ STARTER PACK : DATA -----------------");

            foreach (StarterPack pack in m_StaterPackList)
            {
                Debug.LogError("PACK ID : " + pack.StarterPackId);

                Debug.LogError("TIER : " + pack.Tier);

                Debug.LogError("--- ITEM LIST ---");

                foreach (StarterPackItem item in pack.ItemList)
                {
                    Debug.LogError("Item Type : " + item.ItemType);

                    Debug.LogError("Item Quantity : " + item.Quantity);

                    if (item.ItemInfo != null)
                    {
                        for (int j = 0; j < item.ItemInfo.Length; j++)
                        {
                            if (Debug.isDebugBuild)
                                Debug.Log("Item Info " + j + " :" + item.ItemInfo[j]);
                        }
                    }
                } 
            }
        }
    }

    /// <summary>
    /// Must run before any GetStaterPackExpireKey call, since that indexes this array by tier.
    /// </summary>
    void SetStaterPackExipreKeys()
    {
        StaterPackExpireKey[0] = "StarterPackExpireTime" + "_UW1" + "_ticks";
        StaterPackExpireKey[1] = "StarterPackExpireTime" + "_UW2" + "_ticks";
        StaterPackExpireKey[2] = "StarterPackExpireTime" + "_WRB1" + "_ticks";
        StaterPackExpireKey[3] = "StarterPackExpireTime" + "_WRB2" + "_ticks";
        StaterPackExpireKey[4] = "StarterPackExpireTime" + "_WRB3" + "_ticks";
    }
    string GetStaterPackExpireKey(eTier tier)
    {
        return StaterPackExpireKey[(int)tier];
    }
    /// <summary>
    /// Marks each tier whose expiry key already exists, so UpdateStarterPackTimer does not restart
    /// a countdown saved earlier.
    /// </summary>
    private void LoadDataFromPrefs()
    {
        SetStaterPackExipreKeys();

        for(int i=0;i< isStaterPackExpireTimeSet.Length;i++)
        {
            if (CustomPlayerPref.HasKey(GetStaterPackExpireKey((eTier)i)))
            {
                isStaterPackExpireTimeSet[i] = true;
            }
            else
            {
                isStaterPackExpireTimeSet[i] = false;
            }
        }
    }
    /// <summary>
    /// Empty; calling it through Instance is enough to run the constructor's loading.
    /// </summary>
    public void Init()
    {
    }
    ///This function will give starter pack for a particular tier
    public List<StarterPack> GetStarterPacksForTier(eTier tier)
    {
        List<StarterPack> StarterPackInfo = new List<StarterPack>();
               
        //process the complete list 
        foreach (StarterPack pack in m_StaterPackList)	
        {  
            if (pack.Tier == tier)	{
                StarterPackInfo.Add(pack);
            }
        }        
        return StarterPackInfo;
    }
    ///This function will give starter pack for Store ( than current tier & which are not expired)
    public List<StarterPack> GetStarterPacksForStore(eTier tier)
    {
        List<StarterPack> StarterPackInfo = new List<StarterPack>();
               
        //process the complete list 
        foreach (StarterPack pack in m_StaterPackList )	
        {  
            // Keeps packs whose tier is at or below the given tier and whose tier is flagged
            // expired.
            if (pack.Tier <= tier && Instance.IsStarterPackExpired(pack.Tier)==true) {
                StarterPackInfo.Add(pack);
            }
        }        
        return StarterPackInfo;
    }
    /// <summary>
    /// Matches either product ID of any IAP entry and returns the first pack found; otherwise logs
    /// an error and returns null.
    /// </summary>
    public StarterPack GetStarterPackForProductId(string product_id)
    {
        //process the complete list 
        foreach (StarterPack pack in m_StaterPackList)
        {
            foreach (StarterPack.IAPPack item in pack.m_listIAPPacks)
            {
                if (Globals.Equals(item.m_sProductIdMM, product_id) || Globals.Equals(item.m_sProductIdStore, product_id))
                { 
                    return pack;
                }
            }
        }

        Debug.LogError("Error : Stater Pack not found given " + product_id + "....!");

        return null;
    }

    public bool IsStarterPackExpired(eTier tier)
    {
        return isStarterPackExpired[(int)tier];
    }

    public void SetStarterPackExpired(eTier tier)
    {
        isStarterPackExpired[(int)tier] = true;
        CustomPlayerPref.SetInt("StarterPackExpired_" + tier, 1,true);
    }

    /// <summary>
    /// Reads the stored ticks on the first request for a tier and caches the result; later calls
    /// use the cache.
    /// </summary>
    public DateTime GetExpireTime(eTier tier)
    {
        string tierId= GetStaterPackExpireKey(tier);
        if (!StarterPackExpireTime.ContainsKey(tierId))
        {    
            string strTime = CustomPlayerPref.GetString(tierId);

            DateTime tmpTime = new DateTime(Globals.ConvertToLong(strTime));
            StarterPackExpireTime.Add(tierId, tmpTime);

            return tmpTime;
        }
        DateTime tmpTimeObj = StarterPackExpireTime[tierId];
        return tmpTimeObj;
    }

    /// <summary>
    /// Marks the tier as set, caches the time and saves its ticks, so GetExpireTime can rebuild it
    /// later.
    /// </summary>
    public void SetExpireTime(DateTime time, eTier tier)
    {
        string tierId = GetStaterPackExpireKey(tier);
        string value = time.Ticks.ToString();
        isStaterPackExpireTimeSet[(int)tier] = true;
        StarterPackExpireTime.Add(tierId, time);
        CustomPlayerPref.SetString(tierId, value,true);
    }

    public bool IsExpireTimeSet(eTier tier)
    {
        return isStaterPackExpireTimeSet[(int)tier];
    }

    /// <summary>
    /// For the current progressed tier, the first call starts a countdown of
    /// StarterPackExpireDuration days from now. With 3 days, a call one day later returns about two
    /// days. Once the span reaches zero or below, the tier is flagged expired and the negative span
    /// is still returned.
    /// </summary>
    public TimeSpan UpdateStarterPackTimer()
    {        
        eTier tier = (eTier)Tournament.Instance.CurrentProgressedTier;

        if (!Instance.IsExpireTimeSet(tier))
        {
            DateTime expireTime=DateTime.Now.AddDays(Instance.StarterPackExpireDuration[(int)tier]);
            Instance.SetExpireTime(expireTime, tier);
        }

        DateTime expireTimeofTier = Instance.GetExpireTime(tier);
        TimeSpan difference = expireTimeofTier.Subtract(DateTime.Now);

        if (difference.Ticks <= 0)
        {
            Instance.SetStarterPackExpired(tier);
        }
        return difference;
    }
}//from class
