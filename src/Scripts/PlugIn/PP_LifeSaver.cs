/*
 * Passive plugin that starts its heart sounds and idle and activation particles at start, then
 * after 1.75 seconds adds one maximum life through the Lives component on the main camera. The
 * location given to AddMaxLife is the plugin's on-screen position mapped onto the HUD camera.
 * OnDisable stops the heartbeat loop, and OnDestroy stops the idle particles.
 */
using UnityEngine;

public class PP_LifeSaver : MonoBehaviour
{

    Lives lives;

    UIController hudController;

    const float timeToShowHeart = 1.75f;
    float timer;

    private Vector3 particleOffset;

    private ParticleSystem idleParticles;


    // Use this for initialization
    void Start()
    {
        // Requires a Lives component on the main camera and a GameObject named "HUD Panel" that
        // has a UIController.
        lives = Camera.main.GetComponent<Lives>();
        hudController = GameObject.Find("HUD Panel").GetComponent<UIController>();

        particleOffset = transform.parent.GetComponent<SelectPlugin>().particleEffectOffset;

        MasterAudio.PlaySound("Life Saver Heart Beat mhm");
        MasterAudio.PlaySound("Life Saver Gold Heart Spawn mhm");

        idleParticles = ParticlePlayer.instance.StartPlaying("CFXM_Plugin_Lifesaver_idle"
                                                            , transform.position + particleOffset);

        ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Lifesaver_activate"
                                                            , transform.position + particleOffset);


        SendMessage("DisableChargeBar", SendMessageOptions.DontRequireReceiver);

        StatTracking.AddStat("PassiveUse");
        StatTracking.AddStat("AnyUse");

        StatTracking.AddStat("PassivePlayWith");


    }

    // Update is called once per frame
    void Update()
    {


        // After timer reaches the threshold this check fails for good, so the life is added only
        // once in this component's lifetime.
        if (timer < timeToShowHeart)
        {

            timer += Time.deltaTime;

            if (timer >= timeToShowHeart)
            {

                // Moves the plugin position 3 units toward negative z and converts it to screen
                // space with the main camera. That screen point is then cast through the HUD
                // camera, and the ray's origin is used as the HUD-space location.
                Vector3 location = hudController.UICam.ScreenPointToRay(
                    Camera.main.WorldToScreenPoint(
                        transform.position + (new Vector3(0, 0, -3)))).origin;


                MasterAudio.PlaySound("Life Saver Red Heart Spawn Life Added mhm");

                lives.AddMaxLife(location);


            }

        }
    }

    public void GetPluginMessage()
    {
        SendMessage("SetPluginMessage", "Extra Heart!", SendMessageOptions.DontRequireReceiver);

    }

    void OnDisable()
    {
        MasterAudio.StopAllOfSound("Life Saver Heart Beat mhm");
    }

    void OnDestroy()
    {
        // Skipped when StartPlaying returned nothing, so StopPlaying is not passed null.
        if (idleParticles != null)
        {
            ParticlePlayer.instance.StopPlaying(idleParticles);
        }
    }
}
