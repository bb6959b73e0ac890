using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The in-game HUD, pause and the gameplay tutorial.
public class HudTests : World
{
	[Fact]
	public void PausingShowsTheMissionAndResumesAtTheSpeedItHad()
	{
		InGame();
		UIController hud = Object.FindObjectOfType<UIController>();
		Time.timeScale = 0.5f;
		hud.TogglePause();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(hud.pausePanel.activeSelf);
		GameCurrMissionDisplay mission = hud.pausePanel.GetComponentInChildren<GameCurrMissionDisplay>();
		Assert.Equal("Current mission: Recycle 10 paper items", mission.missionDescriptionLabel.text);
		Assert.Equal("0/10", mission.missionProgressLabel.text);
		Assert.NotNull(mission.reward3DModel);
		hud.TogglePause();
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(hud.pausePanel.activeSelf);

		// the pause button under the finger does the same
		Time.timeScale = 1;
		Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f), true);
		Play.Frames(1);
		Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f), false);
		Play.Frames(1);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(hud.pausePanel.activeSelf);
	}

	[Fact]
	public void QuittingEndsTheRoundAndGoesBackToTheMenu()
	{
		InGame();
		NextItem();
		Object.FindObjectOfType<UIController>().QuitToMenu();
		Assert.True(Lives.isGameOver);
		Play.Frames(1);
		Assert.Empty(Items());
		Play.Until(() => GameObject.Find("ConveyorBelt") == null && GameObject.Find("MainMenuPanel") != null, 10);
	}

	[Fact]
	public void TheTogglesSwitchMusicAndSoundsFromTheFirstTap()
	{
		InGame();
		UIController hud = Object.FindObjectOfType<UIController>();
		Assert.Equal("GamePlaylist", MasterAudio.PlaylistName);
		Assert.False(MasterAudio.PlaylistPaused);
		hud.musicToggle.value = true;
		hud.ToggleMusic();	// the player's first tap
		Assert.True(MasterAudio.PlaylistPaused);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled"));
		hud.sfxToggle.value = true;
		hud.ToggleSFX();
		Assert.Contains("SFX", MasterAudio.MutedBuses);
		hud.sfxToggle.value = false;
		hud.ToggleSFX();
		Assert.DoesNotContain("SFX", MasterAudio.MutedBuses);
		Assert.Equal(1, PlayerPrefs.GetInt("SFXEnabled"));
		Assert.True(MasterAudio.PlaylistPaused);	// the sounds back on leave the music off
	}

	[Fact]
	public void TheChosenThemeDressesTheBeltAndTheScoreWidgetsTrackTheHighScore()
	{
		PlayerPrefs.SetString("Theme", "Space");
		PlayerPrefs.SetInt("HighScore", 1000);
		PlayerPrefs.SetInt("LastScoreEarned", 400);
		Play.ToMenu();
		Assert.Equal("Last Game: 400\nHigh Score: 1000", GameObject.Find("LastScores").GetComponent<TextMesh>().text);
		PlayerPrefs.SetInt("CompletedTutorial", 1);
		GameObject.Find("MainMenuPanel").GetComponent<UIControls>().LoadMainGameplay();
		Play.Until(() => GameObject.Find("ConveyorBelt") != null, 10);
		Play.Frames(2);
		Assert.True(GameObject.Find("Stars") != null);
		Assert.Equal(4, ((Texture2D)GameObject.Find("BeltTexture").renderer.materials[0].mainTexture).width);
		Assert.Equal("+1000", GameObject.Find("HighScoreToBeat").GetComponent<TextMesh>().text);
		Assert.Null(GameObject.Find("NextFriendScore"));	// no friends' scores to chase

		// an override wins over the saved theme, even when the saved one comes first
		GameObject night = new GameObject("Night");
		night.SetActive(false);
		ThemeController themes = new GameObject("Themes").AddComponent<ThemeController>();
		themes.themes = new[] { Object.FindObjectOfType<ThemeController>().themes[0], new ThemeController.GameTheme { name = "Night", changes = new[] {
			new ThemeController.GameTheme.ThemeChange { type = ThemeController.GameTheme.ThemeChange.changeType.EnableGameObject, objectToChange = night } } } };
		themes.themeOverride = "Night";
		GameObject.Find("Stars").SetActive(false);
		Play.Frames(1);
		Assert.True(night.activeSelf);
		Assert.Null(GameObject.Find("Stars"));
	}

	[Fact]
	public void TheTutorialMovesOnAfterThreeGoodSorts()
	{
		Play.ToGame();
		TutorialUI tutorial = Object.FindObjectOfType<TutorialUI>();
		// each pattern of a step shows its banner, which the player taps away
		for (int i = 0; i < 300 && PlayerPrefs.GetInt("Tutorial0") < 3; i++)
		{
			if (tutorial.banner.activeSelf) tutorial.dismissTutorial();
			ConveyorObject item = Array.Find(Items(), c => c.transform.position.z < 8 && c.transform.position.y < 1.5f);
			if (item != null) Play.Drag(item.transform.position, Above(item.tag));
			else Play.Frames(5);
		}
		Play.Until(() => tutorial.banner.activeSelf && tutorial.tutorialText.text != Language.Get("SORTING", "Tutorial"), 30);
		Assert.Equal(Language.Get("COMBO", "Tutorial"), tutorial.tutorialText.text);
		Assert.Contains("tutorial.step_sorting", SwrveComponent.Instance.SDK.Sent);
		Assert.Equal(3, Camera.main.GetComponent<Lives>().numOfLives);
	}
}
