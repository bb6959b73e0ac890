/*
 * Plays a charge-up sound at a pitch of the bar's value plus one when the bar is above zero and
 * above the last played pitch; a drop only lowers the remembered pitch, so the next rise plays
 * again.
 */
using UnityEngine;


public class ProgressBarSoundManager : MonoBehaviour
{
    private UIProgressBar bar;
    private float lastPitchValue;

	void Start()
    {
        bar = GetComponent<UIProgressBar>();
        lastPitchValue = 0;
    }
    void Update()
    {}


    public void PlayChargeUpSound()
    {
        float pitch = bar.value + 1;
        if (bar.value > 0 && pitch > lastPitchValue)
        {
			MasterAudio.PlaySound("Plugin_PowerUp_mhm", 1, pitch);
            lastPitchValue = pitch;
        }
        else if(pitch < lastPitchValue)
        {
            lastPitchValue = pitch;
        }
    }
}
