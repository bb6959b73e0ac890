using UnityEngine;

//mark objects with this class if we want them to be receptive for touch events
public class Touchable : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Carries one input event for UpdateFromInput.
	/// </summary>
	public class UpdateInfo {
		public TouchPhase tp;
		public Ray ray;
		public float time;
		public int finger;

		public UpdateInfo(TouchPhase input_tp, Ray input_ray, float input_time, int input_finger) {
			tp = input_tp;
			ray = input_ray;
			time = input_time;
			finger = input_finger;
		}
	}

	/// <summary>
	/// The base version does nothing; subclasses override it to react to the phase, ray, time and
	/// finger of a touch.
	/// </summary>
	public virtual void UpdateFromInput(UpdateInfo inputInfo) {

	}
}
