/*
 * Runs the in-game HUD. It restores the music and SFX settings from preferences, handles the
 * pause, quit and recovery dialogs, refreshes the item counters and runs hammer purchases.
 * Settings are stored as 1 or 0, and the toggles are inverted: value true means off. Each purchase
 * method adds its handler to the billing completion event and then requests the item. The handler
 * adds hammers, sends analytics events, removes itself, closes the shop, updates the label and
 * calls Recover on the recovery panel.
 */
using System.Globalization;
using UnityEngine;

public class UIController : MonoBehaviour {

	public GameObject pausePanel;
	public UIPanel quitPanel;
	public UIToggle musicToggle;
	public UIToggle sfxToggle;
	public UILabel multiplierLabel;
	public Score myScore;
	public UILabel gloveCountLabel;
	public UILabel hammerCountLabel;
	public UIWidget recoveryPanel;
	public UIPanel buyHammersPanel;
	public UILabel coinCountLabel;
	public UISprite coinSprite;
	public UISprite baseMBRevealIcon;
	
	public Camera UICam;
	public PaymentStatusUI paymentStatusUI;
	private bool isPaused;
	/// <summary>
	/// Time scale to restore when unpausing. TogglePause overwrites it on each pause.
	/// </summary>
	private float timeScaleWhenPaused = 1f;
	private bool bypassBilling;
	/// <summary>
	/// Set by Buy5Hammers and read by OnApplicationPause.
	/// </summary>
	public bool buyingSomething;

	/// <summary>
	/// The first ToggleMusic call only clears this flag and leaves audio and preferences unchanged.
	/// firstRunSFX works the same way for ToggleSFX.
	/// </summary>
	private bool firstRunMusic = true;
	private bool firstRunSFX = true;
	public TweenScale leftChargeBarTween;
	public TweenScale rightChargeBarTween;

