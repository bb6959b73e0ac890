using System.Collections.Generic;
using UnityEngine;

public abstract class CloudSaveBase : MonoBehaviour
{
	protected CloudSaveBase()
	{
	}

	public virtual bool IsConnected()
	{
		Debug.LogWarning("CloudSaveBase::IsConnected");
		return false;
	}

	public virtual void Initialize()
	{
		Debug.LogWarning("CloudSaveBase::Initialize");
	}

	public virtual bool IsFinishedWithInitialLoad()
	{
		Debug.LogWarning("CloudSaveBase::IsFinishedWithInitialLoad");
		return false;
	}
	
	

	protected virtual void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public virtual void StartSave(Dictionary<string, CloudAccess.KeyInfo> keysToSaveDict)
	{
		Debug.LogWarning("CloudSaveBase::StartSave");
	}

	public virtual void StartSyncFromCloudSource()
	{
		Debug.LogWarning("CloudSaveBase::StartSyncFromCloudSource");
	}
}
