using System;
using System.Collections.Generic;
using UnityEngine;

public class iOSCloudSave : CloudSaveBase
{
	bool bConnected = false;
	bool bFinishedLoading = false;
	
	int dataToRetrieveCount = 0;

	private float timeOutTime = 4f;
	
	
	
	protected override void Awake()
	{
		base.Awake();
		Debug.LogWarning("iOSCloudSave was created for non-iOS platform");
		iCloudManager.instance.dataChanged += OnDataChanged;
		iCloudManager.instance.dataReceived += OnDataReceive;
		iCloudManager.instance.initFailed += OnInitFailed;
		iCloudManager.instance.initialized += OnInit;
	}
	
	void Update()
	{
		if (!bFinishedLoading && dataToRetrieveCount == 0) // if we aren't loading data, force load to finished after a certain time
		{
			timeOutTime -= Time.deltaTime;
			if (this.timeOutTime < 0f)
			{
				Debug.LogWarning ("------iOS CLOAD LOAD TIMED OUT!!!!!!");
				bFinishedLoading = true;
			}
		}
	}
	
	public override bool IsConnected()
	{
		return bConnected;
	}

	public override bool IsFinishedWithInitialLoad()
	{
		return bFinishedLoading;
	}
	
	public override void StartSave(Dictionary<string, CloudAccess.KeyInfo> keysToSaveDict)
	{
		if (!bFinishedLoading)
		{
			Debug.LogError ("----- iOSCloudSave::StartSave - Tried to save before loading completed");
			return;
		}
		
		string prefsListString = string.Empty;
		if (!CloudAccess.BuildPrefKeyTypeListSaveString(out prefsListString, keysToSaveDict))
		{
			Debug.LogError("Failed to BuildPrefKeyTypeListSaveString string! Canceling Cloud save!!");
			return;
		}

		iCloudManager.instance.setString("PrefKeyTypeList", prefsListString);
		// each listed key's value, in the form OnDataReceive reads it back
		foreach(KeyValuePair<string, CloudAccess.KeyInfo> kvp in keysToSaveDict)
		{
			switch(kvp.Value.type)
			{
				case "Int":
					iCloudManager.instance.setString(kvp.Key, PlayerPrefs.GetInt(kvp.Key).ToString());
					break;
				case "Float":
					iCloudManager.instance.setString(kvp.Key, PlayerPrefs.GetFloat(kvp.Key).ToString(System.Globalization.CultureInfo.InvariantCulture));
					break;
				case "String":
					iCloudManager.instance.setString(kvp.Key, PlayerPrefs.GetString(kvp.Key));
					break;
			}
		}
		// Save local the keytype list
		PlayerPrefs.SetString("PrefKeyTypeList", prefsListString);
	}
	
	
	void OnInit()
	{
		Debug.Log ("------ iOSCloudSave::OnInit");
		bConnected = true;
		
		// Retrieve any sync needed information
		
		// request for key type list dictionary (others will be requested syncronously once this is retrieved)
		iCloudManager.instance.requestDataForKey("PrefKeyTypeList");
	}

	void OnInitFailed()
	{
		Debug.Log ("------ iOSCloudSave::OnInitFailed");
		bFinishedLoading = true; // failed? just finish I guess.
		bConnected = false;
	}
	
	void OnDataChanged()
	{
		Debug.Log ("------ iOSCloudSave::OnDataChanged");
		iCloudManager.instance.requestDataForKey("PrefKeyTypeList");
	}
	
	
	void OnDataReceive(CEvent e)
	{
		iCloudData info = e.data as iCloudData;
		Debug.Log ("------ iOSCloudSave::OnDataReceive = (" + info.key + ")");
		if (info.IsEmpty)
		{
			if (info.key == "PrefKeyTypeList")
			{
				// no cloud stored playerprefs list, so populate the dictionary from our local data and and use the local data for key types to sync
				CloudAccess.StaticBuildPerfKeyTypeListFromLocalPlayerPrefs();
				
				Debug.LogWarning ("------iOSCloudSave Finished load empty PrefKeyTypeList !!!!!!");
				bFinishedLoading = true;  // no pref type to sync, so we are finished
			}
			else
			{
				Debug.LogWarning("iCloudSave - Empty data received for key:(" + info.key + ")");
			
				dataToRetrieveCount--;
				if (dataToRetrieveCount == 0) // failsafe in case the prefskeytypelist didn't finish up a full sync
				{
					Debug.Log ("IOS CLOUD LOAD FINISHED SUCCESSFULLY! No DATA TO SYNC");
					bFinishedLoading = true;
				}
			}
		}
		else
		{
			// if PrefTypeList, retrieve the rest of the key/type stuff
			if (info.key == "PrefKeyTypeList")
			{
				// save off the prefkeytypelist locally
				PlayerPrefs.SetString("PrefKeyTypeList", info.stringValue);
				Dictionary<string, CloudAccess.KeyInfo> cloudKeyTypeList = new Dictionary<string, CloudAccess.KeyInfo>();
				CloudAccess.ParsePrefKeyTypeListStringIntoDictionary(info.stringValue, cloudKeyTypeList);
				
				// Actually register the loading count for the upcoming keys and types
				dataToRetrieveCount = cloudKeyTypeList.Count;
				Debug.Log ("IOS CLOUD WANTS TO SYNC:" + dataToRetrieveCount + " keys");
				if (dataToRetrieveCount > 0)
				{
					CloudAccess.MergeWithMainPrefKeyTypeList(cloudKeyTypeList);	// Merge the current client dictionary into the existing playerprefs dictionary
					
					// Sync the individual prefs data
					foreach(KeyValuePair<string, CloudAccess.KeyInfo> kvp in cloudKeyTypeList)
					{
						iCloudManager.instance.requestDataForKey(kvp.Key);
					}
				}
				else // failsafe in case the prefskeytypelist didn't finish up a full sync
				{
					Debug.Log ("IOS CLOUD LOAD FINISHED SUCCESSFULLY! No Keys to sync");
					bFinishedLoading = true;
				}
			}
			else // save the sync data to playerPref
			{
				string keyType = CloudAccess.GetKeyTypeStringForKey(info.key); // what type is this data supposed to be?
				if (keyType != string.Empty)
				{
					// assume the stored value is the type we expect, but this could throw an exception if mismatched
					switch(keyType)
					{
						case "Int":
						{
							PlayerPrefs.SetInt(info.key, int.Parse(info.stringValue));
						}
						break;
						case "Float":
						{
							PlayerPrefs.SetFloat(info.key, info.floatValue);
						}
						break;
						case "String":
						{
							PlayerPrefs.SetString(info.key, info.stringValue);
						}
						break;
					}
				}

				dataToRetrieveCount--;
				if (dataToRetrieveCount == 0)
				{
					Debug.Log ("IOS CLOUD LOAD FINISHED SUCCESSFULLY!");
					bFinishedLoading = true;
				}
			}
		}
	}
}
