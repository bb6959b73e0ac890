/*
 * Keeps one ad-binding helper alive across scene loads. It initialises the binding when enabled,
 * passes pause state on to it and tears it down when disabled.
 */
using UnityEngine;
using Chartboost;

public class CBHelper : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable ()
	{
        CBBinding.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
    }
	
	void OnApplicationPause(bool paused)
	{
		CBBinding.pause(paused);
	}

	void OnDisable ()
	{
		CBBinding.destroy();
	}

	void Update(){
		if (Input.GetKeyUp(KeyCode.Escape)) {
			// Escape goes to the binding first, and the app quits only when the binding reports it
			// did not handle the back press.
			if (CBBinding.onBackPressed())
				return;
			else {
				Application.Quit();
			}
		}
	}

	void showInterstitialAd ()
	{
		CBBinding.showInterstitial(null);
	}
}
