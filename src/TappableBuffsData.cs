/*
 * Loads the per-buff settings once, on first access of Instance, from a comma-separated text
 * resource. The settings go into an array indexed by the buff enum value, and each entry is served
 * by ID. Each data line gives the enum name, active duration and two price fields. When a matching
 * virtual-item record exists, its prices replace the file's.
 */
using System;
using ZalreLia.PricingTool;
using UnityEngine;

public class TappableBuffsData
{
	// Single Tappable Buff Data instance holder. 
	private TappableBuffConstants[]	m_arrTappableBuffData;
	// The single static instance of TappableBuffsData.
	private static TappableBuffsData  	m_objInstance;
	private Item item;
	
	// Private constructor to make sure that only one instance of TappableBuffsData can be instantiated inside it. 
	private TappableBuffsData()
	{
		m_arrTappableBuffData = new TappableBuffConstants[4];
		ReadAndLoadTappableBuffData();
	}
	
	#region FUNCTIONS
	
	private void ReadAndLoadTappableBuffData()
	{
		string strTappableBuffDataFileName = "data/tinkershop/tappable_buff";
		TextAsset TappableBuffDataTextAsset = (TextAsset) AssetBundles.LoadResource( strTappableBuffDataFileName, null, typeof( TextAsset ) );	
		
		string[] arr = TappableBuffDataTextAsset.ToString().Split ('\n');

		m_arrTappableBuffData = new TappableBuffConstants [4];  
		
		foreach( string each in arr)
		{
			// Lines starting with '#' are skipped, and so are blank lines, including a lone
			// carriage return, which Trim removes.
			if( each.StartsWith("#") || each.Trim() == string.Empty)
			{
				continue;
			}
			
			string[] arr1 = each.Split(',');
			// Enum.Parse throws on an unknown name, and the value indexes a four-slot array, so
			// only values 0 to 3 fit; a repeated name overwrites the earlier entry.
			eTappableBuff eID  = (eTappableBuff) System.Enum.Parse(typeof(eTappableBuff),arr1[0].Trim()); 
			m_arrTappableBuffData[(int)eID] = new TappableBuffConstants();
			m_arrTappableBuffData[(int)eID].TappableBuffID = eID;
			m_arrTappableBuffData[(int)eID].BuffActiveDuration = Convert.ToSingle( arr1[1].Trim() );
			
			if(Globals.virtualItems == null)
			{
				int Price1 = System.Convert.ToInt32(arr1[2].Trim());
				int Price2 = System.Convert.ToInt32(arr1[3].Trim());
				m_arrTappableBuffData[(int)eID].BuffPrice =  new GameCurrency(Price1,Price2,0);
			}
			else
			{
				// The lookup key is the enum name upper-cased after "BUFF_", e.g. DOUBLE_DAMAGE
				// gives "BUFF_DOUBLE_DAMAGE".
				item = Globals.virtualItems.GetItem("BUFF_"+eID.ToString().ToUpper());
				if (item == null)
				{
					int Price1 = System.Convert.ToInt32(arr1[2].Trim());
					int Price2 = System.Convert.ToInt32(arr1[3].Trim());
					m_arrTappableBuffData[(int)eID].BuffPrice =  new GameCurrency(Price1,Price2,0);
				}
				else
				{
					int Price1 = 0;
					int Price2 = 0;
					// A price of -1 on the item record is stored as 0.
					if (item.Price1 == -1)
						Price1 = 0;
					else
						Price1 = System.Convert.ToInt32(item.Price1);
					if (item.Price2 == -1)
						Price2 = 0;
					else
						Price2 = System.Convert.ToInt32(item.Price2);
					m_arrTappableBuffData[(int)eID].BuffPrice = new GameCurrency(Price1,Price2,0);
				}
			}
		}
	}
		
	public TappableBuffConstants GetTappableBuffData ( eTappableBuff eID )
	{
		// Returns null for an ID the file never listed.
		return m_arrTappableBuffData[ (int) eID ];
	}
	
	#endregion
	
	#region PROPERTIES
	
	public static TappableBuffsData Instance
	{
		get
		{
			if( m_objInstance == null )
			{
				m_objInstance = new TappableBuffsData();
			}
			return m_objInstance;
		}
	}
	#endregion	
}
