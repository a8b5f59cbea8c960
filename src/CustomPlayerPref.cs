/*
 * Wraps Unity PlayerPrefs so that int, float and string values are saved as strings, with both the
 * key name and the value passed through Utility.Encrypt_Aes. Three '~'-joined lists of plain key
 * names record which keys exist; they are kept under their own plain PlayerPrefs keys and mirrored
 * in static lists. LoadAllGameData runs first: it rebuilds the int-key list once per session,
 * loads the lists and migrates older plain entries once. Setters count real changes. The key lists
 * drive export to JSON or to a prefixed dictionary, and the matching imports wipe stored data
 * before writing.
 */
using UnityEngine;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using System;
using System.Collections.Generic;
using ZalreLia;
using ZalreLia.Utilities;

public class CustomPlayerPref {
	
	/// <summary>
	/// In-memory copies of the registered key names per type. Their order matches the joined
	/// strings and sets export order.
	/// </summary>
	static List<string> lstPrefStringKeys = new List<string> ();
	static List<string> lstPrefIntKeys = new List<string> ();
	static List<string> lstPrefFloatKeys = new List<string> ();
	/// <summary>
	/// Scratch list used only inside LoadingAllIntKeys and cleared at its end.
	/// </summary>
	static List<string> lstTempIntKeys = new List<string> ();
	
	/// <summary>
	/// Joined forms saved under the Key_*_PrefKeys entries. The setters append "~name" here and add
	/// to the matching list together, keeping the two in step.
	/// </summary>
	static string PrefStringKeys = string.Empty;
	static string PrefIntKeys = string.Empty;
	static string PrefFloatKeys = string.Empty;

	/// <summary>
	/// These names and Key_EncryptApply are plain PlayerPrefs keys. Key_DeviceID is only ever
	/// looked up in encrypted form.
	/// </summary>
	const string Key_String_PrefKeys = "PrefStringKeys";
	const string Key_Int_PrefKeys = "PrefIntKeys";
	const string Key_Float_PrefKeys = "PrefFloatKeys";
	const string Key_DeviceID = "DID";
	const string Key_EncryptApply = "EncryptApply";

	/// <summary>
	/// Raised only when a setter writes a value that differs from the stored one.
	/// </summary>
	static int m_changeCount = 0;
	/// <summary>
	/// The same key and IV bytes are used in every encrypt and decrypt call here. Lookups encrypt
	/// the plain name and search for the result, so a name has to encrypt to the same string each
	/// time.
	/// </summary>
	static byte[] rKey = System.Text.Encoding.ASCII.GetBytes("AES_KEY_PLACEHOLDER_32_BYTES____");
	static byte[] rIV = System.Text.Encoding.ASCII.GetBytes("AES_IV_16_BYTES_");

	/// <summary>
	/// Rebuilds the stored int-key list. It drops names starting with "offer_", then adds names
	/// from the data/icloudIntKeys asset that have saved data but are not yet listed, and writes
	/// the result back joined by '~'.
	/// </summary>
	public static void LoadingAllIntKeys()
	{
		PrefIntKeys = PlayerPrefs.GetString (Key_Int_PrefKeys);
		// On an empty stored string the scratch list is not refilled and still holds whatever the
		// previous run's final Clear left.
		if (!string.IsNullOrEmpty (PrefIntKeys))
		{
			lstTempIntKeys.Clear ();
			lstTempIntKeys.AddRange (PrefIntKeys.Split ('~'));
		}

		//removing offer_{unixTimestamp} key from old list
		int index = 0;
		// The index advances only when nothing was removed, because RemoveAt shifts the next item
		// into the current slot.
		while (index < lstTempIntKeys.Count)
		{
			if(lstTempIntKeys[index].StartsWith("offer_"))
			{
				lstTempIntKeys.RemoveAt (index);
			}
			else
				index++;
		}

		TextAsset file = (TextAsset)AssetBundles.LoadResource ("data/icloudIntKeys", null, typeof(TextAsset));
		string[] newCounterList = Globals.Split (file.text, ',', false);
		foreach (string item in newCounterList) 
		{
			if (item.StartsWith ("#") || string.IsNullOrEmpty (item.Trim ()))
				continue;
			
			// HasKey checks for the encrypted entry, so only names with saved data are added, and
			// Contains prevents duplicates. For example, stored "a~offer_1" plus asset "a,b", with
			// b saved, gives "a~b".
			if (HasKey (item.Trim ()) && !lstTempIntKeys.Contains (item.Trim ()))
			{
				lstTempIntKeys.Add (item.Trim ());
			}
			
		}
		string intKeys = string.Empty;
		// Joins with '~' and no trailing separator; an empty list stores an empty string.
		for (int i = 0; i < lstTempIntKeys.Count; i++) 
		{
			if(i == lstTempIntKeys.Count -1)
				intKeys += lstTempIntKeys [i];
			else
				intKeys += lstTempIntKeys [i] + "~";
		}
		PlayerPrefs.SetString (Key_Int_PrefKeys, intKeys);
		lstTempIntKeys.Clear ();
	}

