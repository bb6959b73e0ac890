/*
 * Passive plugin that now and then picks a random ungrabbed trash object among the generator's
 * children and has the generator replace it with a stack. A generation is forced once timer
 * reaches timeDelay. Before that, every timeBetweenChecks seconds, it rolls a random number
 * against chanceCurve evaluated at timer / timeDelay, so the odds follow the curve as the delay
 * passes. doGeneration resets timer whether or not it found any trash.
 */
using UnityEngine;

public class PP_Stacker : MonoBehaviour
{

    public Generator gen;
    public ParticleSystem destroyParticles;
    public float timeDelay = 12f;
    /// <summary>
    /// Seconds since the last generation attempt; doGeneration sets it back to 0.
    /// </summary>
    private float timer;

    public float timeBetweenChecks = 1f;
    private float timeSinceCheck;

    public AnimationCurve chanceCurve;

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
    SendMessage("SetPluginMessage", "TRASH_STACKING", SendMessageOptions.DontRequireReceiver);


}

// Update is called once per frame
void Update()
{
    timer += Time.deltaTime;


    if (timer >= timeDelay)
    {

        doGeneration();


        // Restarts the check interval after a forced generation.
        timeSinceCheck = 0;

    }
    else
    {

        timeSinceCheck += Time.deltaTime;

        if (timeSinceCheck >= timeBetweenChecks)
        {

            // For example, with timeDelay 12 and timer 6, ratio is 0.5; if the curve gives 0.3
            // there, a roll below 0.3 triggers generation, a 30% chance.
            float ratio = timer / timeDelay;

            float chance = Random.Range(0f, 1f);

            float curve = chanceCurve.Evaluate(ratio);



            if (chance < curve)
            {

                doGeneration();
            }

            // The interval restarts whether or not the roll succeeded.
            timeSinceCheck = 0;

        }

    }



}

    void doGeneration()
    {

        if (gen.transform.childCount > 0)
        {

            // Sized to the full child count so it can hold every match; only the first numberFound
            // slots are filled.
            Transform[] myChildren = new Transform[gen.transform.childCount];

            int numberFound = 0;

            foreach (Transform child in gen.transform)
            {



                // Grabbed objects and anything that is not trash are skipped.
                if (child.GetComponent<ConveyorObject>().IsGrabbed())
                {

                    continue;
                }

                if (child.GetComponent<ConveyorObject>().objectType != ConveyorObject.CO_Type.Trash)
                {
                    continue;
                }

                myChildren[numberFound] = child;
                numberFound++;



            }

            if (numberFound > 0)
            {

                // The integer Range excludes its upper bound, so i falls in 0..numberFound-1,
                // which are exactly the filled slots.
                int i = Random.Range(0, numberFound);
                      
                //make pretty

                MasterAudio.PlaySound("Trash_Stacker_Item_Poof");
                MasterAudio.PlaySoundAndForget("Trash Stacker Steam Burst");

                ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Trashstacker_idle"
                                                        , transform.position + particleOffset);

                ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Trashstacker_item"
                                                        , myChildren[i].position);

                gen.ReplaceWithStack(myChildren[i]);

                EmitParticles(myChildren[i].transform.position);

            }


        }

        // Runs even when no trash was found, so a forced attempt with nothing to stack still
        // restarts the full delay.
        timer = 0;

    }

    /// <summary>
    /// Sets playOnAwake and KillParticle.kill on the prefab just long enough for Instantiate to
    /// copy them into the clone, then turns them off again so the prefab itself keeps them
    /// disabled.
    /// </summary>
    public void EmitParticles(Vector3 inputPos)
    {
        destroyParticles.playOnAwake = true;
        destroyParticles.GetComponent<KillParticle>().kill = true;
        Object.Instantiate(destroyParticles, inputPos, Quaternion.identity);
        destroyParticles.GetComponent<KillParticle>().kill = false;
        destroyParticles.playOnAwake = false;



    }


}
