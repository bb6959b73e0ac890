/*
 * Lists Facebook requests as rows under a table, lets the player check rows and accept them, and
 * hides the inbox icon on close once no rows remain. RefreshInbox rebuilds the rows from
 * SocialHelper.GetRequests and switches between the connect, empty and action-button views.
 * AcceptRequests acts on checked rows of two known message types and removes them. currMessageRows
 * is the shared row list read by CheckAll and AcceptRequests.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inbox : MonoBehaviour {
	public UITable table;
	public MessageRow messageRowPrefab;
	public MessageRow[] currMessageRows;
	public GameObject connectToFacebook;
	public GameObject noMessages;
	public GameObject messageActionButtons;
	public UIToggle checkAllToggle;
	public GameObject tempParent;
	public UIControls mainMenuPanel;

	private SocialHelper mySocialHelper;

	void Start () {
		RefreshInbox();
	}

	void Update(){
		// Lays out the table every frame, so the gaps left by removed rows close without a
		// separate call.
		table.Reposition();
	}

	public void RefreshInbox(){
		// Clears the check-all toggle, because the rows it applied to are about to be destroyed.
		checkAllToggle.value = false;
		Debug.Log("In Refresh Inbox");
		//get rid of previous rows (store as array, destroy them)
		if (currMessageRows != null && currMessageRows.Length > 0){
			for(int i = 0; i < currMessageRows.Length; i++){
				if(currMessageRows[i] != null){
					Destroy(currMessageRows[i].gameObject);
				}
			}
		}

		if(mySocialHelper == null){
			mySocialHelper = GetSocialHelper();
		}

		if(FB.IsLoggedIn){
			Debug.Log("Facebook is logged in.");
			NGUITools.SetActive(connectToFacebook, false);

			// With no SocialHelper the list stays empty, so the no-messages view is shown.
			List<Request> requests = new List<Request>();
			if(mySocialHelper != null){
				requests = mySocialHelper.GetRequests();
			}
			else{
				Debug.Log("MY SOCIAL HELPER IS NULL IN REFRESH INBOX");
			}

			//If we actually have requests
			if(requests.Count > 0){
				Debug.Log ("Requests.count = " + requests.Count);
				NGUITools.SetActive(noMessages, false);
				NGUITools.SetActive(messageActionButtons, true);

				currMessageRows = new MessageRow[requests.Count];
				int cnt = 0;
				foreach(Request request in requests){
					Debug.Log ("There are requests");
					MessageRow newRequest = NGUITools.AddChild(table.gameObject, messageRowPrefab.gameObject).GetComponent<MessageRow>();
					newRequest.profilePic.mainTexture = mySocialHelper.GetFriendImageFromID(request.sender_id);

					// Only these two messages get label text; rows with any other message keep the
					// prefab's label, and AcceptRequests ignores them.
					if(request.message == mySocialHelper.fbSendDuplicatorMessage){
						newRequest.messageLabel.text = Language.Get("SENT_COIN_DUPLICATOR");
					}
					else if(request.message == mySocialHelper.fbDuplicatorMessage){
						newRequest.messageLabel.text = Language.Get("ASKS_FOR_COIN_DUPLICATOR");
					}
					
					newRequest.senderID = request.sender_id;
					// The raw message becomes the row's action type, which AcceptRequests compares
					// against the same two SocialHelper messages.
					newRequest.actionType = request.message;
					newRequest.requestID = request.id;
					Debug.Log("CREATED INSTANCE ROW!!!");
					currMessageRows[cnt] = newRequest;
					cnt += 1;
				}

				table.Reposition();
			}
			else{
				NGUITools.SetActive(noMessages, true);
				NGUITools.SetActive(messageActionButtons, false);
			}
		}
		else{
			Debug.Log("Facebook is not logged in, turning off buttons.");

			NGUITools.SetActive(connectToFacebook, true);
			NGUITools.SetActive(messageActionButtons, false);

		}

		table.Reposition();
	}

	public void CheckAll(){
		// Flips the shared toggle and copies the new value to every live row, so one call checks
		// all rows and the next unchecks them.
		checkAllToggle.value = !checkAllToggle.value;

		for(int i = 0; i < currMessageRows.Length; i++){
			if(currMessageRows[i] != null){
				currMessageRows[i].checkBox.value = checkAllToggle.value;
			}
		}
	}

	public void FBLogin(){
		if(mySocialHelper != null){
			mySocialHelper.LogIn();
		}else{
			Debug.Log("COULDN'T GET SOCIAL HELPER IN INBOX");
		}
		// The inbox is refreshed only if FB.IsLoggedIn is already true when LogIn returns.
		if(FB.IsLoggedIn){
			RefreshInbox();
		}
	}

	public SocialHelper GetSocialHelper(){
		Debug.Log("GetSocialHelper Called");
		SocialHelper mySocialHelper;
		// GameObject.Find returns null when no "Plugin Helper" exists, which makes GetComponent
		// throw; the catch turns that into a null result.
		try{
			mySocialHelper = GameObject.Find("Plugin Helper").GetComponent<SocialHelper>();
		}
		catch(System.NullReferenceException){
			Debug.Log("Null reference finding Plugin Helper in Inbox");
			mySocialHelper = null;
		}

		return mySocialHelper;
	}

	public void AcceptRequests(){
		Debug.Log("ACCEPTING REQUESTS");

		for(int i = 0; i < currMessageRows.Length; i++){
			if(currMessageRows[i] != null && currMessageRows[i].checkBox.value){
				Debug.Log("Taking action! Type: " + currMessageRows[i].actionType);
				// A friend asked for a coin duplicator: one is sent back to the sender and the
				// request is deleted.
				if(currMessageRows[i].actionType == mySocialHelper.fbDuplicatorMessage){
					Debug.Log ("Responding to request for rental");

					mySocialHelper.SendCoinDuplicator(currMessageRows[i].senderID);
					mySocialHelper.DeleteRequest(currMessageRows[i].requestID);

					//reparent (to nonexistant parent for later cleanup)
					Debug.Log("Reparenting Row");
					// Destroy takes effect at the end of the frame, so moving the row under
					// tempParent first removes it from the table's children now. This keeps it out
					// of Reposition and out of the childCount that CloseInbox checks.
					currMessageRows[i].transform.parent = tempParent.transform;

					//delete object
					Debug.Log ("Deleting Row");
					Destroy(currMessageRows[i].gameObject);
				}else if(currMessageRows[i].actionType == mySocialHelper.fbSendDuplicatorMessage){
					//award player with coin duplicator
					CloudAccess.SetInt("NumOwnedCoinDupes", PlayerPrefs.GetInt("NumOwnedCoinDupes", 0) + SwrveResource.COIN_DUPLICATOR_GAME_COUNT);

					Debug.Log ("Accepting a coin duplicator");
					SwrveMachine.singleton.SendEvent(SwrveEvent.SOCIAL_COIN_DUPLICATOR_ACCEPTED);
					mySocialHelper.DeleteRequest(currMessageRows[i].requestID);
					
					//reparent (to nonexistant parent for later cleanup)
					currMessageRows[i].transform.parent = tempParent.transform;
					
					//delete object
					Destroy(currMessageRows[i].gameObject);
				}
			}
		}
		table.Reposition();
	}

	public void CloseInbox(){
		MasterAudio.PlaySound("HUD_TAB_CLOSED");
		Debug.Log("IN INBOX CLOSE, table.transform.childCount = " + table.transform.childCount);

		// An empty table means every row was accepted and removed, so the inbox icon is hidden
		// along with the dialog.
		if(table.transform.childCount == 0){
			Debug.Log("HIDING INBOX ICON");
			mainMenuPanel.CloseInboxDialog();
			mainMenuPanel.HideInboxIcon();
		}else{
			mainMenuPanel.CloseInboxDialog();
		}
	}
}
