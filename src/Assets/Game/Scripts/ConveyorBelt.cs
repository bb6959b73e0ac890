/*
 * Drives the conveyor speed from a chosen AnimationCurve sampled at elapsed game time over
 * gameTime, scaled by fastestSpeed. Timed changes such as the head start, slowdowns and coin speed
 * tween the speed away from the curve, hold it there, and then tween back. While a change is
 * active, elapsed time stops, so the belt resumes at the same point on the curve. Other objects
 * read the speed or velocity, and Update passes the velocity to the texture scroller.
 */
using UnityEngine;

public class ConveyorBelt : MonoBehaviour
{
    //Serialization variables
    public float fastestSpeed = 5.0f;
    public float recoverTime = 0.25f; //seconds
    public float gameTime = 300; //seconds
    public float defaultHalfTime = 2.0f;
    public float defaultHalfDecrease = 0.5f;
    public float headStartTime = 7.0f;
    public float headStartSpeed = 60.0f;
    public bool forward;
	private UVscroll textureScroll;
    private Vector3 direction = Vector3.zero;

    public float tutorialSpeed = 1.0f;

    public static int speedCurveIndex = 0;
    public SpeedCurve[] speedCurves;

    //Debugging Variables
    UnityEngine.GUIText gameDebugText;

    //Altered speed (head start and time slow) variables
    bool speedAltered;
    float speedAlteredTimer;
    float speedAlteredToTime;
    float speedAlteredFromTime;

    float speed;

    [System.NonSerialized]
    public float totalGameTime = 0.0f;

    public BinSuction[] bins;

    [System.NonSerialized]
    public static bool headStartOn;

    // Use this for initialization
    void Start()
    {
        headStartOn = false;
        speed = speedCurves[speedCurveIndex].curve.Evaluate(0f) * fastestSpeed;
        SetDirection();
        gameDebugText = Camera.main.transform.FindChild("GameTimeDebugText").GetComponent<GUIText>();

		textureScroll = FindObjectOfType<UVscroll> ();

		float v = 1;
		float t = 0;
		// The t += v expressions pass 1 and then 2 as the delay argument, so the loop clip is
		// scheduled a second after the start clip.
		MasterAudio.PlaySound ("Conveyor_Loop", 1, null, t+=v, "Convey_Start_mhm_01");
		MasterAudio.PlaySound ("Conveyor_Loop", 1, null, t += v, "Convey_Loop_mhm_01");
		
    }

    void Update()
    {
        /*
         * Conveyor belt game time code.
         */
        if (PlayerPrefs.HasKey("TimeToMax"))
        {
            gameTime = PlayerPrefs.GetFloat("TimeToMax");
        }
        if (PlayerPrefs.HasKey("ConveyorSpeed"))
        {
            fastestSpeed = PlayerPrefs.GetFloat("ConveyorSpeed");
        }
        if (!speedAltered)
        {
            totalGameTime += Time.deltaTime;
        }

        /*
         * Debug text code
         */
        gameDebugText.text = string.Empty;
        if (PlayerPrefs.HasKey("DebugTextEnabled") && PlayerPrefs.GetInt("DebugTextEnabled") == 1)
        {
            gameDebugText.text = "Game Time: " + Mathf.Floor(totalGameTime/60).ToString("0") + ":" + Mathf.Floor(totalGameTime%60).ToString("00");
            gameDebugText.text += "\nConveyor Speed: " + speed.ToString("0.000");
        }

        /*
         * Calculate conveyor belt speed.
         * Calculated by determining where it is on the Speed curve.
         * This allows the speedUp and slow down effect to work from anywhere on the speedCurve, and be there afterwards.
         */
        if (Generator.doingTutorial)
        {
            speed = tutorialSpeed;
        }
        else
        {
            if (!speedAltered)
            {

                // For example, 150 s elapsed with gameTime 300 samples the curve at 0.5, and that
                // value is multiplied by fastestSpeed.
                speed = speedCurves[speedCurveIndex].curve.Evaluate(totalGameTime / gameTime) * fastestSpeed;
            }
            else
            {
                // The hold timer is only decremented while it is positive, so the return tween
                // starts once. The belt stays altered until SpeedToNormal runs when that tween
                // completes.
                if (speedAlteredTimer > 0.0f)
                {
                    speedAlteredTimer -= Time.deltaTime;

                    
                    if (speedAlteredTimer <= 0.0f)
                    {
                        float endSpeed = speedCurves[speedCurveIndex].curve.Evaluate(totalGameTime /  gameTime) * (fastestSpeed);
                        if (speed > endSpeed)
                        {
                            MasterAudio.PlaySound("Conveyor_Slowdown", 1f, null, 0f, "Conveyer_Slow_Down_Player_Fail_01");
                        }
                        else
                        {
                            MasterAudio.PlaySound("Conveyor_Slowdown", 1f, null, 0f, "Conveyer_Recover_After_Player_Fail_01");

                        }

                        iTween.ValueTo(this.gameObject, iTween.Hash("from", speed, "to", endSpeed, "time", speedAlteredFromTime, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "UpdateSpeedChange",
                                                                        "oncomplete", "SpeedToNormal"));

                    }
                }
            }
        }
        textureScroll.SetScrollSpeed(GetVelocity());
    }

