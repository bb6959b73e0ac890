/*
 * Passive plugin that trickle-charges the selected ConveyorPlugin. Every tickTime seconds, while
 * that plugin is not charging down, it plays an arc sound, emits a particle effect and adds one
 * charge.
 */
using UnityEngine;

public class PP_Charger : MonoBehaviour
{

    public SelectPlugin sp;
    private ConveyorPlugin cp;
    public float tickTime = 1;
    /// <summary>
    /// Starts at 1, so the first charge comes just over one second after counting begins, whatever
    /// tickTime is.
    /// </summary>
    private float timer = 1;
    private Vector3 particleOffset;

    // Use this for initialization
    void Start()
    {
        SendMessage("DisableChargeBar", SendMessageOptions.DontRequireReceiver);


        StatTracking.AddStat("PassiveUse");
        StatTracking.AddStat("AnyUse");

        StatTracking.AddStat("PassivePlayWith");

        particleOffset = transform.parent.GetComponent<SelectPlugin>().particleEffectOffset;
    }

    public void GetPluginMessage()
    {
        SendMessage("SetPluginMessage", "Charging!", SendMessageOptions.DontRequireReceiver);


    }

    // Update is called once per frame
    void Update()
    {

        if (cp == null)
        {
            // Fetched in Update rather than Start, so sp.selectedPlugin only needs to be set by
            // the first Update.
            cp = sp.selectedPlugin;
        }

        // The countdown pauses during a charge-down, so time spent discharging does not count
        // toward the next tick.
        if (cp.isChargingDown())
        {
            return;
        }

        timer -= Time.deltaTime;


        if (timer < 0)
        {

            MasterAudio.PlaySound("Trickle_Charger_Arc");

            // Picks one of two effects depending on which side of x = 0 the plugin is on.
            if (transform.position.x > 0)
            {
                ParticlePlayer.instance.EmitParticles("CFXM_Plugin_TricklechargerR_idle"
                                                            , transform.position
                                                            + particleOffset);
            }
            else
            {
                ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Tricklecharger_idle"
                                                            , transform.position
                                                            + particleOffset);
            }

            cp.Charge(1);
            // Resets to tickTime instead of adding it, so any overshoot from a long frame is
            // dropped.
            timer = tickTime;

        }

    }
}
