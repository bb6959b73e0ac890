/*
 * Trigger volume that reveals each unrevealed MysteryBox entering it. It plays a sound and a
 * particle burst at the parent's position plus the plugin's offset.
 */
using UnityEngine;

public class PP_Xray_Supplemental : MonoBehaviour
{


    public Vector3 particleOffset;

    // Use this for initialization
    void Start()
    {
        // The SelectPlugin is two levels up on the grandparent, not on the direct parent.
        particleOffset = transform.parent.parent.GetComponent<SelectPlugin>().particleEffectOffset;

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {


        MysteryBox mb = other.GetComponent<MysteryBox>();

        if (mb != null)
        {

            // Boxes that are already revealed are skipped, so entering again produces no sound or
            // effect.
            if (!mb.isRevealed())
            {


                MasterAudio.PlaySoundAndForget("XRay_PlugIn");

                ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Xray_idle"
                                                        , transform.parent.position
                                                        + particleOffset);

                mb.revealMe(0.35f);


            }
        }
    }



}
