/*
 * Cracks the ice on a conveyor item when a touch is released over it; the parent ConveyorObject
 * loses its ice only if the release ray still hits the Ice layer, so dragging off cancels.
 */
using UnityEngine;
using DarkTonic.MasterAudio; 

public class Ice : Touchable {
	[System.NonSerialized]
	public ConveyorObject connectedCO;
	
	void Start () {
		connectedCO = transform.parent.GetComponent<ConveyorObject>();
	}

	void Update () {
	
	}
	
	public override void UpdateFromInput(Touchable.UpdateInfo inputInfo){
		switch(inputInfo.tp){
			case (TouchPhase.Ended):
			case (TouchPhase.Canceled):
				if(Physics.Raycast(inputInfo.ray, Camera.main.farClipPlane, 1 << LayerMask.NameToLayer("Ice"))){
					StatTracking.AddStat("CrackIceManually");
					MasterAudio.PlaySoundAndForget("Ice_Cube_Break_mhm", 1.0f);
					connectedCO.RemoveIce();
				}
				break;
		}
	}
}
