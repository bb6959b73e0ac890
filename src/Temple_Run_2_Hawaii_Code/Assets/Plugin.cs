using UnityEngine;

/// <summary>
/// Data for one plugin, read by PluginManager to build its store row.
/// </summary>
public class Plugin : MonoBehaviour {
	public enum pluginType { Active, Passive };
	public pluginType myPluginType;
	
	public int coinPrice = 1000;
	public string pluginNameKey, pluginDescriptionKey, pluginSheet, spriteName, upgradeType, upgradeDescription;
	public int[] upgradePriceList;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
