/*
 * A plugin power that bundles nearby conveyor objects. ExecutePower copies the generator's
 * children into an array and turns each Base object closer than currentRange into a stack,
 * emitting particles for each. It then starts the plugin's charge-down. The range comes from
 * AssociatePluginUpgrade and is 0, matching nothing, until that has been called.
 */
using UnityEngine;

public class PE_Flash : MonoBehaviour {
    public Generator gen;
    public float[] upgradeRanges;
    
    private float currentRange;
    private Vector3 particleOffset;

	// Use this for initialization
	void Start () {
        StatTracking.AddStat("ActivePlayWith");
        particleOffset = transform.parent.GetComponent<SelectPlugin>().particleEffectOffset;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AssociatePluginUpgrade(int upgradeLevel)
    {
        // The upgrade level must be a valid index into upgradeRanges.
        currentRange = upgradeRanges[upgradeLevel];
    }

    public void ExecutePower()
    {
        StatTracking.AddStat("FlashUse");
        MasterAudio.PlaySound("Plugin_FireOff_mhm");

        if(gen.transform.childCount > 0)
        {
            // The children are copied first, so stacking during the loop does not change which
            // objects are visited.
            Transform[] conveyorParts = new Transform[gen.transform.childCount];
            
            int index = 0;
            foreach (Transform child in gen.transform) 
            {
                conveyorParts[index] = child;
                index++;
            }

            ParticlePlayer.instance.EmitParticles("CFXM_Plugin_FlashBundler", transform.position + particleOffset);

            for(int i = 0; i < conveyorParts.Length; i++)
            {
                // Only Base objects are bundled. Stacked, Trash and other types are skipped.
                if(conveyorParts[i].GetComponent<ConveyorObject>().objectType == ConveyorObject.CO_Type.Base)
                {
                    float distance = Vector3.Distance(conveyorParts[i].position, transform.position);
                    if(distance < currentRange)
                    {
                        gen.ReplaceWithStack(conveyorParts[i]);
                        ParticlePlayer.instance.EmitParticles("CFXM_Plugin_FlashBund_item", conveyorParts[i].transform.position);
                    }
                }
            }
        }

        // this returns the charge to the plugin that it started with
        GetComponent<ConveyorPlugin>().startChargeDown(0.1f);
    }
}
