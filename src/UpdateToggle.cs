using UnityEngine;

public class UpdateToggle : MonoBehaviour {

	private UIToggle myToggle;
	
	// Use this for initialization
	void Start () {
		myToggle = gameObject.GetComponent<UIToggle>();
		
		Debug.Log("Start() in UpdateToggle");
		
	  	// The toggle is inverted: true means music is off. MusicEnabled defaults to 1, which is
	  	// on.
	  	if (PlayerPrefs.GetInt("MusicEnabled", 1) == 1) {
			myToggle.value = false;
		}
		else {
			myToggle.value = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void updateToggle() {
	}
}