	public static void LoadAllGameData()
	{
		// The rebuild runs at most once per session, guarded by Globals.AllIntKeysLoaded, and only
		// when an int-key list was already saved.
		if (!Globals.AllIntKeysLoaded)
		{
			if (PlayerPrefs.HasKey (Key_Int_PrefKeys))
			{
				LoadingAllIntKeys ();
			}
			Globals.AllIntKeysLoaded = true;
		}

		PrefIntKeys = PlayerPrefs.GetString (Key_Int_PrefKeys);
		lstPrefIntKeys.Clear ();
		// Splitting an empty string gives one empty entry, so a list can hold an empty name.
		// GetPlayerPrefDictList skips such names.
		lstPrefIntKeys.AddRange (PrefIntKeys.Split ('~'));

		PrefFloatKeys = PlayerPrefs.GetString (Key_Float_PrefKeys);
		lstPrefFloatKeys.Clear();
		lstPrefFloatKeys.AddRange (PrefFloatKeys.Split ('~'));

		PrefStringKeys = PlayerPrefs.GetString (Key_String_PrefKeys);
		lstPrefStringKeys.Clear();
		lstPrefStringKeys.AddRange (PrefStringKeys.Split ('~'));

		if(Debug.isDebugBuild)
			Debug.Log ("lstPrefIntKeys " + lstPrefIntKeys.Count + " lstPrefFloatKeys " + lstPrefFloatKeys.Count + " lstPrefStringKeys " + lstPrefStringKeys.Count);

		if (lstPrefIntKeys.Count > 0 || lstPrefFloatKeys.Count > 0 || lstPrefStringKeys.Count > 0)
		{
			// An encrypted Key_DeviceID entry marks data as already encrypted. The marker is set
			// and that entry deleted, so migration is skipped.
			string EncryptedKey = Utility.Encrypt_Aes (Key_DeviceID, rKey, rIV);
			if(PlayerPrefs.HasKey(EncryptedKey))
			{
				PlayerPrefs.SetInt(Key_EncryptApply, 1);
				PlayerPrefs.DeleteKey(EncryptedKey);
			}

			// After EncryptAllPrefDataOnce sets Key_EncryptApply, later loads skip migration.
			if (!PlayerPrefs.HasKey (Key_EncryptApply))
				EncryptAllPrefDataOnce ();
		}
		else
		{
			PlayerPrefs.SetInt(Key_EncryptApply, 1);
		}
	}

	/// <summary>
	/// Reads each listed key as a plain entry, rewrites it through the encrypting setter, then
	/// deletes the plain entry. A name with no plain entry reads as 0, 0f or "". The setter then
	/// writes nothing if the encrypted value already equals that default.
	/// </summary>
	static void EncryptAllPrefDataOnce()
	{
		foreach (string item in lstPrefIntKeys) 
		{
			int value = PlayerPrefs.GetInt (item);
			SetInt (item, value, true);
			PlayerPrefs.DeleteKey (item);
		}

		foreach (string item in lstPrefFloatKeys) 
		{
			float value = PlayerPrefs.GetFloat (item);
			SetFloat (item, value, true);
			PlayerPrefs.DeleteKey (item);
		}

		foreach (string item in lstPrefStringKeys) 
		{
			string value = PlayerPrefs.GetString (item);
			SetString (item, value, true);
			PlayerPrefs.DeleteKey (item);
		}

		PlayerPrefs.SetInt (Key_EncryptApply, 1);
	}

