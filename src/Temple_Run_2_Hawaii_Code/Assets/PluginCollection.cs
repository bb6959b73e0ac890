using UnityEngine;

/// <summary>
/// Plugin order here decides the sections: PluginManager groups them three per section in this
/// order.
/// </summary>
public class PluginCollection : MonoBehaviour {

	public Plugin[] plugins;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
