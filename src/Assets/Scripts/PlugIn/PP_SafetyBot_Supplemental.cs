/*
 * Trigger volume that halves the belt speed when an ungrabbed conveyor object enters, except
 * coins, mystery boxes, safes and trash. downTime acts as a cooldown: after firing, timer restarts
 * at 0 and triggers are ignored until it reaches downTime again. From then on, Update stops the
 * alarm sound and the parent PP_SafetyBot's particles.
 */
using UnityEngine;

public class PP_SafetyBot_Supplemental : MonoBehaviour
{

    public ConveyorBelt cb;

    public float downTime = 5;
    private float timer;

    PP_SafetyBot safetyBot;

    // Use this for initialization
    void Start()
    {

        // Starting at 0 means a trigger in the first downTime seconds is also ignored.
        timer = 0;

        MasterAudio.PlaySoundAndForget("Safty Bot Active Loop mhm");

        // Expects a PP_SafetyBot on the direct parent.
        safetyBot = transform.parent.GetComponent<PP_SafetyBot>();

    }

    // Update is called once per frame
    void Update()
    {

        if (timer < downTime)
        {
            timer += Time.deltaTime;
        }
        else
        {
            // Runs on every frame once the cooldown has passed, so the stop calls repeat each
            // frame until the next trigger.
            MasterAudio.StopAllOfSound("Safty Bot Alarm Loop mhm");

            safetyBot.TurnOffParticles();
        }

    }

    void OnTriggerEnter(Collider other)
    {


        // These tags are excluded before any component lookup, so they never slow the belt.
        if (other.tag == "Coin" || other.tag == "MysteryBox" || other.tag == "Safe" || other.tag == "Trash")
        {
            return;
        }

        ConveyorObject co = other.GetComponent<ConveyorObject>();

        if (co != null)
        {

            if (!co.IsGrabbed() )
            {

                if (timer >= downTime)
                {
                    MasterAudio.PlaySound("Safty Bot Alarm Loop mhm");

                    safetyBot.TurnOnParticles();

                    cb.SetHalfSpeed();
                    // Restarts the cooldown; for example, with downTime 5 the next slowdown can
                    // happen no sooner than 5 seconds later.
                    timer = 0;
                }
            }
        }

    }
    void OnDisable()
    {
        MasterAudio.StopAllOfSound("Safty Bot Active Loop mhm");
        MasterAudio.StopAllOfSound("Safty Bot Alarm Loop mhm");
    }
}
