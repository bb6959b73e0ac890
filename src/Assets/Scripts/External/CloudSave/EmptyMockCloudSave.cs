using UnityEngine;

public class EmptyMockCloudSave : CloudSaveBase
{
	public override bool IsConnected()
	{
		return true;
	}
	
	public override bool  IsFinishedWithInitialLoad()
	{
		return true;
	}	
}
