/*
 * Loads cohort-based store offer settings from text files under cohorted_data when the singleton
 * is first built, then decides at run time which offer to show the current player. The constructor
 * reads IAP shortfall ranges, most-popular pack rules, positional settings for the bonus time
 * window, session thresholds and the silver bonus pack, and the payout tables, and fills the
 * bonus-offer list if the window is open now. IsMostPopularPackAvailable prices a robot or part
 * bundle, measures the player's currency shortfall and maps it to a product.
 * IsSilverBonusPackAvailable starts and persists a timed silver offer, and
 * IsAnyOfferRunningInStore combines the checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CohortedInfoHandler
{
    /// <summary>
    /// UpdateCohortedUserType must run first because CreateBonusOffers is given userType.
    /// ReadCohortedVariables must precede CheckForBonusOfferTime, because it replaces the default
    /// window strings. ReadBonusPayoutData must precede CreateBonusOffers, which only copies from
    /// m_dicBonusPayout.
    /// </summary>
    private CohortedInfoHandler()
    {
        // The two lists have no field initializer, so they are created here before the readers add
        // to them.
        if (m_lstMostPopularPacks == null)
        {
            m_lstMostPopularPacks = new List<MostPopulatPackInfo>();
        }

        if (m_lstIAPRangeInfo == null)
        {
            m_lstIAPRangeInfo = new List<IAPRangeInfo>();
        }

        UpdateCohortedUserType();
        ReadMostPopularPacksData();
        ReadCohortedVariables();
        ReadIncrementalPayoutData();
        ReadBonusPayoutData();

        // A positive result means the current time is inside today's bonus window; -1 means the
        // window is disabled, not open now, or could not be parsed.
        if (CheckForBonusOfferTime() > 0)
        {
            CreateBonusOffers(userType);
        }
    }
    #region Public_Properties
    /// <summary>
    /// Lazily builds the single instance on first access, and that is when all the files are read.
    /// </summary>
    public static CohortedInfoHandler Instance
    {
        get
        {
            if (m_objInstance == null)
            {
                m_objInstance = new CohortedInfoHandler();
            }
            return m_objInstance;
        }
    }
    #endregion
    public void Init() {
       
    }

    #region Private_Methods
    /// <summary>
    /// Reads a positional file: a line's meaning comes from its raw index in the split text, and
    /// blank and '#' lines are counted too. Index 1 is the bonus window, 4 the session thresholds
    /// and 8 the silver bonus pack, so inserting or removing any line above these shifts them.
    /// </summary>
    private void ReadCohortedVariables()
    {
        string data = Utility.GetFileData("cohorted_data/cohorted_variables.txt");
        string[] lines = data.Split('\n');
        for(int i=0; i< lines.Length; i++)
        {
            if(string.IsNullOrEmpty(lines[i]) || lines[i].StartsWith("#"))
            {
                continue;
            }

            switch (i)
            {
                case 1:
                    // Expects start,end as "hour.minute" strings, which CheckForBonusOfferTime
                    // later splits on '.'.
                    string[] bonousOfferTime = lines[i].Split(',');
                    bonusOfferStartTime = bonousOfferTime[0];
                    bonusOfferEndTime = bonousOfferTime[1];
                    break;
                case 4:
                    // Values are stored by position, and IsMostPopularPackAvailable reads them by
                    // casting Globals.UserType to int, so their order must follow the eUserType
                    // values; the array holds four.
                    string[] sessions = lines[i].Split(',');
                    for(int j=0; j< sessions.Length; j++)
                    {
                        m_arrReqSessions[j] = Convert.ToInt32(sessions[j]);
                    }
                    break;
                case 8:
                    string[] silverBonusData = lines[i].Split(',');
                    m_objSBPackInfo = new SilverBonusPackInfo();
                    // Fields in order: user type (upper-cased before Enum.Parse), required
                    // sessions, offer length in minutes, quantity and product id.
                    m_objSBPackInfo.m_eUserType = (eUserType) Enum.Parse(typeof(eUserType), silverBonusData[0].ToUpper());
                    m_objSBPackInfo.m_iReqSessions = Convert.ToInt32(silverBonusData[1]);
                    m_objSBPackInfo.m_lTime = Convert.ToInt32(silverBonusData[2]);
                    m_objSBPackInfo.m_iQuantity = Convert.ToInt32(silverBonusData[3]);
                    m_objSBPackInfo.m_sProductID = silverBonusData[4].Trim();
                    // Once the offer has started, the saved pref holds its end time in ticks and
                    // replaces the configured minutes, so m_lTime changes from a duration to an
                    // absolute end.
                    if (CustomPlayerPref.HasKey("SilverBonusOfferKey"))
                    {
                        m_objSBPackInfo.m_lTime = Convert.ToInt64(CustomPlayerPref.GetString("SilverBonusOfferKey"));
                        TimeSpan ts = TimeSpan.Zero;
                        // Remaining time to the saved end: zero or more keeps the offer PENDING,
                        // and a negative span marks it OVER. This is the only place the status
                        // becomes OVER.
                        ts = (DateTime.FromBinary(m_objSBPackInfo.m_lTime) - Globals.GetDateTime());
                        m_objSBPackInfo.m_eOfferStatus = (ts.TotalSeconds >= 0 ? eOfferStatus.PENDING : eOfferStatus.OVER);

                    }
                    else
                    {
                        m_objSBPackInfo.m_eOfferStatus = eOfferStatus.NOT_STARTED;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Loads the shortfall ranges used by GetProductInfo; each row gives a product id and an
    /// inclusive start and end amount.
    /// </summary>
    private void ReadIAPReqRange()
    {
        string data = Utility.GetFileData("cohorted_data/iap_range.txt");
        string[] lines = data.Split('\n');
        foreach (string line in lines)
        {
            if (string.IsNullOrEmpty(line) || line.StartsWith("#"))
            {
                continue;
            }

            string[] values = line.Split(',');
            if (values.Length > 1)
            {
                IAPRangeInfo iapRangeInfo = new IAPRangeInfo();
                iapRangeInfo.m_sProductID = values[0];
                // The currency is taken from the id text: an id containing "grind" is a SILVER
                // range, and any other id is GOLD.
                iapRangeInfo.eCType = values[0].Contains("grind") ? eCostType.SILVER : eCostType.GOLD;
                iapRangeInfo.m_iStartVal =Convert.ToInt32(values[1]);
                iapRangeInfo.m_iEndVal =Convert.ToInt32(values[2]);
                // m_iPrice is the product's weight from CMinistoreInfo. IsMostPopularPackAvailable
                // compares it to pick the cheaper currency. An id missing from that dictionary
                // makes the indexer throw KeyNotFoundException.
                iapRangeInfo.m_iPrice = CMinistoreInfo.Instance.m_dictWeightage[iapRangeInfo.m_sProductID];
                m_lstIAPRangeInfo.Add(iapRangeInfo);
            }
        }
    }

    /// <summary>
    /// Loads the IAP ranges first, so both tables the most-popular check needs are filled together.
    /// Each row is user type, required tier, offer type, offer contents and cost type. Rows with
    /// fewer than four fields are skipped. Enum fields are trimmed and upper-cased before parsing,
    /// so their case in the file does not matter.
    /// </summary>
    private void ReadMostPopularPacksData()
    {
        ReadIAPReqRange();

        string data = Utility.GetFileData("cohorted_data/most_popular.txt");
        string[] lines = data.Split('\n');
        foreach (string line in lines)
        {
            if (string.IsNullOrEmpty(line) || line.StartsWith("#"))
            {
                continue;
            }

            string[] values = line.Split(',');
            if (values.Length > 3)
            {
                MostPopulatPackInfo mppInfo = new MostPopulatPackInfo();
                mppInfo.m_eUserType = (eUserType)Enum.Parse(typeof(eUserType), values[0].Trim().ToUpper());
                mppInfo.m_iReqTier = Convert.ToInt32(values[1]);
                mppInfo.m_eOfferType = (eCOfferType)Enum.Parse(typeof(eCOfferType), values[2].Trim().ToUpper());
                // Kept as raw text. IsMostPopularPackAvailable later splits it either as a robot
                // "name-league" or as '|'-separated "name-part-league" entries.
                mppInfo.m_sOfferContents = values[3];
                mppInfo.m_eCostType = (eCostType)Enum.Parse(typeof(eCostType), values[4].Trim().ToUpper());
                m_lstMostPopularPacks.Add(mppInfo);
            }
        }
    }

    /// <summary>
    /// Each row is a product id followed by five integers stored in extraPayout. The dictionary is
    /// keyed by the untrimmed id, and Dictionary.Add throws if an id repeats.
    /// </summary>
    private void ReadIncrementalPayoutData()
    {
        string data = Utility.GetFileData("cohorted_data/incremental_payout.txt");
        string[] lines = data.Split('\n');
        foreach (string line in lines)
        {
            if (string.IsNullOrEmpty(line) || line.StartsWith("#"))
            {
                continue;
            }
            string[] values = line.Split(',');
            
            IncrementalPayout iPayout = new IncrementalPayout();
            iPayout.productId = values[0];
            for (int i=0;i<5;i++) {
                iPayout.extraPayout[i] = Convert.ToInt32(values[i + 1]);
            }

            m_dicIncrementalPayout.Add(iPayout.productId, iPayout);
        }
    }

    /// <summary>
    /// Each row holds a user type, two optional product/bonus pairs (columns 1–2 and 3–4) and a
    /// currency in column 5. A product written as "none" skips that pair, and both pairs share the
    /// row's user type and currency.
    /// </summary>
    private void ReadBonusPayoutData()
    {
        string data = Utility.GetFileData("cohorted_data/bonus_payout.txt");
        string[] lines = data.Split('\n');
        foreach (string line in lines)
        {
            if (string.IsNullOrEmpty(line) || line.StartsWith("#"))
            {
                continue;
            }
            string[] values = line.Split(',');
            if (values[1].Trim().ToLower() != "none")
            {
                BounsPayout bPayout = new BounsPayout();
                bPayout.userType = (eUserType)Enum.Parse(typeof(eUserType), values[0].Trim().ToUpper());
                bPayout.productId = values[1];
                bPayout.bonusValue = Convert.ToInt32(values[2]);
                bPayout.m_eCurrencyType = (eCostType)Enum.Parse(typeof(eCostType), values[5].Trim().ToUpper());
                // The key joins the enum name and the product id: user type NPU with product p1
                // gives "NPU|p1". A repeated pair makes Add throw.
                m_dicBonusPayout.Add(bPayout.userType + "|" + bPayout.productId, bPayout);
            }

            if (values[3].Trim().ToLower() != "none")
            {
                BounsPayout bPayout = new BounsPayout();
                bPayout.userType = (eUserType)Enum.Parse(typeof(eUserType), values[0].Trim().ToUpper());
                bPayout.productId = values[3];
                bPayout.bonusValue = Convert.ToInt32(values[4]);
                bPayout.m_eCurrencyType = (eCostType)Enum.Parse(typeof(eCostType), values[5].Trim().ToUpper());
                m_dicBonusPayout.Add(bPayout.userType + "|" + bPayout.productId, bPayout);
            }
        }
    }

    /// <summary>
    /// Returns the first range of the given currency, in file order, whose inclusive bounds contain
    /// diff, or null. Example: with SILVER ranges 1–100 and 101–500, a shortfall of 150 matches the
    /// second, and 0 or a negative shortfall matches neither.
    /// </summary>
    private IAPRangeInfo GetProductInfo(eCostType eCType,int diff)
    {
        foreach (IAPRangeInfo iapInfo in m_lstIAPRangeInfo)
        {
            if (iapInfo.eCType == eCType && diff >= iapInfo.m_iStartVal && diff <= iapInfo.m_iEndVal)
            {
                return iapInfo;
            }
        }
        return null;
    }
    #endregion
    #region Public_Methods
    /// <summary>
    /// Looks for a most-popular pack for the player's cohort whose session threshold is met and
    /// whose tier is the one after the current progressed tier. It totals the pack's price and
    /// offers a product only when the player's shortfall falls inside an IAP range. A pack with no
    /// matching range is passed over for the next. The chosen entry is cached in
    /// m_objCurrMPPackInfo, which is cleared at the start of each call.
    /// </summary>
    public MostPopulatPackInfo IsMostPopularPackAvailable()
    {
        if (m_objCurrMPPackInfo != null)
        {
            m_objCurrMPPackInfo = null;
        }
        if (m_lstMostPopularPacks != null && m_lstMostPopularPacks.Count > 0 && m_objCurrMPPackInfo == null)
        {
            foreach (MostPopulatPackInfo mppInfo in m_lstMostPopularPacks)
            {
                if (mppInfo.m_eUserType == Globals.UserType && Globals.UserSessions >= m_arrReqSessions[(int) Globals.UserType] && 
                    mppInfo.m_iReqTier == Tournament.Instance.CurrentProgressedTier + 1)
                {
                    int iCash = 0, iCoins = 0;
                    // An already owned robot adds no cost and leaves both totals at zero, so no
                    // positive shortfall arises from it.
                    if (mppInfo.m_eOfferType == eCOfferType.ROBOT)
                    {
                        if (!COwnedRobotsInfo.Instance.IsRobotOwned(mppInfo.m_sOfferContents))
                        {
                            // Contents are "name-league"; the name is lower-cased and the league
                            // upper-cased before lookup.
                            string[] splitStr = mppInfo.m_sOfferContents.Split('-');
                            string robotName = splitStr[0].ToLower();
                            eLeague eLeagueType = (eLeague)Enum.Parse(typeof(eLeague), splitStr[1].ToUpper());

                            CRobot robotInfo = CRobotsInfo.Instance.GetRobotInfo(robotName, eLeagueType);
                            // GOLD uses the cash price. SILVER uses the coin price, converting the
                            // cash price through Globals.GetSilverValue when the coin price is
                            // zero. Any other cost type, such as BOTH, fills both totals.
                            if (mppInfo.m_eCostType == eCostType.GOLD)
                            {
                                iCash = robotInfo.m_objCost.Cash;
                            }
                            else if (mppInfo.m_eCostType == eCostType.SILVER)
                            {
                                if (robotInfo.m_objCost.Coins > 0)
                                {
                                    iCoins = robotInfo.m_objCost.Coins;
                                }
                                else
                                {
                                    iCoins = Globals.GetSilverValue(robotInfo.m_objCost.Cash);
                                }
                            }
                            else
                            {
                                iCash = robotInfo.m_objCost.Cash;
                                if (robotInfo.m_objCost.Coins > 0)
                                {
                                    iCoins = robotInfo.m_objCost.Coins;
                                }
                                else
                                {
                                    iCoins = Globals.GetSilverValue(robotInfo.m_objCost.Cash);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Part bundles list '|'-separated "name-part-league" entries. Each part's
                        // cost is added to the totals under the same currency rules as robots.
                        string[] parts = mppInfo.m_sOfferContents.Split('|');
                        for (int i = 0; i < parts.Length; i++)
                        {
                            string[] splitStr = parts[i].Split('-');
                            CPart partInfo = CRobotsInfo.Instance.GetPartInfo(splitStr[0], (eBodyPartType)Enum.Parse(typeof(eBodyPartType),
                                splitStr[1].ToUpper()), (eLeague)Enum.Parse(typeof(eLeague), splitStr[2].ToUpper()));

                            if (mppInfo.m_eCostType == eCostType.GOLD)
                            {
                                iCash += partInfo.m_objCost.Cash;
                            }
                            else if (mppInfo.m_eCostType == eCostType.SILVER)
                            {
                                if (partInfo.m_objCost.Coins > 0)
                                {
                                    iCoins += partInfo.m_objCost.Coins;
                                }
                                else
                                {
                                    iCoins += Globals.GetSilverValue(partInfo.m_objCost.Cash);
                                }
                            }
                            else
                            {
                                iCash += partInfo.m_objCost.Cash;
                                if (partInfo.m_objCost.Coins > 0)
                                {
                                    iCoins += partInfo.m_objCost.Coins;
                                }
                                else
                                {
                                    iCoins += Globals.GetSilverValue(partInfo.m_objCost.Cash);
                                }
                            }
                        }
                    }

                    int iAmount = 0;
                    // GOLD is offered only when the cash cost exceeds the balance. Example: cost
                    // 120 and balance 50 give a shortfall of 70, and a GOLD range 1–100 supplies
                    // the product with quantity 70.
                    if (mppInfo.m_eCostType == eCostType.GOLD && iCash > SecureData.UserData.Instance.Balance.Cash)
                    {
                        iAmount = (int)iCash - (int)SecureData.UserData.Instance.Balance.Cash;
                        IAPRangeInfo iapInfo2 = GetProductInfo(eCostType.GOLD,iAmount);
                        if (iapInfo2 != null)
                        {
                            // The list entry itself is updated and returned, so callers and later
                            // calls see the product id and quantity written here.
                            m_objCurrMPPackInfo = mppInfo;
                            m_objCurrMPPackInfo.m_sProductID = iapInfo2.m_sProductID;
                            m_objCurrMPPackInfo.m_iQuantity = iAmount;
                            return m_objCurrMPPackInfo;
                        }
                    }
                    else if (mppInfo.m_eCostType == eCostType.SILVER)
                    {
                        // Unlike GOLD, no balance comparison is made; a shortfall of zero or less
                        // is turned away only by matching no range.
                        iAmount = iCoins - (int)SecureData.UserData.Instance.Balance.Coins;

                        IAPRangeInfo iapInfo3 = GetProductInfo(eCostType.SILVER, iAmount);

                        if (iapInfo3 != null)
                        {
                            m_objCurrMPPackInfo = mppInfo;
                            m_objCurrMPPackInfo.m_sProductID = iapInfo3.m_sProductID;
                            m_objCurrMPPackInfo.m_iQuantity = iAmount;
                            return m_objCurrMPPackInfo;
                        }
                    }
                    else if (mppInfo.m_eCostType == eCostType.BOTH)
                    {
                        // Both shortfalls are checked. When both map to products, the one with the
                        // lower m_iPrice wins, and a tie goes to GOLD. The entry's cost type is
                        // overwritten with the chosen currency, so on later calls this pack is no
                        // longer treated as BOTH.
                        int iAmount2 = iCoins - (int)SecureData.UserData.Instance.Balance.Coins;
                        int iAmount1 = iCash - (int)SecureData.UserData.Instance.Balance.Cash;

                        IAPRangeInfo iapInfo2 = GetProductInfo(eCostType.SILVER, iAmount2);
                        IAPRangeInfo iapInfo1 = GetProductInfo(eCostType.GOLD, iAmount1);

                        if (iapInfo2 != null && iapInfo1 != null)
                        {
                            if (iapInfo1.m_iPrice > iapInfo2.m_iPrice)
                            {
                                m_objCurrMPPackInfo = mppInfo;
                                m_objCurrMPPackInfo.m_eCostType = eCostType.SILVER;
                                m_objCurrMPPackInfo.m_sProductID = iapInfo2.m_sProductID;
                                m_objCurrMPPackInfo.m_iQuantity = iAmount2;
                            }
                            else
                            {
                                m_objCurrMPPackInfo = mppInfo;
                                m_objCurrMPPackInfo.m_eCostType = eCostType.GOLD;
                                m_objCurrMPPackInfo.m_sProductID = iapInfo1.m_sProductID;
                                m_objCurrMPPackInfo.m_iQuantity = iAmount1;
                            }
                            return m_objCurrMPPackInfo;
                        }
                        else if (iapInfo2 != null)
                        {
                            // Only the silver shortfall matched a range, so silver is offered.
                            m_objCurrMPPackInfo = mppInfo;
                            m_objCurrMPPackInfo.m_eCostType = eCostType.SILVER;
                            m_objCurrMPPackInfo.m_sProductID = iapInfo2.m_sProductID;
                            m_objCurrMPPackInfo.m_iQuantity = iAmount2;

                            return m_objCurrMPPackInfo;
                        }
                        else if (iapInfo1 != null)
                        {
                            m_objCurrMPPackInfo = mppInfo;
                            m_objCurrMPPackInfo.m_eCostType = eCostType.GOLD;
                            m_objCurrMPPackInfo.m_sProductID = iapInfo1.m_sProductID;
                            m_objCurrMPPackInfo.m_iQuantity = iAmount1;
                            return m_objCurrMPPackInfo;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Only NPU players who have reached the configured session count, and whose offer is not OVER,
    /// get the pack. With bCheckOnly false, the first qualifying call starts the offer: m_lTime
    /// becomes now plus the configured minutes in ticks (60 minutes adds 36,000,000,000 ticks).
    /// That end is saved so ReadCohortedVariables can restore it on the next load. Passing true
    /// only queries and never starts the timer.
    /// </summary>
    public SilverBonusPackInfo IsSilverBonusPackAvailable(bool bCheckOnly = false)
    {
        if (Globals.UserType == eUserType.NPU && m_objSBPackInfo.m_iReqSessions <= Globals.UserSessions && m_objSBPackInfo.m_eOfferStatus != eOfferStatus.OVER)
        {
            if (!bCheckOnly && m_objSBPackInfo.m_eOfferStatus == eOfferStatus.NOT_STARTED)
            {
                m_objSBPackInfo.m_eOfferStatus = eOfferStatus.PENDING;
                long time = Globals.GetDateTime().Ticks + TimeSpan.FromMinutes(m_objSBPackInfo.m_lTime).Ticks;
                
                m_objSBPackInfo.m_lTime = time;

                CustomPlayerPref.SetString("SilverBonusOfferKey", time.ToString(), true);
            }

            return m_objSBPackInfo;
        }
        return null;
    }
    /// <summary>
    /// Copies the current cohort from Globals. In this class only the constructor calls it, so call
    /// it before CreateBonusOffers(userType) when the cohort changes.
    /// </summary>
    public void UpdateCohortedUserType()
    {
        userType = Globals.UserType;
    }

    /// <summary>
    /// Builds today's start and end from the "hour.minute" strings and returns the end's ticks when
    /// the current time lies within the inclusive window, else -1. "none" as the start disables the
    /// offer, and any parse or range error is caught and yields -1. The window must fit inside one
    /// day, so 20.00 to 11.00 matches no time. Example: the defaults 11.00–20.00 at 15:30 return
    /// the ticks of today at 20:00.
    /// </summary>
    public long CheckForBonusOfferTime()
    {
        try
        {
            if (bonusOfferStartTime.Trim().ToLower() == "none")
            {
                return -1;
            }
            string[] stTime = bonusOfferStartTime.Split('.');
            string[] endTime = bonusOfferEndTime.Split('.');
            DateTime curTime = Globals.GetDateTime();
            DateTime stDate = new DateTime(curTime.Year, curTime.Month, curTime.Day,
                Convert.ToInt32(stTime[0]), Convert.ToInt32(stTime[1]), 0);
            DateTime edDate = new DateTime(curTime.Year, curTime.Month, curTime.Day,
                Convert.ToInt32(endTime[0]), Convert.ToInt32(endTime[1]), 0);
            if (Debug.isDebugBuild)
            {
                Debug.Log("startTime>>>>" + DateTime.Compare(stDate, curTime));
            }
            if (Debug.isDebugBuild)
            {
                Debug.Log("EndTime>>>>" + DateTime.Compare(curTime, edDate));
            }
            if (DateTime.Compare(stDate, curTime) <= 0 && DateTime.Compare(curTime, edDate) <= 0)
            {
                return edDate.Ticks;
            }
        }
        catch (Exception)
        {
            return -1;
        }
        return -1;
    }
    /// <summary>
    /// Rebuilds m_lstBonusOffers from the loaded payout table, keeping only entries for the given
    /// user type. Clearing first keeps repeated calls from adding entries twice.
    /// </summary>
    public void CreateBonusOffers(eUserType userType)
    {
        ClearBounsOffer();
        foreach (KeyValuePair<string, BounsPayout> bnPayout in m_dicBonusPayout)
        {
            if (bnPayout.Value.userType == userType)
            {
                m_lstBonusOffers.Add(bnPayout.Value);
            }
        }
    }
    /// <summary>
    /// Returns the first active bonus offer whose product id equals iapId exactly, as read from the
    /// file without trimming, or null.
    /// </summary>
    public BounsPayout GetBonusOffers(string iapId)
    {
        foreach (BounsPayout bnPayout in m_lstBonusOffers)
        {
            if (bnPayout.productId == iapId)
            {
                return bnPayout;
            }
        }
        return null;
    }
    public void ClearBounsOffer()
    {
        m_lstBonusOffers.Clear();
    }
    /// <summary>
    /// Only drops the cached most-popular pack; nothing is written to prefs here.
    /// </summary>
    public void UpdateMPOfferDataInPrefs()
    {
        if (m_objCurrMPPackInfo != null)
        {
            m_objCurrMPPackInfo = null;
        }
    }
    /// <summary>
    /// True when the BYOR tutorial is not active and any of these holds: the bonus window is open,
    /// a pack is cached from the last IsMostPopularPackAvailable call, or the silver pack
    /// qualifies. The silver check passes true, so asking never starts its timer.
    /// </summary>
    public bool IsAnyOfferRunningInStore()
    {
        if ((CheckForBonusOfferTime() > 0 || m_objCurrMPPackInfo != null ||
            IsSilverBonusPackAvailable(true) != null ) &&
            !Globals.BYORTutorialModeActive) {
            return true;
        }
        return false;
    }
    #endregion
    #region Member_Variables
    private static CohortedInfoHandler m_objInstance = null;
    /// <summary>
    /// Session thresholds per user type, indexed by the enum's integer value and filled from line
    /// index 4 of cohorted_variables.txt.
    /// </summary>
    private int[] m_arrReqSessions = new int[4];
    private List<IAPRangeInfo> m_lstIAPRangeInfo;
    private List<MostPopulatPackInfo> m_lstMostPopularPacks;
    public eUserType userType;

    public Dictionary<string, IncrementalPayout> m_dicIncrementalPayout = new Dictionary<string, IncrementalPayout>();

    public Dictionary<string, BounsPayout> m_dicBonusPayout = new Dictionary<string, BounsPayout>();
    public List<BounsPayout> m_lstBonusOffers = new List<BounsPayout>();

    /// <summary>
    /// Used when the bonus window line is absent or commented; the format is "hour.minute".
    /// </summary>
    public string bonusOfferStartTime = "11.00";
    public string bonusOfferEndTime = "20.00";
    public int extraBounsPayout = 0;
    public int extraIncrementalPayout = 0;

    /// <summary>
    /// Set by IsMostPopularPackAvailable and cleared at the start of each such call or by
    /// UpdateMPOfferDataInPrefs.
    /// </summary>
    public MostPopulatPackInfo m_objCurrMPPackInfo = null;
    /// <summary>
    /// Stays null unless line index 8 of cohorted_variables.txt holds data.
    /// </summary>
    public SilverBonusPackInfo m_objSBPackInfo = null;
    #endregion
}
