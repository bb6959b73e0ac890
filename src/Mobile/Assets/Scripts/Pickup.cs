using UnityEngine;
using System;
using System.Linq;

public class Pickup : MonoBehaviour {

	public string PP_name;

	// Use this for initialization
	void Start () {
        // Safe pickups are removed at start with probability SAFE_PERCENTAGE.
        if(tag == "Safe" && UnityEngine.Random.Range(0,1.0f) < SwrveResource.SAFE_PERCENTAGE)
        {
            DestroyImmediate(gameObject);
            return;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ConveyorObjectDestroyed(Vector3 position)
    {
        // The stored count defaults to 0 when the key is absent. Every pickup bumps its PP_name
        // counter before the tag-specific handling.
        int obtained = 0;
		if(PlayerPrefs.HasKey (PP_name))
		{
			obtained = PlayerPrefs.GetInt(PP_name);
		}
        CloudAccess.SetInt(PP_name, obtained+1);
        if(PP_name == "NumCoins")
        {
            Score.numCoinsEarned += 1;
            MasterAudio.PlaySound("Coin_Collect_A");
            StatTracking.AddStat("CoinCollect");
            UIController uic = GameObject.Find("HUD Panel").GetComponent<UIController>();
            uic.UpdateCoinLabel();
		}
		else if (tag == "DailyChallenge")
		{
			MasterAudio.PlaySoundAndForget("Battery_Collect_mhm");
			// Defaults to 100 when the key is absent.
			int completedDailyChallengeTotal = PlayerPrefs.GetInt("DailyChallengeBadgesRemaining", 100);

			//Subtract one from the total of completions
			completedDailyChallengeTotal -= 1;
			SwrveMachine.singleton.SendEvent(SwrveEvent.GAMEPLAY_COLLECT_DAILY_CHALLENGE);
			//If we have completed all of the badges for the daily challenge
			if(completedDailyChallengeTotal == 0)
			{
				//Clear the counter, don't show any negative numbers
				completedDailyChallengeTotal = 0;
				
				// Record that we've completed today's Daily Challenge.
				CloudAccess.SetString("LastCompletedDailyChallengeDay", DateTime.Now.ToBinary().ToString());
				// Note the last time we played the game.
				CloudAccess.SetString("DateLastPlayed", DateTime.Now.ToBinary().ToString()); 
				CloudAccess.SetInt("DCPrizeGivenToday", 1);

				// Set and increment the 'Consecutive Daily Challenge Days' count.
				int challengeDays = PlayerPrefs.GetInt("ConsecutiveDailyChallengeDays", 0);
				challengeDays ++;
				CloudAccess.SetInt("ConsecutiveDailyChallengeDays", challengeDays);
				
				// Give the reward
				DailyChallengeRewards.DailyChallengeReward reward = DailyChallengeRewards.getTodaysReward();
				reward.giveReward();
				
				// Send out an event about this reward and the number of consecutive days a reward has been gained.
				SwrveMachine.singleton.SendEvent(SwrveEvent.GAMEPLAY_COMPLETE_DAILY_CHALLENGE);
			
			}
			else if (completedDailyChallengeTotal < 0)
			{
				//Don't show any negative numbers
				completedDailyChallengeTotal = 0;
				//don't do anything more with this battery pickup
				return;
			}
			//Save the number badges remaining.
			CloudAccess.SetInt("DailyChallengeBadgesRemaining", completedDailyChallengeTotal);
			//Load the progress so that it shows up on this screen.
			DailyChallengeProgressPopup.instance.showProgress();
		}
        else if(tag == "Safe")
        {
            MasterAudio.PlaySoundAndForget("Safe_Collect_mhm");
        }
        
    }
}
