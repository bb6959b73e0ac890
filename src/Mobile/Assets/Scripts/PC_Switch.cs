/*
 * Fires a charge on a horizontal swipe whose required direction alternates after each success. The
 * first direction depends on which side of x = 0 the object sits. UpdateCharge tracks the touch
 * ray origin against the press point. Once enough movement has built up horizontally in the
 * expected direction, it sets the animator's Left/Right bools, sends "Charge" 1 and flips the
 * expected direction. GetPluginMessage labels the gesture SWIPE or TAP.
 */
using UnityEngine;

public class PC_Switch : MonoBehaviour {

    public Animator anim;

    /// <summary>
    /// Start sets this to true for objects on the negative-x side. Each successful swipe inverts
    /// it.
    /// </summary>
    private bool swipeLeft = false;
    private float distanceSwiped = 0;

    private Vector3 pressPoint = Vector3.zero;

	// Use this for initialization
	void Start () {
        if(transform.position.x < 0)
        {
            swipeLeft = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void GetPluginMessage(float charge)
    {
        if(charge < 1)
        {
            SendMessage("SetPluginMessage", "SWIPE", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessage("SetPluginMessage", "TAP", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void UpdateCharge(Touchable.UpdateInfo input)
    {
        if(input.tp == TouchPhase.Began)
        {
            // a new gesture is judged from its own press point
            pressPoint = Vector3.zero;
            distanceSwiped = 0;
        }
        if(pressPoint == Vector3.zero)
        {
            pressPoint = input.ray.origin;
        }
        // This is the press point minus the current point, so change.x < 0 means the touch has
        // moved toward +x.
        Vector3 change = pressPoint - input.ray.origin;
        // A running total of squared offsets, one per update, not the net distance. For example,
        // three updates each 0.5 units away add 0.25 three times for 0.75, which passes the 0.5
        // threshold.
        distanceSwiped += change.sqrMagnitude;

        // Requires both enough accumulated movement and a mostly horizontal offset.
        // Vertical-dominant movement never fires.
        if(distanceSwiped > 0.5f && Mathf.Abs(change.x) > Mathf.Abs(change.y))
        {
            if(swipeLeft && change.x < 0)
            {
                // do the startup anim
                if(transform.position.x > 0)
                {
                    MasterAudio.PlaySoundAndForget("Flash_Bundler_Switch_Move_Left_mhm");
                    anim.SetBool("Left", true);
                    anim.SetBool("Right", false);
                }
                else
                {
                    anim.SetBool("Left", false);
                    anim.SetBool("Right", true);
                }
                // fire
                SendMessage("Charge", 1f, SendMessageOptions.DontRequireReceiver);
                // flip the swipe direction
                swipeLeft = !swipeLeft;
            }
            else if(!swipeLeft && change.x > 0)
            {
                // do the startup anim
                if(transform.position.x > 0)
                {
                    MasterAudio.PlaySoundAndForget("Flash_Bundler_Switch_Move_Right_mhm");
                    anim.SetBool("Left", false);
                    anim.SetBool("Right", true);
                }
                else
                {
                    anim.SetBool("Left", true);
                    anim.SetBool("Right", false);
                }
                // fire
                SendMessage("Charge", 1f, SendMessageOptions.DontRequireReceiver);
                // flip the swipe direction
                swipeLeft = !swipeLeft;


            }
        }
    }

    public void RestLeft()
    {
    }

    public void RestRight()
    {
    }
}
