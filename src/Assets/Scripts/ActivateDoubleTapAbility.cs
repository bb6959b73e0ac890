using UnityEngine;

public class ActivateDoubleTapAbility : MonoBehaviour {
	//double tap
	public float tapTime = 0.5f;
	private float lastTapTime;
	
	public Generator generator;
	private Score score;
	private Vector3 firstTapPos;
	public Camera UIcam;
	public UIController uiController;
	public string itemRef = "NumGloveBombs";
	
	public static bool powerActive = false;
	private int movingObjects, pointsForObjects;
	
	public float scoreMod = 0.25f;
	
	void Start () {
		score = Camera.main.GetComponent<Score>();
	}
	
	void Update () {
		if(lastTapTime + tapTime < Time.realtimeSinceStartup){
			lastTapTime = 0;
		}
	}
	
	private Vector3 tapPoint = Vector3.zero;
	public void Tap(Ray inputRay){ // this is called when the game receives a tap
			Debug.Log ("TAPPING");
			if (Lives.isGameOver)
				return;
			
			//for double tap
			//if the player has an ability then it needs to be activated with a double tap
			if(PlayerPrefs.HasKey(itemRef)){
				int temp = PlayerPrefs.GetInt(itemRef);
				if(temp > 0){
					if(lastTapTime == 0){
						lastTapTime = Time.realtimeSinceStartup;
						firstTapPos = inputRay.origin;
					}else if(lastTapTime + tapTime >= Time.realtimeSinceStartup){
						if(Vector3.Distance(firstTapPos, inputRay.origin) < 0.25f){
							//it is a valid use of this ability so remove it as an option
							if(movingObjects > 0)
								return;
							lastTapTime = 0;
							
							RaycastHit hit;
							if (Physics.Raycast(inputRay, out hit, 100, 1 << this.gameObject.layer)) {
								StatTracking.AddStat("UseGlove");
								CloudAccess.SetInt(itemRef, temp - 1);
				
								if (PlayerPrefs.GetInt("Tutorial2", 0) == 0) {
									PlayerPrefs.SetInt("Tutorial2", 3);
									SwrveMachine.singleton.SendEvent(SwrveEvent.TUTORIAL_STEP_POWERGLOVE);
								}
								
								MasterAudio.PlaySoundAndForget("DoubleTap_GloveUse_mhm");
								
								ActivateAbility(hit.point);
							}
							uiController.UpdateGloveLabel();
						}else{
							//different point
							lastTapTime = Time.realtimeSinceStartup;
							firstTapPos = inputRay.origin;
						}
					}
				}
			}
	}
	
	private void ActivateAbility(Vector3 inputPoint){
		movingObjects = 0;
		pointsForObjects = 0;
		if(generator.transform.childCount > 0){
			tapPoint = inputPoint + (Vector3.back * 2);
			ParticlePlayer.instance.EmitParticles("CFXM3_Vortex_Air (Blue)", tapPoint);
			foreach(Transform child in generator.transform){
				if(child.GetComponent<MysteryBox>() == null){
					ConveyorObject co =	child.GetComponent<ConveyorObject>();
					co.ActivateGlovePower();
					iTween.MoveTo(child.gameObject, iTween.Hash("position", inputPoint, "time", 0.5f, "easetype", iTween.EaseType.easeInBack,
					"oncompletetarget", gameObject, "oncompleteparams", co, "oncomplete", "ObjectFinishedMoving"));
					movingObjects ++;
					powerActive = true;
				}
			}
		}
	}
	
	public void ObjectFinishedMoving(ConveyorObject co){
		if(co.tag != "Coin" && co.tag != "DailyChallenge" && co.tag != "Safe")
			pointsForObjects +=  (int)((float)co.pointValue * (float)co.pointMultiplier * score.multiplier);
		movingObjects --;
		co.Kill();
		if(movingObjects == 0){
			powerActive = false;
			ParticlePlayer.instance.EmitParticles("CFXM_Explosion", tapPoint);
			
			
			int points = score.AddScore((int)(pointsForObjects * scoreMod));
			FloatingTextSpawner.AddScore(points, UIcam.ScreenPointToRay(Camera.main.WorldToScreenPoint(tapPoint)).origin + new Vector3(0,0,0.2f));
		}
	}
}
