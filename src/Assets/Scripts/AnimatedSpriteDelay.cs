using UnityEngine;

[RequireComponent(typeof(UISpriteAnimation))]
public class AnimatedSpriteDelay : MonoBehaviour {
	
	public int framesToPause;
	
	private int framesHeld;
	
	private UISpriteAnimation anim;
	
	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<UISpriteAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
		framesHeld++;
		// Restarts after the frame count plus framesToPause Update calls. For example, 8 frames
		// and 4 paused restarts every 12 updates.
		if(framesHeld >= framesToPause+anim.frames){
			anim.Reset();
			framesHeld = 0;
		}
	}
}