	// Use this for initialization
	void Start () {
		// A missing key means defaults. Writing 1 makes later runs take the stored-value branch.
		if (PlayerPrefs.HasKey("MusicEnabled")) {
			if (PlayerPrefs.GetInt("MusicEnabled") == 1) {
				// The toggle is inverted, so false shows music as on.
				musicToggle.value = false;
				Debug.Log("Music enabled, Changing to gameplaylist");
				MasterAudio.ChangePlaylistByName( "GamePlaylist", true );
				MasterAudio.ResumePlaylist();
			}
			else {
				Debug.Log("Music disabled.");
				musicToggle.value = true;
				MasterAudio.ChangePlaylistByName( "GamePlaylist", false );
				MasterAudio.PausePlaylist();
			}
		} 
		else {
			PlayerPrefs.SetInt("MusicEnabled", 1);
			MasterAudio.ChangePlaylistByName( "GamePlaylist", true );
			Debug.Log("RESUMING PLAYLIST");
			MasterAudio.ResumePlaylist();
		}
		if (PlayerPrefs.HasKey("SFXEnabled")) {
			Debug.Log("SFXEnabled:  "+PlayerPrefs.GetInt("SFXEnabled").ToString());
			if (PlayerPrefs.GetInt("SFXEnabled") == 1) {
				sfxToggle.value = false;
				Debug.Log("Enabling SFX");
				MasterAudio.UnmuteBus( "SFX" );
			}
			else {
				Debug.Log("SFX not enabled.");
				sfxToggle.value = true;
				MasterAudio.MuteBus( "SFX" );
			}
		}
		else {
			PlayerPrefs.SetInt("SFXEnabled", 1);
			sfxToggle.value = false;
			MasterAudio.UnmuteBus( "SFX" );
		}
		UpdateGloveLabel();
		UpdateHammerLabel();
		UpdateCoinLabel();
		// This overrides the value UpdateCoinLabel just wrote, so the counter starts at 0 on
		// screen.
		coinCountLabel.text = "0";
		PlayerPrefs.Save();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void TogglePause() {
		MasterAudio.PlaySound("HUD_TAB_SELECTED");
		// Resuming restores the saved scale rather than 1. For example, a game paused at 0.5
		// resumes at 0.5.
		if (isPaused) {
			Time.timeScale = timeScaleWhenPaused;
			NGUITools.SetActive(pausePanel.gameObject, false);
			isPaused = false;
		}
		else if (Time.timeScale != 0) {
			timeScaleWhenPaused = Time.timeScale;
			Time.timeScale = 0;
			NGUITools.SetActive(pausePanel.gameObject, true);
			isPaused = true;
		}
	}
	
	public void ToggleMusic() {
		Debug.Log("Toggling music");
		Debug.Log("MusicToggle.value = "+musicToggle.value);
		
		if (firstRunMusic) {
			firstRunMusic = false;
		}
		else if (musicToggle.value) {
			MasterAudio.PausePlaylist();
			PlayerPrefs.SetInt("MusicEnabled", 0);
		}
		else {
			MasterAudio.ChangePlaylistByName( "GamePlaylist", true );
			Debug.Log("RESUMING PLAYLIST");
			MasterAudio.ResumePlaylist();
			PlayerPrefs.SetInt("MusicEnabled", 1);
		}
		PlayerPrefs.Save();
	}
	
	public void ToggleSFX() {
		Debug.Log("Toggling SFX");
		Debug.Log("SFXToggle.value = "+sfxToggle.value);
		
		if (firstRunSFX) {
			firstRunSFX = false;
		}
		else if (sfxToggle.value) {
			MasterAudio.MuteBus("SFX");
			PlayerPrefs.SetInt("SFXEnabled", 0);
		}
		else {
			Debug.Log("Changing Playlist to gameplaylist");
			// The playlist is selected again, passing whether music is stored as enabled.
			MasterAudio.ChangePlaylistByName( "GamePlaylist", PlayerPrefs.GetInt("MusicEnabled") == 1 );
			MasterAudio.UnmuteBus( "SFX" );

			PlayerPrefs.SetInt("SFXEnabled", 1);
			
		}
		PlayerPrefs.Save();
	}
	
	public void QuitToMenu() {
		// Time must run again because the pause set the scale to 0.
		Time.timeScale = 1f;
		MasterAudio.PlaySound("HUD_TAB_SELECTED");
		
		PlayerPrefs.SetInt("ReturnFromGame", 1);
		MasterAudio.StopAllOfSound("Conveyor_Loop");
		// CloseQuitDialog reactivates the pause panel, which is why the next line hides it again.
		CloseQuitDialog();
		NGUITools.SetActive(pausePanel.gameObject, false);
		HideChargeBars();
		Lives.triggerTransitionToMainMenu();
	}
	
	public void HideChargeBars() {
		// Only bars active in the hierarchy are tweened. With delay 0, the reverse tween starts at
		// once.
		if (rightChargeBarTween.gameObject.activeInHierarchy) {
			rightChargeBarTween.delay = 0;
			rightChargeBarTween.PlayReverse();
		}
		if (leftChargeBarTween.gameObject.activeInHierarchy) {
			leftChargeBarTween.delay = 0;
			leftChargeBarTween.PlayReverse();
		}
	}

	
	public void OpenRecoveryDialog() {
		MasterAudio.PlaySound("StopWatch_CountDown_Loop_mhm");
		NGUITools.SetActive(recoveryPanel.gameObject, true);
	}
	
	public void CloseRecoveryDialog() {
		NGUITools.SetActive(recoveryPanel.gameObject, false);
	}
	
	public void OpenQuitDialog() {
		MasterAudio.PlaySound("HUD_TAB_CLOSED");
		NGUITools.SetActive(quitPanel.gameObject, true);
		NGUITools.SetActive(pausePanel.gameObject, false);
	}
	
	public void CloseQuitDialog() {
		MasterAudio.PlaySound("HUD_TAB_CLOSED");
		NGUITools.SetActive(quitPanel.gameObject, false);
		NGUITools.SetActive(pausePanel.gameObject, true);
	}
	
	public void UpdateGloveLabel() {
		gloveCountLabel.text = PlayerPrefs.GetInt("NumGloveBombs").ToString();
		gloveCountLabel.UpdateNGUIText();
	}
	
	public void UpdateHammerLabel() {
		hammerCountLabel.text = PlayerPrefs.GetInt("NumHammers").ToString();
		hammerCountLabel.UpdateNGUIText();
	}
	
	public void UpdateCoinLabel() {
		// Shows coins earned this run from Score's static counter, not the stored coin total.
		coinCountLabel.text = Score.numCoinsEarned.ToString();
		coinCountLabel.UpdateNGUIText();
	}
	
	public void Buy5Hammers() {
		// Set before billing so that OnApplicationPause does not pause the game while this
		// purchase runs.
		buyingSomething = true;
		if (bypassBilling) {
			on5HammerPurcahse(null);
			return;
		}
		paymentStatusUI.ShowProcessing();
		// The handler is added just before the request and removes itself when it runs.
		Unibiller.onPurchaseComplete += on5HammerPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_HANDFUL_OF_HAMMERS);
	}
	
