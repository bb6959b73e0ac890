/*
 * Turns a touch drag into a pull-cord gesture. While the touch lasts, UpdateCharge moves the
 * switch to the point where the touch ray hits the grab plane and draws a straight cord from the
 * switch's rest spot. On release it sends the pulled distance as a "Charge" message and starts a
 * retraction. Update then plays that retraction over a time proportional to the distance, drawing
 * a shrinking zigzag spline, and finally snaps the switch back to the pose Start saved. Start must
 * therefore run before the first UpdateCharge.
 */
using UnityEngine;
using Vectrosity;

public class PC_Pull : MonoBehaviour {

    public Transform switchToPull;
    public LayerMask grabPlaneMask;
    public Material lineMaterial;

    private Vector3 switchPosition;
    private Quaternion switchRotation;
    
    private Vector3 activityPosition;
    private bool pulling = false;
    private VectorLine cordLine;

    private bool isRetracting = false;
    /// <summary>
    /// Retraction seconds per unit of pulled distance: a release at distance 5 retracts over 0.08 *
    /// 5 = 0.4 s.
    /// </summary>
    private float timeRetractingTakes = 0.08f;
    private float distReleasedAt;
    private float timeLeftRetracting;
    /// <summary>
    /// Screen-space end of the cord at the last drag update, which is where the retraction starts
    /// from.
    /// </summary>
    private Vector2 pointReleasedAt;

    /// <summary>
    /// Limits the pull sound to once per gesture; it is cleared again on release.
    /// </summary>
    private bool sfxPlayedBeforeRetracting;

	// Use this for initialization
	void Start () {
        activityPosition = Camera.main.WorldToViewportPoint(transform.position);
        activityPosition.z = 0;
        switchPosition = switchToPull.position;
        switchRotation = switchToPull.rotation;
	}
	
	// Update is called once per frame
	void Update () {
        if(isRetracting)
        {
            timeLeftRetracting -= Time.deltaTime;
            if(timeLeftRetracting <= 0)
            {
                // Timer expired: play the hit sound, restore the rest pose and remove the cord.
                // The retraction is then over.
                MasterAudio.PlaySoundAndForget("Warper_Engine_HandleHit");

                // put the switch back in place
                switchToPull.position = switchPosition;
                switchToPull.rotation = switchRotation;

                // kill the drawn line
                if(cordLine != null)
                {
                    VectorLine.Destroy(ref cordLine);
                }

                isRetracting = false;
            }
            else
            {
                // do the weird retracted line animation.
                float pctRemaining = timeLeftRetracting / (timeRetractingTakes * distReleasedAt);

                Vector2[] baseReleaseLine = new Vector2[2];
                baseReleaseLine[0] = Camera.main.WorldToScreenPoint(switchPosition);
                Vector2 vec = pointReleasedAt - baseReleaseLine[0];
                // The cord's far end slides along the release vector from the release point back
                // toward the switch's screen position.
                baseReleaseLine[1] = (vec) * pctRemaining + baseReleaseLine[0];

                // The number of control points shrinks as the cord retracts: 5 * 0.25 = 1.25
                // rounds to 1, giving 3 points (start, one kink, end).
                int numSplines = 2 + Mathf.RoundToInt(distReleasedAt * pctRemaining);
                Vector2[] releaseLine = new Vector2[numSplines];
                releaseLine[0] = baseReleaseLine[0];
                for(int i = 1; i < numSplines - 1; i++)
                {
                    Vector2 perpendicular = vec.normalized;
                    // Interior points alternate sides of the cord, and the offset grows by 10
                    // pixels per index, which produces the zigzag.
                    if(i % 2 == 0)
                    {
                        perpendicular = new Vector2(perpendicular.y, -perpendicular.x) * i * 10;
                    }
                    else
                    {
                        perpendicular = new Vector2(-perpendicular.y, perpendicular.x) * i * 10;
                    }
                    // Each interior point sits at fraction i / numSplines along the shortened
                    // vector, plus its sideways offset.
                    releaseLine[i] = (vec) * pctRemaining * i / numSplines + baseReleaseLine[0] + perpendicular;
                }
                releaseLine[numSplines - 1] = baseReleaseLine[1];

                if(cordLine == null)
                {
                    cordLine = new VectorLine("Cord", new Vector2[numSplines * 4 + 1], lineMaterial, 2.0f, LineType.Continuous);
                }
                else
                {
                    cordLine.Resize(numSplines * 4 + 1);
                }
                cordLine.MakeSpline(releaseLine, numSplines*4);
                cordLine.Draw();

                Vector3 adjustedPosition = Vector3.zero;
                RaycastHit rch;
                // The switch follows the cord's end by casting a ray from that screen point onto
                // the grab plane. On a miss, adjustedPosition stays at the world origin.
                Ray r = Camera.main.ScreenPointToRay(new Vector3(baseReleaseLine[1].x, baseReleaseLine[1].y, 0));
                if(Physics.Raycast(r, out rch, 100, grabPlaneMask))
                {
                    adjustedPosition = rch.point;
                }

                switchToPull.position = adjustedPosition;
            }
        }
	}

    public void GetPluginMessage(float charge)
    {
        // A charge below 1 picks PULL or RELEASE depending on whether a drag is in progress. A
        // charge of 1 or more shows TAP.
        if(charge < 1)
        {
            if(pulling)
            {
                SendMessage("SetPluginMessage", "RELEASE", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                SendMessage("SetPluginMessage", "PULL", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            SendMessage("SetPluginMessage", "TAP", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void UpdateCharge(Touchable.UpdateInfo input)
    {
        if(!sfxPlayedBeforeRetracting)
        {
            MasterAudio.PlaySoundAndForget("Warper_Engine_Pull");
            sfxPlayedBeforeRetracting = true;
        }


        RaycastHit hit;
        Vector3 adjustedPosition = Vector3.zero;
        // If the touch ray misses the grab plane within 100 units, the switch is placed at the
        // world origin.
        if(Physics.Raycast(input.ray, out hit, 100, grabPlaneMask))
        {
            adjustedPosition = hit.point;
        }

        if(input.tp == TouchPhase.Ended)
        {
            // get the charge from the switch to the pull
            float charge = (transform.position - switchToPull.position).magnitude;
            SendMessage("Charge", charge, SendMessageOptions.DontRequireReceiver);

            // end the pull
            pulling = false;

            // start the retract anim
            isRetracting = true;
            sfxPlayedBeforeRetracting = false;
            MasterAudio.PlaySoundAndForget("Warper_Engine_Retract");
            timeLeftRetracting = timeRetractingTakes * charge;
            distReleasedAt = charge;

            return;
        }
        else
        {
            // A new drag update cancels any retraction still running, so the cord goes straight
            // back to following the touch.
            isRetracting = false;
            pulling = true;

            Vector2[] splines = new Vector2[2];
            splines[0] = Camera.main.WorldToScreenPoint(switchPosition);
            splines[1] = Camera.main.WorldToScreenPoint(adjustedPosition);
            pointReleasedAt = splines[1];

            if(cordLine == null)
            {
                cordLine = new VectorLine("Cord", splines, lineMaterial, 2.0f, LineType.Continuous);
            }
            else
            {
                // Reuses the existing line, including one left over from an interrupted
                // retraction, by resizing it to the two endpoints.
                cordLine.Resize(splines);
            }
            cordLine.Draw();

            switchToPull.position = adjustedPosition;
            // Point the switch at this object, then compose the saved rest rotation so the model
            // keeps its authored orientation relative to the cord.
            switchToPull.LookAt(transform.position);
            switchToPull.rotation *= switchRotation;
        }
    }
}
