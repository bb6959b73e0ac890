using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Menu navigation and settings.
public class NavigationTests : MenuWorld
{
	[Fact]
	public void ASectionOpensOnlyOnceTheMenuHasSlidAway()
	{
		InMenu(0);
		controls.GoHome();
		Play.Frames(40);
		TweenPosition plugins = controls.pluginsPanel.GetComponent<TweenPosition>();
		controls.OpenLair();
		Play.Frames(5);
		Assert.False(plugins.enabled);
		Play.Frames(40);
		Assert.True(plugins.enabled);	// sliding in
		Assert.True(controls.lairSection.bottomButtons.GetComponent<TweenPosition>().enabled);
		Play.Frames(30);
		Assert.Equal(0f, controls.pluginsPanel.transform.localPosition.y, 3);	// open

		controls.OpenGoals();
		Play.Frames(40);
		Assert.Equal(0f, controls.missionsPanel.transform.localPosition.y, 3);
		controls.goalsSection.OpenDailyChallenge();
		Assert.True(controls.dailyChallengePanel.GetComponent<TweenPosition>().enabled);
		Assert.False(controls.goalsSection.dcButton.enabled);
		Assert.Equal(0.6f, controls.goalsSection.dcButton.transform.localScale.x, 3);
	}

	[Fact]
	public void AFirstScoreScreenStartsTheUpgradeTutorialWhichTheLairTakesOn()
	{
		PlayerPrefs.SetInt("NumCoins", 0);
		PlayerPrefs.SetInt("ShowScoreScreen", 1);
		Play.ToMenu();
		controls = GameObject.Find("MainMenuPanel").GetComponent<UIControls>();
		TutorialHandManager hands = Object.FindObjectOfType<MenuTutorialManager>().handManager;
		Assert.True(MenuTutorialManager.isDoingRebotUpgradeTutorial());
		Assert.True(hands.shopHand.activeSelf);

		controls.OpenLair();
		Play.Frames(40);
		Assert.Equal(0f, controls.lairSection.boostsPanel.transform.localPosition.y, 3);
		Assert.Equal(1000, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("AddedCoins"));
		Assert.True(hands.upgradeCapacityHand.activeSelf && hands.upgradeSpeedHand.activeSelf);
		Assert.False(hands.shopHand.activeSelf);
	}

	[Fact]
	public void DialogsOpenAndCloseAndTheSettingsKeepMusicAndSounds()
	{
		PlayerPrefs.SetInt("MusicEnabled", 1);
		InMenu(0);
		controls.OpenStoreDialog();
		Assert.True(controls.storePanel.activeSelf && controls.greyOutTexture.gameObject.activeSelf);
		controls.CloseStoreDialog();
		Assert.False(controls.storePanel.activeSelf);
		Assert.Contains("store.enter", SwrveComponent.Instance.SDK.Sent);
		Assert.Contains("store.exit", SwrveComponent.Instance.SDK.Sent);
		controls.OpenCredits();
		Assert.True(controls.creditsWindow.activeSelf);

		controls.OpenSettingsDialog();
		Play.Frames(1);
		SettingsMenu settings = controls.settingsPanel.GetComponent<SettingsMenu>();
		Assert.Equal("Music on", settings.musicLabel.text);
		Assert.False(settings.musicToggle.value);
		settings.musicToggle.value = true;
		settings.ToggleMusic();	// the player's first tap
		Assert.Equal("Music off", settings.musicLabel.text);
		Assert.True(MasterAudio.PlaylistPaused);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled"));
		settings.sfxToggle.value = true;
		settings.ToggleSFX();
		Assert.Contains("SFX", MasterAudio.MutedBuses);
		Assert.Equal(0, PlayerPrefs.GetInt("SFXEnabled"));
	}

