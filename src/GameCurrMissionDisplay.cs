/*
 * Shows the current mission from MissionCollection during play: its description, a progress bar
 * and count, the multiplier reward, and a reward model. The model stays a black silhouette until
 * the mission is complete. OnEnable reloads the mission each time the object is enabled and hides
 * the whole object when there is none. Update only spins the model once it is unlocked.
 */
using UnityEngine;

public class GameCurrMissionDisplay : MonoBehaviour {

	public UILabel missionDescriptionLabel;
	public UILabel missionProgressLabel;
	public UILabel multiplierRewardLabel;
	public UIProgressBar progressBar;

	private Mission myMission;
	public GameObject reward3DModel;
	public Material blackSilhoutte;

	public float rotateRate = 100; //degrees per second

	/// <summary>
	/// Set once the completed reward has replaced the silhouette, which is the condition for Update
	/// to spin the model.
	/// </summary>
	private bool isUnlocked;

	void OnEnable () {
		GetMission();
		
		if(myMission == null){
			NGUITools.SetActive(gameObject, false);
		}
		else{
			showDetailPanel();
		}
	}
	
	void Update () {
		if(reward3DModel != null)
			if (isUnlocked)
			{
				// unscaledDeltaTime keeps the spin going while Time.timeScale is 0; x and z stay
				// fixed at 0 and 60, so only y changes.
				float newY = reward3DModel.transform.localEulerAngles.y + rotateRate * Time.unscaledDeltaTime;
				reward3DModel.transform.localEulerAngles = new Vector3(0,newY, 60); 
			}
	}
	
	public void showDetailPanel(){
		if(myMission == null){
			Debug.Log ("Mission is null, lets get it.");
			GetMission();
		}
		
		int currentCount = StatTracking.GetStat (myMission.missionKey);
		
		//get percent complete
		float percentComplete = (float)currentCount / (float)myMission.count;
		
		//set progress bar equal to percent complete
		progressBar.value = percentComplete;
		
		
		//progress label - x out of x
		if(myMission.isComplete){
			if(!isUnlocked) //if this was the first time, let's destroy the old model
			{
				if (reward3DModel != null)
					Destroy(reward3DModel);
				
				isUnlocked = true;
			}
			
			missionProgressLabel.text = Language.Get("MISSION_COMPLETE");

			if(reward3DModel == null && myMission.beltItemReward != null && myMission.beltItemReward.missionsMenuResource != string.Empty){
				reward3DModel = Instantiate(Resources.Load(myMission.beltItemReward.missionsMenuResource) as GameObject) as GameObject;
				reward3DModel.transform.parent = transform;
				reward3DModel.transform.localScale = myMission.beltItemReward.missionsMenuScale * Vector3.one;
				reward3DModel.transform.localPosition = new Vector3(154.48f, 355.79f, -161.2f);
			}
		}
		else{
			missionProgressLabel.text = currentCount + "/" + myMission.count;
			
			if(reward3DModel == null && myMission.beltItemReward != null && myMission.beltItemReward.missionsMenuResource != string.Empty){
				reward3DModel = Instantiate(Resources.Load(myMission.beltItemReward.missionsMenuResource) as GameObject) as GameObject;
				reward3DModel.transform.parent = transform;
				reward3DModel.transform.localScale = myMission.beltItemReward.missionsMenuScale * Vector3.one;
				reward3DModel.transform.localPosition = new Vector3(154.48f, 355.79f, -161.2f);
				
				float newY = reward3DModel.transform.localEulerAngles.y;
				
				// Gives the silhouette the same 60-degree z tilt that Update applies to an
				// unlocked model, but without the spin.
				reward3DModel.transform.localEulerAngles = new Vector3(0, newY, 60);
				
				reward3DModel.renderer.material = blackSilhoutte;
			}
		}

		missionDescriptionLabel.text = Language.Get("CURRENT_MISSION") + " " + Language.Get(myMission.description, "Missions");
		
		if(myMission.isComplete){
			multiplierRewardLabel.text = "+" + myMission.multiplierIncreaseReward.ToString();
		}
		else{
			// The reward amount stays hidden until the mission is complete.
			multiplierRewardLabel.text = Language.Get("QUESTION_MARKS");
		}
	}

	private void GetMission(){
	
		MissionCollection missionCollection = GameObject.Find("MissionCollection").GetComponent<MissionCollection>();
		myMission = missionCollection.getCurrentMission();
	}

}
