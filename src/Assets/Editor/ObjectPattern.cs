using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (BoxCollider))]	// So the editor can tell us when it's reset
[ExecuteInEditMode]
public class ObjectPattern : MonoBehaviour {

	//-------- Object management ---------
	//structure constants
	const float objectRadius = 0.3f; //bounds of an object
	const float maxPatternLength = 32.0f; //arbitrary cap on length
	
	//structures for data
	
	//overall info for a pattern
	
	private List<ObjectInfo> COs = new List<ObjectInfo>();
	public ObjectInfo[] usableCOs;
	public int selectedOI = -1;
	
	
	//subdata structure, with config values
	[System.Serializable]
	public class ObjectInfo
	{	
		//position among the grid lines
		public int typeSlot;
		//position along the whole object
		public Vector2 patternPos;
	}
	// Internal information
	private BoxCollider box;
	private Vector3 baseSize = new Vector3(2,0,2);
	public Vector3 storedSize;
	
	//any "info" vars are things we want to know, and therefore will update in the editor
	//first of these is basic info, the availible object pool
	
	//second is pattern difficulty and availible flip types
	
	//ops
	[System.Serializable]
	public enum PatternDifficulty
	{
		VeryEasy,
		Easy,
		Medium,
		Hard,
		VeryHard,
		Coins,
		Rare
	}
	public PatternDifficulty difficulty = PatternDifficulty.Easy;
	//distributes over a bell curve
	public int weight = 1; //determined by floor++
	
	[System.Serializable]
	public enum PatternFlip
	{
		RandomFlip,
		ForceNone,
		ForceFlip,
	}
	public PatternFlip flipX = PatternFlip.RandomFlip;
	public PatternFlip flipY = PatternFlip.RandomFlip;
	public float posInGen = 0;
	
	void Init()
	{
		//objdata doesn't really get stored via inspector on newly made things
		box = GetComponent<BoxCollider>();
		
		if (usableCOs == null)
			usableCOs = new ObjectInfo[0];
		
		// COs is private and not serialized, so it starts empty after a reload. Refill it from the
		// serialized array whenever the counts disagree. Both hold the same ObjectInfo references.
		if(COs.Count != usableCOs.Length){
			COs.Clear();
			COs = new List<ObjectInfo>(usableCOs.Length);
			for (int i = 0; i < usableCOs.Length; i++)
			{
				COs.Add(usableCOs[i]);
			}
		}
	}
	
	void Update()
	{
		if(box == null || COs.Count != usableCOs.Length) {
			Init();
		}
		
		//check y, first it needs to be correct,
		Vector3 currentSize = box.size;

		// Worked clamp: a box edited to (5, 1, 40) becomes (2, 0, 32); a z of 0.1 becomes 0.3.
		if (box.size.y != baseSize.y)
		{
			currentSize.y = baseSize.y;
		}
		//then check x
		if (box.size.x != baseSize.x)
		{
			currentSize.x = baseSize.x;
		}

		//clamp for z, because this is the part that should get modified
		if (box.size.z < objectRadius){
			currentSize.z = objectRadius;
		} else if (box.size.z > maxPatternLength) {
			currentSize.z = maxPatternLength;
		}
		
		// Stored so IsGenOver reads the clamped length without touching the collider.
		storedSize = currentSize;
		//and apply
		box.size = currentSize;
	}
	public bool IsGenOver()
	{
		// Compares against half the stored length. Example: z = 8 means it is over once posInGen
		// exceeds 4.
		return (posInGen > storedSize.z/2);
	}
	void OnDrawGizmos() {
		if(box == null){
			Init();
		}
		
		
		Gizmos.color = Color.gray;
		
		// Grid lines are spaced one objectRadius apart. Across the fixed width of 2 that gives
		// lines at 0, 0.3 … 1.8, seven in all.
		for(float i = box.bounds.min.x; i < box.bounds.min.x + box.size.x; i+= objectRadius)
		{
			Vector3 start = new Vector3(i, transform.position.y, box.bounds.min.z);
			Vector3 end = new Vector3(i, transform.position.y, box.bounds.max.z);
			Gizmos.DrawLine(start, end);
		}
		
		for(float i = box.bounds.min.z; i < box.bounds.min.z + box.size.z; i+= objectRadius)
		{
			Vector3 start = new Vector3(box.bounds.min.x, transform.position.y, i);
			Vector3 end = new Vector3(box.bounds.max.x, transform.position.y, i);
			Gizmos.DrawLine(start, end);
		}
		
		if (usableCOs != null)
		{
			for(int i = 0; i < usableCOs.Length; i++)
			{
				// Slots outside 0–10 keep whichever colour was set last.
				switch(usableCOs[i].typeSlot)
				{
				case 0:
					Gizmos.color = Color.red;
					break;
				case 1:
					Gizmos.color = Color.blue;
					break;
				case 2:
					Gizmos.color = Color.green;
					break;
				case 3:
					Gizmos.color = Color.magenta;
					break;
				case 4:
					Gizmos.color = Color.cyan;
					break;
				case 5:
					Gizmos.color = Color.yellow;
					break;
				case 6:
					Gizmos.color = Color.black;
					break;
				case 7:
					Gizmos.color = Color.white;
					break;
				case 8:
					Gizmos.color = Color.gray;
					break;
				case 9:
					Gizmos.color = new Color(1,0.5f,0.0f);
					break;
				case 10:
					Gizmos.color = new Color(0.75f,0.75f,1.0f);
					break;
				}
				if (selectedOI == i)
				{
					// Adding gray brightens the selected object's colour.
					Gizmos.color += Color.gray;
				}
				// Stored y is scaled back up by the length factor, and pattern y maps to world z.
				// Example: z = 8 over a base of 2 gives a factor of 4, so a stored 0.5 is drawn at
				// 2.0.
				Vector3 drawPos = new Vector3(usableCOs[i].patternPos.x, 0, usableCOs[i].patternPos.y * (box.size.z/baseSize.z));
				Gizmos.DrawWireSphere(transform.position + drawPos, objectRadius);
			}
		}
	}
	
