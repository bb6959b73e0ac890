using UnityEngine;

public class MissionSystem : MonoBehaviour {
	
	static bool created = false;
	
	// Use this for initialization
	void Awake() {
		// Only the first instance survives scene loads and later copies destroy themselves. The
		// flag is never reset.
		if (!created) {
			DontDestroyOnLoad(this.gameObject);
			created = true;
		} else {
			Destroy(this.gameObject);
		}
	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
