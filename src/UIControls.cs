/*
 * Drives the main menu screen. On start it reads PlayerPrefs to choose between the score screen
 * and the normal menu, picks a music playlist, and refreshes the multiplier, safe and inbox
 * displays. Dialog methods switch a panel on or off, usually together with the shared
 * greyOutTexture overlay. Section methods first slide the menu widgets out with reversed
 * TweenPosition plays. When the main-menu tween finishes, it calls a private method by name that
 * opens a UISection tab. GoHome closes the last section opened and slides the widgets back in,
 * while mySwrveMachine and mySocialHelper are both looked up on a GameObject named "Plugin
 * Helper".
 */
using UnityEngine;

public class UIControls : MonoBehaviour {

	//Panels
	public GameObject missionsPanel;
	public GameObject lavaBombPanel;
	/// <summary>
	/// One dim overlay shared by many dialogs. Most Close methods hide it unconditionally, while
	/// CloseCashDialog first checks whether the lava bomb or safe panel still sits underneath.
	/// </summary>
	public UISprite greyOutTexture;
	public GameObject paymentStatusPanel;
	public UIPanel buyCashPanel;
	public GameObject pluginsPanel;
	public GameObject scorePanel;
	public GameObject storePanel;
	public UILabel multiplierValueLabel;
	public GameObject safePanel;
	public UILabel safeCountLabel;
	public UIWidget safeCountBadge;
	public GameObject safeButton;
	public GameObject friendsPanel;
	public GameObject dailyChallengePanel;
	public UIPanel themesPanel;
	public GameObject achievementsPanel;
	public GameObject settingsPanel;
	public GameObject inboxPanel;
	public UILabel inboxBadgeCount;
	public GameObject inboxButton;
	public GameObject inboxBadge;
	public GameObject creditsWindow;
	public UIWidget mainMenuBottomButtons;
	
	//Buttons
	public GameObject cashButton;
	
	// New menu items cameras
	public UISection lairSection;
	
	public UIButton homeButton;
	public UIButton gloveButton;
	public UIWidget multiplier;
	public UIWidget leftItems;
	public UIWidget rightItems;
	
	public UISection friendsSection;
	public UISection goalsSection;
	
	//shop man
	public StoreManager storeMan;
	
	//Supress menu from showing initially
	public bool supressMenu;
	
	//MISC
	private UISection activeSection;
	
	/// <summary>
	/// Assigned each time UpdateInboxCount runs, which Start does. RequestCoinDuplicatorRental
	/// relies on that lookup having succeeded.
	/// </summary>
	private SocialHelper mySocialHelper;
	/// <summary>
	/// Assigned in Start, so LoadMainGameplay and the store dialog methods need Start to have run
	/// first.
	/// </summary>
	private SwrveMachine mySwrveMachine;
	
