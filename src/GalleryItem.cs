/*
 * Shows one cell of the missions gallery. The cell displays a 3D reward model for either an
 * always-unlocked belt item (setBaseItem) or the mission at positionNumber (setMission and
 * GetMission), and fills a shared MissionDetailUI panel when it is selected. Update keeps the
 * model in step with the mission state each frame: a completed mission gets a spinning coloured
 * model, and an incomplete one gets a still black silhouette offset to the side. FastUnlock spends
 * hammers to complete the mission, then redraws the panel. Collections and panels are found by the
 * scene object names "BeltItemCollection", "MissionCollection" and "MainMenuPanel".
 */
using UnityEngine;

public class GalleryItem : MonoBehaviour {
	/// <summary>
	/// Index into MissionCollection.missionList, also compared with currentMissionIndex to decide
	/// whether a fast unlock is offered.
	/// </summary>
	public int positionNumber;

	public MissionDetailUI detailPanel;
	public UILabel nameLabel;
	public UILabel rarityLabel;
	public UILabel descriptionLabel;
	public UILabel missionDescriptionLabel;
	public UILabel missionProgressLabel;
	public UIProgressBar progressBar;
	public UISprite iconSprite;
	public UIButton fastUnlockButton;
	public UILabel fastUnlockPriceLabel;
	public Material blackSilhouette;
	/// <summary>
	/// True once the shown model is the real reward; Update spins the model only then.
	/// </summary>
	private bool isUnlocked;
	private GameObject reward3DModel;

	private Mission myMission;
	private bool isBaseItem;
	private BeltItemCollection beltItemCollection;
	private BeltItem myBeltItem;

	public float rotateRate = 100; //degrees per second

	void Start () {
		if(beltItemCollection == null){
			beltItemCollection = GameObject.Find("BeltItemCollection").GetComponent<BeltItemCollection>();
		}
	}

	/// <summary>
	/// Shows alwaysUnlocked[index] as an unlocked model and clears myMission, so Update only spins
	/// this model and never swaps it.
	/// </summary>
	public void setBaseItem(int index){
		if(beltItemCollection == null){
			beltItemCollection = GameObject.Find("BeltItemCollection").GetComponent<BeltItemCollection>();
		}

		isBaseItem = true;
		isUnlocked = true;

		if (reward3DModel != null){
			// DestroyImmediate removes the old model within this call, before the new one is
			// parented here.
			DestroyImmediate(reward3DModel);
		}

		string resourcesEntry = string.Empty;

		//basically permanent mission rewards
		myBeltItem = beltItemCollection.alwaysUnlocked[index];
		resourcesEntry = myBeltItem.missionsMenuResource;
		float myScale = myBeltItem.missionsMenuScale;

		reward3DModel = Instantiate(Resources.Load(resourcesEntry) as GameObject) as GameObject;
		reward3DModel.transform.parent = transform;
		reward3DModel.transform.localScale = myScale * Vector3.one;
		reward3DModel.transform.localPosition = new Vector3(-.1132227f, -5.5f, -161.2f);
		reward3DModel.transform.localEulerAngles = new Vector3(315, 0, 0);
		myMission = null;
	}

	/// <summary>
	/// Switches the cell to mission mode; GetMission builds a model only for a completed mission,
	/// and Update builds the silhouette otherwise.
	/// </summary>
	public void setMission(int posNum){
		isBaseItem = false;
		positionNumber = posNum;

		GetMission();
	}

	void Update () {
		// isUnlocked is false after GetMission, so the first frame that sees a completed mission,
		// including right after FastUnlock, destroys whatever model exists and rebuilds the reward
		// in colour at x 0.
		if(myMission != null && myMission.isComplete){
			if(!isUnlocked){
				if (reward3DModel != null){
					Destroy(reward3DModel);
				}
				
				isUnlocked = true;
			}
			if(reward3DModel == null && myMission.beltItemReward != null && myMission.beltItemReward.missionsMenuResource != string.Empty){
				reward3DModel = Instantiate(Resources.Load(myMission.beltItemReward.missionsMenuResource) as GameObject) as GameObject;
				reward3DModel.transform.parent = transform;
				reward3DModel.transform.localScale = myMission.beltItemReward.missionsMenuScale * Vector3.one;
				reward3DModel.transform.localPosition = new Vector3(0, -5.5f, -161.2f);
				reward3DModel.transform.localEulerAngles = new Vector3(315, 0, 0);
			}
		}
		else{
			// Incomplete mission: a black silhouette at x 20, turned a further 315 degrees about
			// local up, which does not spin because isUnlocked is false.
			if(myMission != null && reward3DModel == null && myMission.beltItemReward != null && myMission.beltItemReward.missionsMenuResource != string.Empty){
				reward3DModel = Instantiate(Resources.Load(myMission.beltItemReward.missionsMenuResource) as GameObject) as GameObject;
				reward3DModel.transform.parent = transform;
				reward3DModel.transform.localScale = myMission.beltItemReward.missionsMenuScale * Vector3.one;
				reward3DModel.transform.localPosition = new Vector3(20, -5.5f, -161.2f);
				reward3DModel.renderer.material = blackSilhouette;
				reward3DModel.transform.localEulerAngles = new Vector3(315, 0, 0);
				reward3DModel.transform.localRotation *= Quaternion.AngleAxis(315, Vector3.up);
			}
		}

		// The spin scales with frame time; at a rotateRate of 100 and a 0.02 s frame the model
		// turns 2 degrees.
		if (reward3DModel != null && isUnlocked)
			reward3DModel.transform.localRotation *= Quaternion.AngleAxis(Time.deltaTime * rotateRate, Vector3.up);
	}