	/// <summary>
	/// Deletes the encrypted entry of every listed key of each type, then empties the lists and
	/// stores empty joined strings. The method returns SUCESS whether or not an exception was
	/// caught.
	/// </summary>
	public static eResponse DeleteAllGameData()
	{
		try
		{		
			foreach (string item in lstPrefIntKeys) 
			{
				string EncryptedKey = Utility.Encrypt_Aes (item, rKey, rIV);
				PlayerPrefs.DeleteKey (EncryptedKey);
			}
			lstPrefIntKeys.Clear();
			PrefIntKeys = string.Empty;
			PlayerPrefs.SetString(Key_Int_PrefKeys, PrefIntKeys);

			foreach (string item in lstPrefFloatKeys) 
			{
				string EncryptedKey = Utility.Encrypt_Aes (item, rKey, rIV);
				PlayerPrefs.DeleteKey (EncryptedKey);
			}
			lstPrefFloatKeys.Clear();
			PrefFloatKeys = string.Empty;
			PlayerPrefs.SetString(Key_Float_PrefKeys, PrefFloatKeys);

			foreach (string item in lstPrefStringKeys) 
			{
				string EncryptedKey = Utility.Encrypt_Aes (item, rKey, rIV);
				PlayerPrefs.DeleteKey (EncryptedKey);
			}
			lstPrefStringKeys.Clear();
			PrefStringKeys = string.Empty;
			PlayerPrefs.SetString(Key_String_PrefKeys, PrefStringKeys);
		}
		catch(Exception)
		{
			
		}

		return eResponse.SUCESS;
	}
	
	/// <summary>
	/// Looks only for the encrypted form of the name, so plain entries from before migration are
	/// not found.
	/// </summary>
	public static bool HasKey(string strKey)
	{
		string EncryptedKey = Utility.Encrypt_Aes (strKey, rKey, rIV);
		return PlayerPrefs.HasKey (EncryptedKey);
	}

	public static void DeleteKey(string strKey)
	{
		string EncryptedKey = Utility.Encrypt_Aes (strKey, rKey, rIV);
		if (PlayerPrefs.HasKey (EncryptedKey))
		{
			PlayerPrefs.DeleteKey (EncryptedKey);
		}
	}

	/// <summary>
	/// icloudSave only decides whether the name is registered, and so exported. The value is
	/// written either way, but only when it differs from the decrypted current value. A missing key
	/// reads as 0, so SetInt("x", 0) on a new key writes no entry and HasKey stays false.
	/// </summary>
	public static void SetInt(string strKey, int iValue, bool icloudSave = true)
	{
		if (icloudSave && (!lstPrefIntKeys.Contains(strKey)))
		{
			lstPrefIntKeys.Add (strKey);
			if (PrefIntKeys != string.Empty)
				PrefIntKeys += "~" + strKey;
			else
				PrefIntKeys = strKey;
			
			PlayerPrefs.SetString(Key_Int_PrefKeys, PrefIntKeys);
		}

		if (_getInt(strKey) != iValue)
		{
			_setInt(strKey, iValue);
			m_changeCount += 1;
		}
	}

	static void _setInt(string strKey, int iValue)
	{
		// Both the value text and the key name are encrypted, so every type ends up stored with
		// PlayerPrefs.SetString.
		string strValue = Utility.Encrypt_Aes (iValue.ToString (), rKey, rIV);
		string EncryptedKey = Utility.Encrypt_Aes (strKey, rKey, rIV);
		PlayerPrefs.SetString (EncryptedKey, strValue);
	}

	public static void SetFloat(string strKey, float fValue, bool icloudSave = true)
	{
		if (icloudSave && (!lstPrefFloatKeys.Contains(strKey)))
		{
			if (PrefFloatKeys != string.Empty)
				PrefFloatKeys += "~" + strKey;
			else
				PrefFloatKeys = strKey;
			lstPrefFloatKeys.Add (strKey);

			PlayerPrefs.SetString(Key_Float_PrefKeys, PrefFloatKeys);
		}

		// Exact float comparison. Writing 1.5 over a stored 1.5 changes nothing and leaves
		// ChangeCount as it was.
		if (_getFloat(strKey) != fValue)
		{
			_setFloat(strKey, fValue);
			m_changeCount += 1;
		}
	}