	public int GetTotalItemTypesUsed()
	{
		// Only slots 0–5 are counted. Slots 6–10 are skipped below, and any other slot would index
		// outside this array.
		bool[] itemsUsed = new bool[6];
		for(int i = 0; i < itemsUsed.Length; i++)
		{
			itemsUsed[i] = false;
		}
		foreach(ObjectInfo oi in usableCOs)
		{
			//need to add one more here when changing arcade mode item stuff.
			//types 6 to 10 don't count
			if (oi.typeSlot == 6 || oi.typeSlot == 7 || oi.typeSlot == 8 || oi.typeSlot == 9 || oi.typeSlot == 10)
				continue;
			
			itemsUsed[oi.typeSlot] = true;
		}
		int count = 0;
		//count from bools
		for(int i = 0; i < itemsUsed.Length; i++)
		{
			if (itemsUsed[i])
				count++;
		}
		
		return count;
	}

	public void AddObject(Vector2 inputPos, int type)
	{
		ObjectInfo newInfo = new ObjectInfo();
		newInfo.patternPos = inputPos;
		// Store y in base-length units. Example: input y 2.0 on a length-8 box is stored as 0.5.
		newInfo.patternPos.y /= (box.size.z/baseSize.z);
		newInfo.typeSlot = type;
		
		COs.Add(newInfo);
		usableCOs = COs.ToArray();
		
		// Passes the unscaled input because SelectObject does its own scaling. Ties go to the
		// later index, so the new object is selected.
		SelectObject(inputPos);
	}
	
	public ObjectInfo SelectObject(Vector2 inputPos)
	{
		inputPos.y /= (box.size.z/baseSize.z);
		//given an input position, see which info is closest
		ObjectInfo retInfo = null;
		
		// Only objects within objectRadius can match, and <= lets later ties win. On no match it
		// returns null and leaves selectedOI unchanged.
		float minDist = objectRadius;
		//compare distances
		for(int i = 0; i < COs.Count; i++)
		{
			Vector2 comparison = (COs[i].patternPos - inputPos);
			if (comparison.magnitude <= minDist)
			{
				//new min
				minDist = comparison.magnitude;
				retInfo = COs[i];
				selectedOI = i;
			}
		}
		return retInfo;
	}
	
	public void MoveObject(Vector2 inputPos)
	{
		// Needs a prior selection; -1 means none.
		if (selectedOI < 0)
			return;
		
		inputPos.y /= (box.size.z/baseSize.z);
		COs[selectedOI].patternPos = inputPos;
		
		usableCOs = COs.ToArray();
	}
	
	public void RemoveObject(Vector2 inputPos)
	{
		ObjectInfo selected = SelectObject(inputPos);
		
		// The selection is cleared even when nothing was in range. Remove(null) then removes
		// nothing.
		selectedOI = -1;
		
		COs.Remove(selected);
		usableCOs = COs.ToArray();
	}
	
	//called from a custom editor to know what to pass in
	//not checking for being null
	public ObjectInfo[] GetObjectInfo()
	{
		return usableCOs;
	}
}
