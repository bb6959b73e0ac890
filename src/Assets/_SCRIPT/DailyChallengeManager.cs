/*
 * Keeps the daily badge count, the streak of consecutive days and a once-a-day prize flag, reading
 * PlayerPrefs and writing through CloudAccess. Start runs the day logic once per load: on the
 * first load of a calendar day it resets badges to 5 and clears the prize flag, otherwise it
 * reloads both. It then grants today's reward if badges reached zero and no prize was given, or
 * resets the streak once the last completion is too old. Update redraws a countdown to the end of
 * the day.
 */
using UnityEngine;
using System;

public class DailyChallengeManager : MonoBehaviour {
	public UILabel countdownClock;
	public int consecutiveDays;
	private DateTime lastCompletedDay;
	private int badgesRemaining;
	private DateTime dateLastPlayed;
	public bool prizeGivenToday;
	public UILabel dcButtonText;
	public UISprite menuButtonCheckmark;
	
	private TimeSpan LastTimeRemainingDisplayed = TimeSpan.Zero; 

	void Start () {
		// Dates are stored as ToBinary longs in string form; a missing key reads "0", which
		// FromBinary turns into DateTime.MinValue, so the first launch counts as a new day.
		long tempDateLastPlayed = Convert.ToInt64(PlayerPrefs.GetString("DateLastPlayed", "0"));
		dateLastPlayed = DateTime.FromBinary( tempDateLastPlayed );
	
		consecutiveDays = PlayerPrefs.GetInt("ConsecutiveDailyChallengeDays", 0);
		CloudAccess.SetInt("ConsecutiveDailyChallengeDays", consecutiveDays);

		long tempLastCompletedDay = Convert.ToInt64( PlayerPrefs.GetString("LastCompletedDailyChallengeDay", "0") );
		
		//if the player has never completed a daily challenge before, ignore this 
		if(tempLastCompletedDay == 0) {
			// A date this far back fails the one-day test below, so a saved streak is reset.
			lastCompletedDay = new DateTime(1970, 1, 1);
		} else {
			lastCompletedDay = DateTime.FromBinary( tempLastCompletedDay );			
		}
		
		//If we haven't played this day, refresh the count of badges
		if(dateLastPlayed.Date != DateTime.Today.Date) {		
			//Clear the badges for the new day	
			Debug.Log("It's a new day, resetting badge count!");
			badgesRemaining = 5;
			CloudAccess.SetInt("DailyChallengeBadgesRemaining", badgesRemaining);
			dateLastPlayed = DateTime.Today;			
			
			// On a new day a streak of 5 or more is set back to 4 when the last completion passes
			// the one-day test.
			if(consecutiveDays >= 5) {		
				if(DateTime.Today.Subtract(lastCompletedDay).TotalDays < 1) {
					consecutiveDays = 4;
					CloudAccess.SetInt("ConsecutiveDailyChallengeDays", consecutiveDays);
				}
			}
			
			CloudAccess.SetString("DateLastPlayed", DateTime.Now.ToBinary().ToString() );
			//reset this flag before the player does any challenges
			CloudAccess.SetInt("DCPrizeGivenToday", 0);
			prizeGivenToday = false;
		} else {
			// 100 is the default that marks a missing key, logged below.
			badgesRemaining = PlayerPrefs.GetInt("DailyChallengeBadgesRemaining", 100);

			if(badgesRemaining == 100) {
				Debug.Log("Something's wrong:  Problem getting DailyChallenge BadgeCount");
			}
						
			if(PlayerPrefs.GetInt("DCPrizeGivenToday", 0) == 0) {				
				prizeGivenToday = false;
			} else {
				prizeGivenToday = true;
			}
		}
		
		// Menu button text and checkmark show whether any badges remain today.
		if(badgesRemaining > 0) {
			dcButtonText.text = Language.Get("TIME_REMAINING");
			NGUITools.SetActive(menuButtonCheckmark.gameObject, false);
		} else {
			dcButtonText.text = Language.Get("NEXT_CHALLENGE");
			NGUITools.SetActive(menuButtonCheckmark.gameObject, true);
		}
		
		//if the last completed day was today
		if(DateTime.Today.Subtract(lastCompletedDay).TotalDays < 1 ) {
			//see if all badges have been collected
			if(badgesRemaining == 0 && !prizeGivenToday) {
				// DCPrizeGivenToday keeps a later Start on the same day from granting the reward
				// again.
				prizeGivenToday = true;
				CloudAccess.SetInt("DCPrizeGivenToday", 1);
				
				consecutiveDays++;
				lastCompletedDay = DateTime.Today;
				CloudAccess.SetString("LastCompletedDailyChallengeDay", DateTime.Now.ToBinary().ToString());
				CloudAccess.SetInt("ConsecutiveDailyChallengeDays", consecutiveDays);
				
				//Give the player their reward
				DailyChallengeRewards.DailyChallengeReward todaysReward = DailyChallengeRewards.getTodaysReward();
				todaysReward.giveReward();
				
				Debug.Log("All badges collected, give reward!");
			}		
		//if the player's streak is over
		} else if (consecutiveDays > 0) {		
			Debug.Log("Streak lost, it's been more than a day");
			Debug.Log(DateTime.Today.Subtract(lastCompletedDay).TotalDays);	
			//user lost their streak					
			consecutiveDays = 0;
			CloudAccess.SetInt("ConsecutiveDailyChallengeDays", consecutiveDays);
		}
	}
	
	void Update() {
		// Counts down to 23:59:59 today; at 22:30:15 it shows 01:29:44. The label is rewritten
		// only when the shown hours, minutes or seconds change.
		DateTime endOfDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
		TimeSpan timeRemaining = endOfDay.Subtract(DateTime.Now);
		if(timeRemaining.Hours != LastTimeRemainingDisplayed.Hours || timeRemaining.Minutes != LastTimeRemainingDisplayed.Minutes || timeRemaining.Seconds != LastTimeRemainingDisplayed.Seconds) {
			countdownClock.text = string.Format ("{0:D2}:{1:D2}:{2:D2}", timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds);
			LastTimeRemainingDisplayed = timeRemaining;
		}
	}

	/// <summary>
	/// Returns the last formatted countdown text, which DailyChallengeUI copies each frame.
	/// </summary>
	public string GetCountdownTime() {
		return countdownClock.text;
	}	
}
