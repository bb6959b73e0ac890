/*
 * Turns mouse clicks on listed colliders into ButtonAction messages, sent through the clicked
 * object and its children.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class Button : MonoBehaviour {
	Camera UIcam;
	public Collider[] buttons;
	// Use this for initialization
	void Start () {
		UIcam = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		// The raycast reaches only one unit from this camera, so a button farther away never
		// registers.
		if(Input.GetMouseButtonUp(0) && Physics.Raycast(UIcam.ScreenPointToRay(Input.mousePosition),out hit,1)){ 
			foreach(Collider button in buttons){			
				if(hit.collider == button){
					button.gameObject.BroadcastMessage("ButtonAction");
					break;
				}
			}
		}
	}
}
