using UnityEngine;

//attach this to the conveyors
public class SelectPlugin : MonoBehaviour {

	//charge bar reference
	public ProgressBar chargeBar;

	public UISlider nguiChargeBar;
	
	public TextMesh cp_message;

	//for changing plugins
	public GameObject[] Plugins;
	
	//public access to selected plugin
	[System.NonSerialized]
	public ConveyorPlugin selectedPlugin;

	//whether we'd like to override the player's previously purchased one
	//in some cases, we'd like both conveyors' plugins to be the same
	public string pluginOverride = "";
	
	//test effect and charge bar positioning
	public Vector3 particleEffectOffset;
	
	void Awake()
	{
		//see if we purchased our r or l plugin earlier
		string ourPluginKey = gameObject.name + "Plugin";

		// A saved choice applies only when no override is set in the inspector; its key is the
		// object name followed by Plugin.
		if(PlayerPrefs.HasKey(ourPluginKey) && pluginOverride == "") {
			pluginOverride = PlayerPrefs.GetString(ourPluginKey);
		}
		
		//turn on the right plugin thing
		bool turnedOnCorrectPlugin = false;
		
		// Every plugin whose name matches is enabled, and if several match, the last one becomes
		// selectedPlugin.
		for(int i=0; i < Plugins.Length; i++) {
			if(Plugins[i].name == pluginOverride) {
				Plugins[i].SetActive(true);
				selectedPlugin = Plugins[i].GetComponent<ConveyorPlugin>();
				
				turnedOnCorrectPlugin = true;
			}
		}
		
		//if we didn't find it, reset the first plugin's charge bar and message, then leave it off
		if(!turnedOnCorrectPlugin) {			
			// Needs at least one entry in Plugins. The first plugin is enabled only while the
			// messages are sent, and selectedPlugin stays null.
			Plugins[0].SetActive(true);
			
			Plugins[0].SendMessage("DisableChargeBar", SendMessageOptions.DontRequireReceiver);
			
			Plugins[0].SendMessage("SetPluginMessage", "", SendMessageOptions.DontRequireReceiver);
			
			Plugins[0].SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		
		// Marks where particleEffectOffset puts the effect, in editor view only.
		Gizmos.DrawWireSphere(transform.position + particleEffectOffset, .25f);
	}
}
