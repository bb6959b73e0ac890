/*
 * Passive plugin component that starts the safety bot's active sound loop, disables the charge
 * bar, records usage stats and supplies its plugin message. It also owns the alarm particle
 * system, which PP_SafetyBot_Supplemental starts with TurnOnParticles and stops with
 * TurnOffParticles.
 */
using UnityEngine;

public class PP_SafetyBot : MonoBehaviour
{

    private Vector3 particleOffset;

    private ParticleSystem particles;

    // Use this for initialization
    void Start()
    {

        MasterAudio.PlaySoundAndForget("Safty Bot Active Loop mhm");

        SendMessage("DisableChargeBar", SendMessageOptions.DontRequireReceiver);

        StatTracking.AddStat("PassiveUse");
        StatTracking.AddStat("AnyUse");

        StatTracking.AddStat("PassivePlayWith");

        // The SelectPlugin is expected on the direct parent.
        particleOffset = transform.parent.GetComponent<SelectPlugin>().particleEffectOffset;
    }

    public void GetPluginMessage()
    {
        SendMessage("SetPluginMessage", "SAFETY_FIRST", SendMessageOptions.DontRequireReceiver);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TurnOnParticles()
    {
        // Stores the returned system so that TurnOffParticles can stop it; the effect is placed
        // one unit above the offset position.
        particles = ParticlePlayer.instance.StartPlaying("CFXM_plugin_Safetybot_activated"
                                                  , transform.position + particleOffset + Vector3.up);
    }

    public void TurnOffParticles()
    {
        ParticlePlayer.instance.StopPlaying(particles);
    }

}