    public void SpeedToNormal()
    {
        headStartOn = false;
        speedAltered = false;
        // If the coin effect outlasts the return ramp, the coin belt speed is applied again so the
        // effect continues.
        if(Generator.coinTimer > speedAlteredFromTime){
            SetHalfSpeed(Generator.coinTimer,Generator.coinBeltSpeed);
		}
    }

    void OnDrawGizmosSelected()
    {
        // SetDirection is called here because Start may not have run in the editor.
        SetDirection();
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position + (Vector3.up * transform.localScale.y), direction);
    }

    private void SetDirection()
    {
        if (forward)
        {
            direction = transform.TransformDirection(Vector3.forward);
        }
        else
        {
            direction = transform.TransformDirection(Vector3.back);
        }
    }

    public void SetPostTutorial()
    {
        // This jumps elapsed time to the curve's second key, which requires at least two keys.
        totalGameTime = speedCurves[speedCurveIndex].curve.keys[1].time * gameTime;
    }

    public void SetHeadStart()
    {
        totalGameTime = speedCurves[speedCurveIndex].curve.keys[1].time * gameTime;
        headStartOn = true;
        StatTracking.AddStat("UseHeadstart");
        // With the defaults of 7 s and a 1.5 s return, the fast speed is held for 5.5 s and then
        // ramps back over 1.5 s.
        TriggerSpeedChange(headStartTime,headStartSpeed,0.1f,1.5f);
        foreach (BinSuction b in bins)
        {
            b.EnableSuction(headStartTime);
        }
        
    }

    public void SetHalfSpeed()
    {
        if(Generator.coinTimer <= 0.0f){
            SetHalfSpeed(defaultHalfTime, defaultHalfDecrease);
        }
    }

    public void SetHalfSpeed(float time, float speedPercentage)
    {
        float newSpeed = speedCurves[speedCurveIndex].curve.Evaluate(totalGameTime / gameTime) * (fastestSpeed * speedPercentage);
        // While a change is already active, a slowdown that would be faster than the current speed
        // is ignored, so a deeper slow is not cut short.
        if(speedAltered && (speedPercentage < 1.0f) && newSpeed > speed){
            return;
        }
        TriggerSpeedChange(time, newSpeed , 0.1f, 0.5f);
    }

    public void TriggerSpeedChange(float time, float inputSpeed, float toTime, float fromTime)
    {
        speedAltered = true;
        speedAlteredToTime = toTime;
        speedAlteredFromTime = fromTime;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", speed, "to", inputSpeed, "time", speedAlteredToTime, "easetype", iTween.EaseType.easeInQuad, "onupdate", "UpdateSpeedChange")); 
        // The hold time subtracts the return ramp so that the whole effect lasts about the
        // requested time. For example, 2 s with a 0.5 s return holds for 1.5 s.
        speedAlteredTimer = time - speedAlteredFromTime; //the time that it will be maintained for

        if (speed > inputSpeed)
            {
                MasterAudio.PlaySound("Conveyor_Slowdown", 1f, null, 0f, "Conveyer_Slow_Down_Player_Fail_01");
            }
            else
            {
                MasterAudio.PlaySound("Conveyor_Slowdown", 1f, null, 0f, "Conveyer_Recover_After_Player_Fail_01");
            }

    }

    public void UpdateSpeedChange(float newValue)
    {
        speed = newValue;
    }

    public void ResetSpeed()
    {
        totalGameTime = 0.0f;
    }

    public float GetSpeed()
    {
        return speed;
    }

    public float GetUnslowedSpeed()
    {
        // This uses the same formula as Update, ignoring any active speed change.
        return speedCurves[speedCurveIndex].curve.Evaluate(totalGameTime / gameTime) * fastestSpeed;
    }

    public Vector3 GetDirection()
    {
        return direction;
    }

    public Vector3 GetVelocity()
    {
        return direction * speed;
    }

    [System.Serializable]
    public class SpeedCurve
    {
        public AnimationCurve curve;
    }

}
