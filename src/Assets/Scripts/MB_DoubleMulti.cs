/*
 * Turns a mystery-box hit into a score-doubling pickup. Start picks the doubling duration from the
 * stored upgrade level. Activate spawns a copy of the HUD icon at the box's screen spot, hands it
 * the score and duration through DestroyableSprite, and tweens it back onto the original icon.
 */
using UnityEngine;
using System.Collections;

public class MB_DoubleMulti : MonoBehaviour {

	//access to flying prefab, UI camera, etc.
	public GameObject FloatingText;
	public Camera UIcam;
	public Score score;

	public float scoreDoubleTime = 1.0f;
	
	public float[] timeUpgradeLevels;
	
	public UISprite doubleMultIcon;
	public UIController uiController;
	
	// Use this for initialization
	void Start () {
		// The stored level indexes timeUpgradeLevels; a level past the end is clamped to the last
		// entry, so level 5 with three entries uses index 2.
		int upgrade = PlayerPrefs.GetInt("DoubleMultiplierUpgrade", 0);
		
		if (upgrade >= timeUpgradeLevels.Length)
			upgrade = timeUpgradeLevels.Length - 1;
		
		scoreDoubleTime = timeUpgradeLevels[upgrade];
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Activate(Vector3 boxPosition)
	{
		//spawn a flying icon that effectively enables the upgrade
		//source for text injection
		Vector3 iconPosition = uiController.UICam.ScreenPointToRay(Camera.main.WorldToScreenPoint(boxPosition)).origin;
		MasterAudio.PlaySoundAndForget("Mystery_Box_Explode_mhm");
		MasterAudio.PlaySoundAndForget("Two_Times_Pickup_mhm");
		
		GameObject newIcon = NGUITools.AddChild(doubleMultIcon.gameObject.transform.parent.gameObject, doubleMultIcon.gameObject);
		newIcon.gameObject.SetActive(true);
		
		DestroyableSprite destroySprite = newIcon.GetComponent<DestroyableSprite>();
		destroySprite.score = score;
		destroySprite.timeToDoubleFor = scoreDoubleTime;
		destroySprite.startDoubleTime = true;
		
		newIcon.transform.localScale = Vector3.one * 2.0f;
		newIcon.transform.position = iconPosition;
		
		// Over 0.5 seconds the clone flies to the original icon while shrinking from scale 2 to
		// 0.5, then DestroyMe runs on it.
		Hashtable tween = new Hashtable();
		tween.Add("position", doubleMultIcon.transform.position);
		tween.Add("time", 0.5f);
		tween.Add("oncomplete", "DestroyMe");
		tween.Add("oncompletetarget", newIcon);
		iTween.MoveTo(newIcon, tween);
		iTween.ScaleTo(newIcon, Vector3.one * 0.5f, 0.5f);
	}
}
