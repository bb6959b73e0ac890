using UnityEngine;

/// <summary>
/// Only holds the popup's description label. Its text is set from outside.
/// </summary>
public class MissionCompletePopup : MonoBehaviour {

	public UILabel missionDescriptionLabel;

	// Use this for initialization
	void Start () {
		}
	
	// Update is called once per frame
	void Update () {
	
	}
}