	[Fact]
	public void TheMenuCameraFollowsTheScenesAndItsAnimationStartsTheGame()
	{
		PlayerPrefs.SetInt("CompletedTutorial", 1);
		InMenu(0);
		MenuCameraMove cam = GameObject.Find("Camera").GetComponent<MenuCameraMove>();
		Assert.True(cam.GetComponent<Camera>().enabled);
		cam.TriggerMenu();
		Assert.True(controls.mainMenuBottomButtons.GetComponent<TweenPosition>().enabled);
		controls.PlayAgain();
		Assert.True(cam.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("MenuToGame"));
		Assert.True(GameObject.Find("Evil_Genius").GetComponent<Animator>().GetBool("Start_game"));
		cam.LoadGame();	// the animation's last frame
		Play.Until(() => GameObject.Find("ConveyorBelt") != null, 10);
		Play.Frames(2);
		Assert.False(cam.GetComponent<Camera>().enabled);
		Assert.Null(GameObject.Find("MainMenuPanel"));

		Object.FindObjectOfType<UIController>().QuitToMenu();
		Play.Until(() => GameObject.Find("MainMenuPanel") != null, 10);
		Play.Frames(2);
		Assert.True(cam.GetComponent<Camera>().enabled);
		Assert.True(cam.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GameToMenu"));
	}
}

// Scene flow.
public class SceneFlowTests : World
{
	[Fact]
	public void AnAdditiveLoadKeepsTheSceneUnderItUntilItsMarksSayGo_ASingleLoadClearsIt()
	{
		Play.ToMenu();
		GameObject before = new GameObject("GoesBeforeTheGame", typeof(DestroyOnLevelLoad));
		before.GetComponent<DestroyOnLevelLoad>().levelsToDestroyOn = new[] { 2 };
		before.GetComponent<DestroyOnLevelLoad>().afterLoad = false;
		GameObject stays = new GameObject("Stays");
		LoadScene.Load(2);
		Play.Frames(1);
		Assert.True(before == null);
		Assert.NotNull(GameObject.Find("MainMenuPanel"));
		Play.Until(() => GameObject.Find("ConveyorBelt") != null, 5);
		Play.Frames(2);
		Assert.Null(GameObject.Find("MainMenuPanel"));
		Assert.True(stays != null);
		Assert.Null(GameObject.Find("SceneLoader"));
		Assert.Equal(1f, Time.timeScale);

		LoadScene.Load(0, false, false);
		Play.Frames(3);
		Assert.True(stays == null);
		Assert.NotNull(GameObject.Find("Plugin Helper"));
		Assert.Null(GameObject.Find("ConveyorBelt"));
		Play.Until(() => GameObject.Find("MainMenuPanel") != null, 10);
	}

	[Fact]
	public void TheDeletePrefsButtonWipesThePrefsAndStartsOver()
	{
		PlayerPrefs.SetInt("NumCoins", 500);
		Play.ToMenu();
		GameObject dev = GameObject.Find("DevButtons");
		dev.GetComponent<Camera>().enabled = true;
		Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f), true);
		Play.Frames(1);
		Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f), false);
		Play.Frames(1);
		Assert.False(PlayerPrefs.HasKey("NumCoins"));
		Assert.Equal("Setup", Application.loadedLevelName);
		Play.Until(() => GameObject.Find("MainMenuPanel") != null, 10);
	}
}

// Ads.
public class AdsTests : World
{
	[Fact]
	public void ChartboostStartsPausesWithTheAppAndTheBackButtonQuits()
	{
		Play.ToMenu();
		Assert.True(Chartboost.CBBinding.initialized);
		EngineHost.ApplicationPause(true);
		Assert.True(Chartboost.CBBinding.paused);
		EngineHost.ApplicationPause(false);
		Assert.False(Chartboost.CBBinding.paused);
		Input.SetKey(KeyCode.Escape, true);
		Play.Frames(1);
		Input.SetKey(KeyCode.Escape, false);
		Play.Frames(1);
		Assert.True(Application.quitRequested);
	}
}
