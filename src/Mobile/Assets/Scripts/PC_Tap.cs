/*
 * A push button. It sinks while a touch stays within reach of its press point and sends "Charge" 1
 * when the touch ends there. UpdateCharge only sets state (buttonDown, pressPoint, toFar). Update
 * eases the button model toward downPoint or upPoint every frame from that state.
 */
using UnityEngine;

public class PC_Tap : MonoBehaviour {

    public Transform button;
    public float buttonTime = 0.25f;
    /// <summary>
    /// These are local positions under the button's parent, because Update writes
    /// button.localPosition.
    /// </summary>
    public Vector3 upPoint, downPoint;

    private Vector3 pressPoint = Vector3.zero;
    private bool toFar = false;
    private bool buttonDown = false;

    private Vector3 buttonVelocity;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
        if(buttonDown)
        {
            // Both branches share one velocity, so reversing direction mid-travel keeps the
            // momentum SmoothDamp has built up.
            button.localPosition = Vector3.SmoothDamp(button.localPosition, downPoint, ref buttonVelocity, buttonTime);
        }
        else
        {
            button.localPosition = Vector3.SmoothDamp(button.localPosition, upPoint, ref buttonVelocity, buttonTime);
        }
	}


    public void GetPluginMessage(float charge)
    {
        if (charge < 1)
        {
            SendMessage("SetPluginMessage", "PUSH", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessage("SetPluginMessage", "TAP", SendMessageOptions.DontRequireReceiver);
        }
    }


    public void UpdateCharge(Touchable.UpdateInfo input)
    {
        switch (input.tp)
        {
            case TouchPhase.Began:
                buttonDown = true;
                pressPoint = Vector3.zero;

			MasterAudio.PlaySoundAndForget("Levitator_Button_Press");

                break;
            case TouchPhase.Stationary:
            case TouchPhase.Moved:
                // toFar is still the value from the previous update, since it is recomputed below.
                // A touch that has just strayed keeps the button down for one more update.
                if(toFar)
                {
                    buttonDown = false;
                }
                else
                {
                    buttonDown = true;
                }
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                buttonDown = false;
                break;
        }
        if (pressPoint == Vector3.zero)
        {
            pressPoint = input.ray.origin;
        }

        // Squared distance: the threshold of 4 means the touch is more than 2 world units from
        // where it pressed.
        float dist = (pressPoint - input.ray.origin).sqrMagnitude;

        if (dist > 4)
        {
            toFar = true;
        }
        else
        {
            toFar = false;
        }

        // Only an Ended touch inside range fires. Canceled, or ending too far away, just releases
        // the button without a charge.
        if(input.tp == TouchPhase.Ended && !toFar)
        {
            SendMessage("Charge", 1f, SendMessageOptions.DontRequireReceiver);
            pressPoint = Vector3.zero;
            return;
        }
    }
}
