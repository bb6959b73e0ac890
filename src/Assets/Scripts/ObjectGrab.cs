using UnityEngine;

public class ObjectGrab : Touchable {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Input updates from Touchable are accepted and ignored.
	/// </summary>
	public override void UpdateFromInput (UpdateInfo inputInfo)
    {

    }
}
