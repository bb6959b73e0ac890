/*
 * Persistent, single-instance tracker of mission progress. The current mission index comes from
 * the saved NumCompletedMission count, and missions before it are marked complete with their belt
 * rewards unlocked. On each scene load, or each additive load reported through LevelLoaded, a
 * pending completion advances the index and clears mission stats. In scene 2 it also clears game
 * stats, checks the current mission and shows its objective popup. CheckForCompletion rewards the
 * mission, saves the new count and shows the completion popup, leaving currentMissionCompleted set
 * until the next load advances the index.
 */
using UnityEngine;

public class MissionCollection : MonoBehaviour
{
	/// <summary>
	/// This static is shared by every instance. The first Awake claims it and keeps its object
	/// across loads; any later copy destroys itself.
	/// </summary>
	private static bool created = false;
	private bool popUpAttempted = false;
	public Mission[] missionList;
	public int currentMissionIndex;
	/// <summary>
	/// Set while the current mission is finished but the index has not moved yet. While it is set,
	/// UpdateCompletedIndex leaves the index alone.
	/// </summary>
	public static bool currentMissionCompleted = false;
	
	void Awake()
	{
		if (!created)
		{
			DontDestroyOnLoad(gameObject);
			created = true;
			currentMissionCompleted = false;
		}
		else
		{
			Destroy(gameObject);
		}	
	}
	
	// Use this for initialization
	void Start ()
	{
		currentMissionIndex = PlayerPrefs.GetInt("NumCompletedMission", 0);
		UpdateCompletedIndex();
		MarkCompletedMissions();
	}

	public static void LevelLoaded(int level) {
		MissionCollection[] levelScripts = FindObjectsOfType<MissionCollection>();
		
		foreach(MissionCollection aScript in levelScripts) {
			// Additive loads go through the same handling as OnLevelWasLoaded; LoadScene calls
			// this after its additive async load finishes.
			aScript.LevelWasLoadedAdditive(level);
		}
	}

	public void LevelWasLoadedAdditive(int level) {
		OnLevelWasLoaded(level);
	}

    void Update()
    {
        // Shows the objective popup once per instance, on the first frame the loaded level is 2
        // and no tutorial is running.
        if (!popUpAttempted && Application.loadedLevel == 2 && !Generator.doingTutorial)
        {
			ShowMissionPopup();
			popUpAttempted = true;
	    }
    }
	
	void OnLevelWasLoaded(int level) {
		// A completion recorded earlier moves the index on only here, at the next load, and
		// mission stats start fresh for the new mission.
		if(currentMissionCompleted) {
			currentMissionIndex++;
			currentMissionCompleted = false;
			StatTracking.JustClearMissionStats();
		}

		if(level == 2) {
			StatTracking.JustClearGameStats();
			CheckForCompletion();
			ShowMissionPopup();
		}
		
	}
	
	private void ShowMissionPopup()
	{
		Debug.Log("SHOWING MISSION POPUP");
		GameObject missionObjectiveObj = GameObject.Find("Mission Objective PopUp");
		
		if(missionObjectiveObj != null) {
			Debug.Log("About to display mission popup");
			///show the popup tween	
			MissionCompletePopup popupScript = missionObjectiveObj.GetComponent<MissionCompletePopup>();
			// The index is resynced from the saved count unless a completion is pending, so the
			// popup describes the mission the saved count points to.
			UpdateCompletedIndex();
			
			Mission currentMission = getCurrentMission();
			
			if(currentMission != null) {
                Debug.Log("Displaying Mission");
				popupScript.missionDescriptionLabel.text = Language.Get(currentMission.description, "Missions");							
				popupScript.GetComponent<TweenPosition>().PlayForward();
			}  else {
				Debug.LogWarning("No more missions");
			}
		} else {
			Debug.LogError("Mission accomplished popup not found!!!!!");
		}
	}
		
