/*
 * On start, writes PlayerPrefs so badges remaining is 0 and both the last-completed and
 * last-played dates are now, stored as DateTime.ToBinary strings.
 */
using UnityEngine;
using System;

public class DCTest : MonoBehaviour {

	void Start () {
		Debug.Log("Setting DC badges remaining to 0");
		PlayerPrefs.SetInt("DailyChallengeBadgesRemaining", 0);
		PlayerPrefs.SetString("LastCompletedDailyChallengeDay", DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetString("DateLastPlayed", DateTime.Now.ToBinary().ToString());
	}

	// Update is called once per frame
	void Update () {
	
	}	
}