	static void _setFloat(string strKey, float fValue)
	{
		// ToString here and Convert.ToSingle in _getFloat both use the current culture.
		string strValue = Utility.Encrypt_Aes (fValue.ToString (), rKey, rIV);
		string EncryptedKey = Utility.Encrypt_Aes (strKey, rKey, rIV);
		PlayerPrefs.SetString (EncryptedKey, strValue);
	}

	public static void SetString(string strKey, string strValue, bool icloudSave = true)
	{
		if (icloudSave && (!lstPrefStringKeys.Contains(strKey)))
		{
			if (PrefStringKeys != string.Empty)
				PrefStringKeys += "~" + strKey;
			else 
				PrefStringKeys = strKey;
			
			lstPrefStringKeys.Add(strKey);
			PlayerPrefs.SetString(Key_String_PrefKeys, PrefStringKeys);
		}
		// A missing key reads as "", so SetString(key, "") on a new key writes no entry.
		if (_getString(strKey) != strValue)
		{			
			_setString(strKey, strValue);
			m_changeCount += 1;
		}
	}

	static void _setString(string strKey, string strValue)
	{
		string encryptedValue = Utility.Encrypt_Aes (strValue, rKey, rIV);
		string EncryptedKey = Utility.Encrypt_Aes (strKey, rKey, rIV);
		PlayerPrefs.SetString (EncryptedKey, encryptedValue);
	}

	public static int GetInt(string strKey)
	{
		return _getInt (strKey);
	}

	/// <summary>
	/// Any exception from encrypting, decrypting or converting is caught, and the default 0 is
	/// returned.
	/// </summary>
	static int _getInt(string strKey)
	{	
		int iValue = 0;
		try
		{			
			string EncryptedKey = Utility.Encrypt_Aes (strKey, rKey, rIV);
			iValue = Convert.ToInt32 (Utility.Decrypt_Aes (PlayerPrefs.GetString (EncryptedKey), rKey, rIV));
		}
		catch
		{
			
		}
		return iValue;
	}

	public static float GetFloat(string strKey)
	{
		return _getFloat (strKey);
	}

	/// <summary>
	/// Same pattern as _getInt, with 0f as the fallback.
	/// </summary>
	static float _getFloat(string strKey)
	{
		float fValue = 0f;

		try 
		{
			//PlayerPrefs.GetString is never NULL,, added try catch to avoid crash
			string EncryptedKey = Utility.Encrypt_Aes (strKey, rKey, rIV);
			fValue = Convert.ToSingle (Utility.Decrypt_Aes (PlayerPrefs.GetString (EncryptedKey), rKey, rIV));
		}
		catch {}

		return fValue;
	}

	public static string GetString(string strKey)
	{
		return _getString (strKey);
	}

	/// <summary>
	/// Same pattern as _getInt, with an empty string as the fallback.
	/// </summary>
	static string _getString(string strKey)
	{
		string strValue = string.Empty;
		
		try
		{			
			string EncryptedKey = Utility.Encrypt_Aes (strKey, rKey, rIV);
			strValue = Utility.Decrypt_Aes (PlayerPrefs.GetString (EncryptedKey), rKey, rIV);
		}
		catch
		{
		}

		return strValue;
	}

	/// <summary>
	/// The setter lets callers reset the count; LoadPlayerPrefFromJSON sets it to 0 after loading.
	/// </summary>
	public static int ChangeCount
	{
		get
		{
			return m_changeCount;
		}
		set
		{
			m_changeCount = value;
		}
	}