	/// <summary>
	/// True until the first ShowMenuOptions call, which is the only call that can take the cash
	/// slide-in branch.
	/// </summary>
	private bool firstLaunch = true;
	
	
	//=====================================
	//
	//			BASIC HOOKS
	//
	//-------------------------------------
	void Start() {
		MasterAudio.PlaySound("Env_Lava_Bubble_Loop_mhm", 1f, null, 2f);
		
		// GameObject.Find returns null when no object has this name, and calling GetComponent on
		// it would then throw and end Start early.
		mySwrveMachine = GameObject.Find("Plugin Helper").GetComponent<SwrveMachine>();
		
		// A positive ShowScoreScreen flag shows the score panel this time. The flag is reset to 0
		// right after, so it takes effect once per time it is set.
		if (PlayerPrefs.GetInt("ShowScoreScreen",0) > 0) {
			OpenScoreDialog();
			
			PlayerPrefs.SetInt("ShowScoreScreen",0);
			
			// Slides the cash and home buttons in next to the score panel. With supressMenu set,
			// ShowMenuOptions later skips the cash slide-in and reverses the home button instead.
			TweenPosition tw_pos = cashButton.GetComponent<TweenPosition>();
			tw_pos.PlayForward();
			
			//Also I could make this a function that checks to see if the current button has home button enable. but this is quicker
			TweenPosition tw_pos2 = homeButton.GetComponent<TweenPosition>();
			tw_pos2.PlayForward();
			
			//And supress menu immediately
			supressMenu = true;
			
			//And change audio to be score screen playlist
			Debug.Log("Playing score screen playlist");
			// MusicEnabled defaults to 1. The second argument is true only when music is enabled,
			// and with music off the menu playlist is selected even on the score screen.
			if (PlayerPrefs.GetInt("MusicEnabled",1) == 1) {
				MasterAudio.ChangePlaylistByName("ScoreScreen", true);
			}
			else {
				MasterAudio.ChangePlaylistByName("MenuPlaylist", false);
			}
		}
		else {
			Debug.Log("MENU PLAYLIST");
			if (PlayerPrefs.GetInt("MusicEnabled",1) == 1) {
				MasterAudio.ChangePlaylistByName("MenuPlaylist", true);
			}
			else {
				MasterAudio.ChangePlaylistByName("MenuPlaylist", false);
			}
			
			// NumUnlockedSafes, not the NumSafes key read by UpdateSafeCount, decides whether the
			// safe dialog opens. Any count above 0 opens it over the normal menu.
			int safeCount = PlayerPrefs.GetInt("NumUnlockedSafes",0);
			supressMenu = false;
			if (safeCount > 0) {
				OpenSafeDialog();
			}
		}
		
		// These refreshes run on both branches, after any dialog above has been opened.
		UpdateMultiplier();
		UpdateSafeCount();
		UpdateInboxCount();
	}
	
	void Update() {}
	//=====================================
	//
	//			MISC
	//
	//-------------------------------------
	public void HideInboxIcon() {
		NGUITools.SetActive(inboxButton.gameObject, false);
	}
	
	public void ActivatePaymentStatusPanel() {
		NGUITools.SetActive(paymentStatusPanel.gameObject, true);
		
		PaymentStatusUI paymentUI = paymentStatusPanel.GetComponent<PaymentStatusUI>();
		paymentUI.ShowProcessing();
	}
	
	public void UpdateInboxCount() {
		try {
			// The helper is looked up on every call. A missing "Plugin Helper" object makes
			// GetComponent throw, and the catch below handles that.
			mySocialHelper = GameObject.Find("Plugin Helper").GetComponent<SocialHelper>();
	
			// The helper's requests are only read when FB.IsLoggedIn is true. Logged-out players
			// never touch the helper and simply get both the button and the badge hidden.
			if (FB.IsLoggedIn && mySocialHelper.requests != null) {
				System.Collections.Generic.List<Request> unclaimedRequests = mySocialHelper.GetRequests();
				int requestCount = unclaimedRequests.Count;
				// With 3 unclaimed requests the badge shows "3" and the button appears. With 0
				// only the button is hidden and the badge keeps its current state.
				if (requestCount > 0) {
					NGUITools.SetActive(inboxBadge, true);
					inboxBadgeCount.text = requestCount.ToString();
					NGUITools.SetActive(inboxButton, true);
				}
				else {
					NGUITools.SetActive(inboxButton, false);
				}
			}
			else {
				NGUITools.SetActive(inboxButton, false);
				NGUITools.SetActive(inboxBadge, false);
			}
		}
		catch (System.NullReferenceException nullEx) {
			Debug.Log("Failed to find social helper in UIControls");
			Debug.Log(nullEx.Source);
			NGUITools.SetActive(inboxBadge, false);
		}
	}

	//=====================================
	//
	//			PANELS
	//
	//-------------------------------------
	public void CloseMissionsDialog() {
		NGUITools.SetActive(this.missionsPanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);
	}
	
	public void OpenMissionsDialog() {
		NGUITools.SetActive(this.missionsPanel.gameObject, true);
		NGUITools.SetActive(greyOutTexture.gameObject, true);
	}
	
	public void CloseLavaBombDialog() {
		MasterAudio.PlaySound("HUD_TAB_CLOSED", 1f);
		NGUITools.SetActive(this.lavaBombPanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);
	}
	
