using UnityEngine;

public class TriggerDestroy : MonoBehaviour {
	private Lives lives;

	private float deathTime = 0;
	
	// Use this for initialization
	void Start () {
		lives = Camera.main.GetComponent<Lives>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider other){
	    //only do the delete if we're not using the magnet/double tap power
		if (ActivateDoubleTapAbility.powerActive && !other.CompareTag("MysteryBox")) {
			return;
		}

		//only do any of it if we're not in the tutorial
		if(!Generator.doingTutorial) {
			// Only these tags cost a life, and never during the tutorial; any object that reaches
			// the Destroy call below is still removed.
			if(
			   other.CompareTag("Glass") ||
			   other.CompareTag("Metal") ||
			   other.CompareTag("Paper") ||
			   other.CompareTag("Plastic") ||
			   other.CompareTag("Rubber") ||
			   other.CompareTag("Compost")
			){
				//no multiple trash destroy lives charges
				if(deathTime != Time.timeSinceLevelLoad) {
					// Several trash items hitting in the same frame share a timestamp, so they
					// cost only one life.
					deathTime = Time.timeSinceLevelLoad;
					lives.RemoveLife();
					ParticlePlayer.instance.EmitParticles("CFXM_BrokenHeart");
					MasterAudio.PlaySound("Conveyor_Item_Fail"); 
				}
			}
        }

		//most of the time we want to delete it
		Destroy(other.gameObject);
	}
}
