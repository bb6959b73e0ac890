/*
 * Flies in a row of badges showing today's progress, and when the fly-in ends with none left,
 * shows the completion popup.
 */
using UnityEngine;

public class DailyChallengeProgressPopup : MonoBehaviour {

	public static DailyChallengeProgressPopup instance;
	
	public DCBadge[] dailyChallengeBadges;
	
	void Awake() {
		instance = this;
	}
	
	void OnDestroy() {
		instance = null;
	}
	

	public void showProgress() {
		Debug.Log("show progress");
		int badgesRemaining = PlayerPrefs.GetInt("DailyChallengeBadgesRemaining", 100);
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

		//play flyin
		TweenPosition tween = GetComponent<TweenPosition>();
		// Resetting first lets the fly-in replay each time the popup is shown.
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	
	/// <summary>
	/// Shows the completion popup once no badges remain; the default of 100 for a missing key does
	/// not trigger it.
	/// </summary>
	public void moveFinished() {
		int badgesRemaining = PlayerPrefs.GetInt("DailyChallengeBadgesRemaining", 100);
		if(badgesRemaining <= 0) {
			DailyChallengePopup.instance.dcCompleted();
		} 
	}
}
