/*
 * Grants one glove bomb or hammer from a mystery box. Activate raises the stored count named by
 * ItemRef, updates the matching HUD label and flies a copy of the HUD sprite from the box's screen
 * position into the original sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MB_Pickup : MonoBehaviour {

	//access to flying prefab, UI camera, etc.
	public GameObject FloatingText;
	public HUDText myHUDText;
	public Camera UIcam;
	public UILabel gloveBombCountLabel;
	public UILabel hammerCountLabel;
	public UISprite gloveBombSprite;
	public UISprite hammerSprite;
	static Dictionary<string, int> dt;
	
	public UIController uiController;
	
	public string ItemRef;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Activate(Vector3 boxPosition)
	{	
		// A missing key counts as zero, so the first pickup stores 1; the new value is written
		// through CloudAccess while the label shows oldValue + 1 directly.
		int oldValue = 0;
		
		if (PlayerPrefs.HasKey(ItemRef))
			oldValue = PlayerPrefs.GetInt(ItemRef);
		
		CloudAccess.SetInt(ItemRef, oldValue + 1);
		
		//source for text injection
		Vector3 pickupPosition = uiController.UICam.ScreenPointToRay(Camera.main.WorldToScreenPoint(boxPosition)).origin;
		// Only NumGloveBombs and NumHammers have visuals; any other ItemRef still gets its count
		// raised but shows no label, sprite or sound.
		switch(ItemRef)
		{
		case "NumGloveBombs":
			gloveBombCountLabel.text = (oldValue + 1).ToString();
			// The clone starts at triple size at the box's screen point, then over 0.4 seconds
			// moves onto the original sprite while scaling to 0.4, and DestroyMe runs on it.
			GameObject gloveBombObject = NGUITools.AddChild(gloveBombSprite.gameObject.transform.parent.gameObject, gloveBombSprite.gameObject);
			gloveBombObject.transform.position = pickupPosition;
			gloveBombObject.transform.localScale *=3;
			//New flying object, add tween
			Hashtable tween = new Hashtable();
			tween.Add("position", gloveBombSprite.transform.position);
			tween.Add("time", 0.4f);
			tween.Add("oncomplete","DestroyMe");
			tween.Add("oncompletetarget", gloveBombObject);
			iTween.MoveTo(gloveBombObject, tween);
			iTween.ScaleTo(gloveBombObject, Vector3.one*0.4f, 0.4f);
			MasterAudio.PlaySoundAndForget("Mystery_Box_Explode_mhm");
			MasterAudio.PlaySoundAndForget("Glove Pick Up mhm");
			break;
		case "NumHammers":
			hammerCountLabel.text = (oldValue + 1).ToString();
			GameObject hammerObject = NGUITools.AddChild(hammerSprite.gameObject.transform.parent.gameObject, hammerSprite.gameObject);
			hammerObject.transform.position = pickupPosition;
			hammerObject.transform.localScale *=3;
			//New flying object, add tween
			Hashtable tweenHammer = new Hashtable();
			tweenHammer.Add("position", hammerSprite.transform.position);
			tweenHammer.Add("time", 0.4f);
			tweenHammer.Add("oncomplete","DestroyMe");
			tweenHammer.Add("oncompletetarget", hammerObject);
			iTween.MoveTo(hammerObject, tweenHammer);
			iTween.ScaleTo(hammerObject, Vector3.one*0.4f, 0.4f);
			MasterAudio.PlaySoundAndForget("Mystery_Box_Explode_mhm");
			break;
		}
		
	}
}
