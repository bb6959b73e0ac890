/*
 * Slides in a popup for today's reward from DailyChallengeRewards.getTodaysReward, setting its
 * text and icon by reward type.
 */
using UnityEngine;

public class DailyChallengePopup : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so callers see null once the popup is destroyed.
	/// </summary>
	public static DailyChallengePopup instance;
	public UILabel rewardLabel;
	public UISprite rewardIcon;

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		instance = null;
	}

	/// <summary>
	/// A coin reward fills {X} with the amount, refreshes the coin label if "HUD Panel" has a
	/// UIController, and adds the amount to Score.numCoinsEarned; a safe reward only sets text and
	/// icon, and other types change neither.
	/// </summary>
	public void dcCompleted () {
		//update text
		DailyChallengeRewards.DailyChallengeReward reward = DailyChallengeRewards.getTodaysReward();
		
		//update UI
		switch(reward.rewardType) {
			case DailyChallengeRewards.RewardType.coin:
				string langVar = Language.Get("REWARD_X_COINS");
				langVar = langVar.Replace("{X}", "" + reward.rewardAmount);
				rewardLabel.text = langVar;
				rewardIcon.spriteName = "CoinBag";
				UIController uiController = GameObject.Find("HUD Panel").GetComponent<UIController>();
				if(uiController != null) {
					uiController.UpdateCoinLabel();
				}
				
				Score.numCoinsEarned += reward.rewardAmount;
				break;
			case DailyChallengeRewards.RewardType.safe:
				rewardLabel.text = Language.Get("REWARD_SAFE");
				rewardIcon.spriteName = "Safe";
				break;
		}
		
		Debug.Log("All badges collected, give reward!");		
		
		//show the popup
		GetComponent<TweenPosition>().PlayForward();
	}
}
