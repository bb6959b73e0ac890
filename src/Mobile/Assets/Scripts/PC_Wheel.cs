using UnityEngine;

/// <summary>
/// Turns a circular drag around the wheel centre into wheel rotation and charge. Each update
/// measures the viewport-space direction from the centre to the touch, takes the angle from the
/// previous direction and, by the sign of their cross product, adds or subtracts it. The running
/// angle spins the model. Charge (angle / 360 per step) is sent only once the turn in the current
/// direction has passed the dead zone.
/// </summary>
public class PC_Wheel : MonoBehaviour {
    public Transform wheelCenter;
    public Transform wheelToRotate;
    /// <summary>
    /// Dead zone in degrees of net turning before any charge is sent.
    /// </summary>
    public float deadZone = 45;

    private float currentAngle = 0;
    private Vector3 wheelAxis = Vector3.up;
    private Vector3 activityPosition;
    private Vector3 lastDirection = Vector3.zero;
    /// <summary>
    /// Net degrees turned, counted only until it reaches ±deadZone. While it sits inside that band,
    /// turning spins the wheel but sends no charge. After a positive turn of 45 with deadZone 45,
    /// turning back must cover 90 degrees before charging resumes.
    /// </summary>
    private float directionAccumulation = 0;

	// Use this for initialization
	void Start () {
        // The centre is projected to viewport space with z cleared, so the directions are measured
        // in the 2D screen plane.
        activityPosition = Camera.main.WorldToViewportPoint(wheelCenter.position);
        activityPosition.z = 0;
        wheelAxis.Normalize();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void GetPluginMessage(float charge)
    {
        if (charge < 1)
        {
            SendMessage("SetPluginMessage", "SPIN", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessage("SetPluginMessage", "TAP", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void UpdateCharge(Touchable.UpdateInfo input)
    {
        Vector3 screenPosition = Camera.main.WorldToViewportPoint(input.ray.origin);
        screenPosition.z = 0;

		MasterAudio.PlaySound("Alchemy_Wheel_Turn_mhm");


        Vector3 putDirection = screenPosition - activityPosition;
        
        // The first sample of a touch, or a zero-length direction, only seeds lastDirection, since
        // no angle can be taken yet.
        if (lastDirection == Vector3.zero || putDirection == Vector3.zero || input.tp == TouchPhase.Began)
        {
            lastDirection = putDirection;
            return;
        }

        float angle = Vector3.Angle(putDirection, lastDirection);
        Vector3 cross = Vector3.Cross(putDirection, lastDirection);
        // Both vectors lie in the z = 0 plane, so their cross product points along ±z. Its sign
        // decides whether the step is added or subtracted.
        if (Vector3.Dot(cross, Vector3.forward) > 0)
        {
            currentAngle += angle;
            if (directionAccumulation < deadZone)
            {
                directionAccumulation += angle;
            }
            else
            {
                // Each step's charge is proportional to its angle: an 18 degree step sends 0.05.
                SendMessage("Charge", angle / 360f, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            currentAngle -= angle;
            if (directionAccumulation > -deadZone)
            {
                directionAccumulation -= angle;
            }
            else
            {
                SendMessage("Charge", angle /360f, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Wheels on the positive-x side spin the opposite way, so the left and right instances
        // mirror each other.
        if (transform.position.x > 0)
        {
            wheelToRotate.localRotation = Quaternion.AngleAxis(-1 * currentAngle, wheelAxis);
        }
        else
        {
            wheelToRotate.localRotation = Quaternion.AngleAxis(currentAngle, wheelAxis);
        }
        lastDirection = putDirection;

        // Wraps the angle by one turn so it stays within the open range (-360, 360).
        if (currentAngle >= 360)
        {
            currentAngle -= 360;
        }
        if (currentAngle <= -360)
        {
            currentAngle += 360;
        }
    }
}
