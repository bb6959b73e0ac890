using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayCloudSave : CloudSaveBase
{
	public const int DataSlot = 0;
	
	private bool bFinishedLoading = false;
	private float timeOutTime = 4f;
	
	private ECloudLoad LoadingStatus;
	
	
	void OnCloudDataLoaded(int state, string data)
	{
		Debug.Log("GooglePlayCloudSave::OnCloudDataLoaded data in state:" + state + " with size:" + data.Length);
		
		LoadFromCloudSaveString(data);
	}
	
	void OnCloudDataLoadFailed(string errorCode)
	{
		Debug.Log("GooglePlayCloudSave::OnCloudDataLoadFailed - FAILED data load errorCode:(" + errorCode + ")");
	}
	
	void LoadFromCloudSaveString(string jsonString)
	{
		List <Dictionary <string,object>> savedInfoPairList = new List<Dictionary<string,object>>();
		bool result = CloudAccess.JsonStringFullToStringKeyInfoDictionary(jsonString, ref savedInfoPairList);
		Debug.Log("GooglePlayCloudSave::LoadFromCloudSaveString - result:" + result + " dict count:" + savedInfoPairList.Count);
		Dictionary<string, CloudAccess.KeyInfo> cloudKeyTypeList = new Dictionary<string, CloudAccess.KeyInfo>();
		
		foreach(Dictionary <string,object> infoContainer in savedInfoPairList)
		{
			// Collect keyname valuetype and value
			string keyname = infoContainer[CloudAccess.jsonkeynameKey] as string;
			string valueType = infoContainer[CloudAccess.jsonvaluetypeKey] as string;
			object value = infoContainer[CloudAccess.jsonvalueKey];
			cloudKeyTypeList[keyname] = new CloudAccess.KeyInfo(valueType, false);
			
			Debug.Log("(" + keyname + ") valueTypeStr:("+valueType+") valueObj type:" + value.GetType() + "(" + value + ")");
			
			switch(valueType)
			{
				case "Int":
				{
					int saveInt = Convert.ToInt32(value);
					PlayerPrefs.SetInt(keyname, saveInt);
				}
				break;
				case "Float":
				{
					float saveFloat = Convert.ToSingle(value);
					PlayerPrefs.SetFloat(keyname, saveFloat);
				}
				break;
				case "String":
				{
					string saveString = (string)value;
					PlayerPrefs.SetString(keyname, saveString);
				}
				break;
				default:
				Debug.LogWarning("GooglePlayCloudSave::LoadFromCloudSaveString valueTypeStr:(" + valueType + ") unrecognized for key:(" + keyname + ")");
				break;
			}
		}
		CloudAccess.MergeWithMainPrefKeyTypeList(cloudKeyTypeList);	// the loaded keys are saved again with the rest
		
		LoadingStatus = ECloudLoad.SyncSuccess;
		bFinishedLoading = true;
	}

	protected override void Awake()
	{
		base.Awake();
		
		GPGManager.loadCloudDataForKeySucceededEvent += OnCloudDataLoaded;
		GPGManager.loadCloudDataForKeyFailedEvent += OnCloudDataLoadFailed;
		
		if (!PlayGameServices.isSignedIn())
		{
			GPGManager.authenticationSucceededEvent += OnDeferredSignIn;
			
			// try to login silent then wait for authenticationSucceededEvent
			PlayGameServices.attemptSilentAuthentication();
		}
		else
		{
			Debug.Log("GooglePlayCloudSave::Awake - logged in load");
			PlayGameServices.loadCloudDataForKey(DataSlot, true);
		}
	}
	
	void OnDeferredSignIn(string s)
	{
		Debug.Log("GooglePlayCloudSave::Awake data load call after deferred login");
		GPGManager.authenticationSucceededEvent -= OnDeferredSignIn;
		PlayGameServices.loadCloudDataForKey(DataSlot, true);
	}
	
	void Update()
	{
		if (!bFinishedLoading)
		{
			timeOutTime -= Time.deltaTime;
			if (this.timeOutTime < 0f)
			{
				Debug.LogWarning ("------GOOGLE CLOAD LOAD TIMED OUT!!!!!!");
				bFinishedLoading = true;
				LoadingStatus = ECloudLoad.SyncFailTimedOut;
			}
		}
	}
	
	void OnDestroy()
	{
		GPGManager.loadCloudDataForKeySucceededEvent -= OnCloudDataLoaded;
		GPGManager.loadCloudDataForKeyFailedEvent -= OnCloudDataLoadFailed;
		GPGManager.authenticationSucceededEvent -= OnDeferredSignIn;
	}
	
	public override bool IsConnected()
	{
		return PlayGameServices.isSignedIn();
	}

	public override bool IsFinishedWithInitialLoad()
	{
		return bFinishedLoading;
	}
	
	public override void StartSave(Dictionary<string, CloudAccess.KeyInfo> keysToSaveDict)
	{
		string prefsListString = string.Empty;
		if (!CloudAccess.BuildPrefKeyTypeListSaveString(out prefsListString, keysToSaveDict))
		{
			Debug.LogError("Failed to BuildPrefKeyTypeListSaveString string! Canceling Cloud save!!");
			return;
		}

		// Save local the keytype list
		PlayerPrefs.SetString("PrefKeyTypeList", prefsListString);
		
		if (!bFinishedLoading)
		{
			Debug.LogError ("----- GooglePlayCloudSave::StartSave - Tried to save before loading completed");
			return;
		}		
		
		// construct a json string
		if (IsConnected())
		{
			string jsonStr = CloudAccess.StringKeyInfoDictionaryToJsonStringFull(keysToSaveDict);
	
			Debug.Log("Google Play Cloud Save Data:(" + jsonStr + ")");
			PlayGameServices.setStateData(jsonStr, DataSlot);
		}
		else
		{
			Debug.LogWarning("GooglePlayCloudSave::StartSave - not connected, couldn't start save");
		}
	}
}
