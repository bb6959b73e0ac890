using UnityEngine;

public class CloudSaveSystemManager : MonoBehaviour {
	private static CloudSaveBase _cloudHandler = null;
	public static CloudSaveBase CloudHandler
	{
		get
		{
			if (_cloudHandler == null)
			{
				CreateCloudSaveHandlerForPlatform();
			}
			return _cloudHandler;
		}
	}

	public static void CreateCloudHandlerIfNotExists()
	{
		if (_cloudHandler == null)
		{
			CreateCloudSaveHandlerForPlatform();
		}
	}
	
	private static void CreateCloudSaveHandlerForPlatform()
	{
		if (_cloudHandler == null)
		{
			// we don't have an existing handler create a platform appropriate version
			string gameObjPrefix = "CloudSaveHandler";
			GameObject cloudHandlerGameObj = null;
			
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				cloudHandlerGameObj = new GameObject(gameObjPrefix + "_iOS", typeof(iOSCloudSave));
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				bool bIsGooglePlay = true;
				if (bIsGooglePlay)
				{
					cloudHandlerGameObj = new GameObject(gameObjPrefix + "_GooglePlay", typeof(GooglePlayCloudSave));
				}
				else
				{
					cloudHandlerGameObj = new GameObject(gameObjPrefix + "_AmazonWhispersync", typeof(AmazonWhispersyncCloudSave));
				}
			}
			else // empty version
			{
				cloudHandlerGameObj = new GameObject(gameObjPrefix + "_Empty", typeof(EmptyMockCloudSave));	// empty version
			}

			_cloudHandler = cloudHandlerGameObj.GetComponent<CloudSaveBase>();
		}
	}
}
