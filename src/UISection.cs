/*
 * Runs one group of tabbed panels. A name passed to OpenSection picks a panel and its tab button,
 * slides any previously open panel back out, then slides the new panel in while disabling and
 * enlarging its button. activePanel and activePanelButton carry the open tab between calls. Both
 * close paths use them to reverse the panel and return the button to scale 0.5 and enabled.
 * CloseSection also reverses the bottom tab bar, which OpenSection plays forward on every call.
 */
using UnityEngine;

public class UISection : MonoBehaviour {

	public UIWidget bottomButtons;
	public GameObject pluginPanel;
	public GameObject storePanel;
	public GameObject boostsPanel;
	public GameObject themePanel;
	public GameObject friendsPanel;
	public GameObject missionsPanel;
	public GameObject dailyChallengePanel;
	public GameObject achievementsPanel;
	public UIButton pluginButton;
	public UIButton boostsButton;
	public UIButton themesButton;
	public UIButton storeButton;
	public UIButton missionsButton;
	public UIButton dcButton;
	public UIButton achievementsButton;
	
	/// <summary>
	/// Tab button of the open panel, disabled at scale 0.6 while its panel is showing.
	/// </summary>
	private UIButton activePanelButton;
	
	private GameObject activePanel;
	
	//Use this for initialization
	void Start () {
	
	}
	
	void Update () {
	
	}


	//////////////////////////////////
	// SETTER FUNCTIONS
	//////////////////////////////////
	public void OpenSection(string sectionToOpen) {
		//Play the animation to open the tabs
		TweenPosition tw_pos = this.bottomButtons.GetComponent<TweenPosition>();
		// The tab bar is played forward on every call, even when the name matches no panel.
		tw_pos.PlayForward();

		//First close the last panel
		if (this.activePanel != null) {
			// Closing first reverses the old panel and restores its button before the fields are
			// overwritten. Opening Store then Themes reverses the store panel and re-enables the
			// store button at 0.5, then slides Themes in with its button at 0.6.
			this.CloseActivePanel();
		}

		switch (sectionToOpen) {		
			case "Plugins":
				this.activePanel = this.pluginPanel;
				this.activePanelButton = this.pluginButton;
			break;
			case "Store":
				this.activePanel = this.storePanel;
				this.activePanelButton = this.storeButton;
			break;
			case "Boosts":
				this.activePanel = this.boostsPanel;
				this.activePanelButton = this.boostsButton;
			break;
			case "Themes":
				this.activePanel = this.themePanel;
				this.activePanelButton = this.themesButton;
			break;
			case "Friends":
				this.activePanel = this.friendsPanel;
			break;
			case "Missions":
				this.activePanel = this.missionsPanel;
				this.activePanelButton = this.missionsButton;
			break;
			case "DailyChallenge":
				this.activePanel = this.dailyChallengePanel;
				this.activePanelButton = this.dcButton;
			break;
			case "Achievements":
				this.activePanel = this.achievementsPanel;
				this.activePanelButton = this.achievementsButton;
			break;
			default:
				// An unknown name leaves no panel open, although the tab bar was already played
				// forward above.
				Debug.Log("No valid section name found");
				this.activePanel = null;
			break;
		}
		
		if (this.activePanel != null) {
			this.OpenActivePanel();	
		}
	}
	
	public void CloseSection() {
		// The panel and tab bar reverse only when a panel is open. The button is restored
		// separately, so either step can run without the other.
		if (this.activePanel != null) {
			TweenPosition panel_pos = this.activePanel.GetComponent<TweenPosition>();
			panel_pos.PlayReverse();
			
			//Play the animation to close the tabs
			TweenPosition tw_pos = this.bottomButtons.GetComponent<TweenPosition>();
			tw_pos.PlayReverse();
			
			this.activePanel = null;
		}
		
		//restore the pressed button
		if (this.activePanelButton != null) {
			this.activePanelButton.enabled = true;
			this.activePanelButton.transform.localScale = 0.5f * Vector3.one;
			this.activePanelButton = null;
		}
	}
	
	public void OpenStore() { 
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		this.OpenSection("Store"); 
	}
	
	public void OpenBoosts() { 
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		this.OpenSection("Boosts"); 
	}
	
	public void OpenPlugins() { 
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		this.OpenSection("Plugins"); 
	}
	
	public void OpenThemes() { 
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		this.OpenSection("Themes"); 
	}
	
	public void OpenFriends() { 
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		this.OpenSection("Friends"); 
	}
	
	public void OpenMissions() { 
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		this.OpenSection("Missions"); 
	}
	
	public void OpenDailyChallenge() { 
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		this.OpenSection("DailyChallenge"); 
	}
	
	public void OpenAchievements() { 
		MasterAudio.PlaySound("HUD_TAB_SELECTED", 1f);
		this.OpenSection("Achievements"); 
	}
	
	/// <summary>
	/// Unlike CloseSection, this leaves the tab bar where it is and does not clear activePanel;
	/// OpenSection overwrites that field right after.
	/// </summary>
	public void CloseActivePanel() {
		if (this.activePanel != null) {
			TweenPosition panel_pos = this.activePanel.GetComponent<TweenPosition>();
			panel_pos.PlayReverse();
		}
		else {
			Debug.Log("No active panel to dispatch");
		}
		
		//restore the pressed button
		if (this.activePanelButton != null) {
			this.activePanelButton.enabled = true;
			this.activePanelButton.transform.localScale = 0.5f * Vector3.one;
			this.activePanelButton = null;
		}
	}
	
	private void OpenActivePanel() {
		//Enable the tween for the objec tthat will play it
		TweenPosition panel_pos = this.activePanel.GetComponent<TweenPosition>();
		panel_pos.PlayForward();
		
		//disable the button
		if (this.activePanelButton != null) {
			this.activePanelButton.enabled = false;
			this.activePanelButton.transform.localScale = 0.6f * Vector3.one;
		}
	}
	
	/// <summary>
	/// Plays the plugin panel forward without recording it in activePanel or changing any button.
	/// </summary>
	private void OpenPluginPanel() {
		//Enable the tween for the objec tthat will play it
		TweenPosition panel_pos = this.pluginPanel.GetComponent<TweenPosition>();
		panel_pos.PlayForward();
	}
}
