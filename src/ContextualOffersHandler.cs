/*
 * Loads contextual offer definitions and player-segment thresholds from two text files, sorts the
 * player into a spend type and market tier, and hands out at most one running offer at a time. The
 * constructor is reached through the lazy Instance property. It reads the defines file first,
 * which sets the spend thresholds and tier country lists and then classifies the player. It then
 * reads the offers file and restores any PENDING offer's expiry ticks and pack data from prefs.
 * IsOfferAvailable filters offers by placement, user type and market tier, checks both conditions
 * through IsConditionMet, and prices the pack in IsOfferActive. The shared fields m_objCurrCInfo
 * and m_bIsAnyOfferRunning are set when an offer starts, block further offers, and are cleared
 * only by UpdateOfferDataInPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Singleton holding the parsed offer list, the segment thresholds and the currently running offer;
/// every public entry point goes through Instance.
/// </summary>
public class ContextualOffersHandler
{
	/// <summary>
	/// Created on the first read of Instance and never replaced, so the files are parsed once per
	/// run.
	/// </summary>
	private static ContextualOffersHandler m_objInstance = null;
	
	/// <summary>
	/// Used only by the LEGENDS_OWNED condition: the count parameter must not exceed the max, and
	/// at least the min number of non-owned bronze robots must exist.
	/// </summary>
	private int m_iMinMultipleRobots = 2;
	private int m_iMaxMultipleRobots = 4;

	/// <summary>
	/// Default spend thresholds, overwritten by WHALE, DOLPHIN and MINNOW rows in the defines file
	/// and compared with Globals.UserSpentMoney from highest to lowest; with the defaults, a spend
	/// of 30 fails 50 but passes 25, so the player is DOLPHIN.
	/// </summary>
	private int m_iWhaleIAP = 50;
	private int m_iDolphinIAP = 25;
	private int m_iMinnowIAP = 10;

	/// <summary>
	/// Each tier's defines row joined back with commas, including its key as the first field, which
	/// is why the tier loops in UpdateUserTypeAndMarketTier start at index 1; with no matching row
	/// the string stays empty and no country can match.
	/// </summary>
	private string m_sMTier1 = string.Empty;
	private string m_sMTier2 = string.Empty;
	private string m_sMTier3 = string.Empty;

	/// <summary>
	/// Every parsed offer row in file order; this order decides which offer wins when several
	/// qualify.
	/// </summary>
	private List<ContextualOfferInfo> m_lstContextualOffers;

	/// <summary>
	/// Offer currently shown or running, set when an offer starts or a PENDING one is restored, and
	/// read by the wallet-session and legend checks.
	/// </summary>
	public ContextualOfferInfo m_objCurrCInfo;
	/// <summary>
	/// While true, IsOfferAvailable and RegesterOfferInPushNotification return null, so only one
	/// offer runs at a time.
	/// </summary>
	public bool m_bIsAnyOfferRunning;
	
	// Constructor
	private ContextualOffersHandler()
    {
		// The field has no initializer, so this always creates the list before ReadData fills it.
		if( m_lstContextualOffers == null )
       	{
       		m_lstContextualOffers = new List<ContextualOfferInfo>();
       	}

       	// Reads the defines file, classifies the player and parses the offers, so Globals,
       	// Tournament and the robot info singletons must be usable when Instance is first touched.
       	ReadData();
    }
    
	/// <summary>
	/// The first access runs the constructor and all file reads; later accesses return the same
	/// object.
	/// </summary>
	public static ContextualOffersHandler Instance
    {
		get
        {
			if ( m_objInstance == null )
			{
                m_objInstance = new ContextualOffersHandler();
			}
			return m_objInstance;
		}
	}

	/// <summary>
	/// Empty body; a call through Instance still triggers construction and file parsing on first
	/// use.
	/// </summary>
	public void Init()
	{
		
	}

	/// <summary>
	/// Returns the stored absolute expiry in ticks as text, or "0" when nothing is stored; ReadData
	/// converts it with Convert.ToInt64.
	/// </summary>
	public string GetTimerFromPrefs()
	{
		if( CustomPlayerPref.HasKey( "COfferTimer" ) )
		{
			return CustomPlayerPref.GetString( "COfferTimer" );
		}
		return "0";
	}

	/// <summary>
	/// Receives absolute DateTime ticks from IsOfferAvailable, or 0 from UpdateOfferDataInPrefs
	/// when an offer ends.
	/// </summary>
	public void UpdateTimerInPrefs( long ticks )
	{
		CustomPlayerPref.SetString( "COfferTimer", ticks.ToString(), true );
	}

	/// <summary>
	/// The default "Dynamic" has no '|', so ReadData's split gives one element and the file's pack
	/// contents are kept.
	/// </summary>
	public string GetPackDataFromPrefs()
	{
		if( CustomPlayerPref.HasKey( "COfferPackData" ) )
		{
			return CustomPlayerPref.GetString( "COfferPackData" );
		}
		return "Dynamic";
	}

	/// <summary>
	/// Stored as "contents|cost", for example "a-BRONZE_|1200"; ReadData splits on '|', so the
	/// contents themselves must not contain that character.
	/// </summary>
	public void UpdatePackDataInPrefs( string data, int iOCost )
	{
		CustomPlayerPref.SetString( "COfferPackData", data + "|" + iOCost, true );
	}

	/// <summary>
	/// START : read functions
	/// </summary>

	private void ReadData()
	{
		// Thresholds, tier lists and the player classification are all settled before any offer
		// row is parsed.
		ReadContextualDefinesData();

		// The file is split only on '\n', so a trailing '\r' stays on the last field of each line;
		// the trimmed fields absorb it.
		string sFile = Utility.GetFileData( "contextualoffers/contextual_offers.txt" );
		string[] arrSplittedFile = sFile.Split( new char[1]{ '\n' } );
		foreach (string token in arrSplittedFile )
		{
			// Skips blank lines and lines starting with '#'; a line of only spaces has fewer than
			// four fields and is skipped below.
			if( string.IsNullOrEmpty(token) || token.StartsWith("#") )
			{
				continue;
			}

			// Columns in order: key, user type, deal type, time in minutes, placement, pack type,
			// pack contents, discount, primary condition and its param, secondary condition and
			// its param, cost type, available flag, push flag, market tier.
			string[] arr = token.Split(new char[1]{ ',' });
		 	if ( arr.Length > 3 )
		 	{
		 		ContextualOfferInfo obj = new ContextualOfferInfo();

		 		obj.m_sCOfferKey = arr[0].Trim();
		 		// Upper-casing makes enum names in the file case-insensitive; Enum.Parse throws on
		 		// any name the enum lacks.
		 		obj.m_eUser = (eUserType) System.Enum.Parse( typeof(eUserType), arr[1].Trim().ToUpper() );
		 		obj.m_eDealType = (eDealType) System.Enum.Parse( typeof(eDealType), arr[2].Trim().ToUpper() );
		 		// Holds minutes here; IsOfferAvailable and the PENDING restore below later replace
		 		// it with absolute expiry ticks.
		 		obj.m_lTime = System.Convert.ToInt64( arr[3] );
		 		obj.m_ePlacement = (ePlacement) System.Enum.Parse( typeof(ePlacement), arr[4].Trim().ToUpper() );
		 		obj.m_ePackType = (ePackType) System.Enum.Parse( typeof(ePackType), arr[5].Trim().ToUpper() );
		 		obj.m_sPackContents = arr[6];
		 		obj.m_iPackDisc = System.Convert.ToInt32( arr[7] );
		 		obj.m_ePrimaryCondition = (eConditionType) System.Enum.Parse( typeof(eConditionType), arr[8].Trim().ToUpper() );
		 		obj.m_sPrimaryParam = arr[9];
		 		obj.m_eSecondaryCondition = (eConditionType) System.Enum.Parse( typeof(eConditionType), arr[10].Trim().ToUpper() );
		 		obj.m_sSecondaryParam = arr[11];
		 		obj.m_eCostType = (eCostType) System.Enum.Parse( typeof(eCostType), arr[12].Trim().ToUpper() );
		 		// Any field containing "yes" in any case counts as true, so "Yes" and "YES " both
		 		// enable the offer; any other text disables it.
		 		obj.m_bIsOfferAvailable = arr[13].Trim().ToLower().Contains("yes");
		 		obj.m_bIsPushNoteEnabled = arr[14].Trim().ToLower().Contains("yes");
		 		obj.m_eMarketTier = (eMarketTier) System.Enum.Parse( typeof(eMarketTier), arr[15].Trim().ToUpper() );

		 		// Each offer's status is read from prefs as an int under its own key; a missing
		 		// key means NOT_STARTED.
		 		obj.m_eStatus = (eOfferStatus) ( ( CustomPlayerPref.HasKey( obj.m_sCOfferKey ) )? CustomPlayerPref.GetInt( obj.m_sCOfferKey ) : (int)eOfferStatus.NOT_STARTED );

		 		// A PENDING offer was running in an earlier session, so the global running flag is
		 		// restored before any query can start another.
		 		if( obj.m_eStatus == eOfferStatus.PENDING )
		 		{
		 			m_bIsAnyOfferRunning = true;
		 			// pending status check -> update timer
		 			obj.m_lTime = System.Convert.ToInt64( GetTimerFromPrefs() );

		 			// Stored contents and cost replace the file values only when the stored value
		 			// has a '|' part, which the default "Dynamic" lacks.
		 			string[] arrPackData = GetPackDataFromPrefs().Split( new char[1]{ '|' } );
		 			if( arrPackData.Length > 1 )
	    			{
	    				obj.m_sPackContents = arrPackData[ 0 ];
		 				obj.m_iPackOriginalCost = Globals.ConvertToInt( arrPackData[ 1 ] );
	    			}

		 			// Contents without '-' still hold bare robot names; each underscore-separated
		 			// name is tagged with the current tier and the cost is summed again, so "a_b"
		 			// at BRONZE becomes "a-BRONZE_b-BRONZE_" with cost cash(a)+cash(b).
		 			if( obj.m_ePackType == ePackType.MULTIPLE_ROBOTS )
		 			{
		 			   if( !obj.m_sPackContents.Contains( "-" ) )
				           {
		 					eLeague eTier = (eLeague)Tournament.Instance.CurrentProgressedTier;
		 					string[] arrRNames = obj.m_sPackContents.Split( new char[1] { '_' } );

		 					obj.m_sPackContents = string.Empty;
		 					obj.m_iPackOriginalCost = 0;

		 					for( int i = 0; i < arrRNames.Length; i++ )
							{
								// The trailing '_' in tagged contents leaves an empty last piece,
								// which is skipped here.
								if( !string.IsNullOrEmpty( arrRNames[ i ] ) )
								{
									CRobot objRobot = CRobotsInfo.Instance.GetRobotInfo( arrRNames[ i ], eTier );
									obj.m_sPackContents += arrRNames[ i ] + "-" + eTier + "_";
									obj.m_iPackOriginalCost += objRobot.m_objCost.Cash;
								}
							}
		 				} 
		 			}
		 			else if( obj.m_ePackType == ePackType.SINGLE_ROBOT )
		 			{
		 				// Untagged contents get the current tier appended, while tagged contents
		 				// keep their stored tier and are only priced again from it.
		 				if( !obj.m_sPackContents.Contains( "-" ) )
				        {
				        	eLeague eTier = (eLeague)Tournament.Instance.CurrentProgressedTier;
				        	string sRobo = obj.m_sPackContents;
						    CRobot objRobot = CRobotsInfo.Instance.GetRobotInfo( sRobo, eTier );
						    obj.m_sPackContents = ( sRobo + "-" + eTier );
						    obj.m_iPackOriginalCost = objRobot.m_objCost.Cash;
				        }
				        else
				        {
				        	string[] arr2 = Globals.Split( obj.m_sPackContents, '-', false );
							eLeague eTier = (eLeague)System.Enum.Parse( typeof(eLeague), arr2[1].ToUpper() );
							CRobot objRobot = CRobotsInfo.Instance.GetRobotInfo( arr2[0], eTier );
							
							obj.m_iPackOriginalCost = objRobot.m_objCost.Cash;
				        }
		 			}

		 			// If several rows are PENDING, the last one in file order becomes the current
		 			// offer.
		 			m_objCurrCInfo = obj;
		 		}

		 		// Every parsed row is kept whatever its status; status filtering happens at query
		 		// time.
		 		m_lstContextualOffers.Add( obj );
		 	}
		}
	}

	/// <summary>
	/// Rows are matched by substring on the first field, so a key such as "WHALE_IAP" still sets
	/// the whale threshold; checks run in the order shown and the first match wins.
	/// </summary>
	private void ReadContextualDefinesData()
	{
		string sFile = Utility.GetFileData( "contextualoffers/contextual_defines.txt" );
		string[] arrSplittedFile = sFile.Split( new char[1]{ '\n' } );
		foreach (string token in arrSplittedFile )
		{
			if( string.IsNullOrEmpty(token) || token.StartsWith("#") )
			{
				continue;
			}

			string[] arr = token.Split(new char[1]{ ',' });
		 	// Only rows with at least a key and one value are used.
		 	if ( arr.Length > 1 )
		 	{
		 		if( arr[ 0 ].Contains( eUserType.WHALE.ToString() ) )
		 		{
		 			 // Convert.ToInt32 throws if the value is not an integer.
		 			 m_iWhaleIAP = System.Convert.ToInt32( arr[ 1 ] );
		 		}
		 		else if( arr[ 0 ].Contains( eUserType.DOLPHIN.ToString() ) )
		 		{
		 			m_iDolphinIAP = System.Convert.ToInt32( arr[ 1 ] );
		 		}
		 		else if( arr[ 0 ].Contains( eUserType.MINNOW.ToString() ) )
		 		{
		 			m_iMinnowIAP = System.Convert.ToInt32( arr[ 1 ] );
		 		}
		 		else if( arr[ 0 ].Contains( eMarketTier.TIER_1.ToString() ) )
		 		{
		 			for( int i = 0; i < arr.Length; i++ )
		 			{
		 				// Rebuilds the whole row with commas between fields, so "TIER_1,AA,BB" is
		 				// stored exactly as read.
		 				m_sMTier1 += arr[ i ] + ( ( i == arr.Length - 1 )? string.Empty : "," );
		 			}
		 		}
		 		else if( arr[ 0 ].Contains( eMarketTier.TIER_2.ToString() ) )
		 		{
		 			for( int i = 0; i < arr.Length; i++ )
		 			{
		 				m_sMTier2 += arr[ i ] + ( ( i == arr.Length - 1 )? string.Empty : "," );
		 			}
		 		}
		 		else if( arr[ 0 ].Contains( eMarketTier.TIER_3.ToString() ) )
		 		{
		 			for( int i = 0; i < arr.Length; i++ )
		 			{
		 				m_sMTier3 += arr[ i ] + ( ( i == arr.Length - 1 )? string.Empty : "," );
		 			}
		 		}
		 	}
		}

		// 6th point ; at a particular time, evaluate user type , [ This will be refreshed every 24 hours obviously ]
		// this has to be after all above reading is done.
	   UpdateUserTypeAndMarketTier();
	}

	/// <summary>
	/// Dumps every offer and the defines values, logging only in debug builds.
	/// </summary>
	private void PrintValues()
	{
		if( Debug.isDebugBuild )	Debug.LogWarning( "------------ START -------------" );
		foreach ( ContextualOfferInfo token in m_lstContextualOffers )
		{
			if( Debug.isDebugBuild )	Debug.LogWarning( token.ToString() );
		}
		if( Debug.isDebugBuild )	Debug.LogWarning( "m_iWhaleIAP : " + m_iWhaleIAP );
		if( Debug.isDebugBuild )	Debug.LogWarning( "m_iDolphinIAP : " + m_iDolphinIAP );
		if( Debug.isDebugBuild )	Debug.LogWarning( "m_iMinnowIAP : " + m_iMinnowIAP );
		if( Debug.isDebugBuild )	Debug.LogWarning( "m_sMTier1 : " + m_sMTier1 );
		if( Debug.isDebugBuild )	Debug.LogWarning( "m_sMTier2 : " + m_sMTier2 );
		if( Debug.isDebugBuild )	Debug.LogWarning( "m_sMTier3 : " + m_sMTier3 );
		if( Debug.isDebugBuild )	Debug.LogWarning( "------------ END -------------" );
	}

	/// <summary>
	/// Spend is tested from the highest threshold down, and reaching a threshold exactly counts for
	/// that type; a spend below the minnow threshold gives NPU.
	/// </summary>
	public void UpdateUserTypeAndMarketTier()
	{
			if( Globals.UserSpentMoney >= m_iWhaleIAP )
			{
				Globals.UserType = eUserType.WHALE;
			}
			else if( Globals.UserSpentMoney >= m_iDolphinIAP )
			{
				Globals.UserType = eUserType.DOLPHIN;
			}
			else if( Globals.UserSpentMoney >= m_iMinnowIAP )
			{				
				Globals.UserType = eUserType.MINNOW;
			}
			else
			{
				Globals.UserType = eUserType.NPU;
			}

		// TIER_1 is the fallback when no country code is available, including the literal text
		// "null".
		Globals.UserMarketTier = eMarketTier.TIER_1;
		string sCountryCode = ZalreLia.RGCountryUtil.GetCountryCode();
		if( string.IsNullOrEmpty( sCountryCode ) || sCountryCode == "null" )
		{
			Globals.UserMarketTier = eMarketTier.TIER_1;				
		}
		else
		{
			// DeviceCountry is updated only when a real code is returned.
			Globals.DeviceCountry = sCountryCode;
			// A known country starts as ROW and is then checked against tiers 1, 2 and 3 in that
			// order, so a later match overrides an earlier one: a code listed under both TIER_1
			// and TIER_3 ends as TIER_3.
			Globals.UserMarketTier = eMarketTier.ROW;

			string[] arr = m_sMTier1.Split( new char[1]{ ',' } );
			for( int i = 1; i < arr.Length; i++ )
			{
				// The comparison ignores case and trims list entries, so a code "bb" matches " BB"
				// in "TIER_2,AA, BB".
				if( sCountryCode.ToUpper() == arr[ i ].ToUpper().Trim() )
				{						
					Globals.UserMarketTier = eMarketTier.TIER_1;						
				}
			}
			
			arr = m_sMTier2.Split( new char[1]{ ',' } );
			for( int i = 1; i < arr.Length; i++ )
			{
				if( sCountryCode.ToUpper() == arr[ i ].ToUpper().Trim() )
				{						
					Globals.UserMarketTier = eMarketTier.TIER_2;						
				}
			}

			arr = m_sMTier3.Split( new char[1]{ ',' } );
			for( int i = 1; i < arr.Length; i++ )
			{
				if( sCountryCode.ToUpper() == arr[ i ].ToUpper().Trim() )
				{						
					Globals.UserMarketTier = eMarketTier.TIER_3;						
				}
			}	
		}

		if( Debug.isDebugBuild )	Debug.Log("UserType -> " + Globals.UserType.ToString() );
		if( Debug.isDebugBuild )	Debug.Log("UserMarketTier -> " + Globals.UserMarketTier.ToString() );
		if( Debug.isDebugBuild )	Debug.Log("UserSessions -> " + Globals.UserSessions.ToString() );
		if( Debug.isDebugBuild )	Debug.Log("UserSpentMoney -> " + Globals.UserSpentMoney.ToString() );
		if( Debug.isDebugBuild )	Debug.Log("UserMaxIAP -> " + Globals.UserMaxIAP.ToString() );
	}

	/// <summary>
	/// Keeps offers whose placement, user type and market tier all equal the current values, in
	/// file order.
	/// </summary>
	private List<ContextualOfferInfo> GetAvailableOffers( ePlacement ePlacement )
	{
		List<ContextualOfferInfo> lst = new List<ContextualOfferInfo>();
		foreach( ContextualOfferInfo token in m_lstContextualOffers )
		{
			if( token.m_ePlacement == ePlacement && token.m_eUser == Globals.UserType && token.m_eMarketTier == Globals.UserMarketTier )
			{
				lst.Add( token );				
			}
		}	
		return lst;
	}

	/// <summary>
	/// Same as the overload above, but the primary condition must also match.
	/// </summary>
	private List<ContextualOfferInfo> GetAvailableOffers( ePlacement ePlacement, eConditionType ePrimaryCond )
	{
		List<ContextualOfferInfo> lst = new List<ContextualOfferInfo>();
		foreach( ContextualOfferInfo token in m_lstContextualOffers )
		{
			if( token.m_ePlacement == ePlacement && token.m_eUser == Globals.UserType && token.m_eMarketTier == Globals.UserMarketTier 
				&& token.m_ePrimaryCondition == ePrimaryCond )
			{
				lst.Add( token );				
			}
		}	
		return lst;
	}
	/// <summary>
	/// END : read functions
	/// </summary>

	/// <summary>
	/// START : offer handling functions
	/// </summary>

	// 7th point ; query for placement , function needs to be called whenever insufficient tokens are there to start any fight or even any other fight / level up popup arises on screen.
	public ContextualOfferInfo IsOfferAvailable( ePlacement ePlacement )
	{
		// No offer is offered during tutorial mode or while another offer is already running.
		if( !Globals.BYORTutorialModeActive && !m_bIsAnyOfferRunning )
		{
			List<ContextualOfferInfo> lst = GetAvailableOffers( ePlacement );

			foreach( ContextualOfferInfo token in lst )
			{
				// Picks the first offer in file order that is flagged available, is NOT_STARTED
				// and passes IsOfferActive, which also rewrites that offer's pack contents and
				// cost.
				if( token.m_bIsOfferAvailable && (eOfferStatus)token.m_eStatus == eOfferStatus.NOT_STARTED && IsOfferActive( token ) )
				{
					// Set for every deal type, but only LIMITED_TIME offers become PENDING and
					// have their timer saved.
					m_bIsAnyOfferRunning = true;

					if( token.m_eDealType == eDealType.LIMITED_TIME )
					{
						// this contextual offer available ... start it now
			   			token.m_eStatus = eOfferStatus.PENDING;
			   			
			   			// Turns the file's minutes into an absolute expiry: a 60-minute offer adds
			   			// 36,000,000,000 ticks to the current time.
			   			long ticks = Globals.GetDateTime().Ticks + System.TimeSpan.FromMinutes(token.m_lTime).Ticks;

				   		UpdateTimerInPrefs( ticks );
				   		// Saves the freshly priced contents and cost so ReadData can restore them
				   		// if the game restarts while the offer is pending.
				   		UpdatePackDataInPrefs( token.m_sPackContents, token.m_iPackOriginalCost );
				   		// From here m_lTime holds absolute ticks, the same form ReadData restores
				   		// for a pending offer.
				   		token.m_lTime = ticks;
			   		}

			   		// Must be set before UpdateWalletOfferSessionInPrefs below, which reads it to
			   		// decide whether to record the session.
			   		m_objCurrCInfo = token;
					
					// update wallet last trigger session . since it has only weak triggers like 24hrs there might be a case that player gets another popup
					// next day with same trigger conditions. so to avoid consecutive days trigger we set prefs here for last trigger session.
					UpdateWalletOfferSessionInPrefs();

					return token;
				}
			}
		}
		// Null means no offer may be shown for this placement now.
		return null;
	}

	// 7th point ; query for placement , function needs to be called whenever insufficient tokens are there to start any fight or even any other fight / level up popup arises on screen.
	// this is overloaded function of the above function . just to use when we want to check for one primary cond. e.g. if there is another promotion scrren then along with placement the cond will also be needed seperately
	public ContextualOfferInfo IsOfferAvailable( ePlacement ePlacement, eConditionType ePrimaryCondition )
	{
		if( !Globals.BYORTutorialModeActive && !m_bIsAnyOfferRunning )
		{
			// Adds the primary-condition filter; the remaining steps repeat the single-argument
			// overload.
			List<ContextualOfferInfo> lst = GetAvailableOffers( ePlacement, ePrimaryCondition );

			foreach( ContextualOfferInfo token in lst )
			{				
				if( token.m_bIsOfferAvailable && (eOfferStatus)token.m_eStatus == eOfferStatus.NOT_STARTED && IsOfferActive( token ) )
				{
					m_bIsAnyOfferRunning = true;

					if( token.m_eDealType == eDealType.LIMITED_TIME )
					{
						// this contextual offer available ... start it now
			   			token.m_eStatus = eOfferStatus.PENDING;

			   			// Same minutes-to-absolute-ticks conversion as the single-argument
			   			// overload.
			   			long ticks = Globals.GetDateTime().Ticks + System.TimeSpan.FromMinutes(token.m_lTime).Ticks;

				   		UpdateTimerInPrefs( ticks );
				   		UpdatePackDataInPrefs( token.m_sPackContents, token.m_iPackOriginalCost );
				   		token.m_lTime = ticks;
			   		}

			   		m_objCurrCInfo = token;

					
					// update wallet last trigger session . since it has only weak triggers like 24hrs there might be a case that player gets another popup
					// next day with same trigger conditions. so to avoid consecutive days trigger we set prefs here for last trigger session.
					UpdateWalletOfferSessionInPrefs();

					return token;
				}
			}
		}
		return null;
	}

	// 8th point ; have timer for offer. when offer is available it will mark the start time (if its dynamic offer)
		// in each call to query offer we need to check whether the offer has expired or has user tapped buy ... and update the states accordingly
		// whenever we need to handle query we need to check whether all conditions are met as well....

	private bool IsOfferActive( ContextualOfferInfo obj )
	{		
		   	// Both the primary and secondary conditions must pass; the pack type then decides
		   	// whether the offer still makes sense and sets its price.
		   	if( IsConditionMet( obj, eCondition.PRIMARY_CONDITION ) && IsConditionMet( obj, eCondition.SECONDARY_CONDITION ) )
			{
			   	switch( obj.m_ePackType )
			   	{
			   		case ePackType.MULTIPLE_ROBOTS :

			   				// For multi-robot packs the primary param reads "start_max", for
			   				// example "2_3" means begin at sorted index 2 and offer at most 3
			   				// robots.
			   				string[] arr1 = obj.m_sPrimaryParam.Split( new char[1]{ '_' } );

			   				int startIndx = System.Convert.ToInt32( arr1[ 0 ] );
			   				int maxRobos = System.Convert.ToInt32( arr1[ 1 ] );
			   				eLeague eTier = (eLeague)Tournament.Instance.CurrentProgressedTier;
			   				List<CRobot> lstNonOwnedRobos = CRobotsInfo.Instance.GetNonOwnedRobotsList( eTier );

			   				// Caps the pack size at the number of robots not yet owned in the
			   				// current tier.
			   				if( lstNonOwnedRobos.Count < maxRobos)
			   				{
			   					maxRobos = lstNonOwnedRobos.Count;
			   				}

							// sort by aps robot rank
							var sortByAPSRankDescending = lstNonOwnedRobos.OrderByDescending(element => element.m_dictUpgrades[ eUpgradeStage.Base.ToString().ToLower() ].m_objStageAps.Rank );
							// Copies the robots ordered by base-stage rank, highest first, so the
							// start index counts from the top rank.
							List<CRobot> lstSortedList = new List<CRobot>();
							foreach( CRobot token in sortByAPSRankDescending )
							{
								lstSortedList.Add( token );
							}

							// select from where to start adding the sorted list
							obj.m_sPackContents = string.Empty;
							int incrStrtIndx = startIndx;
							int maxAddRobo = maxRobos;
							int srtRboCnt = lstSortedList.Count;
							int addRboCnt = 0;
							// A start index past the end of the list falls back to 0.
							int sIndx = (incrStrtIndx >= srtRboCnt)? 0 : incrStrtIndx;
							// Walks the sorted list circularly from the start index: with 5
							// robots, start 3 and max 3, it takes indices 3, 4 and then 0.
							for( int i = 0; i < srtRboCnt; i++)
							{
					        	if( addRboCnt < maxAddRobo )
					        	{
					        		// Uses the same "name-TIER_" format that ReadData expects for
					        		// tagged multi-robot contents.
					        		obj.m_sPackContents += lstSortedList[ sIndx ].m_sRobotName + "-" + eTier +"_";
						        	obj.m_iPackOriginalCost += lstSortedList[ sIndx ].m_objCost.Cash ;
						        	addRboCnt++;
					        	}

					        	if( addRboCnt >= maxAddRobo )
					        		break;
					        	
								sIndx ++;
								if( sIndx >= srtRboCnt )
								{
									sIndx = 0;
								}
							}

							// The cost is summed in cash first and converted to silver only at the
							// end.
							if( obj.m_eCostType == eCostType.SILVER )
			   				{
			   					obj.m_iPackOriginalCost = Globals.GetSilverValue( obj.m_iPackOriginalCost );
			   				}
			   				
					       	return true;

			   		case ePackType.FULL_UPGRADE :
					   			// A robot that is already fully upgraded gets no upgrade offer.
					   			if( IsRobotFullyUpgraded() )
					   			{
					   				return false;
					   			}

					   			// For a custom robot, each of its six parts adds the cost of
					   			// upgrading it fully from its current stage; otherwise the robot's
					   			// own full-upgrade cost is used.
					   			if( SecureData.UserData.Instance.SelectedRobot.IsCustomRobot )
					   			{
					   				for(int i = 0; i < 6; i++)
							        {
							        	COwnedPart objCOP = COwnedPartsInfo.Instance.GetPartInfo( SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i,
							        		 SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i] );
							        	CPart objPart = CRobotsInfo.Instance.GetPartInfo( SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i,
							        		 (eLeague)SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i] );

							          	int iStg = objCOP.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_iUpgradeStage;
							          	obj.m_iPackOriginalCost += objPart.GetFullUpgradeCost( iStg );
							    	}
					   			}
					   			else
					   			{
						   			COwnedRobot objRbot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName );
							        obj.m_iPackOriginalCost = CRobotsInfo.Instance.GetRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName, objRbot.m_eCurrLeague ).GetFullUpgradeCost( objRbot.m_iUpgradeStage );
					   			}

					   			if( obj.m_eCostType == eCostType.SILVER )
			   				{
			   					obj.m_iPackOriginalCost = Globals.GetSilverValue( obj.m_iPackOriginalCost );
			   				}

			   				return true;

			   		case ePackType.SINGLE_ROBOT :
			   				
			   				if( obj.m_sPackContents.Contains( "-" ) )
							{
								string[] arrRobo = Globals.Split( obj.m_sPackContents, '-', false );
								if( COwnedRobotsInfo.Instance.IsRobotOwned( arrRobo[0] ) )
								{
									return false;
								}

								eLeague eRoboTier = (eLeague)System.Enum.Parse( typeof(eLeague), arrRobo[1].ToUpper() );
								CRobot objRobot = CRobotsInfo.Instance.GetRobotInfo( arrRobo[0], eRoboTier );
								
								obj.m_iPackOriginalCost = objRobot.m_objCost.Cash;
							}
							else
							{
								if( COwnedRobotsInfo.Instance.IsRobotOwned( obj.m_sPackContents ) )
								{
									return false;
								}
								eLeague eRoboTier = (eLeague)Tournament.Instance.CurrentProgressedTier;
							    CRobot objRobot = CRobotsInfo.Instance.GetRobotInfo( obj.m_sPackContents, eRoboTier );
							    obj.m_sPackContents += "-" + eRoboTier;
							    obj.m_iPackOriginalCost = objRobot.m_objCost.Cash;
							}

							if( obj.m_eCostType == eCostType.SILVER )
			   				{
			   					obj.m_iPackOriginalCost = Globals.GetSilverValue( obj.m_iPackOriginalCost );
			   				}
					        return true;

			   		case ePackType.FULL_UPGRADE_GOLD :
			   				if( IsRobotFullyUpgraded() )
					   			{
					   				return false;
					   			}

					   			if( SecureData.UserData.Instance.SelectedRobot.IsCustomRobot )
					   			{
					   				for(int i = 0; i < 6; i++)
							        {
							        	COwnedPart objCOP = COwnedPartsInfo.Instance.GetPartInfo( SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i,
							        		 SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i] );
							        	CPart objPart = CRobotsInfo.Instance.GetPartInfo( SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i,
							        		 (eLeague)SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i] );

							          	int iStg = objCOP.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_iUpgradeStage;
							          	obj.m_iPackOriginalCost += objPart.GetFullUpgradeCost( iStg );
							    	}
					   			}
					   			else
					   			{
						   			COwnedRobot objRbot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName );
							        obj.m_iPackOriginalCost = CRobotsInfo.Instance.GetRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName, objRbot.m_eCurrLeague ).GetFullUpgradeCost( objRbot.m_iUpgradeStage );
					   			}
					   			// In this pack type the contents hold an integer added to the
					   			// upgrade cost; Convert.ToInt32 throws if they do not.
					   			obj.m_iPackOriginalCost = obj.m_iPackOriginalCost + System.Convert.ToInt32( obj.m_sPackContents );
					   			
					   			if( obj.m_eCostType == eCostType.SILVER )
			   				{
			   					obj.m_iPackOriginalCost = Globals.GetSilverValue( obj.m_iPackOriginalCost );
			   				}

			   				return true;

			   		case ePackType.EXTRA_BONUS_IAP :
			   				// Qualifies when any cash in-app product ID contains the pack contents
			   				// as a substring; this pack type sets no cost.
			   				for( int i = 0; i < SecureData.InAppData.Instance.m_CashDataList.Count; i++)
					        {
					        	if( !string.IsNullOrEmpty( SecureData.InAppData.Instance.m_CashDataList[ i ].m_InappID) && SecureData.InAppData.Instance.m_CashDataList[ i ].m_InappID.Contains( obj.m_sPackContents ) )
					        	{
					        		return true;
					        	}
					        }

					        return false;

			   		case ePackType.TRANSFORM :
			   				// Skipped when the robot or all its parts are already ELEMENTAL, or
			   				// when any custom part is PLATINUM.
			   				if( IsRobotFullyTransformed() ) 
				   			{
				   				return false;
				   			}

				   			if( IsAnyPartPlatinum() ) 
				   			{
				   				return false;
				   			}

				   			if( SecureData.UserData.Instance.SelectedRobot.IsCustomRobot )
				   			{
				   				for(int i = 0; i < 6; i++)
						        {
						        	COwnedPart objCOP = COwnedPartsInfo.Instance.GetPartInfo( SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i,
						        		 SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i] );
						        	CPart objPart = CRobotsInfo.Instance.GetPartInfo( SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i,
						        		 (eLeague)SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i] );

						          	int iStg = objCOP.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_iUpgradeStage;
						          	obj.m_iPackOriginalCost += objPart.GetFullUpgradeCost( iStg );

						          	// The transform cost counts in cash when its cash value is
						          	// positive; otherwise its coins are converted with
						          	// GetGoldValue.
						          	if( objPart.m_objTransformCost.Cash > 0 )
						          	{
						          		obj.m_iPackOriginalCost += objPart.m_objTransformCost.Cash;
						          	}
						          	else
						          	{
						          		obj.m_iPackOriginalCost += Globals.GetGoldValue( objPart.m_objTransformCost.Coins );
						          	}
						    	}
				   			}
				   			else
				   			{
					   			COwnedRobot objRbot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName );
						        obj.m_iPackOriginalCost = CRobotsInfo.Instance.GetRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName, objRbot.m_eCurrLeague ).GetFullUpgradeCost( objRbot.m_iUpgradeStage );
						        
						        if( CRobotsInfo.Instance.GetRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName, objRbot.m_eCurrLeague ).m_objTransformCost.Cash > 0 )
					          	{
					          		obj.m_iPackOriginalCost += CRobotsInfo.Instance.GetRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName, objRbot.m_eCurrLeague ).m_objTransformCost.Cash;
					          	}
					          	else
					          	{
									obj.m_iPackOriginalCost += Globals.GetGoldValue( CRobotsInfo.Instance.GetRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName, objRbot.m_eCurrLeague ).m_objTransformCost.Coins );
					          	}
				   			}

				   			if( obj.m_eCostType == eCostType.SILVER )
			   				{
			   					obj.m_iPackOriginalCost = Globals.GetSilverValue( obj.m_iPackOriginalCost );
			   				}

			   				return true;
			   		case ePackType.MULTIPLE_PARTS :
			   				// don't worry it will be only GOLD whenever this pack will be there
				   			string[] arr = Globals.Split( obj.m_sPackContents, ';', false );
				   			for( int i = 0; i < arr.Length; i++ )
				   			{
				   				string[] arr2 = Globals.Split( arr[ i ], '-', false );
								eBodyPartType eType = (eBodyPartType)System.Enum.Parse( typeof(eBodyPartType), arr2[1].ToUpper() );
								eLeague ePartTier = (eLeague)System.Enum.Parse( typeof(eLeague), arr2[2].ToUpper() );
								CPart objPart = CRobotsInfo.Instance.GetPartInfo( arr2[0], eType, ePartTier );
								
								// GOLD packs sum part cash prices; any other cost type sums coin
								// prices.
								if( obj.m_eCostType == eCostType.GOLD )
								{
									obj.m_iPackOriginalCost += objPart.m_objCost.Cash;
								}
								else
								{
									obj.m_iPackOriginalCost += objPart.m_objCost.Coins;
								}
				   			}

			   				return true;
			   	} // switch end
			} // condition met end
		
		// Reached when either condition fails or the pack type has no case above.
		return false;
	}

	/// <summary>
	/// A custom robot counts as fully upgraded only when every one of its six parts is at stage 7
	/// or above; a standard robot only when its stage is exactly 7.
	/// </summary>
	private bool IsRobotFullyUpgraded()
	{
		if( SecureData.UserData.Instance.SelectedRobot.IsCustomRobot )
        {
          for(int i = 0; i < 6; i++)
          {
          	COwnedPart objCOP = COwnedPartsInfo.Instance.GetPartInfo( SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i,
          		 SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i] );

          	if( objCOP.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_iUpgradeStage < 7 )
			{
				return false;
			}
    	}
        }
        else
        {
	   			COwnedRobot objRbot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName );
		        return ( objRbot.m_iUpgradeStage == 7 );
	   	}

        return true;
	}

	/// <summary>
	/// Fully transformed means ELEMENTAL: every part for a custom robot, or the robot's own league
	/// otherwise.
	/// </summary>
	private bool IsRobotFullyTransformed()
	{
		if( SecureData.UserData.Instance.SelectedRobot.IsCustomRobot )
        {
          for(int i = 0; i < 6; i++)
          {
          	COwnedPart objCOP = COwnedPartsInfo.Instance.GetPartInfo( SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i,
          		 SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i] );

          	if( objCOP.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_eCurrLeague != eLeague.ELEMENTAL )
			{
				return false;
			}
    	}
        }
        else
        {
	   			COwnedRobot objRbot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo( SecureData.UserData.Instance.SelectedRobot.RobotName );
		        return ( objRbot.m_eCurrLeague == eLeague.ELEMENTAL );
	   	}

        return true;
	}


	/// <summary>
	/// Only custom robots are checked part by part; a standard robot always gives false.
	/// </summary>
	private bool IsAnyPartPlatinum()
	{
		if( SecureData.UserData.Instance.SelectedRobot.IsCustomRobot )
        {
          for(int i = 0; i < 6; i++)
          {
          	COwnedPart objCOP = COwnedPartsInfo.Instance.GetPartInfo( SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i,
          		 SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i] );

          	if( objCOP.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_eCurrLeague == eLeague.PLATINUM )
			{
				return true;
			}
    	}
        }
        else
        {
        	return false;
	   	}

        return false;
	}


	/// <summary>
	/// Evaluates either the primary or the secondary condition and its param; any condition type
	/// not handled below fails.
	/// </summary>
	private bool IsConditionMet( ContextualOfferInfo obj, eCondition eCndtn )
	{
		eConditionType cType = obj.m_ePrimaryCondition;
		string sCParam = obj.m_sPrimaryParam;
		
		if( eCndtn == eCondition.SECONDARY_CONDITION )
		{
			cType = obj.m_eSecondaryCondition;
			sCParam = obj.m_sSecondaryParam;
		}

		switch( cType )
		{
			// Passes when the player owns at least one robot, the count in the second '_' field
			// does not exceed m_iMaxMultipleRobots, and at least m_iMinMultipleRobots bronze
			// robots remain unowned; "1_3" passes the count check because 3 is at most 4.
			case eConditionType.LEGENDS_OWNED :
					// arr[0] --> no of legends , arr[1] --> index   e.g 1_19 -->  1 legends owned --> number 19
					// LEGENDS_OWNED -> count and index

					if( COwnedRobotsInfo.Instance.GetOwnedRobotsList().Count == 0 )
					{
						break;
					}

					string[] arr = sCParam.Split( new char[1] { '_' } );

					int count = System.Convert.ToInt32( arr[1] );
					
					if( count > m_iMaxMultipleRobots )
					{
						break;
					}
					
					if( CRobotsInfo.Instance.GetNonOwnedRobotsList( eLeague.BRONZE ).Count >= m_iMinMultipleRobots )
					{
						return true;
					}
					
					break;

			// Passes only for a player who owns no robots.
			case eConditionType.NO_LEGENDS_OWNED :

					if( COwnedRobotsInfo.Instance.GetOwnedRobotsList().Count == 0 )
					{
						return true;
					}
					break;
			
			// The param is trimmed and lower-cased, then compared exactly with the selected
			// robot's name.
			case eConditionType.BOUGHT_LEGEND :
					// first purchase ... check for the robot in the condition...
					if( SecureData.UserData.Instance.SelectedRobot.RobotName == sCParam.Trim().ToLower() )
					{
						return true;
					}
					
					break;

			// Fires only when the explored count of the pack's robot equals the param exactly, not
			// when it is higher.
			case eConditionType.EXPLORE_LEGEND :
					string sRobo = obj.m_sPackContents.Trim().ToLower();
					int iNo = System.Convert.ToInt32( sCParam );
					if( LegendRobotSelectionScreen.GetExploredCount( sRobo ) == iNo )
					{
						return true;
					}
					break;

			case eConditionType.EXPLORE_CHALLENGE :
					// The param reads "A_B_n": the first two fields, upper-cased and joined, name
					// the environment, and n is the exact explored count needed.
					string[] arr2 = sCParam.Split( new char[1] { '_' } );
					string sEnv = (arr2[0] + '_' + arr2[1]).ToUpper();
					int iNo2 = System.Convert.ToInt32( arr2[2] );

					if( ChallengesScreen.GetExploredCount( sEnv ) == iNo2 )
					{
						return true;
					}
					break;
			
			case eConditionType.USER_SESSION :
					// Matches one exact session number only.
					int iSession = System.Convert.ToInt32( sCParam );
					if( Globals.UserSessions == iSession )
					{
						return true;
					}
					
					break;

			case eConditionType.FIGHT_NO :
			     
			        // no longer checking the league ..last 2 fights all leagues.
			        // CurrentProgressedTier -> only for tournament currently as content is only for legends

					string[] arr3 = sCParam.Split( new char[1] { '_' } );
					// The param reads "tier_fight", with the fight number starting at 1.
					int iTier1 = System.Convert.ToInt32( arr3[0] );
					int iFight1 = System.Convert.ToInt32( arr3[1] );

					if( FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT || FightAnalysisData.Instance.FightModePlayed == eGameModes.NONE )
					{
						// Tournament progress is 0-based, so a param of "1_3" matches tier 1 with
						// progression index 2.
						if( Tournament.Instance.CurrentProgressedTier == iTier1 && iFight1 == ( Tournament.Instance.PlayerProgressionFightIndex + 1 ) )
						{
							return true;
						}
					}
					else if( FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER )
					{
						// Ladder fights are compared with the ladder fight number directly,
						// without the +1 offset.
						if( FightAnalysisData.Instance.FightTier == iTier1 && iFight1 == FightAnalysisData.Instance.LadderFightNo )
						{
							return true;
						}
					}
					
					break;

			case eConditionType.WALLET_BALANCE :
					// The param reads "min_max_CURRENCY"; the balance of the named currency must
					// lie in the inclusive range.
					string[] arr4 = sCParam.Split( new char[1] { '_' } );
					int iMin = Globals.ConvertToInt( arr4[ 0 ] );
					int iMax = Globals.ConvertToInt( arr4[ 1 ] );

					// check interval and if 3+ sessions after last shown
					if( ( Globals.Equals(arr4[ 2 ], "GOLD") && (int)SecureData.UserData.Instance.Balance.Cash >= iMin && (int)SecureData.UserData.Instance.Balance.Cash <= iMax )
						|| ( Globals.Equals(arr4[ 2 ], "SILVER") && (int)SecureData.UserData.Instance.Balance.Coins >= iMin && (int)SecureData.UserData.Instance.Balance.Coins <= iMax ) )
					{
						if( CustomPlayerPref.HasKey( "WalletOfferTriggeredSession" ) )
		        		{
		            		// Needs more than three sessions since the last wallet offer: after a
		            		// trigger at session 10, session 13 gives 3 and fails, while session
		            		// 14 passes.
		            		int iTotalSession = Globals.UserSessions - CustomPlayerPref.GetInt( "WalletOfferTriggeredSession" );
		            		if( iTotalSession > 3 )
		            		{
		            			return true;
		            		}
		            		else
		            		{
		            			return false;
		            		}
		        		}
		        		else
		        		{
		        			// With no recorded trigger the wallet offer may fire.
		        			return true;
		        		}
					}

					break;
			
			case eConditionType.NONE :
					// NONE always passes, so a row can use just one real condition.
					return true;
		}

		return false;
	}
    
    /// <summary>
    /// Ends the current offer: it resets the saved timer and pack data, marks the offer OVER in
    /// memory and frees the slot for another offer; it does nothing when no offer is current.
    /// </summary>
    public void UpdateOfferDataInPrefs()
    {
        if( m_objCurrCInfo != null )
        {
            UpdateTimerInPrefs( 0 );
            UpdatePackDataInPrefs( "Dynamic", 0 );

            m_objCurrCInfo.m_eStatus = eOfferStatus.OVER;

            m_objCurrCInfo = null;
            m_bIsAnyOfferRunning = false;
        }
    }

    /// <summary>
    /// Records the session only for wallet-balance offers; the WALLET_BALANCE check reads this
    /// value to space out repeats.
    /// </summary>
    public void UpdateWalletOfferSessionInPrefs()
    {
    	if( m_objCurrCInfo != null && m_objCurrCInfo.m_ePrimaryCondition == eConditionType.WALLET_BALANCE )
    	{
            CustomPlayerPref.SetInt( "WalletOfferTriggeredSession", Globals.UserSessions, true );
    	}
    }

    /// <summary>
    /// Refreshes the player classification, then returns the first push-enabled extra-bonus offer
    /// in the player's market tier whose session condition equals the next session; for example, at
    /// session 4 an offer with param "5" is returned. User type and placement are not checked.
    /// </summary>
    public ContextualOfferInfo RegesterOfferInPushNotification()
    {
    	UpdateUserTypeAndMarketTier();
    	
    	if( !m_bIsAnyOfferRunning )
    	{
	    	foreach( ContextualOfferInfo token in m_lstContextualOffers )
			{
				if( token.m_bIsPushNoteEnabled && token.m_bIsOfferAvailable && token.m_ePackType == ePackType.EXTRA_BONUS_IAP && token.m_ePrimaryCondition == eConditionType.USER_SESSION && ( eOfferStatus)token.m_eStatus == eOfferStatus.NOT_STARTED && token.m_eMarketTier == Globals.UserMarketTier )
				{
					int iSession = System.Convert.ToInt32( token.m_sPrimaryParam );
					if( ( Globals.UserSessions + 1 ) == iSession )
					{
						return token;
					}
				}
			}	
		}

		return null;
    }

    /// <summary>
    /// Uses a substring test on the current offer's pack contents, so any robot name found within
    /// the tagged contents counts as part of the offer.
    /// </summary>
    public bool IsAnyLegendOfferRunning( string sRobotName )
    {
    	if( m_objCurrCInfo != null )
    	{
    		if( m_objCurrCInfo.m_ePackType == ePackType.SINGLE_ROBOT || m_objCurrCInfo.m_ePackType == ePackType.MULTIPLE_ROBOTS )
    		{
    			if( m_objCurrCInfo.m_sPackContents.Contains( sRobotName ) )
    			{
    				return true;
    			}
    		}
    	}

    	return false;
    }
	/// <summary>
	/// END : offer handling functions
	/// </summary>

}
