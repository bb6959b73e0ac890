/*
 * Spawns items onto the conveyor by playing back ObjectPatterns as the belt moves. When no pattern
 * is active, Update waits out any lull, then selects one and picks its flips and a random type
 * mapping. Each later frame checkCurrentPattern spawns the points the belt has just reached and
 * clears the pattern at its end. SelectPattern chooses by tutorial step, by forced rare or coin
 * mode, or by weighted random among the current escalation's difficulties, which advance with belt
 * play time. ClearPattern keeps a two-entry history of recent patterns.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using Facebook;

public class Generator : MonoBehaviour {
	public Escalation escalation;
	private int currentEscalation;
	public GameObject patternCollection;
	private ObjectPattern[] patterns;
	public GameObject tutorialPatternCollection;
	public static bool doingTutorial;

	public GameObject[] stackedItems;
	public GameObject[] items;
	public int itemCount = 2;
	public float spawnWidth = 1f;
	private Vector3 spawnArea;
	private int currentPattern = -1;
	private bool flipX;
	private bool flipY;
	public ConveyorBelt belt;
	
	private bool debugText = false;
	public bool noTrash;

	/// <summary>
	/// While positive, only Coins patterns are chosen; when it counts down to zero the current
	/// pattern ends.
	/// </summary>
	public static float coinTimer;
	public static float coinBeltSpeed = 1f;
	private bool lastFrameMC;

	/// <summary>
	/// Turning this on abandons the current pattern on the next Update so a Rare one is chosen;
	/// ClearPattern turns it off.
	/// </summary>
	public static bool forceRareSpawn = false;
	private bool pauseGen = false;

	public TutorialUI tutUI;
	public UILabel gloveBombCountLabel;

	/// <summary>
	/// Maps a pattern's type slots 0 to 5 to indices into items; slots above 5 index items
	/// directly.
	/// </summary>
	private int[] typeSlots = new int[6];
	/// <summary>
	/// Oldest first; ClearPattern shifts it left and appends the pattern that ended.
	/// </summary>
	private int[] previousPatterns = new int[2];

	//Pattern Pause
	private float lullTime;
	private float lullTimer;
	private int lullCoinCount;
	
	// Use this for initialization
	void Start () {		
		SetPatternInfo();
		ConveyorObject.ClearTrashSizeTests();
	}
	
	void SetPatternInfo()
	{
		if (PlayerPrefs.GetInt("CompletedTutorial") == 1)
		{
			escalation = patternCollection.GetComponent<Escalation>();
			patterns = patternCollection.GetComponentsInChildren<ObjectPattern>(true);			
		}
		else
		{
			escalation = tutorialPatternCollection.GetComponent<Escalation>();
			patterns = tutorialPatternCollection.GetComponentsInChildren<ObjectPattern>(true);
			doingTutorial = true;			
		}
	}
	// Update is called once per frame
	void Update () {
		if (BoostSelector.instance.timeToBecomeVisible > 0 || pauseGen || Lives.isGameOver)
			return;

		if (items.Length > 0)
		{
			// Acts only on the frame forceRareSpawn turns on.
			if(lastFrameMC!=forceRareSpawn && forceRareSpawn)
			{
				for (int i = 0; i < previousPatterns.Length - 1; i++)
				previousPatterns[i] = previousPatterns[i + 1];
				
				previousPatterns[previousPatterns.Length - 1] = currentPattern;
				currentPattern = -1;
			}

			if (currentPattern == -1)
			{
				// Both values are offset by 0.5, so the wait equals the lull length, e.g. a length
				// of 2 gives lullTime 1.5 with the timer starting at -0.5.
				if (lullTimer < lullTime)
				{
					lullTimer+=Time.deltaTime;
					return;
				}

				currentPattern = SelectPattern();
				// Playback starts half the stored depth back, so points with the lowest depth
				// spawn first.
				patterns[currentPattern].posInGen = -(patterns[currentPattern].storedSize.z / 2f);

				switch (patterns[currentPattern].flipX)
				{
				    case ObjectPattern.PatternFlip.RandomFlip:
						flipX = Random.Range(0, 2) == 0;
						break;
					case ObjectPattern.PatternFlip.ForceFlip:
						flipX = true;
						break;
					case ObjectPattern.PatternFlip.ForceNone:
						flipX = false;
						break;
				}
				switch (patterns[currentPattern].flipY)
				{
				    case ObjectPattern.PatternFlip.RandomFlip:
						flipY = Random.Range(0, 2) == 0;
						break;
					case ObjectPattern.PatternFlip.ForceFlip:
						flipY = true;
						break;
					case ObjectPattern.PatternFlip.ForceNone:
						flipY = false;
						break;
				}
				    
				    
				    
				SelectTypes();
			}
			else
			{			
				checkCurrentPattern();
				
				// A tutorial step advances once its Tutorial preference counter reaches 3, and
				// passing the last escalation completes the tutorial.
				if(doingTutorial && PlayerPrefs.GetInt("Tutorial"+currentEscalation) >= 3)
				{
					currentEscalation++;
					if(currentEscalation >= escalation.escalations.Length)
						CompleteTutorial();
				}
			}
			lastFrameMC = forceRareSpawn;
		}
	}

	public void checkCurrentPattern(){
		ObjectPattern pattern = patterns[currentPattern];
		spawnArea = pattern.storedSize;
		
		// The playback window advances by the distance the belt moves this frame.
		float posIncrease = Time.deltaTime * belt.GetSpeed();
		
		for(int i = 0; i < pattern.usableCOs.Length; i++)
		{
			ObjectPattern.ObjectInfo point = pattern.usableCOs[i];
			// Pattern x spans the belt and pattern y becomes depth z, each optionally mirrored,
			// then halved and scaled; e.g. x 1 flipped with stored width 4 and spawnWidth 1 lands
			// at -2.
			Vector3 point3D = new Vector3(flipX? point.patternPos.x * -1 : point.patternPos.x, 0, flipY? point.patternPos.y * -1: point.patternPos.y);
			point3D = point3D * .5f;
			point3D.x = point3D.x * spawnArea.x * spawnWidth;
			point3D.y = point3D.y * spawnArea.y;
			point3D.z = point3D.z * spawnArea.z;
			
			Quaternion rot = belt.transform.rotation;
			rot = rot * Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up);
				     	
			// Each point spawns once, in the frame whose window [posInGen, posInGen + posIncrease)
			// contains its depth.
			if(point3D.z >= pattern.posInGen && point3D.z < pattern.posInGen + posIncrease)
			{
				// Only the depth past the window start remains, so items appear at the generator
				// instead of at their full pattern depth.
				point3D.z = point3D.z - pattern.posInGen;
				GameObject tmp;
				Vector3 itemSpawnPoint = transform.position + point3D;
				RaycastHit hit;
				// The downward ray starts where the belt will carry the point this frame; a hit on
				// the ConveyorBelt object places the item just above its surface.
				if(Physics.Raycast(itemSpawnPoint + (belt.GetVelocity() * Time.deltaTime), Vector3.down, out hit, 100f, 1 << LayerMask.NameToLayer("Default"))){
					if(hit.transform.name == "ConveyorBelt"){
						itemSpawnPoint = hit.point + Vector3.up* 0.51f;// offset from ground
					}
				}
				// Fixed-item slots above 5 are not spawned during a head start.
				if(point.typeSlot > 5 && ConveyorBelt.headStartOn){
					continue;
				}else{
					tmp = (GameObject)Object.Instantiate(items[point.typeSlot > 5? point.typeSlot : typeSlots[point.typeSlot]], itemSpawnPoint, rot);
					
					tmp.transform.parent = transform;
				}
			}	
		}
		
		pattern.posInGen += posIncrease;
		if (pattern.IsGenOver())
	    {
	    	// A lull follows a finished pattern only outside coin mode, head start and the
	    	// tutorial.
	    	if(coinTimer <= 0 && !ConveyorBelt.headStartOn && !doingTutorial)
	    	{
	    		lullTime = SwrveResource.LULL_TIME_PATTERN - .5f;
				lullTimer = -.5f;
				lullCoinCount = 0;
			}
			
	   		ClearPattern();
		}
		
		if (coinTimer > 0)
		{
			coinTimer -= Time.deltaTime;
			if (coinTimer <= 0)
				ClearPattern();
		}
	}
	
	public void Pause()
	{
		pauseGen = true;
	}
	
	public void Resume()
	{
		pauseGen = false;
	}
	
	/// <summary>
	/// Ends the current pattern at once so the next selection is a coin pattern.
	/// </summary>
	public void SetCoins(float time, float beltSpeed)
	{
		ClearPattern();
		
		coinTimer = time;
		coinBeltSpeed = beltSpeed;
	}

	public void ClearPattern()
	{
		if (forceRareSpawn)
			forceRareSpawn = false;
		
		for (int i = 0; i < previousPatterns.Length - 1; i++)
			previousPatterns[i] = previousPatterns[i + 1];
		
		previousPatterns[previousPatterns.Length - 1] = currentPattern;
		currentPattern = -1;
	}
	
	public void SetNoTrash()
	{
		noTrash = true;
	}
	
	private int SelectPattern()
	{
		if(doingTutorial)
		{
			switch(currentEscalation)
			{
			case 0:
				SwrveMachine.singleton.SendEvent(SwrveEvent.TUTORIAL_START);

				tutUI.displayTutorial(Language.Get("SORTING", "Tutorial"), 0, 0, 0);
				
				PlayerPrefs.SetInt("Tutorial0", 0);
				break;
			case 1:
				SwrveMachine.singleton.SendEvent(SwrveEvent.TUTORIAL_STEP_SORTING);

				tutUI.displayTutorial(Language.Get("COMBO", "Tutorial"), 0, 1, 0);
				
				PlayerPrefs.SetInt("Tutorial1", 0);
				break;
			case 2:
				SwrveMachine.singleton.SendEvent(SwrveEvent.TUTORIAL_STEP_COMBO);

				CloudAccess.SetInt("NumGloveBombs", 3);
				gloveBombCountLabel.text = "3";
				tutUI.displayTutorial(Language.Get("POWERGLOVE", "Tutorial"), 0, 2, 0);	
				
				PlayerPrefs.SetInt("Tutorial2", 0);
				break;	
			}
			
			for (int i = 0; i < patterns.Length; i++)
			{
				// A tutorial step plays the first pattern whose difficulty matches the step's
				// first difficulty, or pattern 0 if none does.
				if (patterns[i].difficulty == escalation.escalations[currentEscalation].difficulties[0])
				{
					return i;
				}
			}
			
			return 0;
		}
		else
		{
			System.Collections.Generic.List<int> possiblePatterns = new System.Collections.Generic.List<int>();
			
			//Load all possible patterns into a list
			if(escalation.escalations[currentEscalation].time < belt.totalGameTime)
			{
				currentEscalation++;
				lullTime = SwrveResource.LULL_TIME_DIFFICULTY - .5f;
				lullTimer = -.5f;
				lullCoinCount = 0;
			}
			
			if (currentEscalation >= escalation.escalations.Length)
				currentEscalation = escalation.escalations.Length - 1; //Stay at current escalation if beyond last one specified
			
			for (int i = 0; i < patterns.Length; i++)
			{
				if (forceRareSpawn)
				{
					if (patterns[i].difficulty  == ObjectPattern.PatternDifficulty.Rare)
						possiblePatterns.Add(i);
				}
				else if (coinTimer > 0)
				{
					if (patterns[i].difficulty == ObjectPattern.PatternDifficulty.Coins)
						possiblePatterns.Add(i);
				}
				else
				{
					// A pattern is added once per matching difficulty entry, so repeated entries
					// raise its chance.
					for (int j = 0; j < escalation.escalations[currentEscalation].difficulties.Length; j++)
					{
						if (patterns[i].difficulty == escalation.escalations[currentEscalation].difficulties[j])
						{
							foreach (int tmp in previousPatterns)
							{
								if (tmp == i)
									break;
							}
							
							possiblePatterns.Add(i);
						}
					}
				}
			}
			
			//Calculate total weight and setup thresholds for selecting the pattern
			int[] thresholds = new int[possiblePatterns.Count];
			int totalWeight = 0;
			
			// Weights 3, 1 and 2 give thresholds 3, 4 and 6; a roll of 3 falls in [3, 4) and
			// selects the second candidate.
			for (int i = 0; i < possiblePatterns.Count; i++)
			{
				totalWeight += patterns[possiblePatterns[i]].weight;
				thresholds[i] = totalWeight;
			}
			
			
			int roll = Random.Range(0, totalWeight);
			int lowThreshold = 0;
			for (int i = 0; i < possiblePatterns.Count; i++)
			{
				if (roll >= lowThreshold && roll < thresholds[i])
					return possiblePatterns[i];
				
				lowThreshold = thresholds[i];
			}
			
			// Reached when there are no candidates, so pattern 0 is used.
			return 0;
		}
	}

	/// <summary>
	/// Leaves tutorial mode, resets the escalation to its first level, records completion and
	/// reloads the pattern set.
	/// </summary>
	public void CompleteTutorial(){
		doingTutorial = false;
		StatTracking.JustClearMissionStats();
		currentEscalation = 0;
		
		belt.SetPostTutorial();
		CloudAccess.SetInt("CompletedTutorial", 1);
		
		SetPatternInfo();
	}

	void SelectTypes()
	{
		//initialize types
		if(doingTutorial)
		{
			// Slot i maps to item type i, up to itemCount slots.
			for(int i = 0; i < typeSlots.Length && i < itemCount; i++)
			{
				typeSlots[i] = i;
			}
			return;
		}
		
			
		//slots that only can be on or off exist in indicies 6,7,8
		int[] itemTypesUsed = new int[itemCount];
		int totalItems = patterns[currentPattern].GetTotalItemTypesUsed();
		// Caps each type's use across the slots, e.g. 5 item types with itemCount 2 allows each
		// type up to 3 slots.
		int maxOccurances = (totalItems <= itemCount)? 1 : Mathf.CeilToInt((float)totalItems / (float)itemCount);
		
		for(int i = 0; i < typeSlots.Length; i++)
		{
			// Starts at a random type and probes forward, wrapping, for one under its cap; if all
			// are full, tmp has wrapped back to its start and that type is used.
			int tmp = Random.Range(0, itemCount);
			for(int j = 0; j < itemCount; j++)
			{
				typeSlots[i] = -1;
				if(itemTypesUsed[tmp] < maxOccurances)
				{
					itemTypesUsed[tmp]++;
					typeSlots[i] = tmp;
					break;
				}
				tmp = (tmp + 1) % itemCount;
			}
			if(typeSlots[i] == -1)
				typeSlots[i] = tmp;
		}
	}

	public int GetRandomType()
	{
		return Random.Range(0, itemCount);
	}

	public void ReplaceObject(Transform inputObject, int type)
	{
		// An object already of the wanted type is kept; otherwise it becomes a fresh items[type]
		// half a unit higher with the same rotation, parented to the generator.
		if (inputObject.CompareTag(items[type].tag))
			return;
		
		Destroy(inputObject.gameObject);
		
		GameObject tmp;
		
		tmp = (GameObject)Object.Instantiate(items[type], inputObject.position + (Vector3.up * 0.5f), inputObject.rotation); 
		
		tmp.transform.parent = transform;
	}

	public void ReplaceObjectStacked(Transform inputObject, int type)
	{
		// Same as ReplaceObject, using the stacked prefab.
		if (inputObject.CompareTag(stackedItems[type].tag))
			return;
		
		Destroy(inputObject.gameObject);
		
		GameObject tmp;
		
		tmp = (GameObject)Object.Instantiate(stackedItems[type], inputObject.position + (Vector3.up * 0.5f), inputObject.rotation);
		
		tmp.transform.parent = transform;
	}
	
	public void ReplaceWithStack(Transform inputObject)
	{
		
		int type = 0;
		// The type is found by matching tags against items, defaulting to 0 when none match, and
		// the same index picks from stackedItems.
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].tag == inputObject.tag)
			{
				type = i;
				break;
			}
		}
		
		Destroy(inputObject.gameObject);

		GameObject leObj;

		leObj = (GameObject)Object.Instantiate(stackedItems[type], inputObject.position + (Vector3.up * 0.5f), inputObject.rotation);
		
		leObj.transform.parent = transform;
		
		// One of four material sounds plays by tag; other tags play none.
		if (leObj.tag == "Metal")
		{
			MasterAudio.PlaySoundAndForget("Flash_Bundle_Aluminum_Object_mhm", 1f);
		}
		else if (leObj.tag == "Plastic")
		{
			MasterAudio.PlaySoundAndForget("Flash_Bundle_Plastic_Object_mhm", 1f);
		}
		else if (leObj.tag == "Paper")
		{
			MasterAudio.PlaySoundAndForget("Flash_Bundle_Paper_Object_mhm", 1f);
		}
		else if (leObj.tag == "Glass")
		{
			MasterAudio.PlaySoundAndForget("Flash_Bundle_Glass_Object_mhm", 1f);
		}
		
	}

	void OnDrawGizmosSelected() {
        // Draws a box twice the last played pattern's stored size around the generator.
        Gizmos.DrawWireCube(transform.position, spawnArea*2);
    }
}
