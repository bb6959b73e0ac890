using UnityEngine;

public class ActivePluginButton : MonoBehaviour {
	
	public string LeftOrRight;
	public PluginManager myPluginManager;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	// For method hookups
	
	public void OnClick(){
		// Passes LeftOrRight unchanged, so its inspector value must be what ActiveBeltPluginTapped
		// expects.
		myPluginManager.ActiveBeltPluginTapped(LeftOrRight);
	}
}
