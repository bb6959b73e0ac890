using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Mystery boxes.
public class MysteryBoxTests : World
{
	[Fact]
	public void GrabbingABoxOpensItsEffect_ADoubleMultiplierFliesToTheHudAndDoublesScores()
	{
		InGame();
		BoxesHold("DoubleMultiplier");
		GameObject box = NextItem("MysteryBox").gameObject;	// one that the round brings
		Play.Touch(TouchPhase.Began, box.transform.position);
		Play.Touch(TouchPhase.Ended, box.transform.position);
		Assert.True(box == null);
		Assert.Equal(1, StatTracking.GetStat("GameOpenMysteryBox"));
		Play.Frames(20);	// the icon's flight

		ConveyorObject item = NextItem();
		Play.Drag(item.transform.position, Above(item.tag));
		Assert.Equal(200, Camera.main.GetComponent<Score>().GetCurrentScore());
	}

	[Fact]
	public void NoHeartAtFullLivesAndRevealedBoxesShowTheirIcon()
	{
		InGame();
		BoxesHold("Heart");
		Assert.True(Spawn(6) == null);	// at full lives the only content left is empty
		Lives lives = Camera.main.GetComponent<Lives>();
		lives.numOfLives = 2;
		MysteryBox box = Spawn(6).GetComponent<MysteryBox>();
		box.revealMe();
		UISprite icon = Array.Find(Object.FindObjectsOfType<UISprite>(), s => s.name == "baseMBRevealIcon" && s.gameObject != Object.FindObjectOfType<UIController>().baseMBRevealIcon.gameObject);
		Assert.Equal("icon_heart", icon.spriteName);
		box.GetComponent<ConveyorObject>().Kill();
		Play.Frames(20);
		Assert.Equal(3, lives.numOfLives);
		Assert.True(icon == null);

		// while the day's batteries are not all found, a box may hold one instead
		PlayerPrefs.SetInt("DCPrizeGivenToday", 0);
		PlayerPrefs.SetInt("DailyChallengeBadgesRemaining", 3);
		Object.FindObjectOfType<Generator>().items[6].GetComponent<MysteryBox>().dailyChallengeAppearsOneOutOf = 1;
		Assert.True(Spawn(6) == null);
		Assert.Contains(Items(), i => i.CompareTag("DailyChallenge"));
	}

	[Fact]
	public void ACoinRunTurnsTheItemsIntoCoinsAndSlowsTheBelt_PickupsCountUp()
	{
		InGame();
		NextItem();
		ConveyorBelt belt = Object.FindObjectOfType<ConveyorBelt>();
		float speed = belt.GetSpeed();
		BoxesHold("CoinRun");
		Spawn(6).GetComponent<ConveyorObject>().Kill();
		Play.Frames(5);
		Assert.NotEmpty(Items());
		Assert.All(Items(), i => Assert.Equal("Coin", i.tag));
		Assert.True(Generator.coinTimer > 0);
		Assert.True(belt.GetSpeed() < speed);

		BoxesHold("BonusPoints");
		Spawn(6).GetComponent<ConveyorObject>().Kill();
		Assert.Equal(5000, Camera.main.GetComponent<Score>().GetCurrentScore());
		BoxesHold("GloveBomb");
		Spawn(6).GetComponent<ConveyorObject>().Kill();
		BoxesHold("GoldenHammer");
		Spawn(6).GetComponent<ConveyorObject>().Kill();
		Play.Frames(15);
		Assert.Equal(1, PlayerPrefs.GetInt("NumGloveBombs"));
		Assert.Equal(1, PlayerPrefs.GetInt("NumHammers"));
		Assert.Equal("1", Object.FindObjectOfType<UIController>().hammerCountLabel.text);
	}
}

// Ice and oil.
public class IceAndOilTests : World
{
	[Fact]
	public void IcedItemsCannotBeGrabbedUntilTheIceIsTapped()
	{
		PlayerPrefs.SetInt("Tutorial3", 1);
		InGame();
		ConveyorObject item = Spawn(0, 2).GetComponent<ConveyorObject>();
		BoxesHold("Ice");
		Spawn(6, 2).GetComponent<ConveyorObject>().Kill();
		Play.Frames(15);
		Assert.True(item.IsIced());
		Play.Touch(TouchPhase.Began, item.transform.position);
		Assert.False(item.IsGrabbed());
		Play.Touch(TouchPhase.Ended, item.transform.position);
		Assert.False(item.IsIced());
		Assert.Equal(1, StatTracking.GetStat("GameCrackIceManually"));
		Play.Touch(TouchPhase.Began, item.transform.position);
		Assert.True(item.IsGrabbed());
	}

	[Fact]
	public void SwipingWipesTheOilAwayThenItFades()
	{
		PlayerPrefs.SetInt("Tutorial4", 1);
		InGame();
		BoxesHold("OilSpill");
		Spawn(6).GetComponent<ConveyorObject>().Kill();
		Play.Frames(1);
		Oil oil = Object.FindObjectOfType<Oil>();
		Assert.True(oil.collider.enabled);
		Texture2D wiped = (Texture2D)oil.renderer.material.mainTexture;
		for (int i = 0; i < 3 && oil.collider.enabled; i++)
			Play.Drag(new Vector3(-8, 0, -2 + i), new Vector3(8, 0, -2 + i), 8);
		Play.Frames(1);
		Assert.False(oil.collider.enabled);
		Assert.Equal(1, StatTracking.GetStat("GameWipeAwayOil"));
		Assert.Contains(wiped.GetPixels(), c => c.a == 0);
		Play.Frames(30);
		Assert.Equal(0f, oil.renderer.material.color.a);
	}
}

