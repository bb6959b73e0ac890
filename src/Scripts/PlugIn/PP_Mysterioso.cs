/*
 * Passive plugin that sets the assigned MysteryBox's emptyRatio to 0 at start, disables the charge
 * bar, records usage stats and supplies its plugin message.
 */
using UnityEngine;

public class PP_Mysterioso : MonoBehaviour
{

    public MysteryBox mb;

    // Use this for initialization
    void Start()
    {
        // Set once at start; nothing in this component restores the earlier value.
        mb.emptyRatio = 0f;

        SendMessage("DisableChargeBar", SendMessageOptions.DontRequireReceiver);

        StatTracking.AddStat("PassiveUse");

        StatTracking.AddStat("PassivePlayWith");
        StatTracking.AddStat("AnyUse");
    }

    public void GetPluginMessage()
    {
        SendMessage("SetPluginMessage", "MORE_BOXES", SendMessageOptions.DontRequireReceiver);


    }

    // Update is called once per frame
    void Update()
    {

    }
}
