/*
 * Picks which in-game hints to raise (a discounted robot offer, an upgrade, a customize, a grind
 * or a stat-balance warning) from random rolls and player progress, and keeps a registry of owned
 * robot animations saved in CustomPlayerPref. Notification is a lazily created singleton whose
 * flags are both outputs for callers and inputs to its own later steps. StartNotificationOccurance
 * chains upgrade, customize and grind, each step reading the flag the one before it left.
 * NotificationOccuranceOfRobot rolls once and walks up to four tiers, picking a robot and writing
 * its name to prefs. OwnedAnims loads its records from prefs on first access, and changes made
 * after that are written back only by SaveAnimDataToPrefs.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#endregion

public class Notification
{
	/// <summary>
	/// Shared instance, created on the first read of Instance and reused by every later call,
	/// including the calls this class makes through Instance on itself.
	/// </summary>
	private static Notification m_objInstance = null;

	/// <summary>
	/// Holds -1 until UpgradeWarringNotification picks a stat, then 0, 1 or 2. In every branch of
	/// that method, 0 goes with Armor, 1 with Power and 2 with Speed.
	/// </summary>
	private int m_notification_upgradeWarningelement = -1;
	/// <summary>
	/// In-memory copy of the offered robot name. The RobotToBuy property reloads it from the
	/// "NFY_OFFER_RBNAME" pref whenever it is empty.
	/// </summary>
	private string m_RobotToBuy = string.Empty;
  	private eCustomizationDecal m_CustomizationDecal = eCustomizationDecal.INVALID_INDEX;
	private eRobotInternalParts m_UpdatePart = eRobotInternalParts.INVALID;
	private NOTIFICATION_TYPE m_CurrNotificationType = NOTIFICATION_TYPE.INVALID;
	private bool m_bIsFirstCatageryMeet;
	private bool m_bIsFightPlayed = false;
	private bool m_notification_robotdiscount;
	private bool m_notification_upgrade;
	private bool m_notification_customize;
	private bool m_notification_grind = false;
	private bool m_notification_lossPrvFight;
	private bool m_notification_upgradeWarning = false;
	private int m_currntTierFightNo;
	private int m_currentTier;
	private List<eCustomizationDecal> m_lstCustomizationDecal;
	private List<eRobotInternalParts> m_lstUpdatePart;


	/// <summary>
	/// Band widths used by StartNotificationOccurance on a 0–100 roll: 0–14 falls in the first
	/// band, 15–64 in the second, and 65–100 in the rest.
	/// </summary>
	private const int ROBOT_DISCOUNT_PROBABILITY = 15;
	private const int UPGARDE_DISCOUNT_PROBABILITY = 50;

	/// <summary>
	/// Widths of the four category bands in SetRobotToBuyForCatagoryA, taken off the roll in order
	/// A, B, C, D. They add up to 89, so rolls of 89–100 fall through to the final else branch.
	/// </summary>
	private const int PLAYER_ROBOT_CAT_A_PROBABILITY = 27; //POSITION OF HIGHEST ROBOT OF TIER
	private const int PLAYER_ROBOT_CAT_B_PROBABILITY = 24; //POSITION OF 3rd POSITION ROBOT
	private const int PLAYER_ROBOT_CAT_C_PROBABILITY = 21; //POSITION OF 2nd POSITION ROBOT
	private const int PLAYER_ROBOT_CAT_D_PROBABILITY = 17; //POSITION OF 1s POSITION ROBOT

	private int m_currentDecalCost;


	/// <summary>
	/// Private, so instances come only from Instance. Both lists start empty, and the offered robot
	/// name is restored from prefs so that it survives restarts.
	/// </summary>
	private Notification()
	{
		m_bIsFightPlayed = false;
		m_bIsFirstCatageryMeet = false;
		m_CurrNotificationType = NOTIFICATION_TYPE.INVALID;

		m_lstUpdatePart = new List<eRobotInternalParts>();

		m_CustomizationDecal = eCustomizationDecal.INVALID_INDEX;
		m_lstCustomizationDecal = new List<eCustomizationDecal>();

		m_notification_grind = false;
		m_notification_upgradeWarning = false;

		if (string.IsNullOrEmpty(m_RobotToBuy))
		{
			m_RobotToBuy = CustomPlayerPref.GetString("NFY_OFFER_RBNAME");
		}
	}

	/// <summary>
	/// Lazily creates the single Notification. There is no locking, so first access is expected
	/// from one thread.
	/// </summary>
	public static Notification Instance
	{
		get
		{
			if (m_objInstance == null)
			{
				m_objInstance = new Notification();
			}

			return m_objInstance;
		}
	}

	public bool FightPlayed
	{
		get { return m_bIsFightPlayed; }
		set { m_bIsFightPlayed = value; }
	}

	/// <summary>
	/// Reading falls back to the stored pref when the field is empty. Writing updates the field and
	/// persists the name at once.
	/// </summary>
	public string RobotToBuy
	{
		get
		{
			if (string.IsNullOrEmpty(m_RobotToBuy))
			{
				m_RobotToBuy = CustomPlayerPref.GetString("NFY_OFFER_RBNAME");
			}
			return m_RobotToBuy;
		}

		set
		{
			m_RobotToBuy = value;
			// The pref receives the trimmed name while the field keeps the value as given. Callers
			// therefore trim before comparing, as SetRobotToBuyForCatagoryA does.
			CustomPlayerPref.SetString("NFY_OFFER_RBNAME", m_RobotToBuy.Trim(),true);
		}
	}

	public eRobotInternalParts UpgradeToBuy
	{
		get { return m_UpdatePart; }
		set { m_UpdatePart = value; }
	}

	public bool LossPrivoiousFight
	{
		get { return m_notification_lossPrvFight; }
		set { m_notification_lossPrvFight = value; }
	}

	public bool IsUpgradeWarningNotificationEnabled
	{
		get { return m_notification_upgradeWarning; }
		private set { m_notification_upgradeWarning = value; }
	}

	public int UpgradeWarningElement
	{
		get { return m_notification_upgradeWarningelement; }
		private set { m_notification_upgradeWarningelement = value; }
	}

	/// <summary>
	/// Returns the live list, not a copy, so callers that add or clear through it change the state
	/// seen here.
	/// </summary>
	public List<eRobotInternalParts> UpgradeToBuyPartList
	{
		get { return m_lstUpdatePart; }
	}



	public bool bIsRobotDiscountNotifyEnabled
	{
		get { return m_notification_robotdiscount; }
		set { m_notification_robotdiscount = value; }
	}

	public bool bIsUpgradeNotifyEnabled
	{
		get { return m_notification_upgrade; }
		set { m_notification_upgrade = value; }
	}

	public bool bIsCustomizeNotifyEnabled
	{
		get { return m_notification_customize; }
		set { m_notification_customize = value; }
	}

	public bool bIsGrindNotifyEnabled
	{
		get { return m_notification_grind; }
		set { m_notification_grind = value; }
	}

	/// <summary>
	/// Convert.ToBoolean on an int is false only for 0. The property is therefore true exactly when
	/// the stored "BATTERY_EXAUST" value is 0.
	/// </summary>
	public bool bIsFirstBatteryExaust
	{
		get
		{
			return Convert.ToBoolean(CustomPlayerPref.GetInt("BATTERY_EXAUST")) == false;
		}
	}

	/// <summary>
	/// Adds a part only if it is not already present, so the list acts as a set. Any exception is
	/// rethrown unchanged, and the method otherwise reports SUCESS.
	/// </summary>
	private eResponse AddUpdatedRobotPartList(eRobotInternalParts eParts)
	{
		try
		{
			if (!m_lstUpdatePart.Contains(eParts))
			{
				m_lstUpdatePart.Add(eParts);
			}
		}
		catch (Exception)
		{
			throw;
		}
		return eResponse.SUCESS;
	}

	public void ClearUpdatedRobotPartList()
	{
		m_lstUpdatePart.Clear();
	}

	/// <summary>
	/// Same set-like add as AddUpdatedRobotPartList, applied to the decal list.
	/// </summary>
	private eResponse AddCustomizationDecalList(eCustomizationDecal eDecal)
	{
		try
		{
			if (!m_lstCustomizationDecal.Contains(eDecal))
			{
				m_lstCustomizationDecal.Add(eDecal);
			}
		}
		catch (Exception)
		{
			throw;
		}
		return eResponse.SUCESS;
	}

	public void ClearCustomizationDecalList()
	{
		m_lstCustomizationDecal.Clear();
	}


	/// <summary>
	/// Rolls an int from 0 to 100, since Unity's float range includes both ends and the cast
	/// truncates, and acts only for rolls in the second band.
	/// </summary>
	public void StartNotificationOccurance()
	{
		float fval = (float)UnityEngine.Random.RandomRange(0f, 100f);
		int iProbability = (int)fval;

		// Example: a roll of 40 gives iTemp 25. That is not below 0, but 25 − 50 is, so the
		// upgrade path runs. A roll of 70 gives 55, which passes both tests and lands in the final
		// branch.
		int iTemp = iProbability - ROBOT_DISCOUNT_PROBABILITY;
		if (iTemp < 0)	// Robot Discount
		{
		}
		else if (iTemp - UPGARDE_DISCOUNT_PROBABILITY < 0)	//Upgrade Discount
		{
			m_CurrNotificationType = NOTIFICATION_TYPE.UPGARDE;
			StartNotificationForUpgrade();
			bIsCustomizeNotifyEnabled = false;
			// Whether an upgrade hint is wanted depends on the upgrade flag as callers last set
			// it. StartNotificationForUpgrade only logs and does not change that flag.
			if (!Instance.bIsUpgradeNotifyEnabled)
			{
				m_CurrNotificationType = NOTIFICATION_TYPE.CUSTOM;
				bIsCustomizeNotifyEnabled = false;
				FightPlayed = true;
				StartNotificationForCustomize();
				// The customize flag was cleared just above, and StartNotificationForCustomize
				// leaves it alone when FightPlayed is true. It is therefore false here, and the
				// grind check runs whenever the upgrade flag is off.
				if (!Instance.bIsCustomizeNotifyEnabled)
				{
					FightPlayed = true;
					StartNotificationForGrind();
				}
			}
		}
		else	// Customize /User Upgrades
		{
		}
	}


	public void NotificationOccuranceOfRobot_New()
	{
	}


	public void GetRobotOfferFromPricingtool()
	{
	}


	/// <summary>
	/// Tries to offer a robot from the player's current tier, then from up to three tiers above it,
	/// stopping at the first tier where SetRobotToBuyForCatagoryA leaves the discount flag on.
	/// </summary>
	public void NotificationOccuranceOfRobot()
	{
		int currTier = Tournament.Instance.CurrentProgressedTier;

		// One roll is shared by every tier tried, so each tier is entered at the same category
		// band.
		int iProbability = (int)UnityEngine.Random.RandomRange(0f, 100f);
		SetRobotToBuyForCatagoryA(iProbability, currTier);

		///  if currtier is < max tier then do for next tier    
		if (!Instance.bIsRobotDiscountNotifyEnabled)
		{
			int totalTierCount = RobotsNameInfoInAllTiers.Instance.GetTierCount();
			// Tiers are indexed from 0, so currTier + 1 must be below the tier count for a next
			// tier to exist.
			if (currTier + 1 < totalTierCount)
			{
				if (UnityEngine.Debug.isDebugBuild)
				{
					UnityEngine.Debug.Log("Going for next tier as tier is not unlock but all robot of current tier are purchses");
				}
				/// Next tier after current tier. 
				SetRobotToBuyForCatagoryA(iProbability, currTier + 1);

				///  if currtier ++ is < max tier then do for ++1 tier    

				if (!Instance.bIsRobotDiscountNotifyEnabled)
				{
					if (currTier + 2 < totalTierCount)
					{
						/// Next tier after just next tier. 
						SetRobotToBuyForCatagoryA(iProbability, currTier + 2);

						///  if currtier + 2 is < max tier then do for ++2 tier    

						if (!Instance.bIsRobotDiscountNotifyEnabled)
						{
							if (currTier + 3 < totalTierCount)
							{
								/// Next tier after just next to just next tier. 
								SetRobotToBuyForCatagoryA(iProbability, currTier + 3);
							}
						}
						else
						{
						}
					}
					else
					{
						// No tier two steps up exists and the last tier tried found nothing, so
						// the offer is switched off.
						Instance.bIsRobotDiscountNotifyEnabled = false;
					}
				}
				else
				{
					Instance.bIsRobotDiscountNotifyEnabled = true;
				}
			}
			else
			{
				// The current tier is the last one, so no higher tier can be offered.
				Instance.bIsRobotDiscountNotifyEnabled = false;
			}
		}		
	}

	/// <summary>
	/// Uses the roll to choose a starting robot index in the given tier, then falls back through
	/// the other indices until it finds a robot the player does not own. Each candidate is written
	/// to RobotToBuy, and so to prefs, along the way. The discount flag ends true unless every
	/// candidate is owned.
	/// </summary>
	private void SetRobotToBuyForCatagoryA(int iProbability, int currTier)
	{
		string str = string.Empty;
		// Example: roll 10 leaves −17, so branch A runs. Roll 40 leaves 13, and 13 − 24 < 0
		// selects branch B. Roll 60 selects C, roll 80 selects D, and 89 or higher reaches the
		// final branch.
		iProbability -= PLAYER_ROBOT_CAT_A_PROBABILITY;
		if (iProbability < 0)
		{
			str = string.Empty;
			bIsRobotDiscountNotifyEnabled = true;

			/// CATEGORY A
			str = Tournament.Instance.GetOpponentRobot(currTier, (RobotsNameInfoInAllTiers.instance.GetRobotCountInTier(currTier) - 1)).RobotName;
			RobotToBuy = str;
			// The first two candidates are also skipped when IsChampionRobot reports them. A
			// fallback name is stored only when it is non-empty, so an empty name means the next
			// test re-checks the earlier candidate.
			if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
			{
				str = (Tournament.Instance.GetOpponentRobot(currTier, 3)).RobotName;
				if (!string.IsNullOrEmpty(str))
				{
					RobotToBuy = str;
				}

				/// CATEGORY B
				if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
				{
					str = (Tournament.Instance.GetOpponentRobot(currTier, 2)).RobotName;
					if (!string.IsNullOrEmpty(str))
					{
						RobotToBuy = str;
					}

					/// CATEGORY C
					if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
					{
						str = (Tournament.Instance.GetOpponentRobot(currTier, 1)).RobotName;
						if (!string.IsNullOrEmpty(str))
						{
							RobotToBuy = str;
						}

						/// CATEGORY D
						if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
						{

							str = (Tournament.Instance.GetOpponentRobot(currTier, 0)).RobotName;
							if (!string.IsNullOrEmpty(str))
							{
								RobotToBuy = str;
							}

							/// CATEGORY E: Dummy 
							if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
							{
								if (UnityEngine.Debug.isDebugBuild)
								{
									UnityEngine.Debug.Log("ALLRADY ON CATAGORY 'E' SO discrding notification");
								}
								// Every candidate in this tier is owned, so the flag is cleared.
								// RobotToBuy keeps the last name that was tried.
								bIsRobotDiscountNotifyEnabled = false;
							}
						}
					}
				}
			}
		}
		else if (iProbability - PLAYER_ROBOT_CAT_B_PROBABILITY < 0)
		{
			// Branch B covers original rolls 27–50. It starts at index 3, then tries the last
			// index, then 2, 1 and 0. The champion test applies to the first three of these.
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log("iProbability::PLAYER_ROBOT_CAT_D_PROBABILITY::" + (iProbability - PLAYER_ROBOT_CAT_B_PROBABILITY));
			}
			bIsRobotDiscountNotifyEnabled = true;
			str = string.Empty;

			/// CATEGORY B
			str = Tournament.Instance.GetOpponentRobot(currTier, 3).RobotName;
			RobotToBuy = str;


			if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
			{
				str = string.Empty;
				bIsRobotDiscountNotifyEnabled = true;

				/// CATEGORY A
				str = Tournament.Instance.GetOpponentRobot(currTier, (RobotsNameInfoInAllTiers.instance.GetRobotCountInTier(currTier) - 1)).RobotName;
				RobotToBuy = str;
				if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
				{
					str = (Tournament.Instance.GetOpponentRobot(currTier, 2)).RobotName;
					if (!string.IsNullOrEmpty(str))
					{
						RobotToBuy = str;
					}

					/// CATEGORY C
					if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
					{
						str = (Tournament.Instance.GetOpponentRobot(currTier, 1)).RobotName;
						if (!string.IsNullOrEmpty(str))
						{
							RobotToBuy = str;
						}


						/// CATEGORY D
						if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
						{
							str = (Tournament.Instance.GetOpponentRobot(currTier, 0)).RobotName;
							if (!string.IsNullOrEmpty(str))
							{
								RobotToBuy = str;
							}


							/// CATEGORY E: Dummy 
							if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
							{
								if (UnityEngine.Debug.isDebugBuild)
								{
									UnityEngine.Debug.Log("ALLRADY ON CATAGORY 'B' SO discrding notification");
								}
								bIsRobotDiscountNotifyEnabled = false;
							}
						}
					}
				}
			}
		}
		else if (iProbability - PLAYER_ROBOT_CAT_B_PROBABILITY - PLAYER_ROBOT_CAT_C_PROBABILITY < 0)
		{
			// Branch C covers rolls 51–71. It starts at index 2, then tries the last index, 3, 1
			// and 0. The champion test applies only to the last index and index 3.
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log("iProbability::PLAYER_ROBOT_CAT_C_PROBABILITY::" + (iProbability - PLAYER_ROBOT_CAT_B_PROBABILITY - PLAYER_ROBOT_CAT_C_PROBABILITY));
			}

			bIsRobotDiscountNotifyEnabled = true;
			str = string.Empty;

			/// CATEGORY C
			str = Tournament.Instance.GetOpponentRobot(currTier, 2).RobotName;
			RobotToBuy = str;

			if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
			{
				str = string.Empty;
				bIsRobotDiscountNotifyEnabled = true;

				/// CATEGORY A
				str = Tournament.Instance.GetOpponentRobot(currTier, (RobotsNameInfoInAllTiers.instance.GetRobotCountInTier(currTier) - 1)).RobotName;
				RobotToBuy = str;
				if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
				{
					str = (Tournament.Instance.GetOpponentRobot(currTier, 3)).RobotName;
					if (!string.IsNullOrEmpty(str))
					{
						RobotToBuy = str;
					}

					/// CATEGORY B
					if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
					{
						str = (Tournament.Instance.GetOpponentRobot(currTier, 1)).RobotName;
						if (!string.IsNullOrEmpty(str))
						{
							RobotToBuy = str;
						}

						/// CATEGORY D
						if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
						{
							str = (Tournament.Instance.GetOpponentRobot(currTier, 0)).RobotName;
							if (!string.IsNullOrEmpty(str))
							{
								RobotToBuy = str;
							}

							/// CATEGORY E: Dummy 
							if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
							{
								bIsRobotDiscountNotifyEnabled = false;
							}
						}
					}
				}
			}
		}
		else if (iProbability - PLAYER_ROBOT_CAT_B_PROBABILITY - PLAYER_ROBOT_CAT_C_PROBABILITY - PLAYER_ROBOT_CAT_D_PROBABILITY < 0)
		{
			// Branch D covers rolls 72–88. It starts at index 1, then tries the last index, 3, 2
			// and 0. The champion test applies only to the last index and index 3.
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log("iProbability::PLAYER_ROBOT_CAT_B_PROBABILITY::" + (iProbability - PLAYER_ROBOT_CAT_B_PROBABILITY - PLAYER_ROBOT_CAT_C_PROBABILITY - PLAYER_ROBOT_CAT_D_PROBABILITY));
			}
			str = string.Empty;
			str = (Tournament.Instance.GetOpponentRobot(currTier, 1)).RobotName;
			RobotToBuy = str;
			bIsRobotDiscountNotifyEnabled = true;
			if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for if already owned
			{
				str = string.Empty;
				bIsRobotDiscountNotifyEnabled = true;

				/// CATEGORY A
				str = Tournament.Instance.GetOpponentRobot(currTier, (RobotsNameInfoInAllTiers.instance.GetRobotCountInTier(currTier) - 1)).RobotName;
				RobotToBuy = str;
				if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
				{
					str = (Tournament.Instance.GetOpponentRobot(currTier, 3)).RobotName;
					if (!string.IsNullOrEmpty(str))
					{
						RobotToBuy = str;
					}

					/// CATEGORY B
					if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
					{
						str = (Tournament.Instance.GetOpponentRobot(currTier, 2)).RobotName;
						if (!string.IsNullOrEmpty(str))
						{
							RobotToBuy = str;
						}

						/// CATEGORY D
						if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
						{
							str = (Tournament.Instance.GetOpponentRobot(currTier, 0)).RobotName;
							if (!string.IsNullOrEmpty(str))
							{
								RobotToBuy = str;
							}

							/// CATEGORY E: Dummy 
							if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
							{
								if (UnityEngine.Debug.isDebugBuild)
								{
									UnityEngine.Debug.Log("ALLRADY ON CATAGORY 'B' SO discrding notification");
								}
								bIsRobotDiscountNotifyEnabled = false;
							}
						}
					}
				}
			}
		}
		else
		{
			// The final branch covers rolls 89–100. It starts at index 0, then tries the last
			// index, 3, 2 and 1. The champion test applies only to the last index and index 3.
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log("iProbability::PLAYER_ROBOT_CAT_A_PROBABILITY");
			}
			str = string.Empty;
			str = (Tournament.Instance.GetOpponentRobot(currTier, 0)).RobotName;
			RobotToBuy = str;
			bIsRobotDiscountNotifyEnabled = true;
			if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
			{
				str = string.Empty;
				bIsRobotDiscountNotifyEnabled = true;

				/// CATEGORY A
				str = Tournament.Instance.GetOpponentRobot(currTier, (RobotsNameInfoInAllTiers.instance.GetRobotCountInTier(currTier) - 1)).RobotName;
				RobotToBuy = str;
				if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
				{
					str = (Tournament.Instance.GetOpponentRobot(currTier, 3)).RobotName;
					if (!string.IsNullOrEmpty(str))
					{
						RobotToBuy = str;
					}

					/// CATEGORY B
					if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()) || RobotsNameInfoInAllTiers.instance.IsChampionRobot(currTier, str))	// Do for next category if already owned
					{
						str = (Tournament.Instance.GetOpponentRobot(currTier, 2)).RobotName;
						if (!string.IsNullOrEmpty(str))
						{
							RobotToBuy = str;
						}

						/// CATEGORY D
						if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
						{
							str = (Tournament.Instance.GetOpponentRobot(currTier, 1)).RobotName;
							if (!string.IsNullOrEmpty(str))
							{
								RobotToBuy = str;
							}

							/// CATEGORY E: Dummy 
							if (COwnedRobotsInfo.Instance.IsRobotOwned(RobotToBuy.Trim()))	// Do for next category if already owned
							{
								bIsRobotDiscountNotifyEnabled = false;
							}
						}
					}
				}
			}
		}
		// Stores the last looked-up name again if it is non-empty, which also writes it to prefs.
		// An empty last lookup leaves the previous candidate in place.
		if (!string.IsNullOrEmpty(str))
		{
			RobotToBuy = str;
		}
	}

	public void StartNotificationForRobotDiscount()
	{
	}

	public void StartNotificationForUpgrade()
	{
		UnityEngine.Debug.Log("StartNotificationForUpgrade");
	}

	/// <summary>
	/// Clears the customize hint when no fight has been played since the last reset, and otherwise
	/// leaves the flag as it was.
	/// </summary>
	public void StartNotificationForCustomize()
	{
		if (Instance.FightPlayed) // Previous fight done
		{
		}
		else
		{
			Instance.bIsCustomizeNotifyEnabled = false;
		}
	}

	/// <summary>
	/// Enables the grind hint only after a lost fight while the player's progression fight index is
	/// at most 2. It also requires that the player's robot name differs, case-insensitively, from
	/// the opponent looked up at index GetRobotCountInTier(currTier) - 1.
	/// </summary>
	public void StartNotificationForGrind()
	{
		if (Instance.FightPlayed && !RewardStats.Instance.WinFight)
		{
			if (Tournament.Instance.PlayerProgressionFightIndex <= 2)
			{
				if (UnityEngine.Debug.isDebugBuild)
				{
					Debug.Log("StartNotificationForGrind000");
				}
				int currTier = Tournament.Instance.CurrentProgressedTier;
				int robotCountInCurrentTier = RobotsNameInfoInAllTiers.instance.GetRobotCountInTier(currTier);
				if (!SecureData.UserData.Instance.PlayerRobotName.ToLower().Equals(Tournament.Instance.GetOpponentRobot(currTier, robotCountInCurrentTier - 1).RobotName.ToLower()))	// Has to notify if player is lower than the current champion.
				{
					if (UnityEngine.Debug.isDebugBuild)
					{
						Debug.Log("StartNotificationForGrind011");
					}
					Instance.bIsGrindNotifyEnabled = true;
				}
				else
				{
					Instance.bIsGrindNotifyEnabled = false;
				}
			}
			else
			{
				Instance.bIsGrindNotifyEnabled = false;
			}
		}
		else
		{
			Instance.bIsGrindNotifyEnabled = false;
		}
		// Always clears FightPlayed, so the next grind check needs a caller to report another
		// fight first.
		Instance.FightPlayed = false;
	}

	/// <summary>
	/// Sorts the caller's list in place by enum value and returns the smallest part. An empty list
	/// makes ElementAt throw.
	/// </summary>
	private eRobotInternalParts GetPossibleUpgradeToBuy(List<eRobotInternalParts> lst)
	{
		lst.Sort();
		eRobotInternalParts ePart = lst.ElementAt(0);

		return ePart;
	}

	/// <summary>
	/// Finds the pair of stats among Armor, Power and Speed with the largest absolute gap. It
	/// raises the warning when that gap exceeds 3, and names the larger stat of that pair in
	/// UpgradeWarningElement.
	/// </summary>
	public void UpgradeWarringNotification()
	{
		float Fvalue = SecureData.UserData.Instance.SelectedRobot.MyAPS.Armor - SecureData.UserData.Instance.SelectedRobot.MyAPS.Power;
		float Svalue = SecureData.UserData.Instance.SelectedRobot.MyAPS.Power - SecureData.UserData.Instance.SelectedRobot.MyAPS.Speed;
		float Tvalue = SecureData.UserData.Instance.SelectedRobot.MyAPS.Speed - SecureData.UserData.Instance.SelectedRobot.MyAPS.Armor;

		if (Fvalue < 0)
			Fvalue *= -1;

		if (Svalue < 0)
			Svalue *= -1;

		if (Tvalue < 0)
			Tvalue *= -1;

		// Ties prefer the Armor–Power pair, then Power–Speed. Example: Armor 10, Power 4, Speed 6
		// gives gaps 6, 2 and 4; the first pair wins, 6 > 3 enables the warning, and Armor is not
		// below Power, so the element is 0.
		if ((Fvalue >= Svalue) && (Fvalue >= Tvalue))
		{
			if (Fvalue > 3)
			{
				IsUpgradeWarningNotificationEnabled = true;
				float QValue = SecureData.UserData.Instance.SelectedRobot.MyAPS.Armor - SecureData.UserData.Instance.SelectedRobot.MyAPS.Power;
				if (QValue < 0)
				{
					UpgradeWarningElement = 1;
				}
				else
				{
					UpgradeWarningElement = 0;
				}
			}
			else
			{
				// In the first two branches, a gap of 3 or less leaves UpgradeWarningElement at
				// its previous value.
				IsUpgradeWarningNotificationEnabled = false;
			}
		}
		else if ((Svalue >= Fvalue) && (Svalue >= Tvalue))
		{
			if (Svalue > 3)
			{
				IsUpgradeWarningNotificationEnabled = true;
				float QValue = SecureData.UserData.Instance.SelectedRobot.MyAPS.Power - SecureData.UserData.Instance.SelectedRobot.MyAPS.Speed;

				if (QValue < 0)
				{
					UpgradeWarningElement = 2;
				}
				else
				{
					UpgradeWarningElement = 1;
				}
			}
			else
			{
				IsUpgradeWarningNotificationEnabled = false;
			}
		}
		else
		{
			// Unlike the two branches above, this branch always updates UpgradeWarningElement,
			// even when the gap is too small to enable the warning.
			IsUpgradeWarningNotificationEnabled = Tvalue > 3;

			float QValue = SecureData.UserData.Instance.SelectedRobot.MyAPS.Speed - SecureData.UserData.Instance.SelectedRobot.MyAPS.Armor;

			if (QValue < 0)
			{
				UpgradeWarningElement = 0;
			}
			else
			{
				UpgradeWarningElement = 2;
			}
		}
	}
}
/// <summary>
/// Per-robot record of one animation type, holding total, used and remaining counts. OwnedAnims
/// keeps RemainingCount equal to TotalCount − UsedCount after each change it makes.
/// </summary>
public class OwnedAnimData {

    eCustomRobotAnimTypes   m_eAnimType;
    string                  m_sRobotName;
    int                     m_iRemCnt;
    int                     m_iUsedCnt;
    int                     m_iTotalCnt;

    public OwnedAnimData()
    {
        m_iRemCnt = 0;
        m_iUsedCnt = 0;
        m_iTotalCnt = 0;
    }

    public eCustomRobotAnimTypes AnimType
    {
        get
        {
            return m_eAnimType;
        }
        set
        {
            m_eAnimType = value;
        }
    }
    public string RobotName
    {
        get
        {
            return m_sRobotName;
        }
        set
        {
            m_sRobotName = value;
        }
    }
    public int RemainingCount
    {
        get
        {
            return m_iRemCnt;
        }
        set
        {
            m_iRemCnt = value;
        }
    }
    public int UsedCount
    {
        get
        {
            return m_iUsedCnt;
        }
        set
        {
            m_iUsedCnt = value;
        }
    }
    public int TotalCount
    {
        get
        {
            return m_iTotalCnt;
        }
        set
        {
            m_iTotalCnt = value;
        }
    }

    public override string ToString()
    {
        string sRepr = string.Format("Anim Type : {0}, Robot Name : {1}, Count : {2}", AnimType, RobotName, RemainingCount);
        return sRepr;
    }
}
/// <summary>
/// Lazily created registry of owned animations. It is filled from the "Key_Owned_Anims_Data" pref
/// when first accessed and written back by SaveAnimDataToPrefs.
/// </summary>
public class OwnedAnims {
    static OwnedAnims m_objInstance = null;

    /// <summary>
    /// Static list, so it outlives any one instance. Records are matched by robot name and
    /// animation type.
    /// </summary>
    static List<OwnedAnimData>  m_listOwnedAnims = new List<OwnedAnimData>();

    private OwnedAnims()
    {
        Initialize();
    }

    public static OwnedAnims Instance
    {
        get
        {
            if (m_objInstance == null)
            {
                m_objInstance = new OwnedAnims();
            }
            return m_objInstance;
        }
    }

    /// <summary>
    /// Loads records only when the pref key exists. Otherwise the list starts empty.
    /// </summary>
    void Initialize()
    {
        if (DataAvailableInPrefs())
        {
            ReadDataFromPrefs();
        }
    }

    bool DataAvailableInPrefs()
    {
        bool bRetVal = false;

        if (CustomPlayerPref.HasKey("Key_Owned_Anims_Data"))
        {
            bRetVal = true;
        }

        return bRetVal;
    }

    /// <summary>
    /// Each record is ends with "|||" and its fields are joined by commas in the order type, name,
    /// total, used, remaining. Robot names must contain neither ',' nor "|||" for a record to read
    /// back correctly.
    /// </summary>
    void ReadDataFromPrefs()
    {
        string sData = CustomPlayerPref.GetString("Key_Owned_Anims_Data");
        if (!string.IsNullOrEmpty(sData))
        {
            string[] lstStringSep = new string[] { "|||" };
            string[] arrData = sData.Split(lstStringSep, System.StringSplitOptions.None);

            // Every record ends with the separator, so the last split piece is empty and is
            // skipped. Example: "2,X,3,1,2|||" splits into that record plus "".
            for (int i = 0; i < arrData.Length - 1; i++)
            {
                string[] arrInnerData = arrData[i].Split(',');

                OwnedAnimData objAnimData = new OwnedAnimData();
                // The type is saved as its integer value, and Enum.Parse accepts such numeric
                // strings.
                objAnimData.AnimType = (eCustomRobotAnimTypes)Enum.Parse(typeof(eCustomRobotAnimTypes), arrInnerData[0]);
                objAnimData.RobotName = arrInnerData[1];
                objAnimData.TotalCount = Convert.ToInt32(arrInnerData[2]);                
                objAnimData.UsedCount = Convert.ToInt32(arrInnerData[3]);
                objAnimData.RemainingCount = Convert.ToInt32(arrInnerData[4]);
                
                AddAnimInOwnedList(objAnimData);
            }
        }
        // Writes the list straight back after loading, in the same format.
        SaveAnimDataToPrefs();
    }

    /// <summary>
    /// Appends without checking for duplicates; it is used only while loading.
    /// </summary>
    void AddAnimInOwnedList(OwnedAnimData animData)
    {
        m_listOwnedAnims.Add(animData);
    }

    /// <summary>
    /// Matches the robot name case-insensitively through ToLower on both sides. It returns the
    /// stored record itself, so edits made to it change the registry, and it returns null when
    /// there is no match.
    /// </summary>
    public OwnedAnimData GetOwnedAnim(string robotName, eCustomRobotAnimTypes eAnimType)
    {
        foreach (OwnedAnimData anim in m_listOwnedAnims)
        {
            if (anim.RobotName.ToLower() == robotName.ToLower() && anim.AnimType == eAnimType)
            {
                return anim;
            }
        }
        return null;        
    }

    /// <summary>
    /// Builds a new list, but the records in it are the registry's own objects.
    /// </summary>
    public List<OwnedAnimData> GetOwnedAnimsList(eCustomRobotAnimTypes eAnimType)
    {
        List<OwnedAnimData> lstOwnedAnimsOfType = new List<OwnedAnimData>();
        foreach (OwnedAnimData anim in m_listOwnedAnims)
        {
            if (anim.AnimType == eAnimType)
            {
                lstOwnedAnimsOfType.Add(anim);
            }
        }
        return lstOwnedAnimsOfType;
    }

    /// <summary>
    /// Stores names in upper case and matches on the upper-cased argument. An existing record has
    /// its total raised by iCount; a new record starts from zero, so its total and remaining both
    /// equal iCount. Example: adding 1 to total 3 with 1 used gives total 4 and remaining 3.
    /// </summary>
    public void AddAnimInOwnedList(eCustomRobotAnimTypes eAnimType, string sRobotName, int iCount = 1)
    {
        bool bIsFound = false;
        foreach (OwnedAnimData anim in m_listOwnedAnims)
        {
            if (anim.AnimType == eAnimType && anim.RobotName == sRobotName.ToUpper())
            {
                bIsFound = true;
                anim.TotalCount += iCount;
                anim.RemainingCount = anim.TotalCount - anim.UsedCount;
                break;
            }
        }
        if (!bIsFound)
        {
            OwnedAnimData objData = new OwnedAnimData();
            objData.AnimType = eAnimType;
            objData.RobotName = sRobotName.ToUpper();
            objData.TotalCount += iCount;
            objData.RemainingCount = objData.TotalCount - objData.UsedCount;
            m_listOwnedAnims.Add(objData);
        }
    }
    /// <summary>
    /// Counts one more use of the matching record and recomputes remaining. It does nothing if
    /// there is no match, and the change stays in memory until SaveAnimDataToPrefs.
    /// </summary>
    public void EquipAnim(eCustomRobotAnimTypes eAnimType, string sRobotName)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(eAnimType.ToString() + " " + sRobotName);
        }

        foreach (OwnedAnimData anim in m_listOwnedAnims)
        {
            if (anim.RobotName == sRobotName.ToUpper() && anim.AnimType == eAnimType)
            {              
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Owned : " +anim.AnimType.ToString() + " " + anim.RobotName);
                }
                anim.UsedCount++;
                anim.RemainingCount = anim.TotalCount - anim.UsedCount;                
                break;
            }
        }
    }

    /// <summary>
    /// Reverses EquipAnim for the first matching record, using the same upper-case name match.
    /// </summary>
    public void UnequipAnim(eCustomRobotAnimTypes eAnimType, string sRobotName)
    {

        foreach (OwnedAnimData anim in m_listOwnedAnims)
        {
            if (anim.AnimType == eAnimType && anim.RobotName == sRobotName.ToUpper())
            {                
                anim.UsedCount--;
                anim.RemainingCount = anim.TotalCount - anim.UsedCount;
                break;
            }
        }
    }

    /// <summary>
    /// Replaces the whole stored string with every record, each followed by "|||", which is the
    /// format ReadDataFromPrefs expects.
    /// </summary>
    public void SaveAnimDataToPrefs()
    {
        string sData = string.Empty;
        foreach (OwnedAnimData anim in m_listOwnedAnims)
        {
            sData += (int)anim.AnimType + "," + anim.RobotName + "," + anim.TotalCount + "," + anim.UsedCount + "," + anim.RemainingCount + "|||";
        }
        CustomPlayerPref.SetString("Key_Owned_Anims_Data", sData, true);
    }

    public override string ToString()
    {
        string sData = string.Empty;
        foreach (OwnedAnimData anim in m_listOwnedAnims)
        {
            sData += anim.ToString() + "\n";
        }
        return sData;
    }
};
/// <summary>
/// Per-robot record of one body part type in a tier, with total, used and remaining counts.
/// </summary>
public class OwnedPartData
{
    string                  m_sRobotName;
    eBodyPartType           m_ePartType;
    eTier                   m_eTier;
    int                     m_iRemCnt;
    int                     m_iUsedCnt;
    int                     m_iTotalCnt;


    public OwnedPartData() {
        m_iRemCnt = 0;
        m_iUsedCnt = 0;
        m_iTotalCnt = 0;
    }

    public string RobotName {
        get
        {
            return m_sRobotName;
        }
        set
        {
            m_sRobotName = value;
        }
    }
    public eBodyPartType PartType
    {
        get
        {
            return m_ePartType;
        }
        set
        {
            m_ePartType = value;
        }
    }
    public eTier Tier
    {
        get
        {
            return m_eTier;
        }
        set
        {
            m_eTier = value;
        }
    }
    public int RemainingCount
    {
        get
        {
            return m_iRemCnt;
        }
        set
        {
            m_iRemCnt = value;
        }
    }
    public int UsedCount
    {
        get
        {
            return m_iUsedCnt;
        }
        set
        {
            m_iUsedCnt = value;
        }
    }
    public int TotalCount
    {
        get
        {
            return m_iTotalCnt;
        }
        set
        {
            m_iTotalCnt = value;
        }
    }

    /// <summary>
    /// Debug text that includes the remaining and total counts but not UsedCount.
    /// </summary>
    public override string ToString()
    {
        string sRepr = string.Format("Robot Name : {0}, Body Part Type : {1}, Tier : {2}, Rem Count : {3}, Total Count : {4}", RobotName, PartType, Tier, RemainingCount, TotalCount);
        return sRepr;
    }
}
