using System;
using System.Collections.Generic;
using System.Text;
using SwrveMiniJSON;
using UnityEngine;


public class CloudAccess : MonoBehaviour
{
    private static CloudAccess instance = null;
    private bool bHasDirtyLocalData = false;
	
	private Dictionary<string, KeyInfo> PrefKeyTypeList = new Dictionary<string, KeyInfo>();
	
	public class KeyInfo
	{
		public string type = string.Empty;
		public bool changed = false;
		public KeyInfo(string t, bool c)
		{
			type = t;
			changed = c;
		}
	}
	
	public static string jsonkeynameKey = "keyname";
	public static string jsonvaluetypeKey = "valuetype";
	public static string jsonvalueKey = "value";
	
	
	public static bool HasDirtyLocalData
	{
		get
		{
			if (instance != null)
			{
				return instance.bHasDirtyLocalData;
			}
			return false;
		}
	}
	
	
    // Use this for initialization
    void Awake()
    {
        instance = this;
		BuildPerfKeyTypeListFromLocalPlayerPrefs();
        DontDestroyOnLoad(this);

		CloudSaveSystemManager.CloudHandler.Initialize();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

	
	public static bool IsReady()
	{
		if (Application.isEditor && CloudSaveSystemManager.CloudHandler is EmptyMockCloudSave)
		{
			return true;
		}
		if (instance != null)
		{
			return CloudSaveSystemManager.CloudHandler.IsFinishedWithInitialLoad();
		}
		return false;
	}
	
	public void AddKeyTypePair(string key, string type, bool changed)
	{
		KeyInfo existingKeyInfo;
		if (PrefKeyTypeList.TryGetValue(key, out existingKeyInfo))
		{	
			if (existingKeyInfo.type == type)
			{
				if (changed)  // only set this if you want to overwrite existing
				{
					PrefKeyTypeList[key].changed = changed; // we edited an existing value
					bHasDirtyLocalData = true;
				}
			}
			else
			{
				Debug.LogWarning("Cannot add pair. Input type ("+type+") does not match existing key/type pair (" + key + "/" + type + ").");
			}
		}
		else
		{
			PrefKeyTypeList.Add(key, new KeyInfo(type, changed));
			bHasDirtyLocalData = true;
		}
	}
	
	public static bool ParsePrefKeyTypeListStringIntoDictionary(string stringInput, Dictionary<string, KeyInfo> prefPairsToPopulate, bool typeMismatchesAsError = false)
	{
		if (string.IsNullOrEmpty(stringInput) == false)
		{
			int typeMismatchCount = 0;
			string[] pairs = stringInput.Split(':');
			foreach(string pair in pairs)
			{
				string[] strSplit = pair.Split(',');
				string key = strSplit[0];
				string type = strSplit[1];
				KeyInfo existingKeyInfo;
				if (!prefPairsToPopulate.TryGetValue(key, out existingKeyInfo))
				{
					prefPairsToPopulate.Add(key, new KeyInfo(type, false));
				}
				else if (existingKeyInfo.type == type)
				{
					// do nothing our item already exists set as it is
				}
				else
				{
					if (typeMismatchesAsError)
					{
						typeMismatchCount++;
					}
					Debug.LogWarning("Cannot add pair. Input type ("+type+") does not match existing key/type pair (" + key + "/" + type + ").");
				}
			}
			return typeMismatchCount==0;
		}
		return false;
	}
	
	public static void MergeWithMainPrefKeyTypeList(Dictionary<string, KeyInfo> toMerge)
	{
		foreach(KeyValuePair<string, KeyInfo> newKeyInfoPair in toMerge)
		{
			instance.AddKeyTypePair(newKeyInfoPair.Key, newKeyInfoPair.Value.type, newKeyInfoPair.Value.changed);
		}
	}
	
	public static void StaticBuildPerfKeyTypeListFromLocalPlayerPrefs()
	{
		instance.BuildPerfKeyTypeListFromLocalPlayerPrefs();
	}
	
	public static string GetKeyTypeStringForKey(string key)
	{
		KeyInfo foundKeyInfo;
		if (instance.PrefKeyTypeList.TryGetValue(key, out foundKeyInfo))
		{
			return foundKeyInfo.type;
		}
		return string.Empty;
	}
	
	public static bool BuildPrefKeyTypeListSaveString(out string saveString) // return the current state of the prefkeytypelist in list with delimiting chars
	{
		if (instance != null)
		{
			return BuildPrefKeyTypeListSaveString(out saveString, instance.PrefKeyTypeList);
		}
		saveString = string.Empty;
		return false;
	}
	
	
	public static bool BuildPrefKeyTypeListSaveString(out string saveString, Dictionary<string, KeyInfo> prefsDict) // return the current state of the prefkeytypelist in list with delimiting chars
	{
		if (prefsDict != null)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach(KeyValuePair<string, KeyInfo> kvp in prefsDict)
			{
				stringBuilder.AppendFormat("{0},{1}:", kvp.Key, kvp.Value.type);
			}
			
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Remove(stringBuilder.Length-1, 1); //remove last :
			}
			saveString = stringBuilder.ToString();
			return true;
		}
		saveString = string.Empty;
		return false;
	}
	
	public static void MarkAllPrefsAsUnchanged()
	{
		if (instance != null)
		{
			foreach (KeyInfo kvp in instance.PrefKeyTypeList.Values)
			{
				kvp.changed = false;
			}
			instance.bHasDirtyLocalData = false;
		}
	}
	
	
	public void BuildPerfKeyTypeListFromLocalPlayerPrefs() // populate prefkeytypelist from the local player dictionary settings
	{
		string prefKeyTypeList = PlayerPrefs.GetString("PrefKeyTypeList", string.Empty);
		if (prefKeyTypeList != string.Empty)
		{
			string[] pairs = prefKeyTypeList.Split(':');
			foreach(string pair in pairs)
			{
				string[] strSplit = pair.Split(',');
				string key = strSplit[0];
				string type = strSplit[1];
				AddKeyTypePair(key, type, false);
			}
		}
	}
	
	
	private void JsonTesting()
	{
		string jsonStr = StringKeyInfoDictionaryToJsonStringFull(PrefKeyTypeList);
		Debug.Log("jsonstring:(" + jsonStr + ")");
		UTF8Encoding encoding = new UTF8Encoding();
        byte[] bytesArray = encoding.GetBytes(jsonStr);
		Debug.Log ("encoded a string to bytes of length:" + bytesArray.Length);
		
		string cToStr = encoding.GetString(bytesArray);

		if (jsonStr != cToStr)
		{
			Debug.LogError("Failed to reform the decode string!");
		}
		else
		{
			Debug.Log ("SUCCESS! - " + "jsonstring:" + jsonStr.Length + " reformed:" + cToStr.Length);
		}

		List<Dictionary<string, object>> newList = new List<Dictionary<string, object>>();
		bool jsonConvert = JsonStringFullToStringKeyInfoDictionary(jsonStr, ref newList);
		Debug.Log ("result:" + jsonConvert + " newList.Count:" + newList.Count + " current.Count:" + PrefKeyTypeList.Count);
	}
	
	public static string StringKeyInfoDictionaryToJsonStringFull(Dictionary<string, KeyInfo> dictToConvert) // Dict<string,cloudaccess.keyinfo> <-> string
	{
		List <Dictionary <string,object>> jsonList = new List <Dictionary <string,object>>();
		foreach(KeyValuePair<string, KeyInfo> infoPair in dictToConvert)
		{
			
			Dictionary<string, object> infoContainer = new Dictionary<string, object>();
			infoContainer.Add(jsonkeynameKey, infoPair.Key);
			infoContainer.Add(jsonvaluetypeKey, infoPair.Value.type);

			// retrieve the appropriate typed value
			switch(infoPair.Value.type)
			{
			case "Int":
				infoContainer.Add(jsonvalueKey, PlayerPrefs.GetInt(infoPair.Key));
				break;
			case "Float":
				infoContainer.Add(jsonvalueKey, PlayerPrefs.GetFloat(infoPair.Key));
				break;
			case "String":
				infoContainer.Add(jsonvalueKey, PlayerPrefs.GetString(infoPair.Key));
				break;
			}
			
			jsonList.Add(infoContainer);
		}

		string jsonStr = Json.Serialize(jsonList);
		if (jsonStr == null)
		{
			Debug.LogError("jsonStr couldn't be constructed");
		}
		
		return jsonStr;
	}

	public static bool JsonStringFullToStringKeyInfoDictionary(string jsonStr, ref List<Dictionary<string, object>> toPopulate) // Dict<string,cloudaccess.keyinfo> <-> string
	{
		if (string.IsNullOrEmpty(jsonStr))
		{
			Debug.LogError("CloudAccess::JsonToStringKeyInfoDictionry - empty jsonString");
			return false;
		}
		
		if (toPopulate == null)
		{
			toPopulate = new List<Dictionary<string, object>>();
		}

		object jsonObject = Json.Deserialize(jsonStr);
		Debug.Log("jsonresult:" + jsonObject);
		if (jsonObject == null)
		{
			return false;
		}
		
		List<object> objList = jsonObject as List<object>;
		Debug.Log("listy count:" + objList.Count);
		foreach(object thisObj in objList)
		{
			Dictionary<string, object> pair = thisObj as Dictionary<string, object>;
			

			toPopulate.Add(pair);
		}
		
		return true;
	}



	private static string StringKeyInfoDictionaryToJsonString(Dictionary<string, KeyInfo> dictToConvert) // Dict<string,cloudaccess.keyinfo> <-> string
	{
		// Convert the key type dict into a dict<string, string> containing only the key and the type
		Dictionary<string, string> minPrefKeyTypeDict = new Dictionary<string, string>(); 
		foreach(KeyValuePair<string, KeyInfo> infoPair in dictToConvert)
		{
			minPrefKeyTypeDict.Add(infoPair.Key, infoPair.Value.type);
		}
		// use minimal dictionary for a json string
		string jsonStr = Json.Serialize(minPrefKeyTypeDict);
		
		return jsonStr;
	}
	
	private static bool JsonToStringKeyInfoDictionary(string jsonStr, Dictionary<string, KeyInfo> dictToPopulate) // Dict<string,cloudaccess.keyinfo> <-> string
	{
		if (string.IsNullOrEmpty(jsonStr))
		{
			Debug.LogError("CloudAccess::JsonToStringKeyInfoDictionry - empty jsonString");
			return false;
		}
		
		if (dictToPopulate == null)
		{
			Debug.LogError("CloudAccess::JsonToStringKeyInfoDictionry - invalid dictToPopulate");
			return false;
		}
		
		object jsonObject = Json.Deserialize(jsonStr);
		if (jsonObject == null)
		{
			return false;
		}
		
		Dictionary<string, object> dict = jsonObject as Dictionary<string, object>;
		int typeMismatches = 0;
		foreach(KeyValuePair<string, object> kvp in dict)
		{
			string key = kvp.Key;
			string type = kvp.Value as string;
			
			KeyInfo existingKeyInfo;
			if (!dictToPopulate.TryGetValue(key, out existingKeyInfo))
			{
				dictToPopulate.Add(key, new KeyInfo(type, false));
			}
			else if (existingKeyInfo.type == type)
			{
				// do nothing our item already exists set as it is
			}
			else
			{
				typeMismatches++;
				Debug.LogWarning("Cannot add pair. Input type ("+type+") does not match existing key/type pair (" + key + "/" + type + ").");
			}
		}
		Debug.Log("keyTypeMismatches:"+typeMismatches);			
		return typeMismatches==0;
	}
	
	public static void PrepareAndSendToCloud()
	{
		CloudSaveSystemManager.CloudHandler.StartSave(instance.PrefKeyTypeList);
	}
	
	public static void SetInt(string key, int value)
	{
		if (instance != null)
		{
			instance.LocalSetInt(key, value);
		}
	}
	
	public void LocalSetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		
		AddKeyTypePair(key, "Int", true);
	}
	
	public static void SetFloat(string key, float value)
	{
		if (instance != null)
		{
			instance.LocalSetFloat(key, value);
		}
	}
	
	public void LocalSetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		
		AddKeyTypePair(key, "Float", true);
	}
	
	public static void SetString(string key, string value)
	{
		if (instance != null)
		{
			instance.LocalSetString(key, value);
		}
	}
	
	public void LocalSetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);

		AddKeyTypePair(key, "String", true);
	}
	
	void OnApplicationPause(bool paused)
	{
		Debug.Log("OnApplicationPause paused:" + paused);
		if (paused)
		{
			PrepareAndSendToCloud();
		}
	}
	
	void OnApplicationQuit()
	{
		Debug.Log("OnApplicationQuit");
		PrepareAndSendToCloud();
	}
}
