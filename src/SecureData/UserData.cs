/*
 * Keeps one shared player profile in memory and writes each change straight to CustomPlayerPref,
 * so saved keys and fields stay in step. Instance builds the object on first use, and the
 * constructor runs Init. Init restores the selected robot through the PlayerRobotName setter and
 * creates fresh currency, battery and energy-core objects. It then restores the tinker buff and
 * its cycle count, moves any pending tappable buff into boost slot 0, and only then loads the
 * boosts. The nested PlayerGameCurrency holds coins, cash, elemental amounts and steel, saving
 * every change and reporting coin and cash movements through Globals.SendRGA.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


namespace SecureData
{
    /// <summary>
    /// Singleton profile object. It is built only through Instance, because the constructor is
    /// private.
    /// </summary>
    public class UserData
    {
        /// <summary>
        /// Unlike the four Region loss counters below, this counter and the next one live only in
        /// this object and are never written to CustomPlayerPref.
        /// </summary>
        private int iConsecutiveFightLost;
        private int iTA_ConsecutiveFightLost;
		
		/// <summary>
		/// Created lazily by Instance and never replaced afterwards, so every caller shares the
		/// same profile.
		/// </summary>
		private static UserData m_objInstance = null;
		/// <summary>
		/// Stays null until the PlayerRobotName setter accepts a name, so callers of SelectedRobot
		/// must allow for null.
		/// </summary>
		private PlayerRobotInfo m_objSelectedRobot = null;
        private UserLevel m_objCurrentUserLevel = null;

		//since I am saving the unit index which might change in future, its better save the name 
        //so that index can be found regardless where it is
		private string m_strPlayerRobot = string.Empty; 
		private string m_strUserName = string.Empty;
		/// <summary>
		/// Replaced with a new PlayerGameCurrency on each Init, which drops any reference a caller
		/// kept to the previous instance.
		/// </summary>
		private PlayerGameCurrency m_objBalance = null;
        
        /// <summary>
        /// Mirrors the TINKER_BUFF key. INVALID means no tinker buff is active, and the life-cycle
        /// getters then return -1.
        /// </summary>
        private eBuff m_eCurrentTinkerBuff = eBuff.INVALID;
        private eTappableBuff m_eCurrentTappableBuff = eTappableBuff.INVALID;
        private string strSelectedBuff = null;
        private int m_iBuffLifeCycle = 0 ; //represents how many times a round is played and will be used to determine when buff should be Finished
        private int m_iBuffMaxLifeCycle = 0; //determines the maximum usage of buffs.
        private bool m_BuffGlowOnPurchase = false;
        /// <summary>
        /// Holds the player boost slots. Slot 0 is the tappable buff that CurrentTappableBuff reads
        /// and writes.
        /// </summary>
        public BoostSystem m_BoostSystem = new BoostSystem();

        /// <summary>
        /// Cached copy of HOF_UPDATES. The increment methods add to this cache, and Init and
        /// TotalUpdateCount refresh it from the store.
        /// </summary>
        private int m_updateCount = 0;

        /// <summary>
        /// Cached copy of HOF_DECAL, refreshed by Init and TotalPurchasedCustomizationCount and
        /// advanced by IncremntPurchasedCustomizationCount.
        /// </summary>
        private int m_PurchasedCustomizationCount = 0;

        private RobotBattery m_robotBattery = null;

        private PvPEnergyCore m_PvPEnergyCore = null;

        /// <summary>
        /// The last value read or written by InappRewardCoinDoubler. The getter overwrites it from
        /// the store on every read.
        /// </summary>
        private ObscuredInt m_inappRewardCoinDoubler = 0;
        private ObscuredInt m_matchTimelimitLevel = 0;

        /// <summary>
        /// Reachable only through Instance, so Init runs once per process unless something calls it
        /// again directly.
        /// </summary>
        private UserData()
        {
            Init();
        }

        /// <summary>
        /// Public, so it can be called again to reload the profile. Each call replaces Balance,
        /// RobotBattery and PvPEnergyCore with new objects and also rewrites the tinker buff keys.
        /// </summary>
        public void Init()
        {
            m_strPlayerRobot = string.Empty;
            
            m_updateCount = CustomPlayerPref.GetInt("HOF_UPDATES");
            m_PurchasedCustomizationCount = CustomPlayerPref.GetInt("HOF_DECAL");

            // The selected robot is cleared first. If the setter below rejects the stored name,
            // SelectedRobot stays null and PlayerRobotName stays empty.
            m_objSelectedRobot = null;
            if (CustomPlayerPref.HasKey("SelectedRobotName"))
            {
                string szPlayerRobotName = CustomPlayerPref.GetString("SelectedRobotName");
                // Goes through the setter, so the stored name is lowercased again, checked for
                // ownership unless it contains custom_robot, and saved back.
                PlayerRobotName = szPlayerRobotName; 
            }
            else
            {
                // Logged only when no SelectedRobotName key exists. In that case no robot is
                // selected after Init.
                Debug.LogError("ROBOT NOT  FOUND IN ListOwnedRobots");
            }

            m_objCurrentUserLevel = UserLevel.Instance;

            // The stored default name goes into a global as well, because the UserName setter
            // falls back to Globals.gUSER_NAME_DEFAULT whenever it is given null or an empty
            // string.
            Globals.gUSER_NAME_DEFAULT = CustomPlayerPref.GetString("USER_NAME_DEFAULT");
            m_strUserName = Globals.gUSER_NAME_DEFAULT;


            m_objBalance = new PlayerGameCurrency();
            m_robotBattery = new RobotBattery();
            m_PvPEnergyCore = new PvPEnergyCore();

            if (CustomPlayerPref.HasKey("TINKER_BUFF"))
            {
                // Assigning through the setter also resets TINKER_BUFF_CYCLE to 0, which is why
                // the stored cycle is read before the setter runs and restored afterwards.
                int iSavedBuffLifeCycle = CustomPlayerPref.GetInt("TINKER_BUFF_CYCLE");
                CurrentTinkerBuff = (eBuff)CustomPlayerPref.GetInt("TINKER_BUFF");
                m_iBuffLifeCycle = iSavedBuffLifeCycle;
                CustomPlayerPref.SetInt("TINKER_BUFF_CYCLE", m_iBuffLifeCycle);
            }
            else
            {
                // Assigning through the setter also writes INVALID to TINKER_BUFF and 0 to
                // TINKER_BUFF_CYCLE. After this, HasKey("TINKER_BUFF") is true on the next Init.
                CurrentTinkerBuff = eBuff.INVALID;
            }
            if(CustomPlayerPref.HasKey("CURRENT_TAPPABLE_BUFF"))
            {
                // Only a stored value other than INVALID is moved into boost slot 0. After the
                // move the key is set to -1.
                eTappableBuff eTappableBuff = (eTappableBuff)CustomPlayerPref.GetInt("CURRENT_TAPPABLE_BUFF");
				// ensuring if player closes app without using their buff or looses a battle the invoking player boost slot 0
                if (eTappableBuff != eTappableBuff.INVALID)
                {
                    // sets player boost slot 0
                    CurrentTappableBuff = eTappableBuff;
                    // reset current tappable buff in player prefs
                    CustomPlayerPref.SetInt("CURRENT_TAPPABLE_BUFF", -1);
                }
            }
            // Runs after the pending tappable buff has been written to slot 0 through
            // SavePlayerBoost, so this ordering decides which value the load sees.
            m_BoostSystem.LoadBoostsFromPref();
        }

        /// <summary>
        /// The first access constructs the profile, which runs Init. Init reads many stored keys
        /// and may query COwnedRobotsInfo and UserLevel.
        /// </summary>
        public static UserData Instance
        {
            get
            {
                if (m_objInstance == null)
                {
                    m_objInstance = new UserData();
                }
                return m_objInstance;
            }
        }

        /// <summary>
        /// Nothing is cached here. Each get and set goes straight to the store under a separate key
        /// for that region, and the same holds for Region2 through Region4.
        /// </summary>
        public int Region1_ConsecutiveFightLost
        {
            get
            {
                return CustomPlayerPref.GetInt("Consecutive_loss_in_Ladder_Region1");
            }
            set
            {
                CustomPlayerPref.SetInt("Consecutive_loss_in_Ladder_Region1", value);
            }
        }

        public int Region2_ConsecutiveFightLost
        {
            get
            {
                return CustomPlayerPref.GetInt("Consecutive_loss_in_Ladder_Region2");
            }
            set
            {
                CustomPlayerPref.SetInt("Consecutive_loss_in_Ladder_Region2", value);
            }
        }

        public int Region3_ConsecutiveFightLost
        {
            get
            {
                return CustomPlayerPref.GetInt("Consecutive_loss_in_Ladder_Region3");
            }
            set
            {
                CustomPlayerPref.SetInt("Consecutive_loss_in_Ladder_Region3", value);
            }
        }

        public int Region4_ConsecutiveFightLost
        {
            get
            {
                return CustomPlayerPref.GetInt("Consecutive_loss_in_Ladder_Region4");
            }
            set
            {
                CustomPlayerPref.SetInt("Consecutive_loss_in_Ladder_Region4", value);
            }
        }

        /// <summary>
        /// Backed only by a field, so the value is lost when the process ends. Init does not reset
        /// it.
        /// </summary>
        public int TA_ConsecutiveFightLost
        {
            get
            {
                return iTA_ConsecutiveFightLost;
            }
            set
            {
                iTA_ConsecutiveFightLost = value;
            }
        }
        public int ConsecutiveFightLost
        {
            get
            {
                return iConsecutiveFightLost;
            }
            set
            {
                iConsecutiveFightLost = value;
            }
        }


		/// <summary>
		/// The setter lowercases the name. A name containing custom_robot is accepted without an
		/// ownership check; any other name must pass COwnedRobotsInfo.IsRobotOwned. An accepted
		/// name is saved to SelectedRobotName and gets a new PlayerRobotInfo. A rejected name
		/// leaves the previous name and robot in place. For example, "Sarge" becomes "sarge" and is
		/// checked for ownership, while "Custom_Robot_2" becomes "custom_robot_2" and is taken as
		/// is.
		/// </summary>
		public string PlayerRobotName
		{
			get
			{
				return m_strPlayerRobot;
			}			
			set
			{
				if(value != null && value.Length >0)
				{
					if(value != null && value != string.Empty)
					{
                        string szUnitIndex = value.ToLower();
                        if(szUnitIndex.Contains("custom_robot"))
                        {
							m_strPlayerRobot = value.ToLower();
                            CustomPlayerPref.SetString("SelectedRobotName",m_strPlayerRobot);
                            // PlayerRobotInfo is built from the getter, so it always receives the
                            // lowercased name.
                            m_objSelectedRobot = new PlayerRobotInfo(PlayerRobotName);
                        }
                        else
                        {
                            bool bFound = COwnedRobotsInfo.Instance.IsRobotOwned(szUnitIndex);
                            if (Debug.isDebugBuild)
                            {
                                Debug.Log("PlayerRobotName ROBOT FOUND::" + bFound);
                            }

                            if (bFound)
                            {
                                m_strPlayerRobot = value.ToLower();
								CustomPlayerPref.SetString ("SelectedRobotName",m_strPlayerRobot);
								m_objSelectedRobot = new PlayerRobotInfo(PlayerRobotName);
							}
							else
							{
								Debug.LogError("ROBOT NOT  FOUND IN ListOwnedRobots");
							}
                        }
					}
				}
				else
				{
					Debug.LogError("PLAYER ROBOT NAME IS NULL OR EMPTRY STRING");
				}
			}
		}

		public PlayerRobotInfo SelectedRobot
		{
			get
			{
				return m_objSelectedRobot;
			}
		}
		
		/// <summary>
		/// The setter never stores an empty name: null or "" becomes the global default. It does
		/// not save the name to CustomPlayerPref.
		/// </summary>
		public string UserName
		{
			get
			{
				return m_strUserName;
			}
			
			set
			{
				if(!string.IsNullOrEmpty(value))
				{
					m_strUserName = value;
				}
				else
				{
					m_strUserName = Globals.gUSER_NAME_DEFAULT;
					Debug.LogWarning("DEFAULT USER NAME IS SET");
				}
			}
		}
		
		/// <summary>
		/// The setter swaps the whole currency object without saving anything. Values are saved
		/// only by PlayerGameCurrency's own methods.
		/// </summary>
		public PlayerGameCurrency Balance
		{
			get
			{
				return m_objBalance;
			}
		
			set
			{
				m_objBalance = value;
			}
		}

        /// <summary>
        /// Reads HOF_DECAL on every get and refreshes the cache, so a value written elsewhere is
        /// picked up here.
        /// </summary>
        public int TotalPurchasedCustomizationCount
        {
            get
            {
                m_PurchasedCustomizationCount = CustomPlayerPref.GetInt("HOF_DECAL");
                return m_PurchasedCustomizationCount;
            }
        }

        /// <summary>
        /// Adds one to the cached count, not to a fresh read. With a cache of 4 it stores 5,
        /// whatever HOF_DECAL held at that moment.
        /// </summary>
        public void IncremntPurchasedCustomizationCount()
        {
            m_PurchasedCustomizationCount++;
            CustomPlayerPref.SetInt("HOF_DECAL", m_PurchasedCustomizationCount);
        }

        public int TotalUpdateCount
        {
            get
            {
                m_updateCount = CustomPlayerPref.GetInt("HOF_UPDATES");
                return m_updateCount;
            }
        }

        /// <summary>
        /// A stored 0, which includes a key that was never set if GetInt returns 0 for it, is
        /// reported as 1 without being written back. For example, stored 0 gives 1 and stored 2
        /// gives 2.
        /// </summary>
        public int InappRewardCoinDoubler
        {
            get
            {
                m_inappRewardCoinDoubler = CustomPlayerPref.GetInt("Reward_Coin_Doubler");
                if (m_inappRewardCoinDoubler == 0)
                {
                    m_inappRewardCoinDoubler = 1;
                }
                return m_inappRewardCoinDoubler;
            }
            set
            {
                m_inappRewardCoinDoubler = value;
                CustomPlayerPref.SetInt("Reward_Coin_Doubler", m_inappRewardCoinDoubler);
            }
         }

         /// <summary>
         /// Read from Time_Limit_Extender on every get. Unlike InappRewardCoinDoubler, 0 is
         /// returned unchanged.
         /// </summary>
         public int MatchTimeLimitLevel
        {
            get
            {
                m_matchTimelimitLevel = CustomPlayerPref.GetInt("Time_Limit_Extender");
                return m_matchTimelimitLevel;
            }
                 
            set
            {
                m_matchTimelimitLevel = value;
                CustomPlayerPref.SetInt("Time_Limit_Extender", m_matchTimelimitLevel);
            }
        }


         
        /// <summary>
        /// Adds one to the cached count, saves it, and pushes the new total to Leaderboard. For
        /// example, a cache of 7 stores and sends 8.
        /// </summary>
        public void IncrmentTotalUpdateCount()
        {
            m_updateCount++;
            CustomPlayerPref.SetInt("HOF_UPDATES", m_updateCount);
            Leaderboard.Instance.UpdateLeaderboard_UpgradesInstalled(m_updateCount);
        }
        /// <summary>
        /// Same as the overload above, but adds val. A cache of 5 with val 3 stores and sends 8. A
        /// negative val lowers the total.
        /// </summary>
        public void IncrmentTotalUpdateCount(int val)
        {
            m_updateCount += val;
            CustomPlayerPref.SetInt("HOF_UPDATES", m_updateCount);
            Leaderboard.Instance.UpdateLeaderboard_UpgradesInstalled(m_updateCount);
        }

        /// <summary>
        /// Set once in Init to UserLevel.Instance, not looked up again on each get.
        /// </summary>
        public UserLevel CurrentUserLevel
        {
            get
            {
                return m_objCurrentUserLevel;
            }
        }

        /// <summary>
        /// Init replaces this with a new RobotBattery. The setter lets callers swap it without
        /// saving anything.
        /// </summary>
        public RobotBattery RobotBattery
        {
            get
            {
                return m_robotBattery;
            }
            set
            {
                m_robotBattery = value;
            }
        }

        public PvPEnergyCore PvPEnergyCore
        {
            get
            {
                return m_PvPEnergyCore;
            }
            set
            {
                m_PvPEnergyCore = value;
            }
        }

        /// <summary>
        /// Every assignment, even one that repeats the current buff, resets the cycle count to 0
        /// and saves both TINKER_BUFF and TINKER_BUFF_CYCLE. That is why Init has to restore the
        /// saved cycle after calling it.
        /// </summary>
        public eBuff CurrentTinkerBuff
        {
            get
            {
                return m_eCurrentTinkerBuff;
            }
            set
            {
                m_eCurrentTinkerBuff = value;
                CustomPlayerPref.SetInt("TINKER_BUFF", (int)value);
                m_iBuffLifeCycle = 0;
                CustomPlayerPref.SetInt("TINKER_BUFF_CYCLE", m_iBuffLifeCycle);
            }
        }

        /// <summary>
        /// Has no field of its own. It reads boost slot 0 directly from the array and writes
        /// through BoostSystem.SavePlayerBoost.
        /// </summary>
        public eTappableBuff CurrentTappableBuff
        {
            get
            {
                return m_BoostSystem.m_PlayerBoosts[0]; 
            }
            set
            {
                m_BoostSystem.SavePlayerBoost(0, value); 
            }
        }
        /// <summary>
        /// Held only in memory. It is false after construction, and Init does not touch it.
        /// </summary>
        public bool UserBuffToGlow
        {
            set
            {
                 m_BuffGlowOnPurchase = value;
            }
            get
            {
                return (m_BuffGlowOnPurchase);
            }
        }


        /// <summary>
        /// Delegates both ways to PlayerPrefData and keeps no copy here.
        /// </summary>
        public int MultiplayerFightsWon
        {
            get
            {
                return PlayerPrefData.MultiplayerFightsWon;
            }
            set
            {
                PlayerPrefData.MultiplayerFightsWon = value;
            }
        }

        /// <summary>
        /// Returns -1 when no tinker buff is active, so -1 cannot be confused with a real maximum
        /// of 0.
        /// </summary>
        public int GetMaxTinkerBuffLife()
        {
            if (CurrentTinkerBuff != eBuff.INVALID)
                return m_iBuffMaxLifeCycle;
            else
                return -1;
        }     
        /// <summary>
        /// Returns -1 when no tinker buff is active. Otherwise returns the number of rounds counted
        /// since the buff was set.
        /// </summary>
        public int GetCurrentTinkerBuffLife()
        {
            if(CurrentTinkerBuff != eBuff.INVALID)
                return m_iBuffLifeCycle;
            else
                return -1;
        }

        /* In the functionality where only three tappable buffs can be equipped allowing each robot they own up to 4 slots 
        * each slot being able to hold any type of buff in the game. Blender and Player each have own boost list but 
        * Tappable boost slot 0 holds the variable boost with the current boost ticking away until finish.
        * When player loses a battle there is a chance some boosts can be lost from invoked players boost slots
        * there could be some tappable boosts (in blenders boost slots) that are the same as in player boost slots 
        * where there are equal tappable boosts in both A players and the blenders boost slots. It is possible to 
        * add a tappable to a robots boost slot that already exists in the invoked players boost slot. In such cases
        * blender boasts will be removed and the player will add the type of boost back into their inventory.
        * This code looks forward after player boost slot 0 which is for the tappable equipped and in use and just 
        * looks for a match with tappables in player boosts slots 1 and 2.
        */ 
        public void CheckPlayerBoostSlotForTag()
        {
            for (int i=1; i<3; i ++)
            {
                // An empty slot 0 never counts as a match, even when slot 1 or 2 is also INVALID.
                // A match returns one of slot 0's buff to the inventory and clears slot 0 in the
                // array directly, not through SavePlayerBoost. The break means only one is
                // returned when both slot 1 and slot 2 match.
                if (m_BoostSystem.m_PlayerBoosts[0] != eTappableBuff.INVALID && m_BoostSystem.m_PlayerBoosts[0] == m_BoostSystem.m_PlayerBoosts[i])
                {
                    Globals.PutBuffToInventory(m_BoostSystem.m_PlayerBoosts[0], 1);
                    m_BoostSystem.m_PlayerBoosts[0] = eTappableBuff.INVALID;
                    break;
                }
            }
        }

        /// <summary>
        /// Reports the buff as over when there is no buff, or when the count has reached the
        /// maximum. For example, with a maximum of 3, counts 0 to 2 return false and 3 or more
        /// return true.
        /// </summary>
        public bool bIsBuffLifeOver()
        {
            if(CurrentTinkerBuff != eBuff.INVALID)
            {
                if(m_iBuffLifeCycle < m_iBuffMaxLifeCycle)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Does nothing without an active buff. The &lt;= test lets the count go one past the
        /// maximum: with a maximum of 2 it goes 0, 1, 2, 3 and then stops. Each step is saved to
        /// TINKER_BUFF_CYCLE.
        /// </summary>
        public void IncrementCurrentBuffLife()
        {
            if(CurrentTinkerBuff != eBuff.INVALID)
            {
                if(m_iBuffLifeCycle <= m_iBuffMaxLifeCycle)
                {
                    m_iBuffLifeCycle++;
                    CustomPlayerPref.SetInt("TINKER_BUFF_CYCLE", m_iBuffLifeCycle);
                }
            }
        }

        /// <summary>
        /// Checks the four names in order and stops at the first one owned.
        /// FirstFightAfterPurchasingNewRobots is set to 1 only when the key is absent, so an
        /// existing value is never overwritten. Returns false only when none of the four is owned.
        /// </summary>
        public bool bOwnedNewRobot()
        {
            bool bFound = false;
            string[] vecNames =
            {
               "dangerzone",
               "sarge",
               "shogun",
               "fiend",
            };

            for(int i = 0; i< vecNames.Length;i++)
            {
                if (COwnedRobotsInfo.Instance.IsRobotOwned(vecNames[i]))
                {
                    if(!CustomPlayerPref.HasKey("FirstFightAfterPurchasingNewRobots"))
                    {
                        CustomPlayerPref.SetInt("FirstFightAfterPurchasingNewRobots",1);
                    }
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }
        #region PlayerGameCurrency
        /// <summary>
        /// Extends GameCurrency, which supplies m_iCoins and m_iCash and declares the add and
        /// subtract methods overridden here. Every change method saves the new amount at once.
        /// </summary>
        public class PlayerGameCurrency : GameCurrency
        {
            /// <summary>
            /// Running totals of what has been subtracted. Both start at 0 when no saved key
            /// exists, and SetCoins and SetCash leave them unchanged.
            /// </summary>
            private int m_iCoinsSpent = 0;
            private int m_iCashSpent = 0;

            protected ObscuredInt m_iFire;
            protected ObscuredInt m_iDarkMatter;
            protected ObscuredInt m_iElectric;
            protected ObscuredInt m_iIce;

            protected ObscuredInt m_iSteel;


            /// <summary>
            /// These are static events, so one handler hears spends from every instance, including
            /// the ones left behind when Init creates a new object. Only the Subtract methods raise
            /// them.
            /// </summary>
            public static event System.Action<int> OnCoinSpent;
            public static event System.Action<int> OnCashSpent;

            /// <summary>
            /// Each amount comes from its saved key when that key exists, and from the matching
            /// Globals starting value otherwise. A starting value is not saved until the first
            /// change to that amount.
            /// </summary>
            public PlayerGameCurrency()
            {
                if (CustomPlayerPref.HasKey("USER_COIN"))
                {
                    m_iCoins = CustomPlayerPref.GetInt("USER_COIN");
                }
                else
                {
                    m_iCoins = Globals.gUSER_COIN;
                }

                if (CustomPlayerPref.HasKey("USER_CASH"))
                {
                    m_iCash = CustomPlayerPref.GetInt("USER_CASH");
                }
                else
                {
                    m_iCash = Globals.gUSER_CASH;
                }

                if (CustomPlayerPref.HasKey("USER_COIN_SPENT"))
                {
                    m_iCoinsSpent = CustomPlayerPref.GetInt("USER_COIN_SPENT");
                }


                if (CustomPlayerPref.HasKey("USER_CASH_SPENT"))
                {
                    m_iCashSpent = CustomPlayerPref.GetInt("USER_CASH_SPENT");
                }

                if (CustomPlayerPref.HasKey("USER_ELEMENTAL_FIRE"))
                {
                    m_iFire = CustomPlayerPref.GetInt("USER_ELEMENTAL_FIRE");
                }
                else
                {
                    m_iFire = Globals.gUSER_ELEMENTAL_FIRE;
                }

                if (CustomPlayerPref.HasKey("USER_ELEMENTAL_DARKMATTER"))
                {
                    m_iDarkMatter = CustomPlayerPref.GetInt("USER_ELEMENTAL_DARKMATTER");
                }
                else
                {
                    m_iDarkMatter = Globals.gUSER_ELEMENTAL_DARKMATTER;
                }

                if (CustomPlayerPref.HasKey("USER_ELEMENTAL_ELECTRIC"))
                {
                    m_iElectric = CustomPlayerPref.GetInt("USER_ELEMENTAL_ELECTRIC");
                }
                else
                {
                    m_iElectric = Globals.gUSER_ELEMENTAL_ELECTRIC;
                }

                if (CustomPlayerPref.HasKey("USER_ELEMENTAL_ICE"))
                {
                    m_iIce = CustomPlayerPref.GetInt("USER_ELEMENTAL_ICE");
                }
                else
                {
                    m_iIce = Globals.gUSER_ELEMENTAL_ICE;
                }

                if (CustomPlayerPref.HasKey("USER_STEEL"))
                {
                    m_iSteel = CustomPlayerPref.GetInt("USER_STEEL");
                }
                else
                {
                    m_iSteel = Globals.gUSER_STEEL;
                }
            }

            #region M_Cash

            public ObscuredInt Cash
            {
                get { return m_iCash; }
            }

            public ObscuredInt Coins
            {
                get { return m_iCoins; }
            }

            public int CashSpent
            {
                get { return m_iCashSpent; }
            }

            public int CoinsSpent
            {
                get { return m_iCoinsSpent; }
            }

            public ObscuredInt Fire
            {
                get { return m_iFire; }
            }
            public ObscuredInt DarkMatter
            {
                get { return m_iDarkMatter; }
            }
            public ObscuredInt Electric
            {
                get { return m_iElectric; }
            }
            public ObscuredInt Ice
            {
                get { return m_iIce; }
            }
            public ObscuredInt Steel
            {
                get { return m_iSteel; }
            }


            /// <summary>
            /// Covers only the four elements. Any other eElement value returns 0 instead of
            /// throwing, and steel is read through Steel instead.
            /// </summary>
            public int GetElementalCurrency(eElement eType)
            {
                switch (eType)
                {
                    case eElement.FIRE:
                        return Fire;

                    case eElement.DARKMATTER:
                        return DarkMatter;

                    case eElement.ELECTRIC:
                        return Electric;

                    case eElement.ICE:
                        return Ice;

                }
                return 0;
            }
            
            /// <summary>
            /// Does not check the sign, so a negative amount lowers the balance. The amount is
            /// recorded in StatsData as earned, and the analytics event gets "Source" with "3" for
            /// cash, the amount and the new balance.
            /// </summary>
            public override void AddCash(int iCash)
            {
                m_iCash += iCash;
                CustomPlayerPref.SetInt("USER_CASH", m_iCash);
                StatsData.Instance.SetGrindCurrencyEarnedCash(iCash);
                Globals.SendRGA("Wallet_Update", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Source", "3", iCash.ToString(), Cash.ToString());
            }

            /// <summary>
            /// Same flow as AddCash, but for coins, with "1" in the analytics event.
            /// </summary>
            public override void AddCoins(int iCoins)
            {
                m_iCoins += iCoins;
                CustomPlayerPref.SetInt("USER_COIN", m_iCoins);
                StatsData.Instance.SetGrindCurrencyEarnedCoin(iCoins);
                Globals.SendRGA("Wallet_Update", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Source", "1", iCoins.ToString(), Coins.ToString());
            }

            /// <summary>
            /// Does not check for going below zero or for a negative amount. For example, with cash
            /// 10 and spent 0, SubtractCash(4) leaves 6 and spent 4, both saved. OnCashSpent fires
            /// before the "Sink" analytics event.
            /// </summary>
            public override void SubtractCash(int iCash)
            {
                m_iCash -= iCash;
                CustomPlayerPref.SetInt("USER_CASH", m_iCash);
                m_iCashSpent = m_iCashSpent + iCash;
                CustomPlayerPref.SetInt("USER_CASH_SPENT", m_iCashSpent);
                if (OnCashSpent != null)
                {
                    OnCashSpent(iCash);
                }
                Globals.SendRGA("Wallet_Update", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sink", "3", iCash.ToString(), Cash.ToString());
            }

            /// <summary>
            /// Mirrors SubtractCash for coins: it saves USER_COIN and USER_COIN_SPENT, raises
            /// OnCoinSpent, then sends "Sink" with "1".
            /// </summary>
            public override void SubtractCoins(int iCoins)
            {
                m_iCoins -= iCoins;
                CustomPlayerPref.SetInt("USER_COIN", m_iCoins);
                m_iCoinsSpent = m_iCoinsSpent + iCoins;
                CustomPlayerPref.SetInt("USER_COIN_SPENT", m_iCoinsSpent);
                if (OnCoinSpent != null)
                {
                    OnCoinSpent(iCoins);
                }
                Globals.SendRGA("Wallet_Update", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sink", "1", iCoins.ToString(), Coins.ToString());
            }

            /// <summary>
            /// Overwrites the saved balance directly, with no stats, spent total, event or
            /// analytics. SetCash does the same for cash.
            /// </summary>
            public void SetCoins(int iCoins)
            {
                m_iCoins = iCoins;
                CustomPlayerPref.SetInt("USER_COIN", m_iCoins);
            }

            public void SetCash(int iCash)
            {
                m_iCash = iCash;
                CustomPlayerPref.SetInt("USER_CASH", m_iCash);
            }
            
            /// <summary>
            /// Changes and saves one of the four elements. Any other eElement value does nothing at
            /// all.
            /// </summary>
            public void AddElementalCurrency(eElement eType, int Qty)
            {
                switch (eType)
                {
                    case eElement.FIRE:
                        m_iFire += Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_FIRE", m_iFire);
                        break;

                    case eElement.DARKMATTER:
                        m_iDarkMatter += Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_DARKMATTER", m_iDarkMatter);
                        break;

                    case eElement.ELECTRIC:
                        m_iElectric += Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_ELECTRIC", m_iElectric);
                        break;

                    case eElement.ICE:
                        m_iIce += Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_ICE", m_iIce);
                        break;
                }
            }
            /// <summary>
            /// Does not check for going below zero. For example, Fire 5 minus 8 saves -3.
            /// </summary>
            public void SubtractElementalCurrency(eElement eType, int Qty)
            {
                switch (eType)
                {
                    case eElement.FIRE:
                        m_iFire -= Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_FIRE", m_iFire);
                        break;

                    case eElement.DARKMATTER:
                        m_iDarkMatter -= Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_DARKMATTER", m_iDarkMatter);
                        break;

                    case eElement.ELECTRIC:
                        m_iElectric -= Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_ELECTRIC", m_iElectric);
                        break;

                    case eElement.ICE:
                        m_iIce -= Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_ICE", m_iIce);
                        break;
                }
            }
            /// <summary>
            /// Overwrites the chosen element's amount and saves it. An unrecognised element is
            /// ignored.
            /// </summary>
            public void SetElementalCurrency(eElement eType, int Qty)
            {
                switch (eType)
                {
                    case eElement.FIRE:
                        m_iFire = Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_FIRE", m_iFire);
                        break;

                    case eElement.DARKMATTER:
                        m_iDarkMatter = Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_DARKMATTER", m_iDarkMatter);
                        break;

                    case eElement.ELECTRIC:
                        m_iElectric = Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_ELECTRIC", m_iElectric);
                        break;

                    case eElement.ICE:
                        m_iIce = Qty;
                        CustomPlayerPref.SetInt("USER_ELEMENTAL_ICE", m_iIce);
                        break;
                }
            }
            /// <summary>
            /// Cores are not cached. They live under the lowercased robot name plus "_cores", so
            /// "Sarge" and "sarge" share the key "sarge_cores". A null name throws when ToLower is
            /// called.
            /// </summary>
            public int GetRobotCores(string sRobotName)
            {
                return CustomPlayerPref.GetInt(sRobotName.ToLower() + "_cores");
            }
            public void SetRobotCores(string sRobotName, int iCores)
            {
                CustomPlayerPref.SetInt(sRobotName.ToLower() + "_cores", iCores);
            }

            /// <summary>
            /// A read-then-write on the same key. For example, 4 saved cores plus 3 stores 7.
            /// SubtractRobotCores can go below zero in the same way.
            /// </summary>
            public void AddRobotCores(string sRobotName, int iCores)
            {
                int iCurrentRobotCores = GetRobotCores(sRobotName);
                SetRobotCores(sRobotName, iCurrentRobotCores + iCores);
            }
            public void SubtractRobotCores(string sRobotName, int iCores)
            {
                int iCurrentRobotCores = GetRobotCores(sRobotName);
                SetRobotCores(sRobotName, iCurrentRobotCores - iCores);
            }

            /// <summary>
            /// Steel follows the element pattern but has its own key, and its changes are not
            /// reported to stats or analytics.
            /// </summary>
            public void AddSteel(int iSteel)
            {
                m_iSteel += iSteel;
                CustomPlayerPref.SetInt("USER_STEEL", m_iSteel);
            }
            public void SubtractSteel(int iSteel)
            {
                m_iSteel -= iSteel;
                CustomPlayerPref.SetInt("USER_STEEL", m_iSteel);
            }
            public void SetSteel(int iSteel)
            {
                m_iSteel = iSteel;
                CustomPlayerPref.SetInt("USER_STEEL", m_iSteel);
            }
            #endregion
        }
        #endregion

    }

}
