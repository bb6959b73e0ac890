using SwrveMiniJSON;
using UnityEngine;

public class AmazonWhispersyncCloudSave : CloudSaveBase
{
	
}
