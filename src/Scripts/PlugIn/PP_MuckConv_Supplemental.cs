/*
 * Trigger volume that converts each ungrabbed conveyor object tagged Trash that enters it. It asks
 * the generator to replace the object, with a sound and particles both at the item and at the
 * plugin.
 */
using UnityEngine;

public class PP_MuckConv_Supplemental : MonoBehaviour
{

    public Generator generator;
    private Vector3 particleOffset;
    public float coinChance = 0.1f;

    // Use this for initialization
    void Start()
    {

        // The SelectPlugin is two levels up on the grandparent.
        particleOffset = transform.parent.parent.GetComponent<SelectPlugin>().particleEffectOffset;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {

        // Anything not tagged Trash is rejected before the component lookup.
        if (other.tag != "Trash")
        {
            return;
        }

        ConveyorObject co = other.GetComponent<ConveyorObject>();

        if (co != null)
        {

            if (!co.IsGrabbed())
            {

                MasterAudio.PlaySound("Muck_Item_Change");

                // Uses the trash object's position before the generator's replacement call runs.
                ParticlePlayer.instance.EmitParticles("CFXM_Plugin_MuckConv_item"
                                                        , other.transform.position);

                ParticlePlayer.instance.EmitParticles("CFXM_Plugin_MuckConv_activate"
                                                        , transform.parent.position
                                                        + particleOffset);


                generator.ReplaceObject(other.transform, 9);

            }
        }

    }
}