	public void OpenLavaBombDialog() {
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		NGUITools.SetActive(this.lavaBombPanel.gameObject, true);
		NGUITools.SetActive(greyOutTexture.gameObject, true);
	}
	
	/// <summary>
	/// Does not turn the overlay on. Opened over the lava bomb or safe panel, it keeps the overlay
	/// those panels already showed.
	/// </summary>
	public void OpenCashDialog() {
		//make the cash dialog visible
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		NGUITools.SetActive(this.buyCashPanel.gameObject, true);
	}
	
	public void CloseCashDialog() {
		//hide the cash dialog
		NGUITools.SetActive(this.buyCashPanel.gameObject, false);
		
		MasterAudio.PlaySound("HUD_TAB_CLOSED", 1f);
		
		// The overlay stays while the lava bomb or safe panel is still active. activeSelf reads
		// each panel's own flag, not its parents'.
		if (!lavaBombPanel.gameObject.activeSelf && !safePanel.gameObject.activeSelf) {
			NGUITools.SetActive(greyOutTexture.gameObject, false);
		}
	}
	
	public void OpenPluginsDialog() {
		NGUITools.SetActive(pluginsPanel.gameObject, true);
		NGUITools.SetActive(greyOutTexture.gameObject, true);
	}
	
	public void ClosePluginsDialog() {
		NGUITools.SetActive(pluginsPanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);
	}
	
	public void LoadMainGameplay() {
		// The event is sent before the scene load starts.
		mySwrveMachine.SendEvent(SwrveEvent.GAMEPLAY_START);
		LoadScene.Load(2, true, true);
	}
	
	public void LoadDevGUI() {
		Application.LoadLevel("DevGUI");
	}
	
	/// <summary>
	/// Does not show the overlay, although CloseScoreDialog hides it.
	/// </summary>
	public void OpenScoreDialog() {
		NGUITools.SetActive(this.scorePanel.gameObject, true);
	}
	
	public void CloseScoreDialog() {
		NGUITools.SetActive(this.scorePanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);
		
		//open safe panel?
		int safeCount = PlayerPrefs.GetInt("NumUnlockedSafes",0);
		if (safeCount > 0) {
			OpenSafeDialog();
		}
	}
	
	public void OpenStoreDialog() {
		mySwrveMachine.SendEvent(SwrveEvent.STORE_ENTER);
		
		NGUITools.SetActive(storePanel.gameObject, true);	
		NGUITools.SetActive(greyOutTexture.gameObject, true);	
	}
	
	public void CloseStoreDialog() {
		mySwrveMachine.SendEvent(SwrveEvent.STORE_EXIT);
		
		NGUITools.SetActive(storePanel.gameObject, false);	
		NGUITools.SetActive(greyOutTexture.gameObject, false);			
	}
	
	public void OpenSafeDialog() {
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		
		SafeUI safe = safePanel.GetComponent<SafeUI>();
		// Reset runs before the panel is activated, so it appears in its starting state rather
		// than as it was last left.
		safe.Reset();
		
		NGUITools.SetActive(safePanel.gameObject, true);
		NGUITools.SetActive(greyOutTexture.gameObject, true);
	}
	
	public void CloseSafeDialog() {
		MasterAudio.PlaySound("HUD_TAB_CLOSED", 1f);
		
		NGUITools.SetActive(safePanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);
	}
	
	public void OpenFriendsDialog() {
		NGUITools.SetActive(friendsPanel.gameObject, true);
		NGUITools.SetActive(greyOutTexture.gameObject, true);
		
		FriendsUI friends = friendsPanel.GetComponent<FriendsUI>();
		// The list is refreshed after activation, each time the dialog opens.
		friends.refreshList();
	}
	
	public void CloseFriendsDialog() {
		NGUITools.SetActive(friendsPanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);	
	}
	
	public void OpenThemesDialog() {
		NGUITools.SetActive(themesPanel.gameObject, true);
		NGUITools.SetActive(greyOutTexture.gameObject, true);
	}
	
	public void CloseThemesDialog() {
		NGUITools.SetActive(themesPanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);
	}
	
