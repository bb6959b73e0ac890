/*
 * A plugin power that converts nearby conveyor objects into one random type. ExecutePower copies
 * the generator's children into an array and chooses a single new type. It then replaces every
 * Base or Trash child (via ReplaceObject) and every Stacked child (via ReplaceObjectStacked) that
 * is closer than currentRange, with particle effects for each. Finally it starts the plugin's
 * charge-down. AssociatePluginUpgrade must be called first: otherwise currentRange is 0, and since
 * no distance is below 0, nothing is replaced.
 */
using UnityEngine;

public class PE_Alchemy : MonoBehaviour {
    public Generator generator;
    public float[] upgradeRanges;

    public ParticleSystem destroyParticles;

    private float currentRange;
    private Vector3 particleOffset;

	// Use this for initialization
	void Start () {
        StatTracking.AddStat("ActivePlayWith");
        // Requires the parent to carry a SelectPlugin. The offset positions the power's main
        // particle effect.
        particleOffset = transform.parent.GetComponent<SelectPlugin>().particleEffectOffset;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AssociatePluginUpgrade(int upgradeLevel)
    {
        // The upgrade level indexes upgradeRanges directly, so it must be within the array.
        currentRange = upgradeRanges[upgradeLevel];
    }

    public void ExecutePower()
    {
        MasterAudio.PlaySound("Alchemy");
        MasterAudio.PlaySoundAndForget("Alchemy2");
        
		MasterAudio.PlaySound("Plugin_FireOff_mhm");
        StatTracking.AddStat("AlchemyUse");

        // Find all objects within the player's range
        // Change these objects to the object corresponding to the generator state in percent corresponding terms
        if(generator.transform.childCount > 0)
        {
            // One type is chosen per use, so every object replaced by this activation becomes the
            // same type.
            int newType = generator.GetRandomType();
            // The children are copied into an array first, so the loop works on the set that
            // existed when the power fired.
            Transform[] conveyorParts = new Transform[generator.transform.childCount];
            
            int index = 0;
            foreach (Transform child in generator.transform) 
            {
                conveyorParts[index] = child;
                index++;
            }

            ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Alchemy", transform.position + particleOffset);

            for(int i = 0; i < conveyorParts.Length; i++)
            {
                ConveyorObject.CO_Type objType = conveyorParts[i].GetComponent<ConveyorObject>().objectType;
                // Base and Trash objects take the plain replacement and Stacked objects take the
                // stacked one. Any other type is left alone.
                if(objType == ConveyorObject.CO_Type.Base
				   || objType == ConveyorObject.CO_Type.Trash)
                {
                    float distance = Vector3.Distance(conveyorParts[i].position, transform.position);
                    if(distance < currentRange)
                    {
                        generator.ReplaceObject(conveyorParts[i], newType);
                        ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Alch_item", conveyorParts[i].transform.position);
                    }
                }
                else if(objType == ConveyorObject.CO_Type.Stacked)
                {
                    float distance = Vector3.Distance(conveyorParts[i].position, transform.position);
                    if(distance < currentRange)
                    {
                        generator.ReplaceObjectStacked(conveyorParts[i], newType);
                        ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Alch_item", conveyorParts[i].transform.position);
                    }
                }
            }
        }
        
        // this returns the charge to the plugin that it started with
        GetComponent<ConveyorPlugin>().startChargeDown(0.1f);
    }

    /// <summary>
    /// Temporarily marks the template to play on awake and be killed, instantiates a copy that
    /// carries those settings, then restores the template so it stays inert.
    /// </summary>
    public void EmitParticles(Vector3 inputPos)
    {
        destroyParticles.playOnAwake = true;
        destroyParticles.GetComponent<KillParticle>().kill = true;
        Instantiate(destroyParticles, inputPos, Quaternion.identity);
        destroyParticles.GetComponent<KillParticle>().kill = false;
        destroyParticles.playOnAwake = false;
    }
}