	/// <summary>
	/// Builds JSON by hand: the header fields, then "int", "float" and "string" arrays of Key/Value
	/// objects in key-list order. AppMajorVersion is the text before the first '.' of the app
	/// version, written unquoted; "3.2.1" gives 3. Only the string section's keys and values go
	/// through EscapeJsonString.
	/// </summary>
	public static string GetPlayerPrefJSON(string GAME_ID, string facebookid, int progressionLevel)
	{
		string strVersion = Utility.GetAPKVersion();
		string[] versions = strVersion.Split('.');

		System.Text.StringBuilder json = new System.Text.StringBuilder();
		json.Append("{");
		json.AppendFormat("\"GameId\":\"{0}\", \"FacebookId\":\"{1}\", \"DeviceName\":\"{2}\", \"ProgressionLevel\":{3}, \"AppMajorVersion\":{4}, \"int\":["
		                  			                  ,GAME_ID, facebookid, SystemInfo.deviceName, progressionLevel, versions[0]);
		int curIndex = 0;
		foreach (string key in lstPrefIntKeys)
		{
			json.Append("{");
			json.AppendFormat("\"Key\":\"{0}\", \"Value\":{1}",key, GetInt(key));					
			json.Append("}");
			curIndex++;
			
			// curIndex puts a comma after every object except the last.
			if (curIndex != lstPrefIntKeys.Count)
				json.Append(",");
		}		
		
		json.Append ("],\"float\":[");
		curIndex = 0;		
		foreach (string key in lstPrefFloatKeys)
		{
			json.Append("{");
			// The invariant culture keeps '.' as the decimal point, so the number stays valid
			// JSON.
			json.AppendFormat("\"Key\":\"{0}\", \"Value\":{1}",key, GetFloat(key).ToString(System.Globalization.CultureInfo.InvariantCulture));					
			json.Append("}");
			curIndex++;
			
			if (curIndex != lstPrefFloatKeys.Count)
				json.Append(",");
		}	
		
		json.Append ("],\"string\":[");
		curIndex = 0;		
		foreach (string key in lstPrefStringKeys)
		{
			json.Append("{");
			json.AppendFormat("\"Key\":\"{0}\", \"Value\":\"{1}\"",EscapeJsonString(key), EscapeJsonString(GetString(key)));					
			json.Append("}");
			curIndex++;
			
			if (curIndex != lstPrefStringKeys.Count)
				json.Append(",");
		}	
		
		json.Append("]}");
		
		return json.ToString();
	}

	/// <summary>
	/// Backslashes are doubled before quotes are escaped, so the backslashes added for quotes are
	/// not doubled again. Null becomes an empty string.
	/// </summary>
	private static string EscapeJsonString(string s)
	{
		if (s == null)
			return string.Empty;
		return s.Replace("\\", "\\\\").Replace("\"", "\\\"");
	}

