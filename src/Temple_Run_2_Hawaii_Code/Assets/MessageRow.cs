using UnityEngine;

/// <summary>
/// Plain data for one message row. The ids are filled in from outside and this class has no logic
/// of its own.
/// </summary>
public class MessageRow : MonoBehaviour {

	public UILabel messageLabel;
	public UITexture profilePic;
	public UIToggle checkBox;
	public UISprite directionSprite;
	public string senderID, actionType, requestID;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
