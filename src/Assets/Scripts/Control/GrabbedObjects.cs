/*
 * Turns one finger's touches into grabbing items into a combo, collecting pickups, and dropping
 * the combo into bins. UpdateFromInput first claims the finger and may raise a Tap message. On
 * each held phase it sphere-casts for an item, kills pickups, and adds same-type items to the
 * Combo or breaks the multiplier on a mismatch. The combo then follows the grab plane, and a
 * hovered bin's Rebot opens its mouth. Release scores against the bin under the finger and clears
 * the combo, with activeRebot shared with Update and StopBinParticles.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class GrabbedObjects : Touchable {
	/// <summary>
	/// Static, so shared by every instance: the first finger to reach any GrabbedObjects owns
	/// grabbing, and other fingers are ignored until an Ended or Canceled phase resets this to -1.
	/// </summary>
	private static int grabFinger = -1;
	
	public float tapTime = .5f;
	public float fingerRadius = 0.25f;
	public Combo combo;
	public LayerMask itemMask;
	public LayerMask grabPlaneMask;
	public LayerMask grabbedItemMask;
	public TutorialUI tutUI;
	
	private Rebot activeRebot;


	void Start()
	{
		// The stored size is doubled before scaling, so a FingerSize of 0.5 leaves the radius at
		// 0.25 and 1.0 raises it to 0.5.
		if(PlayerPrefs.HasKey("FingerSize"))
			fingerRadius *= (PlayerPrefs.GetFloat("FingerSize") * 2);
	}

	void Update () {
		// On game over with grab particles still present, the combo is dropped without scoring and
		// any open bin mouth is closed.
		if (Lives.isGameOver && combo.currentGrabParticles != null) {
			combo.ClearComboNoPoints (itemMask);
			StopBinParticles ();
		}
	}
	
	public override void UpdateFromInput(Touchable.UpdateInfo input){
		
		if(grabFinger < 0){
			grabFinger = input.finger;
		}else if (grabFinger != input.finger){
			return;
		}
		
		if(ActivateDoubleTapAbility.powerActive)
			return;
		
		if(!BoostSelector.isVisible() && !BinSuction.binIsSucking){
			// A release within tapTime seconds while no combo is held counts as a tap.
			if((input.tp == TouchPhase.Canceled || input.tp == TouchPhase.Ended) && input.time >=0 && input.time < tapTime && combo.tag == "Untagged"){
				SendMessage("Tap", input.ray, SendMessageOptions.DontRequireReceiver);
			}
		}
		RaycastHit hit;
		
		switch(input.tp){
			case TouchPhase.Began:
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
			
				// The sphere cast lets a wide finger hit items near the ray; the plain ray below
				// wins when both hit items of different tags.
				if(!Lives.isGameOver && Physics.SphereCast(input.ray, fingerRadius, out hit, 100f, itemMask)){
					RaycastHit tmp;
					if(Physics.Raycast(input.ray, out tmp, 100f, itemMask)){
						if(tmp.transform.tag != hit.transform.tag){
							//this checks raycast first, which avoids a bug that it could store a different item than the spherecast
							Debug.Log("Hitting a different item than the spherecast! " + tmp.transform.tag + ", " + hit.transform.tag);
							hit = tmp;
						}
					}
					//Combo controls
					ConveyorObject cObject = hit.transform.gameObject.GetComponent<ConveyorObject>();
					// The ConveyorObject may sit on the hit collider, its parent or its
					// grandparent; the nearest ancestor that has one replaces the collider's own.
					if(hit.transform.parent != null){
						ConveyorObject cObject2 = hit.transform.parent.gameObject.GetComponent<ConveyorObject>();
	
						if(cObject2 != null){
							cObject = cObject2;
						}else if(hit.transform.parent.parent != null){
							cObject2 = hit.transform.parent.parent.gameObject.GetComponent<ConveyorObject>();
							if(cObject2 != null){
								cObject = cObject2;
							}
						}
					}
					
					if(cObject != null){
						
						switch(cObject.tag){
						case("MysteryBox"):
						case("Safe"):
						case("DailyChallenge"):
							// These pickups are taken on touch-down, or by dragging onto them only
							// while no combo is held.
							if(input.tp == TouchPhase.Began || (combo.tag == "Untagged" && input.tp == TouchPhase.Moved)){
								StatTracking.AddStat("Collect"+cObject.tag);
								cObject.Kill();
								return;
							}
							break;
						case("Coin"):
							StatTracking.AddStat("Collect"+cObject.tag);
							cObject.Kill();
							return;
						}
						
						// An "Untagged" combo accepts any type; otherwise only items matching the
						// combo's tag are added, and iced items or failed grabs are skipped.
						if(combo.tag == "Untagged" || combo.CompareTag(cObject.tag)){
							if(!cObject.IsIced() && cObject.Grab(grabbedItemMask)){
								combo.AddToCombo(cObject);
							}
						}else if(combo.tag != "Untagged" && combo.GetCountForPointMultiplier() > 1 && Physics.Raycast(input.ray, 100f, itemMask)){
							//item was a different type, dont modify combo
							MasterAudio.PlaySoundAndForget("End_Combo");
							ParticlePlayer.instance.EmitParticles("CFXM_combo_break", combo.transform.position);
							combo.BreakComboMultiplier();
							
							if(PlayerPrefs.GetInt("Tutorial5", 0) == 0)
							{
								tutUI.displayTutorial(Language.Get("COMBOBREAK", "Tutorial"), 0, 5, .001f);
								PlayerPrefs.SetInt("Tutorial5", 1);
								SwrveMachine.singleton.SendEvent(SwrveEvent.TUTORIAL_STEP_COMBOBREAK);
                    		}
						}
					}
				}
				break;
		}
		
		//Combo Follow Input
		if(!Lives.isGameOver && combo.ContainsObjects() && Physics.Raycast(input.ray, out hit, 100f, grabPlaneMask))
		{
			combo.SnapCombo(hit.point);
			combo.setParticles();
		}
		
		switch(input.tp){
		case TouchPhase.Moved:
			// mouth open controls
			if (!combo.IsClear()){
				// While dragging a combo, hovering a bin opens the mouth of the Rebot on its
				// parent; moving to another bin or off all bins closes the previous one.
				if (!Lives.isGameOver && Physics.Raycast(input.ray, out hit, Camera.main.farClipPlane, 1 << LayerMask.NameToLayer("Bins"))){
					Rebot r = hit.transform.parent.GetComponent<Rebot>();
					
					if (activeRebot != r)
						StopBinParticles();
					
					activeRebot = r;
					activeRebot.openMouth();
				}else{
					StopBinParticles();
				}
			}
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			// The match flag compares the bin's tag with the combo's; activeRebot is taken from
			// the hit when no bin was hovered during the drag.
			if(Physics.Raycast(input.ray, out hit, Camera.main.farClipPlane, 1 << LayerMask.NameToLayer("Bins")))
			{
				if (activeRebot == null) {
					activeRebot = hit.transform.parent.GetComponent<Rebot>();
				}
				
				if (hit.transform.parent.CompareTag(combo.tag)){
					combo.ReadyToScore(true, activeRebot);
				}
				else{
					combo.ReadyToScore(false, activeRebot);
				}
			}
			// Runs whether or not the release landed on a bin.
			combo.ClearCombo(itemMask);
			combo.tag = "Untagged";
			
			
			grabFinger = -1;
			break;
		}
	}
	
	
	private void StopBinParticles()
	{
		if (activeRebot != null) {
			activeRebot.closeMouth();
			activeRebot = null;
		}
	}	
}
