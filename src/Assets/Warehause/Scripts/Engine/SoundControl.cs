using UnityEngine;

public class SoundControl : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Reads the MusicEnabled preference, which counts as 1 when the key has never been saved.
		PlayerPrefs.GetInt("MusicEnabled", 1);
	}

	public void ButtonPressed()
	{
	}

	// Update is called once per frame
	void Update () {
	
	}
}