	/// <summary>
	/// Wipes stored data, then writes each "int", "float" and "string" entry through the setters
	/// with icloudSave on, so every loaded name is registered again. A section is read only when it
	/// deserializes to a List&lt;object&gt;, and null items are skipped. ChangeCount is reset at
	/// the end so the load itself is not counted. Returns true once it finishes.
	/// </summary>
	public static bool LoadPlayerPrefFromJSON(string json)
	{
		CustomPlayerPref.DeleteAllGameData();
		
		object obj = ZalreLia.Utilities.Json.Deserialize(json);		
		Dictionary<string,object> dict = obj as Dictionary<string, object>;	
		
		if (dict.ContainsKey("int") && dict["int"].GetType() == typeof(List<object>))
		{
			List<object> list = dict["int"] as List<object>;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					Dictionary<string,object> temp = list[i] as Dictionary<string, object>;
					string temp_key = temp["Key"].ToString();
					int temp_value = Convert.ToInt32(temp["Value"]);
					CustomPlayerPref.SetInt(temp_key, temp_value);
				}
			}			
		}
		
		if (dict.ContainsKey("float") && dict["float"].GetType() == typeof(List<object>))
		{
			List<object> list = dict["float"] as List<object>;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					Dictionary<string,object> temp = list[i] as Dictionary<string, object>;
					string temp_key = temp["Key"].ToString();
					float temp_value = Convert.ToSingle(temp["Value"]);
					CustomPlayerPref.SetFloat(temp_key, temp_value);
				}
			}			
		}
		
		if (dict.ContainsKey("string") && dict["string"].GetType() == typeof(List<object>))
		{
			List<object> list = dict["string"] as List<object>;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					Dictionary<string,object> temp = list[i] as Dictionary<string, object>;
					string temp_key = temp["Key"].ToString();
					string temp_value = Convert.ToString(temp["Value"]);					
					CustomPlayerPref.SetString(temp_key, temp_value);
				}
			}			
		}
		
		CustomPlayerPref.ChangeCount = 0;
		
		return true;
	}
	
	/// <summary>
	/// Searches one section of an already deserialized JSON object for getdata_key. data_type 0
	/// reads "int", 1 reads "float" and 2 reads "string". Any other type, a missing section or no
	/// match gives "". The first matching entry wins, and its value is converted to the section's
	/// type and back to text.
	/// </summary>
	public static string ReturnValueFromJSON(object obj,string getdata_key, int data_type)
	{
		Dictionary<string,object> dict = obj as Dictionary<string, object>;	
		
		if(data_type == 0)
		{
			if (dict.ContainsKey("int") && dict["int"].GetType() == typeof(List<object>))
			{
				List<object> list = dict["int"] as List<object>;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						Dictionary<string,object> temp = list[i] as Dictionary<string, object>;
						string temp_key = temp["Key"].ToString();
						// Every entry's value is converted before its key is compared, not only
						// the matching one.
						int temp_value = Convert.ToInt32(temp["Value"]);
						if(string.Equals(temp_key, getdata_key))
							return temp_value.ToString();
					}
				}			
			}
		}
		else if(data_type == 1)
		{
			if (dict.ContainsKey("float") && dict["float"].GetType() == typeof(List<object>))
			{
				List<object> list = dict["float"] as List<object>;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						Dictionary<string,object> temp = list[i] as Dictionary<string, object>;
						string temp_key = temp["Key"].ToString();
						float temp_value = Convert.ToSingle(temp["Value"]);
						if(string.Equals(temp_key, getdata_key))
							return temp_value.ToString();
					}
				}			
			}
		}
		else if(data_type == 2)
		{
			if (dict.ContainsKey("string") && dict["string"].GetType() == typeof(List<object>))
			{
				List<object> list = dict["string"] as List<object>;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						Dictionary<string,object> temp = list[i] as Dictionary<string, object>;
						string temp_key = temp["Key"].ToString();
						string temp_value = Convert.ToString(temp["Value"]);					
						if(string.Equals(temp_key, getdata_key))
							return temp_value.ToString();
					}
				}			
			}
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Flattens stored values into a dictionary keyed by "~I_", "~F_" or "~S_" plus the name, with
	/// values as text; empty names are skipped. Dictionary.Add throws if a prefixed key repeats.
	/// </summary>
	public static Dictionary<string,string> GetPlayerPrefDictList()
	{
		Dictionary<string,string> prefDict = new Dictionary<string, string>();
		foreach (string key in lstPrefIntKeys)
		{
			if(string.IsNullOrEmpty(key))
				continue;

			prefDict.Add("~I_" + key, GetInt(key).ToString());					
		}		

		foreach (string key in lstPrefFloatKeys)
		{
			if(string.IsNullOrEmpty(key))
				continue;

			prefDict.Add("~F_" + key, GetFloat(key).ToString());					
		}
		
		// Runs before the string loop, so a nonzero multiplayer TimeInSeconds is saved as
		// Key_LAST_SAVED_TIME and already appears in the string section of this result.
		if(RG_Async.RG_AsyncMultiplayer.Instance != null && RG_Async.RG_AsyncMultiplayer.Instance.TimeInSeconds != 0L)
		{
			Globals.LastTimeInSeconds = RG_Async.RG_AsyncMultiplayer.Instance.TimeInSeconds;
			CustomPlayerPref.SetString("Key_LAST_SAVED_TIME", Globals.LastTimeInSeconds + string.Empty, true);
		}
		foreach (string key in lstPrefStringKeys)
		{
			if(string.IsNullOrEmpty(key))
				continue;

			prefDict.Add("~S_" + key, GetString(key));
		}
		return prefDict;
	}
	
	/// <summary>
	/// Reverse of GetPlayerPrefDictList. It returns false for null data; otherwise it wipes stored
	/// data and writes each entry according to its prefix. Keys of three characters or fewer, and
	/// unknown prefixes, are logged and skipped. Int or float text that fails TryParse is dropped
	/// without a log. Returns true only if the loop ends without an exception. Unlike the JSON
	/// load, ChangeCount is not reset.
	/// </summary>
	public static bool LoadPlayerPrefFromDictList(Dictionary<string,object> data)
	{
		if (data == null)
		{
			Debug.LogError("PrefData to Load is NULLLLLL");
			return false;
		}

		bool result = false;
		try
		{
			eResponse response = CustomPlayerPref.DeleteAllGameData();
			
			foreach (KeyValuePair<string, object> entry in data)
			{
				if(string.IsNullOrEmpty(entry.Key) || entry.Key.Length <= 3)
				{
					Debug.LogError ("Illegale LoadData Key_1:"+entry.Key);
					continue;
				}
				
				// Example: "~I_coins" splits into type "~I_" and name "coins".
				string type_key = entry.Key.Substring(0, 3);
				string key = entry.Key.Substring(3);
				
				if(Debug.isDebugBuild)
					Debug.Log ("Load server Data: " + entry.Key + " >> " + entry.Value);
				
				if(type_key.StartsWith("~I_"))
				{
					string intdata = string.Empty;
					if(entry.Value != null)
						intdata = entry.Value.ToString();
					
					int intvalue = 0;
					if(int.TryParse(intdata, out intvalue))
					{
						CustomPlayerPref.SetInt(key, intvalue);
					}
				}
				else if(type_key.StartsWith("~F_"))
				{						
					string floatdata = string.Empty;
					if(entry.Value != null)
						floatdata = entry.Value.ToString();
					
					float floatvalue = 0.0f;
					// float.TryParse uses the current culture, like the float ToString that
					// GetPlayerPrefDictList uses.
					if(float.TryParse(floatdata, out floatvalue))
					{
						CustomPlayerPref.SetFloat(key, floatvalue);
					}
				}
				else if(type_key.StartsWith("~S_"))
				{
					//Keep local version always
					if(key == "version")
						continue;
					
					string sdata = string.Empty;
					if(entry.Value != null)
						sdata = entry.Value.ToString();
					
					CustomPlayerPref.SetString(key, sdata);
				}
				else
				{
					Debug.LogError ("Illegale LoadData Key:"+entry.Key);
				}
			}
			result = true;
		}
		catch(System.Exception e)
		{
			Debug.LogError(e);
		}
		
		return result;
	}

	/// <summary>
	/// Builds the same prefixed key GetPlayerPrefDictList writes; "coins" gives "~I_coins".
	/// </summary>
	public static string GetPrefKeyForGameSync_IntKey(string orgKey)
	{
		return "~I_" + orgKey;
	}

	public static string GetPrefKeyForGameSync_FloatKey(string orgKey)
	{
		return "~F_" + orgKey;
	}

	public static string GetPrefKeyForGameSync_StringKey(string orgKey)
	{
		return "~S_" + orgKey;
	}

	/// <summary>
	/// Reads one prefixed entry from sync data without touching stored prefs. A null dictionary, a
	/// missing key or unparseable text gives 0, since TryParse leaves ret at 0 on failure.
	/// </summary>
	public static int GetPrefKeyForGameSync_IntVal(Dictionary<string,object> data,string orgKey)
	{
		int ret = 0;
		string temp_key = GetPrefKeyForGameSync_IntKey(orgKey);
		
		if(data!=null && data.ContainsKey(temp_key))
		{
			int.TryParse(data[temp_key].ToString(), out ret);
		}
		
		return ret;
	}
	
	/// <summary>
	/// Same lookup as the int version, falling back to 0f.
	/// </summary>
	public static float GetPrefKeyForGameSync_FloatVal(Dictionary<string,object> data,string orgKey)
	{
		float ret = 0;
		string temp_key = GetPrefKeyForGameSync_FloatKey(orgKey);
		
		if(data!=null && data.ContainsKey(temp_key))
		{
			float.TryParse(data[temp_key].ToString(), out ret);
		}
		
		return ret;
	}
	
	/// <summary>
	/// Same lookup as the int version. The value's ToString is returned unparsed, and the fallback
	/// is "".
	/// </summary>
	public static string GetPrefKeyForGameSync_StringVal(Dictionary<string,object> data,string orgKey)
	{
		string ret = string.Empty;
		string temp_key = GetPrefKeyForGameSync_StringKey(orgKey);
		
		if(data!=null && data.ContainsKey(temp_key))
		{
			ret = data[temp_key].ToString();
		}
		
		return ret;
	}

}
