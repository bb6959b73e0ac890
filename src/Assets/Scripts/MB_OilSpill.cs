/*
 * Plays the oil spurt and hands the box position to the Oil overlay, which covers the screen until
 * it is wiped.
 */
using UnityEngine;

public class MB_OilSpill : MonoBehaviour {


	public GameObject Oil;
	[System.NonSerialized]public Oil oilRef;
	public TutorialUI tutUI;
	// Use this for initialization
	void Start () {
		oilRef = Oil.GetComponent<Oil>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Activate(Vector3 boxPosition)
	{
		ParticlePlayer.instance.EmitParticles("CFXM_Oil_spurt", boxPosition);
		oilRef.Activate(boxPosition);
		
		// The wipe tutorial appears on the first spill only, and the Tutorial4 flag keeps it that
		// way.
		if (PlayerPrefs.GetInt("Tutorial4", 0) == 0){
			tutUI.displayTutorial(Language.Get("OILWIPE","Tutorial"),0.0f,4,0.001f);
			
			PlayerPrefs.SetInt("Tutorial4", 1);
			SwrveMachine.singleton.SendEvent(SwrveEvent.TUTORIAL_STEP_OILWIPE);
		}
		
		MasterAudio.PlaySoundAndForget("Oil_Spill_mhm");
	}
}
