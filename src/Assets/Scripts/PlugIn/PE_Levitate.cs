/*
 * Runs a timed levitation power. ExecutePower raises the grab plane and the levitate collider by
 * one unit over 0.1 seconds, switches on the collider's PE_Levitate_Supplemental and starts the
 * plugin's charge-down. When the upward tween finishes, iTween calls StartTimer, which loads the
 * duration chosen by AssociatePluginUpgrade. Update then counts it down and copies what is left
 * into the supplemental component. At zero both objects move back down, and that tween's
 * completion calls EndLevitation, which switches the collider off and stops each levitating
 * conveyor object under the generator.
 */
using UnityEngine;

public class PE_Levitate : MonoBehaviour
{

    /// <summary>
    /// Duration in seconds for each upgrade level, indexed by the level passed to
    /// AssociatePluginUpgrade.
    /// </summary>
    public float[] levitateTimes;
    private float levitateTime;

    public Generator gen;
    public GameObject grabPlane;
    public GameObject levitateCollider;

    /// <summary>
    /// Seconds left in the active levitation; a value of zero or below means nothing is counting
    /// down.
    /// </summary>
    private float timer;

    private Vector3 particleOffset;

    // Use this for initialization
    void Start()
    {

        StatTracking.AddStat("ActivePlayWith");

        // Reads the particle offset from the SelectPlugin on the parent, so this object must sit
        // directly under one.
        particleOffset = transform.parent.GetComponent<SelectPlugin>().particleEffectOffset;

    }

    public void AssociatePluginUpgrade(int upgradeLevel)
    {

        levitateTime = levitateTimes[upgradeLevel];
    }

    // Update is called once per frame
    void Update()
    {

        if (timer > 0)
        {
            timer -= Time.deltaTime;

            PE_Levitate_Supplemental pl = levitateCollider.GetComponent<PE_Levitate_Supplemental>();

            if (pl != null)
            {

                // Keeps the collider's copy of the remaining time current, because it scales the
                // levitation given to newly entering objects by this value.
                pl.timeLeft = timer;

            }

            // True only on the frame the countdown crosses zero; after that, timer is no longer
            // positive, so the outer check skips everything.
            if (timer <= 0)
            {

                //moveback and end
                iTween.MoveBy(grabPlane, iTween.Hash(
                   "amount", Vector3.down,
                   "time", 0.1f,
                   "oncompletetarget", gameObject,
                   "oncomplete", "EndLevitation"

                   ));

                iTween.MoveBy(levitateCollider, Vector3.down, .1f);
            }

        }
    }

    public void ExecutePower()
    {

        MasterAudio.PlaySound("Levitator_Activate");
        MasterAudio.PlaySound("Levitator Loop Start");
        MasterAudio.PlaySound("Levitator Loop", 1, null, 1.4f);

        MasterAudio.PlaySound("Plugin_FireOff_mhm");

        StatTracking.AddStat("LevitatorUse");

        // The oncomplete callback starts the countdown only after the 0.1 s rise, so the rise is
        // not counted against the duration.
        iTween.MoveBy(grabPlane, iTween.Hash(
                        "amount", Vector3.up,
                        "time", 0.1f,
                        "oncompletetarget", gameObject,
                        "oncomplete", "StartTimer"

                        ));

        iTween.MoveBy(levitateCollider, Vector3.up, 0.1f);
        ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Levitator", transform.position + particleOffset);

        PE_Levitate_Supplemental pl = levitateCollider.GetComponent<PE_Levitate_Supplemental>();

        if (pl != null)
        {
            pl.turnedOn = true;

        }

        GetComponent<ConveyorPlugin>().startChargeDown(levitateTime);

    }

    void cancelLevitation()
    {

        MasterAudio.StopAllOfSound("Levitator Loop");
        MasterAudio.PlaySound("Levitator Loop End");

        PE_Levitate_Supplemental pl = levitateCollider.GetComponent<PE_Levitate_Supplemental>();

        if (pl != null)
        {
            pl.turnedOn = false;

        }

        // Walks the generator's children and drops every conveyor object that is still levitating.
        if (gen.transform.childCount > 0)
        {
            foreach (Transform child in gen.transform)
            {

                ConveyorObject co = child.GetComponent<ConveyorObject>();

                if (co != null)
                {

                    if (co.isLevitating())
                    {
                        co.StopLevitating();
                    }
                }
            }
        }
    }

    public void StartTimer()
    {
        timer = levitateTime;
    }

    public void EndLevitation()
    {
        cancelLevitation();
    }


}
