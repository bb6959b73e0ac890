/*
 * Tracks a plugin's charge from 0 to 1 and fires its power when a full plugin is tapped. The UI
 * references come from the parent SelectPlugin in Awake, and the number of charges needed comes
 * from the upgrade level saved in PlayerPrefs. Other components on the object take part through
 * SendMessage: UpdateCharge receives input while charging, ExecutePower receives activation, and
 * GetPluginMessage is sent the charge every frame. startChargeDown drains the charge to zero over
 * a set time, and input is blocked while it does.
 */
using UnityEngine;

public class ConveyorPlugin : Touchable
{
    private UIProgressBar nguiChargeBar;
    private ProgressBar chargeBar;
    private TextMesh cp_message;
    public string pluginUpgrade;
    public int[] chargesAtLevel;
    private int chargesToFull;
    private float chargeIncrement;
    public float charge;
    private bool charging;
    private bool chargingDown = false;
    private ParticleSystem chargedParticles;

    private float activationTimer = 0;
    private float activationTime = .5f;
    private float chargeDownTimerMax;
    private float chargeDownTimer;

    private Vector3 particleOffset;

    void Awake() 
    {
        SelectPlugin selectPlugin = transform.parent.GetComponent<SelectPlugin>();
        chargeBar = selectPlugin.chargeBar;
        nguiChargeBar = selectPlugin.nguiChargeBar;
        cp_message = selectPlugin.cp_message;
        particleOffset = transform.parent.GetComponent<SelectPlugin>().particleEffectOffset;
    }

    void Start()
    {
        if (chargesAtLevel.Length > 0)
        {
            int currLevel = PlayerPrefs.GetInt(pluginUpgrade);
            // The saved level is used directly as an index into chargesAtLevel.
            chargesToFull = chargesAtLevel[currLevel];
            SendMessage("AssociatePluginUpgrade", currLevel, SendMessageOptions.DontRequireReceiver);

            // Each charge fills an equal share: with 4 charges, Charge(1) adds 0.25. When
            // chargesAtLevel is empty the increment stays 0 and Charge adds nothing.
            chargeIncrement = 1.0f / chargesToFull;
            nguiChargeBar.value = 0;
        }
    }

    void Update()
    {
        SendMessage("GetPluginMessage", charge, SendMessageOptions.DontRequireReceiver);
        if(charge >= 1f)
        {
            // Counts the time since the charge became full; Charge resets it at that moment.
            activationTimer+=Time.deltaTime;
        }
        if (chargingDown && chargeDownTimer > 0) {
            chargeDownTimer -= Time.deltaTime;
            // Dividing by the increment cancels the multiplication in Charge, so the charge drops
            // by frame time divided by drain time: a 5-second drain empties a full bar in 5
            // seconds. When the timer ends the charge is then set exactly to 0.
            Charge(-Time.deltaTime / chargeDownTimerMax / chargeIncrement);
            if (chargeDownTimer <= 0) {
                chargingDown = false;
                charge = 0;
            }
        }
    }

    public void SetPluginMessage(string message){
        // The hint text is hidden once the plugin has been used or dismissed at least twice,
        // counted under the plugin name in PlayerPrefs.
        if (PlayerPrefs.GetInt(name+"Used", 0) >= 2)
        {
            cp_message.text = string.Empty;
        }
        else if(message == string.Empty)
        {
            cp_message.text = string.Empty;
        }
        else
        {
            cp_message.text = Language.Get(message, "Tutorial");
        }
    }

    public void DisableChargeBar()
    {
        PlayerPrefs.SetInt(name + "Used", PlayerPrefs.GetInt(name + "Used", 0) + 1);
        nguiChargeBar.gameObject.SetActive(false);
        chargeBar.gameObject.SetActive(false);
    }

    public override void UpdateFromInput(UpdateInfo inputInfo)
    {
        if(Lives.isGameOver)
        {
            return;
        }
        if (inputInfo.tp == TouchPhase.Began)
        {
            // A new touch starts charging only while the bar is not full; on a full bar it clears
            // charging so that the activation branch can run.
            charging = charge < 1;
        }

        if(chargingDown)
        {
            charging = false;
        }

        if (charging && charge < 1)
        {
            SendMessage("UpdateCharge", inputInfo, SendMessageOptions.DontRequireReceiver);
        }
        else if (!ConveyorBelt.headStartOn && !charging && !chargingDown && inputInfo.tp == TouchPhase.Began && charge >= 1 && activationTimer > activationTime)
        {
            if (chargedParticles != null)
            {
                ParticlePlayer.instance.StopPlaying(chargedParticles);
            }
            PlayerPrefs.SetInt(name + "Used", PlayerPrefs.GetInt(name + "Used", 0) + 1);
            SendMessage("ExecutePower", SendMessageOptions.DontRequireReceiver);
            StatTracking.AddStat("ActiveUse", 1);
            StatTracking.AddStat("AnyUse");
        }
    }

    public void Charge(float percent)
    {

        // Positive charge is ignored once full, but negative charge from draining still applies.
        // There is no clamp, so 0.9 plus 0.25 gives 1.15.
        if (charge >= 1 && percent > 0)
        {
            return;
        }
        charge += chargeIncrement * percent;
        chargeBar.AddToFill(chargeIncrement * percent);
        nguiChargeBar.value = charge;
        if(charge >= 1 && percent > 0)
        {
            activationTimer = 0;
            ParticlePlayer.instance.EmitParticles("CFXM_Plugin_chargesignal", transform.position  + particleOffset);
            // The looping handle is kept so that activation can stop it.
            chargedParticles = ParticlePlayer.instance.StartPlaying("CFXM_Plugin_charged", transform.position + particleOffset + Vector3.up);
            MasterAudio.PlaySound("PlugIn_PoweredUp_mhm");
        }
    }

    public void ResetCharge()
    {
        charge = 0;
        chargeBar.SetFill(0);
        nguiChargeBar.value = 0;
        nguiChargeBar.foregroundWidget.color = Color.green;
    }

    public void startChargeDown(float chargeDownTime)
    {
        nguiChargeBar.foregroundWidget.color = Color.green;
        chargingDown = true;
        chargeDownTimerMax = chargeDownTime; ;
        chargeDownTimer = chargeDownTime;
    }

    public bool isChargingDown()
    {
        return chargingDown;
    }
}
