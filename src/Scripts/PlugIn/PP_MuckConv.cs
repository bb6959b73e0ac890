/*
 * Passive plugin that calls SetNoTrash on the generator at start, disables the charge bar, records
 * usage stats and supplies its plugin message.
 */
using UnityEngine;

public class PP_MuckConv : MonoBehaviour
{

    public Generator gen;

    // Use this for initialization
    void Start()
    {
        gen.SetNoTrash();

        SendMessage("DisableChargeBar", SendMessageOptions.DontRequireReceiver);

        StatTracking.AddStat("PassiveUse");

        StatTracking.AddStat("PassivePlayWith");
        StatTracking.AddStat("AnyUse");
    }

    public void GetPluginMessage()
    {
        SendMessage("SetPluginMessage", "TRANSMUTING", SendMessageOptions.DontRequireReceiver);


    }

    // Update is called once per frame
    void Update()
    {

    }
}