	/// <summary>
	/// Fills the shared detail panel in one of three modes (base item, completed mission or locked
	/// mission), then points the panel back at this cell and shows it.
	/// </summary>
	public void showDetailPanel(){
		if(myMission == null && !isBaseItem){
			GetMission();
			detailPanel.myGalleryItem = this;
		}

		if(isBaseItem){
			// The preview is drawn at 1.35 times the gallery scale.
			detailPanel.setMyPreviewModel(myBeltItem.missionsMenuResource, myBeltItem.missionsMenuScale * 1.35f);
			
			nameLabel.text = Language.Get(myBeltItem.itemName, "BeltItems");
			descriptionLabel.text = Language.Get(myBeltItem.itemName + "_Desc", "BeltItems");
			missionDescriptionLabel.text = string.Empty;
			missionDescriptionLabel.UpdateNGUIText();
			
			progressBar.gameObject.SetActive(false);
			missionProgressLabel.text = string.Empty;
			
			string pointsDisplay = Language.Get("X_POINTS");
			// Puts the point value into the localised template where {X} appears; a value of 250
			// yields that template with 250 in place of {X}.
			pointsDisplay = pointsDisplay.Replace("{X}", myBeltItem.pointValue + string.Empty);
			detailPanel.pointsLabel.text = pointsDisplay;
			detailPanel.multiplierValueLabel.text = "+0.1";
			
			NGUITools.SetActive(fastUnlockButton.gameObject, false);
		}
		else if(myMission.isComplete){
			detailPanel.setMyPreviewModel(myMission.beltItemReward.missionsMenuResource, myMission.beltItemReward.missionsMenuScale * 1.35f);

			nameLabel.text = Language.Get(myMission.beltItemReward.itemName, "BeltItems");
			descriptionLabel.text = Language.Get(myMission.beltItemReward.itemName + "_Desc", "BeltItems");
			missionDescriptionLabel.text = string.Empty;
			missionDescriptionLabel.UpdateNGUIText();

			progressBar.gameObject.SetActive(true);
			progressBar.value = 1;

			string pointsDisplay = Language.Get("X_POINTS");
			pointsDisplay = pointsDisplay.Replace("{X}", myMission.beltItemReward.pointValue + string.Empty);
			detailPanel.pointsLabel.text = pointsDisplay;

			detailPanel.multiplierValueLabel.text = "+" + myMission.multiplierIncreaseReward.ToString();
			
			missionProgressLabel.text = Language.Get("MISSION_COMPLETE");
			
			NGUITools.SetActive(fastUnlockButton.gameObject, false);
		}
		else{
			detailPanel.destroyPreviewModel();

			int currentCount = StatTracking.GetStat (myMission.missionKey);
			// The float casts avoid integer division; for example, 3 of 10 gives 0.3 and not 0.
			float percentComplete = (float)currentCount / (float)myMission.count;
			
			//enable progress bar, if isn't
			progressBar.gameObject.SetActive(true);
			
			//set progress bar equal to percent complete
			progressBar.value = percentComplete;
			
			missionProgressLabel.text = currentCount + "/" + myMission.count;
			
			detailPanel.pointsLabel.text = string.Empty;

			// A locked reward is previewed in the silhouette material, and its name and multiplier
			// both show the question-mark text.
			detailPanel.setMyPreviewModel(myMission.beltItemReward.missionsMenuResource, myMission.beltItemReward.missionsMenuScale * 1.35f, blackSilhouette);

			nameLabel.text = Language.Get("QUESTION_MARKS");
			detailPanel.multiplierValueLabel.text = nameLabel.text;
			
			descriptionLabel.text = Language.Get("COMPLETE_MISSION_TO_FIND_OUT_MORE");
			
			missionDescriptionLabel.text = Language.Get(myMission.description, "Missions");
			
			MissionCollection myMissions = GameObject.Find("MissionCollection").GetComponent<MissionCollection>();
			if(myMissions != null){
				int currentIndex = myMissions.currentMissionIndex;
				// A fast unlock is offered only for positions up to and including
				// currentMissionIndex; later missions hide the button.
				if(positionNumber <= currentIndex){
					NGUITools.SetActive(fastUnlockButton.gameObject, true);
					fastUnlockPriceLabel.text = myMission.fastUnlockPrice.ToString();
				}
				else{
					Debug.Log("Fast Unlock Ineligible");
					NGUITools.SetActive(fastUnlockButton.gameObject, false);
				}
			}
			else{
				Debug.Log ("No mission collection object found!");
			}
		}
		
		// myBeltItem is set for base items and by GetMission whenever the mission has a reward, so
		// the else branch runs only when neither set it.
		if(myBeltItem != null){
			rarityLabel.text = myBeltItem.GetRarityAsString();
		}
		else{
			rarityLabel.text = myMission.beltItemReward.GetRarityAsString();
		}

		detailPanel.myGalleryItem = this;
		
		NGUITools.SetActive(detailPanel.gameObject, true);
	}

