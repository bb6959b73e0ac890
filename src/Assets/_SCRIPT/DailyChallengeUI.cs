/*
 * Fills the daily challenge screen once in Start: the collect-more text, a row of streak day
 * markers and checkmarks, today's badge slots and the reward amounts. Badge counts come from
 * PlayerPrefs, while the streak and prize flag come from the DailyChallengeManager. Update only
 * copies the manager's countdown text each frame.
 */
using UnityEngine;
using System;

public class DailyChallengeUI : MonoBehaviour {
	public UISprite[] todayBadges;
	
	public DCBadge[] dailyChallengeBadges;
	
	public UISprite[] completedCheckmarks;
	
	public UILabel countdownClock;
	public UILabel collectMoreLabel;
	public UILabel timeLeftLabel;
	
	public UILabel[] rewardAmountLabels;

	public DailyChallengeManager dcm;

	void Start () {
		updateUI();
	}

	void Update() {
		countdownClock.text = dcm.GetCountdownTime();
	}

	void updateUI() {
		// A missing key defaults to 5 here, not 100 as in DailyChallengeProgressPopup.
		int badgesRemaining = PlayerPrefs.GetInt("DailyChallengeBadgesRemaining", 5);
		if(badgesRemaining > 0) {
			string langVar = Language.Get ("COLLECT_X_MORE_BATTERIES", "Daily Challenge");//Collect {X} more Batteries:
			// One badge uses its own singular string; any other count replaces {X}.
			if(badgesRemaining == 1) {
				langVar = Language.Get ("COLLECT_1_MORE_BATTERY", "Daily Challenge");
			} else {
				langVar = langVar.Replace("{X}", "" + badgesRemaining);
			}
			collectMoreLabel.text = langVar;
			timeLeftLabel.text = Language.Get ("TIME_REMAINING");//Time Remaining:
		} else {
			collectMoreLabel.text = Language.Get ("ALL_BADGES_COLLECTED_MESSAGE");
			timeLeftLabel.text = Language.Get ("NEXT_CHALLENGE_IN");//Next Challenge In:
		}
		
		//Fill out the top sections
		for(int i=0; i<todayBadges.Length; i++) {
			if (i <= dcm.consecutiveDays) {
				if(i == dcm.consecutiveDays) {
					if(dcm.prizeGivenToday) {
						NGUITools.SetActive(completedCheckmarks [i - 1].gameObject, true);
					}
					NGUITools.SetActive(completedCheckmarks[i].gameObject, false);	
				} else if (i < dcm.consecutiveDays) {
					NGUITools.SetActive(completedCheckmarks[i].gameObject, true);
				}
			} else {
				NGUITools.SetActive(completedCheckmarks[i].gameObject, false);
			}
			if(i == dcm.consecutiveDays) {
				if(dcm.prizeGivenToday) {
					NGUITools.SetActive(todayBadges[i-1].gameObject, true);
					NGUITools.SetActive(todayBadges[i].gameObject, false);
				} else {
					NGUITools.SetActive(todayBadges[i].gameObject, true);
				}
			} else {
				NGUITools.SetActive(todayBadges[i].gameObject, false);
			}
		}
		
		//fill out the badges
		int maxBadges = dailyChallengeBadges.Length-1;
		int badgesEarned = maxBadges-badgesRemaining;
		
		for(int i=0; i<dailyChallengeBadges.Length; i++) {
			if(i<=badgesEarned) {
				dailyChallengeBadges[i].GetComponent<DCBadge>().setCollected (true);
			} else {
				dailyChallengeBadges[i].GetComponent<DCBadge>().setCollected (false);
			}
		}

		// Labels are filled by index from the rewards on the object named "DailyChallengeRewards",
		// which needs at least as many entries as rewardAmountLabels.
		DailyChallengeRewards drg = GameObject.Find("DailyChallengeRewards").GetComponent<DailyChallengeRewards>();
		if(drg != null){
			for(int i=0; i<rewardAmountLabels.Length; i++) {
				rewardAmountLabels[i].text = drg.rewards[i].rewardAmount.ToString();
			}
		}			
	}
}