	public void on5HammerPurcahse (PurchasableItem item){
		MasterAudio.PlaySoundAndForget("HUD_Buy_Button_mhm");
		// The count is read from preferences and written through CloudAccess. For example, 3
		// hammers become 8.
		CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") + 5);
		// Currency style lets the parse accept the current culture's currency symbol and group
		// separators. For example, "1,234.50" in a US culture gives 1234.5.
		SwrveMachine.singleton.SendIAPEvent(1, SwrveResource.ITEM_ID_HANDFUL_OF_HAMMERS, double.Parse(item.localizedPriceString, NumberStyles.Currency), "USD");
		SwrveMachine.singleton.SendCurrencyGivenEvent("Hammers", 5);
		PlayerPrefs.Save();
		Unibiller.onPurchaseComplete -= on5HammerPurcahse;
		CloseBuyHammersPanel();
		UpdateHammerLabel();
		// Ends the flow by calling Recover on the recovery panel's Recovery component after the
		// shop has closed.
		recoveryPanel.GetComponent<Recovery>().Recover();
	}
	
	public void Buy25Hammers() {
		if (bypassBilling) {
			on25HammerPurcahse(null);
			return;
		}
		paymentStatusUI.ShowProcessing();
		// Same flow as Buy5Hammers, with a different item and handler.
		Unibiller.onPurchaseComplete += on25HammerPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_BOX_OF_HAMMERS);
	}
	
	public void on25HammerPurcahse (PurchasableItem item){
		MasterAudio.PlaySoundAndForget("HUD_Buy_Button_mhm");
		// Same steps as the 5-hammer handler, in a different order. The new count is always saved
		// before the panel closes.
		CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") + 25);
		PlayerPrefs.Save();
		Unibiller.onPurchaseComplete -= on25HammerPurcahse;
		SwrveMachine.singleton.SendIAPEvent(1, SwrveResource.ITEM_ID_BOX_OF_HAMMERS, double.Parse(item.localizedPriceString, NumberStyles.Currency), "USD");
		SwrveMachine.singleton.SendCurrencyGivenEvent("Hammers", 25);
		CloseBuyHammersPanel();
		UpdateHammerLabel();
		recoveryPanel.GetComponent<Recovery>().Recover();
	}
	
	public void Buy100Hammers() {
		if (bypassBilling) {
			on100HammerPurcahse(null);
			return;
		}
		paymentStatusUI.ShowProcessing();
		// Same flow as Buy5Hammers, for the 100-hammer item.
		Unibiller.onPurchaseComplete += on100HammerPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_PILE_OF_HAMMERS);
	}
	
	public void on100HammerPurcahse (PurchasableItem item){
		MasterAudio.PlaySoundAndForget("HUD_Buy_Button_mhm");
		CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") + 100);
		PlayerPrefs.Save();
		SwrveMachine.singleton.SendIAPEvent(1, SwrveResource.ITEM_ID_PILE_OF_HAMMERS, double.Parse(item.localizedPriceString, NumberStyles.Currency), "USD");
		SwrveMachine.singleton.SendCurrencyGivenEvent("Hammers", 100);
		Unibiller.onPurchaseComplete -= on100HammerPurcahse;
		CloseBuyHammersPanel();
		UpdateHammerLabel();
		recoveryPanel.GetComponent<Recovery>().Recover();
	}
	
	public void Buy250Hammers() {
		if (bypassBilling) {
			on250HammerPurcahse(null);
			return;
		}
		paymentStatusUI.ShowProcessing();
		// Same flow as Buy5Hammers, for the 250-hammer item.
		Unibiller.onPurchaseComplete += on250HammerPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_TRUCKLOAD_OF_HAMMERS);
	}
	
	public void on250HammerPurcahse (PurchasableItem item){
		MasterAudio.PlaySoundAndForget("HUD_Buy_Button_mhm");
		CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") + 250);
		SwrveMachine.singleton.SendCurrencyGivenEvent("Hammers", 250);
		PlayerPrefs.Save();
		Unibiller.onPurchaseComplete -= on250HammerPurcahse;
		SwrveMachine.singleton.SendIAPEvent(1, SwrveResource.ITEM_ID_TRUCKLOAD_OF_HAMMERS, double.Parse(item.localizedPriceString, NumberStyles.Currency), "USD");
		CloseBuyHammersPanel();
		UpdateHammerLabel();
		recoveryPanel.GetComponent<Recovery>().Recover();
	}
	
	public void OpenBuyHammersPanel() {
		NGUITools.SetActive(buyHammersPanel.gameObject, true);
	}
	
	public void CloseBuyHammersPanel() {
		NGUITools.SetActive(buyHammersPanel.gameObject, false);
	}
	
	/// <summary>
	/// TogglePause runs only when the game is not already paused. A second event therefore leaves
	/// the game paused rather than resuming it, and the pause panel and saved time scale stay in
	/// step.
	/// </summary>
	void OnApplicationPause() {
		if (!isPaused && !buyingSomething) {
			TogglePause();
		}
	}
}
