/*
 * Shows the friend whose score is the next one above the player's running score, along with the
 * remaining gap. When the player passes that score, the next higher friend is looked up, and the
 * widget hides itself once no friend score is higher.
 */
using UnityEngine;
using System.Collections.Generic;

public class NextFriendScoreUI : MonoBehaviour {

	public UITexture userPicture;
	public UILabel userName, userScore;
	private int nextScore;
	private SocialHelper mySocialHelper;
	private Score score;
	private List<FriendScore> scores;

	// Use this for initialization
	void Start () {
		score = Camera.main.GetComponent<Score>();
		// -1 makes the first search accept any friend with a score of zero or more.
		nextScore = -1;
		mySocialHelper = GetSocialHelper();
		updateFriendsList();
	}
	
	// Update is called once per frame
	void Update () {
		int currentScore = score.GetCurrentScore();
		// e.g. with friends at 500 and 1200, the target stays 500 until the score reaches 500; the
		// search for scores above 500 then picks 1200.
		if( currentScore >= nextScore )
		{
			nextScore = currentScore;
			updateFriendsList();
		}
		int diff = nextScore - currentScore;
		// The label shows the gap to the target, replacing whatever updateFriendsList wrote into
		// it.
		userScore.text = diff.ToString("N0");
	}

	public SocialHelper GetSocialHelper()
	{
		Debug.Log ("GetSocialHelper Called");
		return GameObject.Find("Plugin Helper").GetComponent<SocialHelper>();
	}

	private void updateFriendsList()
	{
		if (mySocialHelper == null)
		{
			mySocialHelper = GetSocialHelper();
		}
		List<FriendScore> scores = new List<FriendScore>();
		if( mySocialHelper != null ) scores = mySocialHelper.GetFriendScores(true);
		int potentialFriendIndex = -1;
		if (scores != null)
		{
			userScore.text = "" + scores.Count;
			for (int i = 0; i < scores.Count; i++)
			{
				if (scores[i].score > nextScore)
				{
					// Keeps the lowest score strictly above nextScore, so a score equal to the
					// current target is skipped.
					if (potentialFriendIndex == -1 || scores[i].score < scores[potentialFriendIndex].score)
					{
						potentialFriendIndex = i;
					}
				}
			}

			if (potentialFriendIndex >= 0)
			{
				nextScore = scores[potentialFriendIndex].score;
				userPicture.mainTexture = mySocialHelper.GetFriendImageFromID(scores[potentialFriendIndex].id);
				userScore.text = scores[potentialFriendIndex].score.ToString("N0");
				userName.text = scores[potentialFriendIndex].name;
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}



	}

}