	public void OpenAchievementsDialog() {
		NGUITools.SetActive(achievementsPanel.gameObject, true);
		NGUITools.SetActive(greyOutTexture.gameObject, true);
	}
	
	public void CloseAchievementsDialog() {
		NGUITools.SetActive(achievementsPanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);
	}
	
	public void OpenSettingsDialog() {
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		
		NGUITools.SetActive(settingsPanel.gameObject, true);
		NGUITools.SetActive(greyOutTexture.gameObject, true);
	}
	
	public void CloseSettingsDialog() {
		MasterAudio.PlaySound("HUD_TAB_CLOSED", 1f);
		
		NGUITools.SetActive(settingsPanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);
	}
	public void OpenInboxDialog() {
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		
		NGUITools.SetActive(inboxPanel.gameObject, true);
		NGUITools.SetActive(greyOutTexture.gameObject, true);
	}
	
	public void CloseInboxDialog() {
		NGUITools.SetActive(inboxPanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);
		// Re-reads the request count so the badge matches whatever was handled inside the inbox.
		UpdateInboxCount();
	}
	
	//=====================================
	//
	//			DATA UPDATES
	//
	//-------------------------------------
	
	public void UpdateMultiplier() {
		// GetFloat returns 0 for a missing key, which the else branch treats as unset.
		float baseMultiplier = PlayerPrefs.GetFloat("BaseMultiplier");
		
		if (baseMultiplier > 0) {
			Debug.Log("Multiplier: " + PlayerPrefs.GetFloat("BaseMultiplier").ToString());
			// One decimal is kept by truncating, not rounding: 2.37 becomes 23.7, truncates to 23
			// and shows as 2.3.
			multiplierValueLabel.text = (System.Math.Truncate(baseMultiplier * 10d) / 10d).ToString();
		}
		else {
			Debug.Log("Setting Multiplier to 1");
			// Any value of 0 or below is replaced by 1 both in PlayerPrefs and on the label, so
			// later reads also see 1.
			PlayerPrefs.SetFloat("BaseMultiplier", 1);
			baseMultiplier = 1;
			multiplierValueLabel.text = (System.Math.Truncate(baseMultiplier * 10d) / 10d).ToString();
		}
	}
	
	public void UpdateSafeCount() {
		// Reads NumSafes, a different key from the NumUnlockedSafes count that opens the safe
		// dialog.
		int safeCount = PlayerPrefs.GetInt("NumSafes",0);
		Debug.Log("Updating safe count" + safeCount);
		// Zero safes hides both the badge and the safe button. A positive count updates the label
		// text and shows the button.
		if (safeCount == 0) {
			//Deactivate the sticker
			NGUITools.SetActive(safeCountBadge.gameObject, false);
			
			//Disable the safe panel
			NGUITools.SetActive(safeButton, false);
		}
		else {
			//update its value
			safeCountLabel.text = safeCount.ToString();
			
			//enable safe panel
			NGUITools.SetActive(safeButton, true);
		}
	}
	
	//=====================================
	//
	//			SECTIONS
	//
	//-------------------------------------
	
	public void OpenDailyChallengeDialog() {
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		
		// The tab itself opens in OpenDailyChallengeSub, which is called by name once the
		// main-menu tween finishes reversing.
		this.HideMenuOptions("OpenDailyChallengeSub");
	}
	
	public void HideMenuOptions() {
		this.HideMenuOptions("Nothing");
	}
	
	/// <summary>
	/// callWhenFinished names a method on this GameObject. The main-menu TweenPosition invokes it
	/// once its reverse play completes, and it is set before PlayReverse so it is in place when the
	/// tween ends. The public overloads pass "Nothing", which names no method in this class. Only
	/// the main-menu tween gets a callback; the glove, multiplier and side widgets reverse without
	/// one.
	/// </summary>
	private void HideMenuOptions(string callWhenFinished) {
		MasterAudio.PlaySoundAndForget("HUD_Slide_Out_Long_mhm", 1f);
		
		TweenPosition mainmenu_pos = mainMenuBottomButtons.GetComponent<TweenPosition>();
		mainmenu_pos.eventReceiver = this.gameObject;
		mainmenu_pos.callWhenFinished = callWhenFinished;
		mainmenu_pos.PlayReverse();
		
		TweenPosition glove_pos = gloveButton.GetComponent<TweenPosition>();
		glove_pos.PlayReverse();
		
		TweenPosition multiplier_pos = multiplier.GetComponent<TweenPosition>();
		multiplier_pos.PlayReverse();
		
		TweenPosition leftItems_pos = leftItems.GetComponent<TweenPosition>();
		leftItems_pos.PlayReverse();
		
		TweenPosition rightItems_pos = rightItems.GetComponent<TweenPosition>();
		rightItems_pos.PlayReverse();
	}
	
