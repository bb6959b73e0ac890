/*
 * Routes touches, or the mouse as finger 0 in the editor, to Touchable components. On Began a
 * finger binds to the Touchable hit on the first listed layer that the ray hits. While it moves, a
 * binding whose layer allows it passes to a newly hit Touchable, which gets a synthetic Began.
 * Every phase of a bound finger is forwarded with its hold time, and Ended or Canceled unbinds it.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
	
	
	[System.Serializable]
	public class TouchableLayer{
		public string layer;
		/// <summary>
		/// When true, a finger that began on this layer may be handed to another Touchable it moves
		/// over.
		/// </summary>
		public bool checkForControl;
		
		public TouchableLayer(){}
	}
	
	public TouchableLayer[] touchableLayers;
	public float tapTime = .2f;
	
	/// <summary>
	/// Per-finger state indexed by fingerId: capturing layer name, whether bound, whether control
	/// may move, and seconds held.
	/// </summary>
	private class FingerAction{
		public string name;
		public bool touching;
		public bool checkForControl;
		public float time;
		public FingerAction(){}
	}
	private TouchPhase mouseTP = TouchPhase.Canceled;
	private Vector3 mouseLastPos = Vector3.zero;
	private System.Collections.Generic.List<FingerAction> fActions = new System.Collections.Generic.List<FingerAction>();
	/// <summary>
	/// The Touchable bound to each finger; fingerIds must stay below 11.
	/// </summary>
	private Touchable[] touchable = new Touchable[11];
	
	
	// Use this for initialization
	void Start () {
		fActions.Add(new FingerAction());
	}
	
	// Update is called once per frame
	void Update () {
		
		// Input is ignored while time is effectively stopped, such as when paused.
		if(Time.timeScale < 0.0001){
			return;
		}
		
	    if (Application.isEditor)
	    {
	        SimulateTouchPhase();
	    }
		else
		{
		    foreach (Touch t in Input.touches)
	        {
	            UpdateFromPhaseAndPosition(t.fingerId, t.phase, t.position);
	        }
		}
		
	}
	
	private void SimulateTouchPhase()
    {
        // A press from idle begins; a release from any active phase ends; otherwise an active
        // press is Stationary or Moved depending on whether the cursor moved since last frame.
        if (Input.GetMouseButtonDown(0) && (mouseTP == TouchPhase.Canceled || mouseTP == TouchPhase.Ended))
        {
            mouseTP = TouchPhase.Began;
            mouseLastPos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0) && (mouseTP == TouchPhase.Began || mouseTP == TouchPhase.Moved || mouseTP == TouchPhase.Stationary))
        {
            mouseTP = TouchPhase.Ended;
            mouseLastPos = Vector3.zero;
        }
        else if (mouseLastPos == Input.mousePosition && (mouseTP == TouchPhase.Began || mouseTP == TouchPhase.Moved || mouseTP == TouchPhase.Stationary))
        {
            mouseTP = TouchPhase.Stationary;
        }
        else if (mouseLastPos != Input.mousePosition && (mouseTP == TouchPhase.Began || mouseTP == TouchPhase.Moved || mouseTP == TouchPhase.Stationary))
        {
            mouseTP = TouchPhase.Moved;
            mouseLastPos = Input.mousePosition;
        }

        // Sent every frame, so an idle mouse keeps repeating Ended or Canceled; these go nowhere
        // because the finger is no longer bound.
        UpdateFromPhaseAndPosition(0, mouseTP, Input.mousePosition);
    }
	
	private void UpdateFromPhaseAndPosition(int touchID, TouchPhase tp, Vector3 pos){
		// Grows lazily so any fingerId can index it.
		while(touchID+1 > fActions.Count){
			fActions.Add(new FingerAction());
		}
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		
		switch(tp){
			case TouchPhase.Began:
			if(!fActions[touchID].touching){
				// The layer list is a priority order: the first layer whose ray hits wins and the
				// loop stops.
				for(int i = 0; i < touchableLayers.Length; i++){
					if(Physics.Raycast(ray, out hit, Camera.main.farClipPlane, 1 << LayerMask.NameToLayer(touchableLayers[i].layer))){
						touchable[touchID] = hit.transform.GetComponent<Touchable>();
						if(touchable[touchID] == null){
							// Falls back to the parent when the hit object has no Touchable.
							touchable[touchID] = hit.transform.parent.GetComponent<Touchable>();
						}
						fActions[touchID].name = touchableLayers[i].layer;
						fActions[touchID].touching = true;
						fActions[touchID].time = 0;
						fActions[touchID].checkForControl = touchableLayers[i].checkForControl;
						break;
					}
				}
			}
			break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				// Hold time grows only on Moved and Stationary frames.
				fActions[touchID].time+=Time.deltaTime;
				if(fActions[touchID].touching && fActions[touchID].checkForControl){
					for(int i = 0; i < touchableLayers.Length; i++){
						if(Physics.Raycast(ray, out hit, Camera.main.farClipPlane, 1 << LayerMask.NameToLayer(touchableLayers[i].layer))){
							Touchable tmpTouchable = hit.transform.GetComponent<Touchable>();
							if(tmpTouchable == null){
								tmpTouchable = hit.transform.parent.GetComponent<Touchable>();
							}
							// Only a different, non-null Touchable takes over, and its layer
							// decides whether control may move again.
							if(tmpTouchable != null && tmpTouchable != touchable[touchID]){
								touchable[touchID] = tmpTouchable;
								touchable[touchID].UpdateFromInput(new Touchable.UpdateInfo(TouchPhase.Began, ray, fActions[touchID].time, touchID));
								
								fActions[touchID].checkForControl = touchableLayers[i].checkForControl;
							}
							// The first layer hit decides even when it yields the current
							// Touchable or none.
							break;
						}
					}
				}
			break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				//jump out
			break;
		}
		
		// Release resets the hold time and unbinds after the final phase is delivered.
		if(touchable[touchID] != null && fActions[touchID].touching){
			touchable[touchID].UpdateFromInput(new Touchable.UpdateInfo(tp, ray, fActions[touchID].time, touchID));
			if(tp == TouchPhase.Ended || tp == TouchPhase.Canceled){
				fActions[touchID].time = 0;
				fActions[touchID].touching = false;
			}
		}
	}
}