	public void hideDetailPanel(){
		NGUITools.SetActive(detailPanel.gameObject, false);

		detailPanel.destroyPreviewModel();
	}

	public void FastUnlock(){
		if(myMission == null){
			Debug.Log ("Mission is null, lets get it.");
			GetMission();
		}

		// The hammer balance is read from PlayerPrefs and written through CloudAccess; for
		// example, 50 hammers and a price of 20 leave 30. A short balance opens the cash dialog
		// instead and changes nothing.
		if(PlayerPrefs.GetInt("NumHammers", 0) >= myMission.fastUnlockPrice){
			CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") - myMission.fastUnlockPrice);
			// Setting this lets the next Update swap the silhouette for the coloured, spinning
			// model.
			myMission.isComplete = true; //fast unlock

			Debug.Log ("SETTING NUMCOMPLETED MISSION TO : " + (PlayerPrefs.GetInt("NumCompletedMission") + 1));

			CloudAccess.SetInt("NumCompletedMission", PlayerPrefs.GetInt("NumCompletedMission") + 1);

			GameObject.Find("MissionCollection").GetComponent<MissionCollection>().AwardMultiplierPrize();
			GameObject.Find("MissionCollection").GetComponent<MissionCollection>().UpdateCompletedIndex();

			// Redraws the panel in completed mode, after which StoreManager refreshes its labels
			// to show the new hammer count.
			showDetailPanel();
			
			//Update Label
			GameObject.Find("MainMenuPanel").GetComponent<StoreManager>().UpdateLabels();
		}
		else{
			GameObject.Find("MainMenuPanel").GetComponent<UIControls>().OpenCashDialog();
		}
	}


	//This appears to no longer rely on the indicies of GalleryItems but rather an array of Missions 
	//and/or BeltItemRewards
	public void GetMission(){
		// Resets to locked and discards the current model before loading, so a reused cell keeps
		// no model from its previous mission.
		isUnlocked = false;

		if (reward3DModel != null){
			DestroyImmediate(reward3DModel);
		}

		MissionCollection missionCollection = GameObject.Find("MissionCollection").GetComponent<MissionCollection>();
		
		// An out-of-range positionNumber only logs, and myMission and myBeltItem keep their
		// previous values.
		if(positionNumber < missionCollection.missionList.Length){
			myMission = missionCollection.missionList[positionNumber];
			
			if(myMission.beltItemReward != null){
				myBeltItem = myMission.beltItemReward;
				
				// Only completed missions get a model here; incomplete ones get their silhouette
				// from Update.
				if(myMission.isComplete){
					if(myBeltItem.missionsMenuResource != string.Empty){
						reward3DModel = Instantiate(Resources.Load(myBeltItem.missionsMenuResource) as GameObject) as GameObject;
						reward3DModel.transform.parent = transform;
						reward3DModel.transform.localScale = myBeltItem.missionsMenuScale * Vector3.one;
						reward3DModel.transform.localPosition = new Vector3(-.1132227f, -5.5f, -161.2f);
						reward3DModel.transform.localEulerAngles = new Vector3(315, 0, 0);
					}
				}
			}
		}
		else{
			Debug.Log ("Uh oh, can't find my mission object!!!!! OH NOES!");
		}
	}
}
