/*
 * Active plugin that changes the belt speed for the upgrade's time by its beltPercentage through
 * ConveyorBelt.SetHalfSpeed, then starts the charge-down. A negative beltPercentage also pauses
 * the generator. Update adds frame time to timer and calls gen.Resume on every frame once timer
 * passes genInactiveTime, not just once.
 */
using UnityEngine;

public class PE_TimeWarp : MonoBehaviour
{
    /// <summary>
    /// One upgrade level: time is the effect and charge-down duration, and beltPercentage is passed
    /// to the belt, where its sign decides whether generation pauses.
    /// </summary>
    [System.Serializable]
    public class UpgradeSet
    {
        public float time;
        public float beltPercentage;
    }

    public ConveyorBelt cb;
    public Generator gen;
    public UpgradeSet[] upgrades;
    private UpgradeSet currentUpgrade;

    private float genInactiveTime;

    private float timer;

    private Vector3 particleOffset;

    // Use this for initialization
    void Start()
    {
        StatTracking.AddStat("ActivePlayWith");

        particleOffset = transform.parent.GetComponent<SelectPlugin>().particleEffectOffset;

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer > genInactiveTime)
        {

            gen.Resume();

        }
    }

    public void AssociatePluginUpgrade(int upgradeLevel)
    {
        currentUpgrade = upgrades[upgradeLevel];
    }

    public void ExecutePower()
    {
        MasterAudio.PlaySound("Time_Warper_Extreme");

        MasterAudio.PlaySound("Plugin_FireOff_mhm");

        StatTracking.AddStat("TimeWarperUse");


        // Only a negative percentage pauses generation; zero or positive values change only the
        // belt.
        if (currentUpgrade.beltPercentage < 0)
        {

            timer = 0;
            // For example, time 4 and beltPercentage -0.5 give 4 + 4 × 0.5 = 6 seconds before
            // Update resumes the generator.
            genInactiveTime = currentUpgrade.time + (currentUpgrade.time * Mathf.Abs(currentUpgrade.beltPercentage));

            gen.Pause();
        }

        cb.SetHalfSpeed(currentUpgrade.time, currentUpgrade.beltPercentage);

        ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Timewarper", transform.position
                                                                        + particleOffset);

        GetComponent<ConveyorPlugin>().startChargeDown(currentUpgrade.time);

    }
}