	private void MarkCompletedMissions() {
		int ourCompletedIndex = 0;
		
		UpdateCompletedIndex();
		
		foreach(Mission m in missionList) {
			// Entries at positions below currentMissionIndex become complete and the rest
			// incomplete, with belt rewards unlocked or relocked to match. For example, an index
			// of 2 marks the first two as complete.
			if(ourCompletedIndex < currentMissionIndex) {
				m.isComplete = true;
				
				if(m.beltItemReward != null) {
					m.beltItemReward.isUnlocked = true;
				}
			} else {
				m.isComplete = false;
				if(m.beltItemReward != null) {
					m.beltItemReward.isUnlocked = false;
				}
			}
			
			ourCompletedIndex++;
		}
	}
	
	//sometimes the index might be updated elsewhere (like through swrve), so this keeps our index in check
	public void UpdateCompletedIndex() {
		// While a completion is pending, the saved count is already one ahead of
		// currentMissionIndex. Reading it here would add to the increment done at the next load
		// and skip a mission.
		if(currentMissionCompleted) {
			return;
		}
		
		currentMissionIndex = PlayerPrefs.GetInt("NumCompletedMission", 0);
	}
    
    
    //this won't give us out total coins, i've added that into the stattracking so multiple missions can use it
    //i've also added other such one level at a time (like things built in the stat tracking for things like # of recycled trash items, etc.)

    //check to see if we've completed a mission
    public void CheckForCompletion() {
        UpdateCompletedIndex();
        
        // Once the index is past the last mission, nothing is checked.
        if(currentMissionIndex < missionList.Length) {
            if(currentMissionCompleted == false && missionList[currentMissionIndex].isMissionComplete()) {
                //reward the momey, unlock the item, use up the mission
                missionList[currentMissionIndex].isComplete = true;
                
                if(missionList[currentMissionIndex].beltItemReward != null) {
                    missionList[currentMissionIndex].beltItemReward.isUnlocked = true;

                    // A rare reward is queued as the next rare spawn, and Generator is forced to
                    // spawn it.
                    if(missionList[currentMissionIndex].beltItemReward.isRare) {
                        GameObject.Find("BeltItemCollection").gameObject.GetComponent<BeltItemCollection>().SetNextRareSpawn(missionList[currentMissionIndex].beltItemReward);
                        Generator.forceRareSpawn = true;
                    }
                }
                
                missionList[currentMissionIndex].rewardMultiplierIncrease();
                
                // The saved count becomes index + 1 while the index itself stays put; the advance
                // happens at the next load.
                CloudAccess.SetInt("NumCompletedMission", currentMissionIndex + 1);
    
                GameObject missionCompletedObj = GameObject.Find("Mission Complete PopUp");

                if(missionCompletedObj != null) {
                    MissionCompletePopup popupScript = missionCompletedObj.GetComponent<MissionCompletePopup>();
                    
                    popupScript.missionDescriptionLabel.text = Language.Get(missionList[currentMissionIndex].description, "Missions");
                    
                    popupScript.GetComponent<TweenPosition>().PlayForward();
                    
                    currentMissionCompleted = true;
                } else {
					// If the completion popup is not in the scene, the advance and the stat reset
					// happen right away instead of waiting for a load.
					currentMissionIndex++;
					currentMissionCompleted = false;
					StatTracking.JustClearMissionStats();
                }
            }
        }
    }

    //called from the achievement complete drop down
    public void AwardMultiplierPrize() {
        // Applies the current mission's multiplier reward, then refreshes the main menu's
        // multiplier display, which requires MainMenuPanel to be present.
        missionList[currentMissionIndex].rewardMultiplierIncrease();

        //update the main menu display

        GameObject mainMenuPanel = GameObject.Find("MainMenuPanel");

        mainMenuPanel.GetComponent<UIControls>().UpdateMultiplier();
    }
    
	public Mission getCurrentMission() {
		// Returns null once every mission is done; ShowMissionPopup reports that case as no more
		// missions.
		if(currentMissionIndex >= missionList.Length) {
			return null;
		} else {
			return missionList[currentMissionIndex];
		}
	}
}
