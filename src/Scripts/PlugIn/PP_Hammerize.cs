/*
 * Passive plugin that, at start, scales the GoldenHammer weight of the assigned MysteryBox by
 * 1.25. It also records usage stats and supplies its plugin message.
 */
using UnityEngine;

public class PP_Hammerize : MonoBehaviour
{

    public MysteryBox mb;

    string weightToIncrease = "GoldenHammer";
    /// <summary>
    /// Applied once in Start; nothing in this component restores the earlier weight.
    /// </summary>
    float percentToIncrease = 1.25f;


    // Use this for initialization
    void Start()
    {
        mb.AlterWeightByPercentage(weightToIncrease, percentToIncrease);

        StatTracking.AddStat("PassiveUse");
        StatTracking.AddStat("AnyUse");
        StatTracking.AddStat("PassivePlayWith");
    }

    public void GetPluginMessage()
    {
        SendMessage("SetPluginMessage", "HAMMERS", SendMessageOptions.DontRequireReceiver);


    }

    // Update is called once per frame
    void Update()
    {

    }

}