	public void HideAllMenuOptions() {
		// Adds the cash button to the widgets slid out, which HideMenuOptions leaves in place.
		TweenPosition cashButton_pos = cashButton.GetComponent<TweenPosition>();
		cashButton_pos.PlayReverse();
		
		this.HideMenuOptions("Nothing");
	}
	
	public void CameraPlayMenuToGame() {
		// The camera is looked up by the name "Camera" on every call.
		MenuCameraMove cameraMove = GameObject.Find("Camera").GetComponent<MenuCameraMove>();
		cameraMove.PlayMenuToGame();
	}
	
	public void PlayAgain() {
		// Slides the score panel and the home and cash buttons away before the camera moves from
		// menu to game.
		scorePanel.GetComponent<ScoreUI>().slideAway();
		homeButton.GetComponent<TweenPosition>().PlayReverse();
		cashButton.GetComponent<TweenPosition>().PlayReverse();
		
		this.CameraPlayMenuToGame();
	}
	
	public void ShowMenuOptions() {		
		MasterAudio.PlaySoundAndForget("HUD_Slide_In_Long_mhm", 1f);
		
		TweenPosition mainmenu_pos = mainMenuBottomButtons.GetComponent<TweenPosition>();
		// No callback is set here. The Sub methods clear eventReceiver, otherwise finishing this
		// forward play would call the last named method again.
		mainmenu_pos.PlayForward();
		
		//If this is first launch, have the cash button slide in
		if (firstLaunch && !supressMenu) {
			TweenPosition cashButton_pos = cashButton.GetComponent<TweenPosition>();
			cashButton_pos.PlayForward();
			
			//Called here, because its pretty much the farthest we can get it to correctly catch the acheivement event
			achievementsPanel.GetComponent<AchievementUI>().initAchievements();
		}
		else {
			//And if its not first launch, then we want the home button to slide away unless we explicitly asked for it
			TweenPosition home_pos = homeButton.GetComponent<TweenPosition>();
			// Every later call, and a first call after the score screen, reverses the home button.
			home_pos.PlayReverse();
		}		
		
		TweenPosition glove_pos = gloveButton.GetComponent<TweenPosition>();
		glove_pos.PlayForward();
		
		TweenPosition multiplier_pos = multiplier.GetComponent<TweenPosition>();
		multiplier_pos.PlayForward();
		
		TweenPosition leftItems_pos = leftItems.GetComponent<TweenPosition>();
		leftItems_pos.PlayForward();
		
		TweenPosition rightItems_pos = rightItems.GetComponent<TweenPosition>();
		rightItems_pos.PlayForward();
		
		// Cleared only after the tweens start, so the cash branch above can run at most once for
		// this component.
		firstLaunch = false;
	}
	
	public void OpenLair() {
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		
		this.scorePanel.GetComponent<ScoreUI>().slideAway();
		this.HideMenuOptions("OpenLairSub");
	}
	
