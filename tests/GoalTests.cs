using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Missions and stats.
public class MissionTests : World
{
	[Fact]
	public void MissionsCompleteDuringARoundAndTheUnlockedRareComesIntoIt()
	{
		SavedStats("LifetimePaperRecycle", 9);
		InGame();
		ConveyorObject paper = NextItem("Paper");
		Play.Drag(paper.transform.position, Above("Paper"));
		Assert.Equal(10, StatTracking.GetStat("LifetimePaperRecycle"));
		Assert.Equal(1, PlayerPrefs.GetInt("NumCompletedMission"));
		Assert.True(GameObject.Find("Mission Complete PopUp").GetComponent<TweenPosition>().enabled);
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("BaseMultiplier"));
		Assert.Equal(1.5f, Camera.main.GetComponent<Score>().multiplier);
		Assert.True(GameObject.Find("GoldenCan").GetComponent<BeltItem>().isUnlocked);

		// the unlocked rare item comes next, into the metal rebot
		ConveyorObject rare = null;
		Play.Until(() => (rare = Array.Find(Items(), i => i.pointValue == 1000)) != null, 20);
		Assert.Equal("Metal", rare.tag);
		Assert.Same(GameObject.Find("RebotMetal").GetComponent<Rebot>().junkControl, rare.junkControl);
		Play.Until(() => rare.transform.position.z < 6, 10);
		Play.Drag(rare.transform.position, Above("Metal"));
		Assert.Equal(1, StatTracking.GetStat("GameRareMetalRecycle"));

		// the next mission, two rebots filled in one game, is checked in the next round
		Object.FindObjectOfType<UIController>().QuitToMenu();
		Play.Until(() => GameObject.Find("MainMenuPanel") != null, 10);
		Play.Frames(5);
		Play.PressPlay();
		GameObject.Find("RebotPaper").GetComponent<Rebot>().junkControl.AddJunk(10);
		Assert.Equal(1, PlayerPrefs.GetInt("NumCompletedMission"));
		GameObject.Find("RebotGlass").GetComponent<Rebot>().junkControl.AddJunk(10);
		Assert.Equal(2, PlayerPrefs.GetInt("NumCompletedMission"));
	}

	[Fact]
	public void StatsAreKeptPerTimeSpanAndEveryMaterialMustReachAnEveryMission()
	{
		Play.ToMenu();
		StatTracking.AddStat("PaperRecycle", 2);
		foreach (string span in Mission.TimeOptions) Assert.Equal(2, StatTracking.GetStat(span + "PaperRecycle"));
		StatTracking.JustClearGameStats();
		Assert.Equal(0, StatTracking.GetStat("GamePaperRecycle"));
		Assert.Equal(2, StatTracking.GetStat("DailyPaperRecycle"));
		StatTracking.SetStat("PaperMaxCombo", 3, true);
		StatTracking.SetStat("PaperMaxCombo", 2, true);
		Assert.Equal(3, StatTracking.GetStat("WeekPaperMaxCombo"));

		PlayerPrefs.SetString("StatTrackingLastCleared", DateTime.Today.AddDays(-1).ToBinary().ToString());
		StatTracking.CheckToClearStats(1);
		Assert.Equal(0, StatTracking.GetStat("DailyPaperRecycle"));
		Assert.Equal(2, StatTracking.GetStat("LifetimePaperRecycle"));

		Mission every = new GameObject("Every", typeof(Mission)).GetComponent<Mission>();
		every.RegularTrashItemsIndex = 4;
		every.RegularTrashActionsIndex = 1;
		every.timeOptionsIndex = 4;
		every.count = 2;
		StatTracking.AddStat("GlassRecycle", 2);
		StatTracking.AddStat("PlasticRecycle", 2);
		StatTracking.AddStat("MetalRecycle", 1);
		Assert.False(every.isMissionComplete());
		StatTracking.AddStat("MetalRecycle");
		Assert.True(every.isMissionComplete());
	}

	[Fact]
	public void TheGalleryShowsMissionsAndHammersUnlockOneFast()
	{
		SavedStats("LifetimePaperRecycle", 4);
		PlayerPrefs.SetInt("NumCoins", 0);
		PlayerPrefs.SetInt("NumHammers", 5);
		Play.ToMenu();
		UIControls controls = GameObject.Find("MainMenuPanel").GetComponent<UIControls>();
		controls.OpenMissionsDialog();
		Play.Frames(2);
		MissionUIController gallery = controls.missionsPanel.GetComponent<MissionUIController>();
		Assert.Equal("Page 1/1", gallery.pageLabel.text);
		Assert.False(gallery.galleryItems[6].gameObject.activeSelf);

		GalleryItem first = gallery.galleryItems[4];
		first.showDetailPanel();
		Assert.Equal("4/10", first.missionProgressLabel.text);
		Assert.Equal("Recycle 10 paper items", first.missionDescriptionLabel.text);
		Assert.Equal("Rare", first.rarityLabel.text);
		Assert.True(first.fastUnlockButton.gameObject.activeSelf);
		first.detailPanel.fastUnlock();
		Assert.Equal(0, PlayerPrefs.GetInt("NumHammers"));
		Assert.Equal(1, PlayerPrefs.GetInt("NumCompletedMission"));
		Assert.Equal("Golden Can", first.nameLabel.text);
		Assert.Equal("1000 points", first.detailPanel.pointsLabel.text);

		GalleryItem second = gallery.galleryItems[5];
		second.showDetailPanel();
		second.FastUnlock();
		Assert.True(controls.buyCashPanel.gameObject.activeSelf);
	}
}

