using UnityEngine;

public class DeletePrefs : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Wipes every saved preference, then reloads the Setup scene.
	/// </summary>
	public void ButtonAction(){
		PlayerPrefs.DeleteAll();
		Application.LoadLevel("Setup");
	}
}
