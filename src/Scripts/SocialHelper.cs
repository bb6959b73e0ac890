/*
 * Connects the game to the Facebook SDK, and to Google Play Game Services when the Android network
 * setting selects it, through one persistent SocialHelper kept by Awake. Replies arrive in
 * callbacks that fill cached fields: profile, friends, own picture, app scores, app requests,
 * friend pictures and Google Play friend scores. OnLoggedIn, reached from SetInit or
 * LoginCallback, starts the Facebook queries. GetFriendScores and GetRequests start a fresh query
 * but convert whatever an earlier reply cached, so their results may trail the server. Request
 * carries one app request as GetRequests returns it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;

// just to hide a long name
using Object = System.Object;

public class Request {

	public string id;
	public string sender_id;
	public string sender_name;
	public string message; 
	public string created_time;

	public Request(string id, string sender_id, string sender_name, string message, string created_date, string type)
	{
		this.id = id;
		this.sender_id = sender_id;
		this.sender_name = sender_name;
		this.message = message;
		this.created_time = created_date;
	}

	/// <summary>
	/// Fills placeholder text so a Request shows something when a field is never set; GetRequests
	/// overwrites every field here except created_time.
	/// </summary>
	public Request()
	{
		this.id = "0";
		this.sender_id = "[No ID]";
		this.sender_name = "[No Sender]";
		this.message = "[No Message]";
		this.created_time = "[No Date]";
	}


}

public class SocialHelper : MonoBehaviour
{
		//
		// FACEBOOK
		//
		private static List<Friend> _friends = null;
		/// <summary>
		/// These caches are static, so they outlive any one SocialHelper instance; each stays null
		/// until its first successful callback, and the properties below return the objects
		/// themselves, not copies.
		/// </summary>
		private static Dictionary<string, string> _profile = null;
		private static List<Object> _scores = null;
		/// <summary>
		/// Maps a Facebook user id to its picture; ScoresCallback adds an entry only when a
		/// download succeeds, and GetFriendImageFromID falls back to DefaultFriendProfilePicture
		/// for ids not yet here.
		/// </summary>
		private static Dictionary<string, Texture> _friendImages = new Dictionary<string, Texture>();
		private static List<Object> _requests = null;
    
		public UILabel nameLabel;
		public UITexture picture;
		public bool isConnected;
		public Texture DefaultFriendProfilePicture;

		private Texture _userPicture;
		private string _firstName;
		private int _facebookID;

		public static SocialHelper singleton;

		/// <summary>
		/// GetRequests compares incoming request messages with this exact text to find invites and
		/// delete them, so changing it stops invites sent with the old text from being recognized.
		/// </summary>
		public string fbInviteMessage = "This scrap won't recycle itself! Join me on Scrap Squad!";
		private string fbInviteTitle = "Play Evil Genius: Scrap Squad with me!";
		/// <summary>
		/// fbInvite, fbDuplicator and fbSendDuplicator go in the data argument of FB.AppRequest and
		/// the matching titles in its title argument.
		/// </summary>
		public string fbInvite = "invite";

		public string fbDuplicatorMessage = "Will you send me a coin duplicator rental?";
		private string fbDuplicatorTitle = "Coin Duplicator Rental Request";
		public string fbDuplicator = "request_duplicator";

		public string fbSendDuplicatorMessage = "Here's your coin duplicator rental!";
		private string fbSendDuplicatorTitle = "Here's your coin duplicator rental!";
		public string fbSendDuplicator = "send_duplicator";

		//
		// IOS
		//

		static public string GameCenterMainLeaderboardId = "main";
		private List<FriendScore> GameCenterMainLbFriendScores = new List<FriendScore>();

		//
		// ANDROID
		//

		static public string GooglePlayMainLeaderboardId = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID";
		static public ESocialNetworkType AndroidNetwork = ESocialNetworkType.GooglePlay;
		/// <summary>
		/// Rebuilt from scratch on each Google Play score load and appended after the Facebook
		/// scores by GetFriendScores.
		/// </summary>
		private List<FriendScore> GooglePlayMainLbFriendScores = new List<FriendScore>();

		public List<Friend> friends { get { return _friends; } }

		public Dictionary<string, string> profile { get { return _profile; } }


		public List<Object> scores { get { return _scores; } }

		public Dictionary<string, Texture> friendImages { get { return _friendImages; } }

		public Texture userPicture { get { return _userPicture; } }

		public string firstName { get { return _firstName; } }

		public List<Object> requests { get { return _requests; } }

		static private bool created = false;
		/// <summary>
		/// The first SocialHelper to wake marks itself as the singleton, survives scene loads and
		/// starts both SDKs; any later copy, such as one in a reloaded scene, destroys itself, so
		/// callbacks are wired up once.
		/// </summary>
		void Awake() 
		{
			// Only warns: GetFriendImageFromID would then return null for friends without a cached
			// picture.
			if( DefaultFriendProfilePicture == null )
			{
				Debug.LogWarning( "DefaultFriendProfilePicture isn't set" );
			}

            if (!created)
            {
                DontDestroyOnLoad(gameObject);
                created = true;
                singleton = this;

				//Initialize FB SDK
                FB.Init(SetInit, OnHideUnity, null);

				//If we're on an Android build, also initialize the Social Network of choice
				if( SocialHelper.AndroidNetwork == ESocialNetworkType.GooglePlay )
				{
						GPGManager.authenticationSucceededEvent += OnGooglePlaySignedIn;
						GPGManager.loadScoresSucceededEvent += OnGooglePlayLeaderboardScoresLoaded;

						// On success Google Play raises authenticationSucceededEvent, which runs
						// OnGooglePlaySignedIn and in turn loads friend scores into
						// OnGooglePlayLeaderboardScoresLoaded.
						PlayGameServices.authenticate(); //will log the player in
				}
            }
            else
            {
                Destroy(gameObject);
            }
		}

		void OnDestroy()
		{
		    // A duplicate destroyed in Awake also runs this; removing its own delegates, which
		    // were never added, leaves the singleton's subscriptions in place.
		    if (AndroidNetwork == ESocialNetworkType.GooglePlay)
		    {
		        GPGManager.authenticationSucceededEvent -= OnGooglePlaySignedIn;
		        GPGManager.loadScoresSucceededEvent -= OnGooglePlayLeaderboardScoresLoaded;
		    }

			// Only the live singleton resets the static flags, so the next SocialHelper to wake
			// after it is destroyed becomes the singleton and runs the setup again.
			if (singleton == this)
			{
				singleton = null;
				created = false;
			}
		}

		void RefreshGooglePlayFriendHighScoresForMainLeaderboard()
		{
				PlayGameServices.loadScoresForLeaderboard(GooglePlayMainLeaderboardId,
                                                          GPGLeaderboardTimeScope.AllTime, //friends all time high score
                                                          true, //only retrieve high scores of friends on Google Play Game Services...
                                                          true);
		}

		 void OnGooglePlaySignedIn( string playerId )
		{
				Debug.Log("---------------- LOGIN:"+ playerId);

				var achievementMetaDatas = PlayGameServices.getAllAchievementMetadata();

				RefreshGooglePlayFriendHighScoresForMainLeaderboard();
		}

		//The high scores of friends (if any) will be loaded at this time and cached.
		private void OnGooglePlayLeaderboardScoresLoaded( List<GPGScore> scores )
		{
				Debug.Log( "OnGooglePlayLeaderboardScoresLoaded with:" + scores.Count );
				// Clearing first makes each load replace, not extend, the cached friend scores;
				// scores for other leaderboard ids are skipped and each value is cast to int.
				GooglePlayMainLbFriendScores.Clear();
				foreach( GPGScore score in scores )
				{
						Debug.Log( score.ToString() );

						if(score.leaderboardId == GooglePlayMainLeaderboardId)
						{
								FriendScore friendHighScore = new FriendScore(( int )score.value,
                                                           		 			  score.playerId,
                                                            			 	  score.displayName,
                                                              			 	  ESocialNetworkType.GooglePlay); //GooglePlay == Android
								GooglePlayMainLbFriendScores.Add( friendHighScore );
						}
				}
		}


		void RefreshGameCenterFriendHighScoresForMainLeaderboard()
		{
		}

		void OnAchievementsLoaded()
		{
				Debug.Log( "Achievements loaded from IOS Game Center" );
				GameObject achievementsPopup = GameObject.Find("AchievementsPanel");
				if( achievementsPopup != null )
				{
						achievementsPopup.GetComponent<AchievementUI>().GenerateAchievementRows();
				}
		}
    

		/// <summary>
		/// Runs once FB.Init finishes; a saved session goes straight to OnLoggedIn, otherwise
		/// nothing happens until LogIn is called.
		/// </summary>
		void SetInit()
		{
				FbDebug.Log("SetInit");
				if (FB.IsLoggedIn)
				{
						FbDebug.Log ("Already logged in");
						OnLoggedIn();
				}
				else
				{
				}
		}

		void OnHideUnity(bool isGameShown)
		{
				FbDebug.Log("OnHideUnity");
				// Resuming sets the time scale to 1, not to any value it had before the overlay
				// appeared.
				if (!isGameShown)
				{
						// pause the game - we will need to hide
						Time.timeScale = 0;
				}
				else
				{
						// start the game back up - we're getting focus again
						Time.timeScale = 1;
				}
		}

		/// <summary>
		/// Checks FB.IsLoggedIn rather than the result, so OnLoggedIn runs only after a successful
		/// login; otherwise isConnected keeps the false that LogIn set.
		/// </summary>
		private void LoginCallback(FBResult result)
		{
				FbDebug.Log("LoginCallback");
				if (FB.IsLoggedIn)
				{
						OnLoggedIn();
				}
		}

		/// <summary>
		/// The four requests below run concurrently and each callback fills its own cache, so no
		/// cache may assume another has arrived.
		/// </summary>
		void OnLoggedIn()
		{
				SwrveMachine.singleton.SendEvent( SwrveEvent.SOCIAL_CONNECTED_TO_FACEBOOK );

				FbDebug.Log("Logged in. ID: " + FB.UserId);
				isConnected = true;   

				// One reply carries both the profile and up to 100 friends, which is why
				// APICallback parses the same text twice.
				FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", Facebook.HttpMethod.GET, APICallback);
				FB.API(FBUtil.GetPictureURL("me", 128, 128), Facebook.HttpMethod.GET, MyPictureCallback);

				QueryScores();
				QueryRequests();
		}



		/// <summary>
		/// Does nothing while logged out, so _scores keeps its last value, possibly null.
		/// </summary>
		private void QueryScores()
		{
				if( FB.IsLoggedIn )
				{
						FB.API( "/app/scores?fields=score,user.limit(20)", Facebook.HttpMethod.GET, ScoresCallback );
				}

		}

		private void QueryRequests()
		{
				if( FB.IsLoggedIn )
				{
						FB.API( "/me/apprequests", Facebook.HttpMethod.GET, RequestsCallback );
				}
		}

		/// <summary>
		/// DeleteCallback only logs the outcome, and _requests keeps the entry until the next
		/// RequestsCallback replaces the list.
		/// </summary>
		public void DeleteRequest(string id)
		{
				FB.API( "/" + id, Facebook.HttpMethod.DELETE, DeleteCallback);
		}

		/// <summary>
		/// On error the same query is re-sent at once with no limit on attempts; on success the
		/// friend list is rebuilt before the profile and the name label are updated.
		/// </summary>
		private void APICallback(FBResult result)
		{
				FbDebug.Log("APICallback");
				if (result.Error != null)
				{
						FbDebug.Error(result.Error);
						// Let's just try again
						FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", Facebook.HttpMethod.GET, APICallback);
						return;
				}

				List<Object> friendsRaw = FBUtil.DeserializeJSONFriends(result.Text);
				BuildFriends(friendsRaw);
                   
				_profile = FBUtil.DeserializeJSONProfile(result.Text);
				if (nameLabel != null)
						nameLabel.text = _profile["first_name"];
		}

		private void RequestsCallback(FBResult result)
		{
				FbDebug.Log("RequestsCallback");
				if (result.Error != null)
				{
						FbDebug.Error(result.Error);
						FbDebug.Log("Fb Requests error: " + result.Error);
						return;
				}

				// A fresh list is assigned only after the error check, so an error reply keeps the
				// previous requests while a successful one replaces them.
				_requests = new List<Object>();

				List<Object> requestsRaw = FBUtil.DeserializeRequests(result.Text);
				foreach (Object obj in requestsRaw)
				{
						Dictionary<string, object> request = (Dictionary<string, object>)obj;
						_requests.Add(request);
				}
		}

		private void DeleteCallback(FBResult result)
		{
				FbDebug.Log("RequestsCallback");
				if (result.Error != null)
				{
						FbDebug.Error(result.Error);
						FbDebug.Log("Fb Requests error: " + result.Error);
						return;
				}
		}

		/// <summary>
		/// Like APICallback, retries without limit on error; on success stores the texture and
		/// shows it on picture if one is assigned.
		/// </summary>
		private void MyPictureCallback(FBResult result)
		{
				FbDebug.Log("MyPictureCallback");
				if (result.Error != null)
				{
						FbDebug.Error(result.Error);
						// Let's retry
						FB.API(FBUtil.GetPictureURL("me", 128, 128), Facebook.HttpMethod.GET, MyPictureCallback);
						return;
				}

				_userPicture = result.Texture;
				// Let's assume we're attaching it to an object...
				if (picture != null)
				{
						picture.mainTexture = _userPicture;
				}
		}

		/// <summary>
		/// Convert.ToInt32 accepts whichever numeric type the JSON parser boxed, so a long 1500
		/// becomes int 1500.
		/// </summary>
		private int getScoreFromEntry (Object obj)
		{
				Dictionary<string, object> entry = (Dictionary<string, object>) obj;
				return Convert.ToInt32(entry["score"]);
		}

		/// <summary>
		/// Replaces _scores with the new reply, logs the local player's own score, and starts a
		/// picture download for each listed user whose picture isn't cached yet.
		/// </summary>
		private void ScoresCallback(FBResult result)
		{
				FbDebug.Log("ScoresCallback");
				if (result.Error != null ) 
				{
						FbDebug.Error(result.Error);
						Debug.Log ("FB error" + result.Error);
						return;
				}

				_scores = new List<Object>();

				List<Object> scoresList = FBUtil.DeserializeScores(result.Text);
				foreach (Object obj in scoresList)
				{
						Dictionary<string, object> entry = (Dictionary<string, object>) obj;
						Dictionary<string, object> user = (Dictionary<string,object>) entry["user"];

						string userId = (string) user["id"];

						// if it's us, print the score to the console
						if (String.Equals(userId, FB.UserId))
						{
								int score = getScoreFromEntry(entry);
								FbDebug.Log("Local players score on server is " + score);
						}

						// add the dictionary to the list
						_scores.Add(obj);

						// query for the image
						if (!_friendImages.ContainsKey(userId))
						{
								// userId is declared inside the loop, so each callback captures
								// its own user. The key is added only when the download succeeds,
								// so a failed picture, or one still loading when the next scores
								// reply arrives, is requested again.
								FB.API(FBUtil.GetPictureURL(userId, 128, 128), Facebook.HttpMethod.GET, pictureResult => {
										if (pictureResult.Error != null) 
										{
												FbDebug.Error(pictureResult.Error);
										} 
										else 
										{
												_friendImages[userId] = pictureResult.Texture;
										}
								});
						}
				}

				// Negating the comparison sorts highest first: for 300 and 500, 300.CompareTo(500)
				// is -1, negated to 1, so 500 comes before 300.
				_scores.Sort(( firstObj, secondObj )=> 
				             {
										return -getScoreFromEntry(firstObj).CompareTo(getScoreFromEntry(secondObj));
								});
		}

		/// <summary>
		/// Keeps the same list object and clears it, so anyone holding the friends reference sees
		/// the new contents; every entry is built with the Friend.FACEBOOK type.
		/// </summary>
		private void BuildFriends(List<object> friendsRaw)
		{
				if (_friends == null)
				{
						_friends = new List<Friend>();
				}
				_friends.Clear();

				foreach(object obj in friendsRaw)
				{
						Dictionary<string, string> friend = (Dictionary<string, string>)obj;
						Friend newFriend = new Friend(friend["first_name"], string.Empty, friend["id"], Friend.FACEBOOK);
						_friends.Add(newFriend);
				}
		}

		/// <summary>
		/// The label text is set even when already logged in; FB.Login is called only when not,
		/// asking for email and publish_actions, and the flow continues in LoginCallback.
		/// </summary>
		public void LogIn()
		{
				if (nameLabel != null)
				{
						nameLabel.text = "Log in pressed";
				}

				if (!FB.IsLoggedIn) 
				{
						isConnected = false;
						FB.Login("email,publish_actions", LoginCallback);
				}
		}

		/// <summary>
		/// Only ends the Facebook session; isConnected and every cache keep their values.
		/// </summary>
		public void LogOut()
		{
				FB.Logout();
		}

		//
		// NOTE: BE CAREFUL NOT TO SEND LARGE NUMBERS and DESTROY LEADERBOARDS!
		//
		public void SetPlayerScore (int score)
		{
				// Facebook receives the score as a string form field only when logged in, while
				// the Google Play submission below happens regardless of the Facebook session.
				if( FB.IsLoggedIn )
				{
						Dictionary<string,string> fbScore = new Dictionary<string, string>();
						fbScore["score"] = score.ToString();

						FB.API("/me/scores", Facebook.HttpMethod.POST, delegate(FBResult r) {
								FbDebug.Log("Result: " + r.Text);
						}, fbScore);
				}
				else
				{
						// no sense, in this case, there should be no player account to track
				}

				//Native Android Leaderboard
				if( AndroidNetwork == ESocialNetworkType.GooglePlay )
				{
						PlayGameServices.submitScore( GooglePlayMainLeaderboardId, score );
				}
				else if( AndroidNetwork == ESocialNetworkType.AmazonGameCircle )
				{
						Debug.LogWarning( "Unity Android Needs Implementation for:" + AndroidNetwork );
				}
		}

		/// <summary>
		/// On Google Play the achievement is unlocked outright; the progress value plays no part in
		/// that call.
		/// </summary>
		public void ReportAchievement( AchievementInfo achievementInfo, float progress ) //  [0.0,1.0]
		{
				if( achievementInfo == null )
				{
						Debug.LogError( "ReportAchievement given a null achievementInfo" );
				}

				if( AndroidNetwork == ESocialNetworkType.GooglePlay )
				{
						PlayGameServices.unlockAchievement( achievementInfo.GetGooglePlayAchievementID(), true );
				}
				else if( AndroidNetwork == ESocialNetworkType.AmazonGameCircle )
				{
						Debug.LogWarning( "Unity Android Needs Implementation for:" + AndroidNetwork );
				}
		}

		public void IncrementAchievement( AchievementInfo achievementInfo, int incrementalStatAmt, float pctIncProgress, float pctTotalProgress ) //  [0.0,1.0]
		{
				if( achievementInfo == null )
				{
						Debug.LogError( "IncrementAchievement given a null achievementInfo" );
				}

				if( AndroidNetwork == ESocialNetworkType.GooglePlay )
				{
						float stepSize = achievementInfo.targetValue / achievementInfo.GooglePlayExtras.NumSteps; //e.g. 1500 coins / 5 steps == 300 (1 step in Android = 300 coins collected)
						// Each Google Play step stands for stepSize game units. With stepSize 300,
						// a stored remainder of 100 and an increment of 450, the total is 550,
						// giving 1 step and saving 250; a later increment of 60 makes 310, another
						// step, saving 10. The remainder is kept per achievement in PlayerPrefs
						// under its internal id plus GPGAchUnapplied, and the int casts drop any
						// fraction of stepSize. A stepSize of 1 or less sends the raw amount
						// instead.
						if (stepSize > 1)
						{
								int unapplied =  PlayerPrefs.GetInt(achievementInfo.GetInternalAchievementID() + "GPGAchUnapplied");
								int adjustedIncrement = incrementalStatAmt + unapplied;
								int gpgStep = adjustedIncrement / (int)stepSize;
								int applyUnapplied = adjustedIncrement % (int)stepSize;
								if (gpgStep > 0)
										PlayGameServices.incrementAchievement(achievementInfo.GetGooglePlayAchievementID(), gpgStep);
								PlayerPrefs.SetInt(achievementInfo.GetInternalAchievementID() + "GPGAchUnapplied", applyUnapplied);
						} 
						else
						{
								PlayGameServices.incrementAchievement(achievementInfo.GetGooglePlayAchievementID(), incrementalStatAmt);
						}
				}
				else if( AndroidNetwork == ESocialNetworkType.AmazonGameCircle )
				{
						Debug.LogWarning( "Unity Android Needs Implementation for:" + AndroidNetwork );
				}
		}

		/// <summary>
		/// QueryScores here only starts a new request; the Facebook entries come from _scores as
		/// the last completed reply left it, followed by GameCenterMainLbFriendScores and
		/// GooglePlayMainLbFriendScores.
		/// </summary>
		public List<FriendScore> GetFriendScores(bool sortResultsInDecendingScoreOrder = true)
		{
				Debug.Log( "GetFriendScores called" ); //On Android this will be called the second time, the login flow must resolve first

				QueryScores();

				List<FriendScore> friendScores = new List<FriendScore>();
				// add fb scores and images
				if (_scores != null)
				{
						foreach (Object obj in _scores)
						{
								Dictionary<string, object> entry = (Dictionary<string, object>) obj;
								Dictionary<string, object> user = (Dictionary<string,object>) entry["user"];
								FriendScore friend = new FriendScore();
								// Keeps the first word of the name plus a line break, so "First
								// Last" becomes "First" followed by a newline.
								friend.name = ((string)user["name"]).Split(' ')[0] + "\n";
								friend.score = Convert.ToInt32(entry["score"]);
								friend.id = (string)user["id"];
								friend.type = ESocialNetworkType.Facebook;
								friendScores.Add(friend);
						}
				}
				else
				{
						Debug.Log( "Facebook Scores are null" );
				}

				if( GameCenterMainLbFriendScores.Count > 0 )
				{
						for(int i = 0; i < GameCenterMainLbFriendScores.Count; i++)
						{
								FriendScore friendScore = GameCenterMainLbFriendScores[i];
								friendScores.Add(friendScore);
						}
				}
				else
				{
						Debug.Log( "GameCenterMainLbFriendScores is empty" );
				}

				if( GooglePlayMainLbFriendScores.Count > 0 )
				{
						for(int i = 0; i < GooglePlayMainLbFriendScores.Count; i++)
						{
								FriendScore friendScore = GooglePlayMainLbFriendScores[i];
								friendScores.Add( friendScore );
						}      
				}
				else
				{
						Debug.Log( "GooglePlayMainLbFriendScores is empty" );
				}

				//Sort the combined list of scores
				if(sortResultsInDecendingScoreOrder)
				{
						// Comparing f2 to f1 puts higher scores first; List.Sort is not stable, so
						// equal scores may come in any order.
						friendScores.Sort(delegate(FriendScore f1, FriendScore f2)
						                  {
						                  		return f2.score.CompareTo(f1.score);
						                  });
				}

				return friendScores;
		}

		/// <summary>
		/// Like GetFriendScores, converts the requests cached by an earlier reply while
		/// QueryRequests fetches new ones.
		/// </summary>
		public List<Request> GetRequests()
		{
				Debug.Log( "GetRequests called" );

				QueryRequests();

				List<Request> requests = new List<Request>();
				if (_requests != null)
				{
						foreach (Object obj in _requests)
						{
								Dictionary <string, object> dict = (Dictionary<string, object>)obj;
								Dictionary<string, object> from = (Dictionary<string, object>)dict["from"];
								Request request = new Request();

								request.sender_name = ((string)from["name"]).Split(' ')[0] + "\n";
								request.sender_id = (string)from["id"];
								request.message = (string)dict["message"];
								request.id = (string)dict["id"];

								// Invites are deleted on the server and left out of the result;
								// because _requests still holds them until a new reply arrives, a
								// call before then sends the DELETE again.
								if(request.message == fbInviteMessage)
								{
										DeleteRequest(request.id);
								}
								else
								{
										requests.Add(request);
								}
						}
				}
				else
				{
						Debug.Log( "No Requests" );
				}
				return requests;
		}

		/// <summary>
		/// Returns the cached picture for this Facebook id, or DefaultFriendProfilePicture when
		/// none has downloaded yet.
		/// </summary>
		public Texture GetFriendImageFromID(string id)
		{
				Texture image = new Texture();
				if( _friendImages.TryGetValue( id, out image) )
				{
						return image;
				}

				return DefaultFriendProfilePicture;
		}

		public void InviteFBFriends()
		{
				string[] to = null;
				// The app_non_users filter limits the selector to friends who don't use the app
				// yet, and with no callback a sent invite raises no analytics event.
				string filters = "app_non_users";
				FB.AppRequest(
						fbInviteMessage,
						to, filters, null, null,
						fbInvite, fbInviteTitle,
						null
				);
		}

		private void appRequestCallback (FBResult result) 
		{

				FbDebug.Log ("appRequestCallback");

				if (result != null) {
						// A reply that isn't a JSON object becomes an empty dictionary, matching
						// neither branch; cancelled is checked first, and only a reply with a
						// request key counts as sent and is reported.
						var responseObject = (Json.Deserialize (result.Text) as Dictionary<string, object>) ?? new Dictionary<string, object>();
						object obj = 0;
						if (responseObject.TryGetValue ("cancelled", out obj)) {
								FbDebug.Log ("Request cancelled");
						} else if (responseObject.TryGetValue ("request", out obj)) {
								FbDebug.Log ("Request sent");
								SwrveMachine.singleton.SendEvent (SwrveEvent.SOCIAL_COIN_DUPLICATOR_REQUESTED);

						}
				}
		}

		private void sendDuplicatorCallback (FBResult result) 
		{
				FbDebug.Log ("sendDuplicatorCallback");

				if (result != null) {
						// Same handling as appRequestCallback, but a sent request is reported as a
						// gifted duplicator.
						var responseObject = (Json.Deserialize (result.Text) as Dictionary<string, object>) ?? new Dictionary<string, object>();
						object obj = 0;
						if (responseObject.TryGetValue ("cancelled", out obj)) {
								FbDebug.Log ("Request cancelled");
						} else if (responseObject.TryGetValue ("request", out obj)) {
								FbDebug.Log ("Request sent");
								SwrveMachine.singleton.SendEvent (SwrveEvent.SOCIAL_COIN_DUPLICATOR_GIFTED);

						}
				}
		}

		public void RequestCoinDuplicator()
		{
				string[] to = null;

				// Despite its name, data holds the title: fbDuplicator goes in the data position
				// and this string in the title position. With to left null, the player picks the
				// recipients.
				string data = fbDuplicatorTitle;
				FB.AppRequest(
						fbDuplicatorMessage,
						to, null, null, null,
						fbDuplicator, data,
						appRequestCallback
				);
		}

		public void SendCoinDuplicator(string recipient_id)
		{
				// The request is addressed to this one recipient instead of letting the player
				// choose.
				string[] to = new string[] {recipient_id};
				FB.AppRequest(
						fbSendDuplicatorMessage,
						to, null, null, null,
						fbSendDuplicator, fbSendDuplicatorTitle,
						sendDuplicatorCallback
						);
		}

		public void SendSwrveCustomEvent()
		{
		}

		public void SendSwrvePurchaseEvent()
		{
		}

		public void GetAllSwrveResources()
		{
		}
}