	//Now show GO with animation after animation is done
	private void OpenLairSub() {
		Debug.Log("Opening lair");
		
		TweenPosition  tw_pos = this.mainMenuBottomButtons.GetComponent<TweenPosition>();
		// Clearing eventReceiver stops the main-menu tween from calling OpenLairSub again when
		// ShowMenuOptions plays it forward. callWhenFinished itself stays set.
		tw_pos.eventReceiver = null;
    	
		//Play the animation to open the tabs
		if (homeButton.transform.position != homeButton.GetComponent<TweenPosition>().from) {
			TweenPosition home_pos = homeButton.GetComponent<TweenPosition>();
			home_pos.PlayForward();
		}

		// During the upgrade tutorial the lair opens on Boosts instead of Plugins. MadeItToLair is
		// reported after the tab is chosen either way.
		if (MenuTutorialManager.isDoingRebotUpgradeTutorial()) {
			this.lairSection.OpenSection("Boosts");
		}
		else {
			this.lairSection.OpenSection("Plugins");
		}
		MenuTutorialManager.MadeItToLair();	
		
		// Stored so GoHome can close this section later.
		this.activeSection = this.lairSection;
	}
	
	public void OpenFriends() {
		// A currency event of 250 "Hammers" is sent through the singleton each time this runs,
		// before the menu slides out.
		SwrveMachine.singleton.SendCurrencyGivenEvent("Hammers", 250);
		
		this.HideMenuOptions("OpenFriendsSub");
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
	}
	
	//Now show GO with animation after animation is done
	private void OpenFriendsSub() {
		Debug.Log("Opening Friends");
		
		TweenPosition tw_pos = this.mainMenuBottomButtons.GetComponent<TweenPosition>();
		// Clears the callback the same way as OpenLairSub, but the home button is always played
		// forward here.
		tw_pos.eventReceiver = null;
    	
		//Play the animation to open the tabs
		TweenPosition home_pos = homeButton.GetComponent<TweenPosition>();
		home_pos.PlayForward();

		this.friendsSection.OpenSection("Friends");
		
		this.activeSection = this.friendsSection;
	}
	
	public void OpenGoals() {
		this.HideMenuOptions("OpenGoalsSub");
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
	}
	
	//Now show GO with animation after animation is done
	private void OpenGoalsSub() {
		Debug.Log("Opening Goals");
		
		TweenPosition tw_pos = this.mainMenuBottomButtons.GetComponent<TweenPosition>();
		tw_pos.eventReceiver = null;
    	
		//Play the animation to open the tabs
		TweenPosition home_pos = homeButton.GetComponent<TweenPosition>();
		home_pos.PlayForward();

		// Goals and daily challenge share goalsSection and open different tabs of it. OpenSection
		// closes whichever tab was open first.
		this.goalsSection.OpenSection("Missions");
		
		this.activeSection = this.goalsSection;
	}
	
	//Now show GO with animation after animation is done
	private void OpenDailyChallengeSub() {
		Debug.Log("Opening DC");
		
		TweenPosition tw_pos = this.mainMenuBottomButtons.GetComponent<TweenPosition>();
		tw_pos.eventReceiver = null;
    	
		//Play the animation to open the tabs
		TweenPosition home_pos = homeButton.GetComponent<TweenPosition>();
		home_pos.PlayForward();

		this.goalsSection.OpenSection("DailyChallenge");
		
		this.activeSection = this.goalsSection;
	}
	
	
	public void RequestCoinDuplicatorRental() {
		// Uses the helper kept by the last UpdateInboxCount call. If that lookup failed, the field
		// is null here.
		mySocialHelper.RequestCoinDuplicator();
	}
	
	public void BuyCoinDuplicatorAtGameEnd() {
		storeMan.BuyCoinDuplicator();
	}
	
	
	//=====================================
	//
	//			NAV
	//
	//-------------------------------------

	public void GoHome() {
		MasterAudio.PlaySound("HUD_TAB_CLOSED", 1f);
		
		// activeSection keeps its value, so a later GoHome calls CloseSection on the same section
		// again.
		if (activeSection != null) { this.activeSection.CloseSection(); }
		NGUITools.SetActive(this.scorePanel.gameObject, false);
		NGUITools.SetActive(greyOutTexture.gameObject, false);
		// The score panel and overlay are hidden before the menu widgets slide back in.
		this.ShowMenuOptions();
	}
	
	public void OpenCredits() {
		NGUITools.SetActive(creditsWindow, true);
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
	}
	
	public void CloseCredits() {
		NGUITools.SetActive(creditsWindow, false);
		MasterAudio.PlaySound("HUD_TAB_CLOSED", 1f);
	}
}