// The daily challenge.
public class DailyChallengeTests : World
{
	static string Day(int daysAgo) { return DateTime.Now.AddDays(-daysAgo).ToBinary().ToString(); }

	[Fact]
	public void ANewDayBringsFiveBatteriesAndTheStreakIsKept()
	{
		PlayerPrefs.SetString("DateLastPlayed", Day(1));
		PlayerPrefs.SetString("LastCompletedDailyChallengeDay", Day(1));
		PlayerPrefs.SetInt("ConsecutiveDailyChallengeDays", 2);
		PlayerPrefs.SetInt("DailyChallengeBadgesRemaining", 0);
		Play.ToMenu();
		DailyChallengeManager manager = Object.FindObjectOfType<DailyChallengeManager>();
		Assert.Equal(5, PlayerPrefs.GetInt("DailyChallengeBadgesRemaining"));
		Assert.Equal(2, manager.consecutiveDays);
		Assert.Equal(Language.Get("TIME_REMAINING"), manager.dcButtonText.text);
		Assert.Matches(@"^\d\d:\d\d:\d\d$", manager.countdownClock.text);

		UIControls controls = GameObject.Find("MainMenuPanel").GetComponent<UIControls>();
		DailyChallengeUI ui = controls.dailyChallengePanel.GetComponent<DailyChallengeUI>();
		Assert.Equal("Collect 5 more batteries:", ui.collectMoreLabel.text);
		Assert.Equal("500", ui.rewardAmountLabels[1].text);
		Assert.True(ui.todayBadges[2].gameObject.activeSelf);
		Assert.True(ui.completedCheckmarks[1].gameObject.activeSelf);
	}

	[Fact]
	public void AMissedDayLosesTheStreakAndAllBatteriesTodayGiveTheReward()
	{
		PlayerPrefs.SetString("DateLastPlayed", Day(1));
		PlayerPrefs.SetString("LastCompletedDailyChallengeDay", Day(3));
		PlayerPrefs.SetInt("ConsecutiveDailyChallengeDays", 3);
		Play.ToMenu();
		Assert.Equal(0, Object.FindObjectOfType<DailyChallengeManager>().consecutiveDays);

		Again();
		PlayerPrefs.SetInt("NumCoins", 0);
		PlayerPrefs.SetInt("AddedCoins", 1);
		new GameObject("DCTest", typeof(DCTest));
		Play.Frames(1);
		Assert.Equal(0, PlayerPrefs.GetInt("DailyChallengeBadgesRemaining"));
		Play.ToMenu();
		Assert.Equal(1, Object.FindObjectOfType<DailyChallengeManager>().consecutiveDays);
		Assert.Equal(1, PlayerPrefs.GetInt("DCPrizeGivenToday"));
		Assert.Equal(250, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(Language.Get("NEXT_CHALLENGE"), Object.FindObjectOfType<DailyChallengeManager>().dcButtonText.text);
	}
}

// Achievements.
public class AchievementTests : World
{
	const string GooglePlay = "{ \"player\": { \"id\": \"g1\", \"name\": \"Ada\" }, \"achievements\": [ { \"id\": \"CgkRecycler\", \"steps\": 5 } ] }";

	[Fact]
	public void ProgressGoesToGooglePlayInWholeStepsAndTheRowsShowIt()
	{
		ServiceData("GOOGLE_PLAY_GAMES_FILE", GooglePlay);
		SavedStats("LifetimeRecycled", 45);
		Play.ToMenu();
		AchievementCollection.Instance.UpdateAndSendProgress();
		// 100 to recycle in 5 steps: 45 makes 2 steps, 5 wait for the next
		Assert.Equal(2, PlayGameServices.getAllAchievementMetadata()[0].completedSteps);
		Assert.Equal(5, PlayerPrefs.GetInt("RecyclerGPGAchUnapplied"));
		StatTracking.AddStat("Recycled", 15);
		AchievementCollection.Instance.UpdateAndSendProgress();
		Assert.Equal(3, PlayGameServices.getAllAchievementMetadata()[0].completedSteps);

		UIControls controls = GameObject.Find("MainMenuPanel").GetComponent<UIControls>();
		GameObject.Find("Camera").GetComponent<MenuCameraMove>().TriggerMenu();	// the menu shows its options: the rows are made again
		controls.OpenAchievementsDialog();
		Play.Frames(2);
		AchievementRow row = controls.achievementsPanel.GetComponentInChildren<AchievementRow>();
		Assert.Equal("Recycler", row.titleLabel.text);
		Assert.Equal(0.6f, row.percentCompleteSprite.fillAmount, 3);

		StatTracking.AddStat("Recycled", 40);
		AchievementCollection.Instance.UpdateAndSendProgress();
		Assert.Contains("CgkRecycler", PlayGameServices.Unlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("RecyclerCompleted"));
	}
}
