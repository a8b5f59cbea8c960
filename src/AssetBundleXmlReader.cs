/*
 * Reads the asset-bundle list under Root/Asset_Bundles into AssetsBundleInfo records, converting
 * each field's text with the static helpers here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class  AssetBundleXmlReader : ABXMLReaderBase 
{
    public AssetBundleXmlReader(string a_path, ABXMLReaderBase.eParserType a_resourceType, bool a_shouldCheckLocal) : base(a_path, a_resourceType, a_shouldCheckLocal) 
	{
    }

	/// <summary>
	/// Each child of Root/Asset_Bundles is one bundle. Absent fields arrive as "NULL", which gives
	/// false for Essential and the enum's zero value for Type, while Version must be numeric or
	/// Convert.ToInt32 throws.
	/// </summary>
	public void FillAllABData(ref List<AssetsBundleInfo> m_list)
	{
		List<string> bundleNamelist = GetAllChildrenNodeNamesList("Root/Asset_Bundles");
		
		for(int i = 0 ; i < bundleNamelist.Count ; i++)
		{
			AssetsBundleInfo abb        = new AssetsBundleInfo();
			abb.BundleName    				    = GetDataForNode("Root/Asset_Bundles/" + bundleNamelist[i] + "/Name");
			abb.BundleType    				    = GetEnumFromString<eAssetBundleType>(GetDataForNode("Root/Asset_Bundles/" + bundleNamelist[i] + "/Type"));
			abb.IsEssential   				    = GetBoolFromString(GetDataForNode("Root/Asset_Bundles/" + bundleNamelist[i] + "/Essential"));
			abb.BundleVersion 				    = GetIntFromString(GetDataForNode("Root/Asset_Bundles/" + bundleNamelist[i] + "/Version"));
			abb.SceneList    				      = GetDataForNode("Root/Asset_Bundles/" + bundleNamelist[i] + "/SceneList");
			
			m_list.Add(abb);
		}
        
		
    }

	/// <summary>
	/// Matching ignores case. On failure, including null input, it logs and parses "0", giving the
	/// enum's zero value.
	/// </summary>
	public static T GetEnumFromString<T>(string a_value)
	{
		try
		{
			return (T)Enum.Parse(typeof(T), a_value, true);
		}
		catch
		{
			Debug.LogError("Cannot find " + a_value + " in " + typeof(T).ToString() + " enum : Returning 0 index value");
			return (T)Enum.Parse(typeof(T), "0", true);
		}
	}

	public static bool GetBoolFromString(string a_value)
	{
		// Case-sensitive: only exact "YES" is true, so "yes" or "NULL" give false.
		if(a_value == "YES")
			return true;
		else
			return false;
	}
	
	public static int GetIntFromString(string a_value)
	{
		return Convert.ToInt32(a_value);
	}

	public static uint GetUIntFromString(string a_value)
	{
		return Convert.ToUInt32(a_value);
	}

	/// <summary>
	/// float.Parse uses the current culture's decimal separator.
	/// </summary>
	public static float GetFloatFromString(string a_value)
	{
		return float.Parse(a_value);
	}
}
