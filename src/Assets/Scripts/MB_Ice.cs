/*
 * Freezes conveyor items around a blast point after a short delay. Activate records the point,
 * spawns a tilted tank with gas-leak particles and zeroes the timer. Update advances that timer,
 * and once delayTime is reached TriggerIceEffect removes the tank, slows the belt and attaches ice
 * to each eligible generator child within range.
 */
using UnityEngine;

public class MB_Ice : MonoBehaviour {

	//access to flying prefab, UI camera, etc.
	public Generator gen;
	public ConveyorBelt cb;
	public ParticleSystem destroyParticles;

	public GameObject ice;
	public GameObject tank;
	GameObject tmpTank;
	public float range = 3.0f;

	float timer;
	public float delayTime = 0.4f;
	public TutorialUI tutUI;

	Vector3 boxPosition;
	// Use this for initialization
	void Start () {
		// Starting at delayTime keeps Update idle until Activate resets the timer to zero.
		timer = delayTime;
	}
	
	// Update is called once per frame
	void Update () {
		//this timer allows the animation to play for a little bit
		if(timer < delayTime)
		{
			timer += Time.deltaTime;
			if (timer >= delayTime)
			{
				TriggerIceEffect();
			}
		}
	}
	
	public void Activate(Vector3 inputPosition)
	{
		timer = 0.0f;
		boxPosition = inputPosition + new Vector3(0,0.3f,-0.3f);
		tmpTank = Instantiate(tank, boxPosition, Quaternion.Euler(-45,0,0)) as GameObject;
		MasterAudio.PlaySoundAndForget("Ice_Canister_Explo_mhm");
		
		ParticlePlayer.instance.EmitParticles("CFXM_GasLeak_Down", boxPosition);
		ParticlePlayer.instance.EmitParticles("CFXM_GasLeak_Up", boxPosition);
		ParticlePlayer.instance.EmitParticles("CFXM_GasLeak_Left", boxPosition);
		ParticlePlayer.instance.EmitParticles("CFXM_GasLeak_Right", boxPosition);
	}
	
	void TriggerIceEffect()
	{
		Destroy (tmpTank);
		cb.SetHalfSpeed (2.5f, 0.1f);
		ParticlePlayer.instance.EmitParticles("CFXM_Icebomb_explode", boxPosition);
		if (gen.transform.childCount > 0) 
		{
			int itemsIced = 0;
			foreach (Transform child in gen.transform)
			{
				// Items at range or farther, grabbed items, mystery boxes, trash, safes and
				// already-iced items are skipped.
				if (Vector3.Distance(child.position,boxPosition) >= range)
					continue;
				
				ConveyorObject co = child.GetComponent<ConveyorObject>();
				if (co.IsGrabbed())
					continue;
				
				string cotag = co.tag;
				if (cotag == "MysteryBox" || cotag == "Trash" || cotag == "Safe" || co.IsIced())
					continue;
				GameObject tmpIce = Instantiate (ice, child.position, child.rotation) as GameObject;
				tmpIce.transform.parent = child;
		
		
				child.GetComponent<ConveyorObject>().SetIced(tmpIce);
				EmitParticles(child.position);
				itemsIced++;
			}
			
			// The ice tutorial shows only when something was actually iced, and the Tutorial3 flag
			// stops it repeating on later runs.
			if (itemsIced > 0 && PlayerPrefs.GetInt("Tutorial3", 0) == 0){
				tutUI.displayTutorial(Language.Get("ICEBREAK","Tutorial"),0.0f,3,0.001f);
				
				PlayerPrefs.SetInt("Tutorial3", 1);
				SwrveMachine.singleton.SendEvent(SwrveEvent.TUTORIAL_STEP_ICEBREAK);
			}
			MasterAudio.PlaySound("Oil_and_Ice_Be_Gone_Activate", 1f, null, 0.1f);
		}
		iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount", Vector3.one*0.25f));
		
	}
	public void EmitParticles(Vector3 inputPos)
	{
		// The flags are set on the prefab just before cloning so the spawned copy inherits
		// playOnAwake and the kill flag, then reset so the prefab itself stays unchanged.
		destroyParticles.playOnAwake = true;
		destroyParticles.GetComponent<KillParticle>().kill = true;
		
		Instantiate(destroyParticles, inputPos, Quaternion.identity);
		destroyParticles.GetComponent<KillParticle>().kill = false;
		destroyParticles.playOnAwake = false;
	}
}
