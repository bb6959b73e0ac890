using UnityEngine;

public class MB_Heart : MonoBehaviour {

	//access to flying prefab, UI camera, etc.
	public GameObject FloatingText;
	public HUDText myHUDText;
	public Camera UIcam;	
	//camera takes in Scene change, HUD needs to switch to loading camera, fade to burlap
	public UIController hudController;
	public Lives lives;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Activate(Vector3 boxPosition)
	{
		Vector3 ticketPosition = UIcam.ScreenPointToRay(Camera.main.WorldToScreenPoint(boxPosition)).origin;
		MasterAudio.PlaySoundAndForget("Mystery_Box_Explode_mhm");
		
		
		
		// Converts the box position into UI camera space so the added life appears to come from
		// the box.
		Vector3 lifeScreen = hudController.UICam.ScreenPointToRay(Camera.main.WorldToScreenPoint(boxPosition)).origin;
		lives.AddLife(lifeScreen);
	}
}
