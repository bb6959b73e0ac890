/*
 * Runs a timed suction effect on the attached particles: EnableSuction adds time to the energy bar
 * and plays them, Update drains the bar by frame time while they play, and DisableSuction stops
 * them once the bar is empty.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class BinSuction : MonoBehaviour {

	//goes with the Particle Effect
	public const float scoreRange = 1.0f;
	public const float baseSuctionRange = 3.0f;
	public static float suctionRange = baseSuctionRange;

	public ProgressBar energyBar;
	
	ParticleSystem particles;
	[System.NonSerialized]
	public bool tryingToSuck;
	public static bool binIsSucking;

	// Use this for initialization
	void Start () {
		
		binIsSucking = false;

		if(PlayerPrefs.HasKey("MagnetRange")){
			// A stored MagnetRange of 0.5 gives 3 * 0.5 * 2 = 3, the base range; without the key
			// the static field keeps the value it already had.
			suctionRange = baseSuctionRange * PlayerPrefs.GetFloat("MagnetRange") * 2.0f;
		}
		
		particles = GetComponent<ParticleSystem> ();
		particles.Stop ();
	}
	
	void Update () {
		if (IsSucking ()) {
			energyBar.SubtractFromFill(Time.deltaTime);
			if(energyBar.IsEmpty()){
				DisableSuction();
			}	
		}
	}

	public bool IsSucking(){
		return particles.isPlaying;
	}

	public void EnableSuction(float time){
		binIsSucking=true;
		energyBar.AddToFill(time);
		tryingToSuck = true;
		particles.Play ();
	}

	public void DisableSuction(){
		binIsSucking = false;
		tryingToSuck = false;
		if (particles != null && tryingToSuck == false) {
			particles.Stop ();
		}
	}
}