// The power glove.
public class PowerGloveTests : World
{
	static void Tap(Vector3 at)
	{
		Play.Touch(TouchPhase.Began, at);
		Play.Touch(TouchPhase.Ended, at);
	}

	[Fact]
	public void ADoubleTapPullsEveryItemToThePointAndScoresAQuarter()
	{
		PlayerPrefs.SetInt("NumCoins", 0);
		PlayerPrefs.SetInt("NumGloveBombs", 2);
		InGame();
		NextItem();
		Play.Frames(100);	// the boosts are gone
		ConveyorObject[] items = Array.FindAll(Items(), i => !i.CompareTag("MysteryBox"));	// the glove leaves boxes be
		int scoring = Array.FindAll(items, i => i.objectType != ConveyorObject.CO_Type.Pickup).Length;
		Assert.NotEmpty(items);
		Tap(new Vector3(-1.5f, 0, -6));
		Tap(new Vector3(-1.5f, 0, -6));
		Play.Frames(20);
		Assert.All(items, i => Assert.True(i == null));
		Assert.Equal(scoring * 100 / 4, Camera.main.GetComponent<Score>().GetCurrentScore());
		Assert.Equal(1, PlayerPrefs.GetInt("NumGloveBombs"));
		Assert.Equal(1, StatTracking.GetStat("GameUseGlove"));
	}

	[Fact]
	public void TapsTooSlowOrTooFarApartDoNothing()
	{
		PlayerPrefs.SetInt("NumCoins", 0);
		PlayerPrefs.SetInt("NumGloveBombs", 2);
		InGame();
		Play.Frames(200);
		Tap(new Vector3(-1.5f, 0, -6));
		Tap(new Vector3(1.5f, 0, -6));
		Tap(new Vector3(-1.5f, 0, -6));
		Play.Frames(20);
		Tap(new Vector3(-1.5f, 0, -6));
		Assert.Equal(2, PlayerPrefs.GetInt("NumGloveBombs"));
	}
}

// Pickups.
public class PickupTests : World
{
	[Fact]
	public void CoinsSafesAndTheLastBatteryOfTheDayAreCollected()
	{
		PlayerPrefs.SetInt("NumCoins", 0);
		PlayerPrefs.SetInt("DailyChallengeBadgesRemaining", 2);
		PlayerPrefs.SetInt("ConsecutiveDailyChallengeDays", 1);
		PlayerPrefs.SetString("DateLastPlayed", DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetString("LastCompletedDailyChallengeDay", DateTime.Now.AddDays(-1).ToBinary().ToString());
		InGame();
		foreach (GameObject pickup in new[] { NextItem("Safe").gameObject, Spawn(9, 1.2f), Spawn(10, 1) })	// a safe that the round brings
		{
			Play.Touch(TouchPhase.Began, pickup.transform.position);
			Play.Touch(TouchPhase.Ended, pickup.transform.position);
		}
		Assert.Equal(1, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(1, Score.numCoinsEarned);
		Assert.Equal(1, StatTracking.GetStat("GameCoinCollect"));
		Assert.Equal(1, PlayerPrefs.GetInt("NumSafes"));
		Assert.Equal(1, PlayerPrefs.GetInt("DailyChallengeBadgesRemaining"));

		GameObject battery = Spawn(10);
		Play.Touch(TouchPhase.Began, battery.transform.position);
		Play.Touch(TouchPhase.Ended, battery.transform.position);
		Play.Frames(40);	// the progress popup flies in, then the reward popup
		Assert.Equal(0, PlayerPrefs.GetInt("DailyChallengeBadgesRemaining"));
		Assert.Equal(2, PlayerPrefs.GetInt("ConsecutiveDailyChallengeDays"));
		Assert.Equal(1 + 500, PlayerPrefs.GetInt("NumCoins"));	// day two of the streak
		Assert.Equal("Reward: 500 coins", DailyChallengePopup.instance.rewardLabel.text);
	}

	[Fact]
	public void SomeSafesAreTakenOffTheBeltAsTheyCome()
	{
		InGame();
		SwrveResource.SAFE_PERCENTAGE = 1;
		Assert.True(Spawn(7) == null);
	}
}

// Boosts.
public class BoostTests : World
{
	[Fact]
	public void ABoostIsUsedIfOwnedElsePaidWithCoinsElseTheCoinPanelOpens()
	{
		PlayerPrefs.SetInt("NumCoins", 5000);
		PlayerPrefs.SetInt("NumAdd5Multiplier", 1);
		InGame();
		BoostSelector boosts = Object.FindObjectOfType<BoostSelector>();
		Score score = Camera.main.GetComponent<Score>();
		Assert.False(boosts.plusFiveMultiplierButton.gameObject.activeSelf);
		Play.Frames(95);
		Assert.True(boosts.plusFiveMultiplierButton.gameObject.activeSelf);

		boosts.UsePlusFiveMultiplier();
		Assert.Equal(6, score.multiplier);
		Assert.Equal(0, PlayerPrefs.GetInt("NumAdd5Multiplier"));
		boosts.UsePlusFiveMultiplier();
		Assert.Equal(11, score.multiplier);
		Assert.Equal(1000, PlayerPrefs.GetInt("NumCoins"));
		boosts.UseHeadStart();
		Assert.True(boosts.buyCoinsPanel.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);

		// the panel's packs go through billing, which answers unpaid
		boosts.Buy10kCoins();
		Assert.Equal(1000, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(Language.Get("FAILED_TO_CONNECT"), boosts.paymentStatusUI.statusText.text);
	}
}
