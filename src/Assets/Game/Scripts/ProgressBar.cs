using UnityEngine;

// A bar that fills and empties: plugin charge, combo charge and bin suction time.
public class ProgressBar : MonoBehaviour {

	public float fill;

	public void AddToFill(float amount){
		SetFill(fill + amount);
	}

	public void SubtractFromFill(float amount){
		SetFill(fill - amount);
	}

	public void SetFill(float amount){
		fill = Mathf.Max(0, amount);
	}

	public bool IsEmpty(){
		return fill <= 0;
	}
}
