using UnityEngine;
using System;

// The prize for collecting all of a day's batteries, one for each day of the streak.
public class DailyChallengeRewards : MonoBehaviour {

	public enum RewardType { coin, safe }

	[Serializable]
	public class DailyChallengeReward {
		public RewardType rewardType;
		public int rewardAmount;

		public void giveReward() {
			switch(rewardType) {
				case RewardType.coin:
					CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + rewardAmount);
					break;
				case RewardType.safe:
					CloudAccess.SetInt("NumSafes", PlayerPrefs.GetInt("NumSafes") + rewardAmount);
					break;
			}
		}
	}

	public DailyChallengeReward[] rewards;

	// day one of the streak gets the first reward; a streak longer than the list keeps the last one
	public static DailyChallengeReward getTodaysReward() {
		DailyChallengeRewards dcr = GameObject.Find("DailyChallengeRewards").GetComponent<DailyChallengeRewards>();
		int day = PlayerPrefs.GetInt("ConsecutiveDailyChallengeDays", 0);
		return dcr.rewards[Mathf.Clamp(day - 1, 0, dcr.rewards.Length - 1)];
	}
}
