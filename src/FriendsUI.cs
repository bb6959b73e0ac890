/*
 * Builds a list of friend rows from the scores a SocialHelper returns, and shows the login or
 * logout button according to FB.IsLoggedIn. refreshList is the common entry point: it sets the
 * buttons and then rebuilds every row under the table. Start and FBLogout call it directly, and
 * FBLogin reaches it through the WaitToRefresh coroutine. The SocialHelper is found by the scene
 * object name "Plugin Helper" and cached in mySocialHelper, and some methods look it up again
 * while it is still null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendsUI : MonoBehaviour {
	public UILabel friendsList;
	public UIButton FBLoginButton;
	public UIButton FBLogoutButton;
	public FriendRow friendRowPrefab;
	/// <summary>
	/// Rows from the last rebuild, kept so the next rebuild can destroy them; slots whose rows are
	/// already gone are skipped.
	/// </summary>
	public FriendRow[] currFriendRows;
	public UITable table;
	public GameObject loadingSpinner;

	private bool refreshedAfterLogin;
	private SocialHelper mySocialHelper;

	void Start () {
		Debug.Log("FriendsUI started");
		refreshedAfterLogin = false;
		mySocialHelper = GetSocialHelper();
		refreshList();
	}
	
	void Update () {
	}

	/// <summary>
	/// Shows the spinner, waits four seconds, then rebuilds the list and hides the spinner, so the
	/// list is read well after FBLogin rather than in the same frame.
	/// </summary>
	IEnumerator WaitToRefresh(){
		print (Time.time);
		NGUITools.SetActive(loadingSpinner, true);
		yield return new WaitForSeconds(4);
		Debug.Log("COREROUTINE REFRESHING LIST");
		refreshList();
		NGUITools.SetActive(loadingSpinner, false);
		print (Time.time);
	}

	void OnBecameVisible () {
	}

	public SocialHelper GetSocialHelper(){
		return GameObject.Find("Plugin Helper").GetComponent<SocialHelper>();
	}

	//Setup login button and logout button
	void setupFBPanel(){
		Debug.Log("setupFBPanel Called");
		if(mySocialHelper == null){
			mySocialHelper = GetSocialHelper();
		}

		if(FB.IsLoggedIn){
			NGUITools.SetActive(FBLoginButton.gameObject, false);
			NGUITools.SetActive(FBLogoutButton.gameObject, true);
		}
		else{
			NGUITools.SetActive(FBLoginButton.gameObject, true);
			NGUITools.SetActive(FBLogoutButton.gameObject, false);
		}
	}

	public void refreshList(){
		setupFBPanel();
		updateFriendsList();
	}

	void updateFriendsList(){
		//get rid of previous rows (store as array, destroy them)
		if (currFriendRows != null && currFriendRows.Length > 0){
			for(int i = 0; i < currFriendRows.Length; i++){
				if(currFriendRows[i] != null){
					Destroy(currFriendRows[i].gameObject);
				}
			}
		}

		if(mySocialHelper == null){
			mySocialHelper = GetSocialHelper();
		}

		// Starts as an empty list so that a missing SocialHelper builds no rows.
		List<FriendScore> scores = new List<FriendScore>();
		if(mySocialHelper != null){
			scores = mySocialHelper.GetFriendScores(true);
		}
		else{
			Debug.Log("MY SOCIAL HELPER IS NULL IN UPDATE FRIENDS LIST");
		}
	
		string scoreString = string.Empty;
		if(scores != null){
			// The array is sized to the score count so each new row fills one slot in order.
			currFriendRows = new FriendRow[scores.Count];
			int cnt = 0;
			foreach(FriendScore score in scores){
				Debug.Log ("There are scores");
				scoreString += score.name + "    " +score.score + "\n";
				FriendRow newFriend = NGUITools.AddChild(table.gameObject, friendRowPrefab.gameObject).GetComponent<FriendRow>();
				newFriend.name.text = score.name;
				// N0 groups digits with no decimals; for example 1234567 becomes 1,234,567 under
				// an English culture.
				newFriend.score.text = score.score.ToString("N0"); //add comma
				Debug.Log("Score ID: " + score.id);
				newFriend.profilePicTexture.mainTexture = mySocialHelper.GetFriendImageFromID(score.id);
				newFriend.SetSocialNetworkTypeAndUpdateSocialNetworkIcon(score.type);
				currFriendRows[cnt] = newFriend;
				cnt += 1;
			}
			// Lays out the table once, after all new children have been added.
			table.Reposition();
			Debug.Log ("Scores not null, setting refreshed to true");
			refreshedAfterLogin = true;
		}
		else{
			scoreString = "Connect to facebook to see friends!";
		}
	}

	void TestPopulate(){
		Debug.Log("In Test Populate");
		string[] names = new string[]{"Albert", "Ben", "Charlie", "Daniel", "Erin"};
		int[] scores = new int[]{900, 800, 700, 600, 500};
		ESocialNetworkType[] types = new ESocialNetworkType[]{ESocialNetworkType.Facebook, ESocialNetworkType.GameCenter, 
																ESocialNetworkType.GameCenter, ESocialNetworkType.Facebook, ESocialNetworkType.GooglePlay};
		for (int i = 0; i < names.Length; i++){
			Debug.Log("Adding test row to friends list");
			FriendRow newFriend = NGUITools.AddChild(table.gameObject, friendRowPrefab.gameObject).GetComponent<FriendRow>();
			newFriend.name.text = names[i];
			newFriend.score.text = scores[i].ToString();

			newFriend.type = types[i];
		}
	}

	public void FBLogin(){
		if(mySocialHelper != null){
			mySocialHelper.LogIn();
			// The rebuild happens four seconds later through WaitToRefresh; nothing here waits on
			// LogIn itself.
			StartCoroutine(WaitToRefresh());
		}else{
			Debug.Log("COULDN'T GET SOCIAL HELPER OMG");
		}
		if(FB.IsLoggedIn){
			refreshedAfterLogin = false;
		}
	}

	public void FBLogout(){
		if(mySocialHelper != null){
			mySocialHelper.LogOut();
			// The rebuild runs straight after LogOut and shows the login button again if
			// FB.IsLoggedIn is already false by then.
			refreshList();
		}
	}

	public void FBInvite(){
		MasterAudio.PlaySound("HUD_TAB_SELECTED");
		if(mySocialHelper != null){
			mySocialHelper.InviteFBFriends();
		}
	}
}
