/*
 * Trigger that plays two sounds and a particle burst, 2 units toward negative z from the object,
 * whenever a MysteryBox enters; the box itself is left unchanged.
 */
using UnityEngine;

public class PP_Mysterioso_Supp : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {


        MysteryBox mb = other.gameObject.GetComponent<MysteryBox>();

        if (mb != null)
        {

            MasterAudio.PlaySound("Mysterioso_Poof");

            MasterAudio.PlaySoundAndForget("Mysterioso Machine Explo mhm");

            ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Mysterioso_item",
                other.gameObject.transform.position + new Vector3(0,0,-2));


        }
    }
}
