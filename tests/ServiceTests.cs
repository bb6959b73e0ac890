using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Facebook and friends.
public class SocialTests : World
{
	const string Graph = @"{ ""player"": ""1001"",
		""users"": { ""1001"": { ""name"": ""Ada Lovelace"", ""score"": 1200 }, ""1002"": { ""name"": ""Bob Stone"", ""score"": 3400 },
			""1003"": { ""name"": ""Cy Young"", ""installed"": false } },
		""friends"": [ ""1002"", ""1003"" ],
		""requests"": [
			{ ""id"": ""r1"", ""from"": ""1002"", ""to"": ""1001"", ""message"": ""Here's your coin duplicator rental!"" },
			{ ""id"": ""r2"", ""from"": ""1002"", ""to"": ""1001"", ""message"": ""Will you send me a coin duplicator rental?"" },
			{ ""id"": ""r3"", ""from"": ""1002"", ""to"": ""1001"", ""message"": ""This scrap won't recycle itself! Join me on Scrap Squad!"" } ] }";
	const string GooglePlay = @"{ ""player"": { ""id"": ""g1"", ""name"": ""Ada"" },
		""scores"": [ { ""leaderboard"": ""YOUR_GOOGLE_PLAY_LEADERBOARD_ID"", ""player"": ""g2"", ""name"": ""Dee"", ""value"": 2000 } ] }";

	[Fact]
	public void LoggedInTheFriendsScoresAndTheInboxLoad_AGiftIsAcceptedAndARequestAnswered()
	{
		ServiceData("FACEBOOK_GRAPH_FILE", Graph);
		ServiceData("GOOGLE_PLAY_GAMES_FILE", GooglePlay);
		PlayerPrefs.SetInt("NumCoins", 0);
		Play.ToMenu();
		UIControls controls = GameObject.Find("MainMenuPanel").GetComponent<UIControls>();
		controls.OpenFriendsDialog();
		Play.Frames(1);
		FriendsUI friends = controls.friendsPanel.GetComponent<FriendsUI>();
		Assert.True(friends.FBLoginButton.gameObject.activeSelf);

		friends.FBLogin();
		Play.Frames(130);	// it refreshes after 4 s
		Assert.True(FB.IsLoggedIn);
		Assert.True(friends.FBLogoutButton.gameObject.activeSelf);
		string[] rows = Array.ConvertAll(friends.currFriendRows, r => r.name.text + " " + r.score.text);
		Assert.Equal(new[] { "Bob\n 3,400", "Dee 2,000", "Ada\n 1,200" }, rows);
		Assert.Equal("network_logo_googleplay", friends.currFriendRows[1].networkIcon.spriteName);

		// the invite is deleted when read; a gift and a request stay
		controls.UpdateInboxCount();
		Assert.Equal("2", controls.inboxBadgeCount.text);
		controls.OpenInboxDialog();
		Play.Frames(1);
		Inbox inbox = controls.inboxPanel.GetComponent<Inbox>();
		Assert.Equal(2, inbox.currMessageRows.Length);
		Assert.Equal(Language.Get("SENT_COIN_DUPLICATOR"), inbox.currMessageRows[0].messageLabel.text);
		inbox.CheckAll();
		inbox.AcceptRequests();
		Assert.Equal(1, PlayerPrefs.GetInt("NumOwnedCoinDupes"));
		List<string> sent = SwrveComponent.Instance.SDK.Sent;
		Assert.Contains("social.coin_duplicator.accepted", sent);
		Assert.Contains("social.coin_duplicator.gifted", sent);
		Play.Frames(1);
		inbox.AcceptRequests();	// the rows handled are gone
		Assert.Equal(1, PlayerPrefs.GetInt("NumOwnedCoinDupes"));
		Assert.Single(sent, e => e == "social.coin_duplicator.gifted");
		controls.UpdateInboxCount();
		Assert.False(controls.inboxButton.activeSelf);

		// a new high score goes to Facebook and to the leaderboard
		SocialHelper social = SocialHelper.singleton;
		social.SetPlayerScore(5000);
		List<FriendScore> scores = social.GetFriendScores();
		Assert.Equal(5000, scores[0].score);
		Assert.Equal(3, scores.Count);	// Ada and Bob on Facebook, Dee as Google Play last loaded
	}

	[Fact]
	public void InvitesGoToFriendsWithoutTheGameAndNobodyCanLogInWithoutAnAccount()
	{
		Play.ToMenu();
		SocialHelper.singleton.LogIn();
		Assert.False(FB.IsLoggedIn);
		Assert.Null(SocialHelper.singleton.friends);

		Again();
		ServiceData("FACEBOOK_GRAPH_FILE", Graph);
		Play.ToMenu();
		SocialHelper.singleton.LogIn();
		Assert.Equal("Ada", SocialHelper.singleton.profile["first_name"]);
		Assert.Equal(2, SocialHelper.singleton.friends.Count);
		SocialHelper.singleton.InviteFBFriends();
		SocialHelper.singleton.RequestCoinDuplicator();
		Assert.Single(SwrveComponent.Instance.SDK.Sent, e => e == "social.coin_duplicator.requested");	// the invite is no such request
	}
}

// Analytics and remote config.
public class AnalyticsTests : World
{
	[Fact]
	public void EventsAreSentAndTheTutorialEndsWhenEveryStepIsDone()
	{
		Play.ToMenu();
		SwrveMachine swrve = SwrveMachine.singleton;
		List<string> sent = SwrveComponent.Instance.SDK.Sent;
		foreach (SwrveEvent step in new[] { SwrveEvent.TUTORIAL_START, SwrveEvent.TUTORIAL_STEP_SORTING, SwrveEvent.TUTORIAL_STEP_COMBO,
			SwrveEvent.TUTORIAL_STEP_PLUGINPURCHASE, SwrveEvent.TUTORIAL_STEP_REBOTUPGRADE, SwrveEvent.TUTORIAL_STEP_COMBOBREAK,
			SwrveEvent.TUTORIAL_STEP_OILWIPE, SwrveEvent.TUTORIAL_STEP_ICEBREAK })
			swrve.SendEvent(step);
		Assert.DoesNotContain("tutorial.end", sent);
		swrve.SendEvent(SwrveEvent.TUTORIAL_STEP_POWERGLOVE);
		Assert.Equal(511, PlayerPrefs.GetInt("TutorialBitMask") & 511);
		Assert.Contains("tutorial.end", sent);

		swrve.SendCurrencyGivenEvent("Coins", 100);
		swrve.SendPurchaseEvent("consumable_power_glove", "Coins", 850, 1);
		Assert.Contains("currency_given Coins 100", sent);
		Assert.Contains("purchase consumable_power_glove Coins 850 1", sent);

		// the game's stats become gameplay events, sent when a round ends
		StatTracking.AddStat("UseGlove");
		StatTracking.AddStat("AnyPurchase");
		StatTracking.AddStat("OpenMysteryBox");
		StatTracking.AddStat("AnyUpgradeCapacity");
		swrve.SendGameplayEvents();
		Assert.Contains("gameplay.Capacity_upgraded", sent);
		Assert.Contains("gameplay.Glove_used", sent);
		Assert.Contains("AnyPurchase", sent);	// as it is, without the gameplay prefix
		Assert.Contains("OpenMysteryBox", sent);
	}

	[Fact]
	public void RemoteValuesReplaceTheDefaultsAndAMissingOneKeepsItsDefault()
	{
		string file = System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Swrve", "userResources.json"));
		file = file.Replace("\"int_price\": \"1500\"", "\"int_other\": \"1\"").Replace("\"int_price\": \"4000\"", "\"int_price\": \"3000\"")
			.Replace("\"int_index\": \"0\" },\n\t\"coins_given\"", "\"int_index\": \"1\" },\n\t\"coins_given\"")
			.Replace("\"complex_coinbag\": \"100,2000_80\"", "\"complex_coinbag\": \"50,60_5\"")
			.Replace("com.elrera.scrapsquad.sack_of_coins_a", "com.elrera.scrapsquad.sack_of_coins_b");
		ServiceData("SWRVE_RESOURCES_FILE", file);
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");	// a phone that writes 0,5
		try { Play.ToMenu(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		Assert.Equal(0.05f, SwrveResource.SAFE_PERCENTAGE);
		Assert.True(SwrveResource.finishedGatheringResources);
		Assert.Equal(3000, SwrveResource.INGAME_CURRENCY_5XMULTIPLIER);
		Assert.Equal(1500, SwrveResource.INGAME_CURRENCY_HEADSTART);
		Assert.Equal(1, ConveyorBelt.speedCurveIndex);
		Assert.Equal(5, SwrveResource.SAFE_COINBAG_WEIGHT);
		Assert.Equal(60, SwrveResource.SAFE_COINBAG_RANGE_MAX);
		Assert.Equal("com.elrera.scrapsquad.sack_of_coins_b", SwrveResource.IAP_SACK_OF_COINS);
		Assert.Equal(3000, StoreManager.add5MultiplierPrice);

		Again();
		Environment.SetEnvironmentVariable("SWRVE_RESOURCES_FILE", "/nonexistent/resources.json");
		SwrveResource.INGAME_CURRENCY_5XMULTIPLIER = 4000;
		SwrveResource.finishedGatheringResources = false;
		Play.ToMenu();
		Assert.False(SwrveResource.finishedGatheringResources);
		Assert.Equal(4000, SwrveResource.INGAME_CURRENCY_5XMULTIPLIER);
	}
}

// Cloud save.
public class CloudSaveTests : World
{
	static void MenuOn(RuntimePlatform device)
	{
		Application.platform = device;
		Play.ToMenu();
	}

	[Fact]
	public void OnAndroidTheCloudSlotLoadsIntoThePrefsAndWhatIsSavedLoadsOnTheNextDevice()
	{
		string saved = "[{\"keyname\":\"NumCoins\",\"valuetype\":\"Int\",\"value\":300},{\"keyname\":\"NumHammers\",\"valuetype\":\"Int\",\"value\":7},{\"keyname\":\"Theme\",\"valuetype\":\"String\",\"value\":\"Space\"}]";
		ServiceData("GOOGLE_PLAY_GAMES_FILE", "{ \"player\": { \"id\": \"g1\", \"name\": \"Ada\" }, \"cloud\": { \"0\": " + System.Text.Json.JsonSerializer.Serialize(saved) + " } }");
		MenuOn(RuntimePlatform.Android);
		Assert.IsType<GooglePlayCloudSave>(CloudSaveSystemManager.CloudHandler);
		Assert.True(CloudAccess.IsReady());
		Assert.Equal(7, PlayerPrefs.GetInt("NumHammers"));
		Assert.Equal("Space", PlayerPrefs.GetString("Theme"));
		CloudAccess.SetInt("NumHammers", 9);
		EngineHost.ApplicationPause(true);

		Again();
		MenuOn(RuntimePlatform.Android);
		Assert.Equal(9, PlayerPrefs.GetInt("NumHammers"));
		Assert.Equal(300, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal("Space", PlayerPrefs.GetString("Theme"));
		Assert.Contains("NumHammers,Int", PlayerPrefs.GetString("PrefKeyTypeList"));
	}

	[Fact]
	public void WithoutSignInTheLoadTimesOutAfterFourSeconds()
	{
		Application.platform = RuntimePlatform.Android;
		Scenes.Register();
		EngineHost.LoadScene(Scenes.Setup);
		Play.Frames(100);
		Assert.False(CloudAccess.IsReady());
		Assert.Null(GameObject.Find("MainMenuPanel"));
		Play.Until(() => GameObject.Find("MainMenuPanel") != null, 2);
	}

	[Fact]
	public void OnIPhoneWhatIsSavedToICloudLoadsOnTheNextDeviceByEachKeysType()
	{
		ServiceData("ICLOUD_FILE", "{}");
		MenuOn(RuntimePlatform.IPhonePlayer);
		Assert.IsType<iOSCloudSave>(CloudSaveSystemManager.CloudHandler);
		CloudAccess.SetInt("NumHammers", 4);
		CloudAccess.SetFloat("BaseMultiplier", 2.5f);
		EngineHost.ApplicationPause(true);

		Again();
		MenuOn(RuntimePlatform.IPhonePlayer);
		Assert.Equal(4, PlayerPrefs.GetInt("NumHammers"));
		Assert.Equal(2.5f, PlayerPrefs.GetFloat("BaseMultiplier"));
		Assert.Equal("Float", CloudAccess.GetKeyTypeStringForKey("BaseMultiplier"));

		// a key saved under another type is refused
		Dictionary<string, CloudAccess.KeyInfo> list = new Dictionary<string, CloudAccess.KeyInfo>();
		Assert.True(CloudAccess.ParsePrefKeyTypeListStringIntoDictionary("NumHammers,Int", list, true));
		Assert.False(CloudAccess.ParsePrefKeyTypeListStringIntoDictionary("NumHammers,String", list, true));
	}
}
