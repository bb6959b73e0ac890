/*
 * Collider used by the levitator. While PE_Levitate has it switched on, it makes each entering
 * conveyor object that is neither grabbed nor already levitating float for 40% of the remaining
 * time.
 */
using UnityEngine;

public class PE_Levitate_Supplemental : MonoBehaviour
{


    public bool turnedOn;
    public float timeLeft;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter(Collider other)
    {

        if (turnedOn)
        {


            ConveyorObject co = other.GetComponent<ConveyorObject>();

            if (co != null)
            {

                if (!co.IsGrabbed() && !co.isLevitating())
                {
                    // For example, with timeLeft 5 the object is passed 5 × 0.4 = 2.
                    co.SetLevitate(timeLeft * .4f);

                    MasterAudio.PlaySoundAndForget("Levitator Object Grab");
                }
            }
        }
    }
}
