/*
 * Tracks in-game recycle milestones and shows a rainbow celebration on the robot screen when a
 * milestone is reached. CheckForMilestone is called after each recycle and compares the
 * GameRecycled stat to the next threshold in recycleCountMilestones. Update spins the rainbow and
 * hides it after rainbowTime seconds. The best milestone index across games is saved in
 * PlayerPrefs.
 */
using UnityEngine;

public class GamePlayMilestone : MonoBehaviour {
    public float rainbowTime = 3f;
    private float timer;
    private BotScreenUI botScreen;

    public int[] recycleCountMilestones;

    private int ingameMilestoneReached = 0;
    private int highestMilestoneReached = 0;

    void Start () {		
        highestMilestoneReached = PlayerPrefs.GetInt("HighestMilestoneReached");
	}
	
	void Update () {
        if (botScreen != null)
        {
            timer += Time.deltaTime;

            Vector3 currRotation = botScreen.rainbowTexture.transform.rotation.eulerAngles;
            // Spins the rainbow at 135 degrees per second until rainbowTime has passed since the
            // last milestone.
            currRotation.z += 135f * Time.deltaTime;
            botScreen.rainbowTexture.transform.rotation = Quaternion.Euler(currRotation);

            if (timer > rainbowTime)
            {
				MasterAudio.StopAllOfSound("Item_Happy_Beep_Loop_mhm");
                botScreen.rainbowPanel.gameObject.SetActive(false);
                botScreen = null;
            }
        }
	}

    bool AdvanceMilestone()
    {
        ingameMilestoneReached++;
        // Saves the count only when this game passes the stored best, and returns whether it did.
        if (ingameMilestoneReached > highestMilestoneReached)
        {
            highestMilestoneReached = ingameMilestoneReached;
            PlayerPrefs.SetInt("HighestMilestoneReached", highestMilestoneReached);
            return true;
        }
        return false;
    }

    int CurrentMilestone()
    {
        if (ingameMilestoneReached >= recycleCountMilestones.Length)
        {
            // Past the last threshold this value cannot be reached, so no further milestone fires.
            return 1000000000;
        }
        return recycleCountMilestones[ingameMilestoneReached];
    }

    public void CheckForMilestone(JunkControl jc)
    {
        // At most one milestone advances per call: with thresholds [10, 25], recycle 10 shows "10"
        // and moves to index 1, and recycle 25 shows "25".
        if (StatTracking.GetStat("GameRecycled") >= CurrentMilestone())
        {
            Debug.Log("Game Recycled: " + StatTracking.GetStat("GameRecycled")+ " Current Milestone: "+CurrentMilestone());
			MasterAudio.PlaySoundAndForget("Item_Goal_Chiime_Guitar_Stinger_mhm");
			MasterAudio.PlaySoundAndForget("Rebot_Beep_Item_Goal_mhm");
			MasterAudio.PlaySoundAndForget("Party_Horn_Confetti_Pop_mhm");
			MasterAudio.PlaySound("Item_Happy_Beep_Loop_mhm");
            jc.ClearAndMoveBack();
            // A rainbow that is still showing is hidden and replaced, so only one screen shows it.
            if (botScreen != null)
            {
                botScreen.rainbowPanel.gameObject.SetActive(false); 
                botScreen = null;
            }
            botScreen = jc.myBotScreenUI;
            botScreen.rainbowPanel.gameObject.SetActive(true);
            // The label must read the threshold before AdvanceMilestone moves the index.
            botScreen.rainbowLabel.text = "" + recycleCountMilestones[ingameMilestoneReached];
            timer = 0;
            AdvanceMilestone();

            // The burst is placed 6 units from the junk control toward the camera and 1 unit up.
            Vector3 pos = jc.transform.position - Camera.main.transform.position;
            pos.Normalize();
            ParticlePlayer.instance.EmitParticles("RainbowParticles", jc.transform.position + Vector3.up - pos * 6);
            ParticlePlayer.instance.EmitParticles("CFXM_Confetti_Burst");
        }
    }

        
}
