/*
 * Passive plugin that, at start, switches Oil into its auto mode, sets the static destroyIce flag,
 * and starts two looping sounds and idle particles. OnDisable clears the flag and stops the sounds
 * and particles; it does not reverse Oil.SetAuto. PlayActivationParticles is a public hook that
 * plays the spray sound and two particle effects.
 */
using UnityEngine;

public class PP_OilBGone : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares one value and other code can read it without a reference;
    /// set true in Start and false in OnDisable.
    /// </summary>
    public static bool destroyIce = false;

    private Vector3 particleOffset;

    private ParticleSystem idleParticles;

    // Use this for initialization
    void Start()
    {

        Oil.SetAuto();
        SendMessage("DisableChargeBar", SendMessageOptions.DontRequireReceiver);
        destroyIce = true;

        StatTracking.AddStat("PassiveUse");
        StatTracking.AddStat("AnyUse");
        StatTracking.AddStat("PassivePlayWith");


        MasterAudio.PlaySound("Oil_and_Ice_Be_Gone_Idle_Loop");

        MasterAudio.PlaySound("Oil and Ice windshield wiper loop mhm");

        particleOffset = transform.parent.GetComponent<SelectPlugin>().particleEffectOffset;

        idleParticles = ParticlePlayer.instance.StartPlaying("CFXM_Plugin_OilBgone_idle"
                                                            , transform.position + particleOffset);

    }

    public void GetPluginMessage()
    {
        SendMessage("SetPluginMessage", "OIL", SendMessageOptions.DontRequireReceiver);
    }

    public void PlayActivationParticles()
    {
        MasterAudio.PlaySoundAndForget("Oil and Ice Begone Water Spray Screen mhm");

        // Emitted without a position, unlike the activation effect below, which sits at the
        // plugin's offset.
        ParticlePlayer.instance.EmitParticles("CFXM_Plugin_OilBgone_rising");

        ParticlePlayer.instance.EmitParticles("CFXM_Plugin_OilBgone_activate"
                                                             , transform.position
                                                             + particleOffset);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDisable()
    {

        // Guards against StartPlaying having returned nothing.
        if (idleParticles != null)
        {
            ParticlePlayer.instance.StopPlaying(idleParticles);
        }

        MasterAudio.StopAllOfSound("Oil_and_Ice_Be_Gone_Idle_Loop");

        MasterAudio.StopAllOfSound("Oil and Ice windshield wiper loop mhm");

        // A single disable clears the shared flag, even if another instance is still running.
        destroyIce = false;
    }

}
