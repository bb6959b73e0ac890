/*
 * Passive plugin that disables the charge bar, records usage stats at start and supplies its
 * plugin message; revealing mystery boxes is handled by PP_Xray_Supplemental.
 */
using UnityEngine;

public class PP_Xray : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        SendMessage("DisableChargeBar", SendMessageOptions.DontRequireReceiver);

        StatTracking.AddStat("PassiveUse");
        StatTracking.AddStat("AnyUse");
        StatTracking.AddStat("PassivePlayWith");
    }

    public void GetPluginMessage()
    {
        SendMessage("SetPluginMessage", "SCANNING", SendMessageOptions.DontRequireReceiver);


    }

    // Update is called once per frame
    void Update()
    {

    }



}
