using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Junk generation.
public class GenerationTests : World
{
	[Fact]
	public void PatternsOfItemsComeOntoTheBeltUnderTheGenerator()
	{
		InGame();
		Generator generator = Object.FindObjectOfType<Generator>();
		Play.Frames(80);
		Assert.Empty(Items());	// the boosts are offered first
		Play.Frames(60);
		ConveyorObject[] items = Items();
		Assert.NotEmpty(items);
		foreach (ConveyorObject item in items)
		{
			Assert.Same(generator.transform, item.transform.parent);
			Assert.Contains(generator.items, i => i.CompareTag(item.tag));
			Assert.InRange(item.transform.position.x, -0.61f, 0.61f);
			Assert.InRange(item.transform.position.y, 0.5f, 1.1f);
		}
	}

	[Fact]
	public void TheTutorialPatternsComeUntilItIsCompleted()
	{
		Play.ToGame();
		Generator generator = Object.FindObjectOfType<Generator>();
		ConveyorBelt belt = Object.FindObjectOfType<ConveyorBelt>();
		Assert.True(Generator.doingTutorial);
		Assert.Equal(belt.tutorialSpeed, belt.GetSpeed());
		TutorialUI tutorial = Object.FindObjectOfType<TutorialUI>();
		Play.Until(() => tutorial.banner.activeSelf, 5);
		Assert.Equal(Language.Get("SORTING", "Tutorial"), tutorial.tutorialText.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("tutorial.start", SwrveComponent.Instance.SDK.Sent);
		tutorial.dismissTutorial();
		NextItem();

		generator.CompleteTutorial();
		Assert.False(Generator.doingTutorial);
		Assert.Equal(1, PlayerPrefs.GetInt("CompletedTutorial"));
		Assert.Equal(belt.speedCurves[0].curve.keys[1].time * belt.gameTime, belt.totalGameTime);
	}

	[Fact]
	public void ReplacingAnItemKeepsItsPlaceAndSkipsItsOwnKind()
	{
		InGame();
		Generator generator = Object.FindObjectOfType<Generator>();
		ConveyorObject item = NextItem(), next = null;
		Play.Until(() => (next = Array.Find(Items(), i => i != item && OfAMaterial(i))) != null, 10);
		int own = Array.IndexOf(Scenes.Materials, item.tag), other = (own + 1) % 4;
		generator.ReplaceObject(item.transform, own);
		Play.Frames(1);
		Assert.True(item != null);

		Vector3 at = item.transform.position;
		generator.ReplaceObject(item.transform, other);
		generator.ReplaceWithStack(next.transform);
		Play.Frames(1);
		Assert.True(item == null && next == null);
		Assert.Contains(Items(), i => i.CompareTag(Scenes.Materials[other]) && Vector3.Distance(i.transform.position, at) < 0.6f);
		Assert.Contains(Items(), i => i.objectType == ConveyorObject.CO_Type.Stacked);
	}
}

// Sorting and combos.
public class SortingTests : World
{
	[Fact]
	public void AComboOfOneKindScoresInItsRebotWithTheComboCurve()
	{
		InGame();
		Score score = Camera.main.GetComponent<Score>();
		ConveyorObject[] pair = TwoOfAKind();
		ConveyorObject first = pair[0], second = pair[1];
		string kind = first.tag;

		Play.Touch(TouchPhase.Began, first.transform.position);
		Assert.True(first.IsGrabbed());
		Play.Touch(TouchPhase.Moved, second.transform.position);
		Assert.True(second.IsGrabbed());
		Play.Touch(TouchPhase.Moved, Above(kind));
		Assert.InRange(first.transform.position.x - Above(kind).x, -0.3f, 0.3f);	// the items follow the finger
		Assert.True(GameObject.Find("Rebot" + kind).GetComponent<Animator>().GetBool("OpenMouth"));
		Play.Touch(TouchPhase.Ended, Above(kind));

		// two items of 100: the curve gives 1 + 2/8 of the extra 2, so x1.5
		Assert.Equal(300, score.GetCurrentScore());
		Assert.True(first == null && second == null);
		Assert.Equal(2, StatTracking.GetStat("GameRecycled"));
		Assert.Equal(2, StatTracking.GetStat("Game" + kind + "Recycle"));
		Assert.Equal(2, StatTracking.GetStat("Game" + kind + "MaxCombo"));
		Assert.Equal(0.2f, GameObject.Find("Rebot" + kind).GetComponent<Rebot>().junkControl.myBotScreenUI.progressBar.value, 3);

		// a multiplier of 1.3, whose float lies just below it, counts and shows as 1.3
		score.multiplier = 1.3f;
		Assert.Equal(130, score.AddScore(100));
		Assert.Equal("x1.3", score.nguiMultiplierLabel.text);
	}

	[Fact]
	public void TheWrongRebotCostsALifeAndScoresNothing()
	{
		InGame();
		Lives lives = Camera.main.GetComponent<Lives>();
		ConveyorObject item = NextItem();
		string wrong = Scenes.Materials[(Array.IndexOf(Scenes.Materials, item.tag) + 1) % 4];
		// a swipe that ends over a rebot with nothing grabbed readies nothing: an item then let go stays
		Play.Drag(new Vector3(6, 2, 4), Above(wrong));
		Play.Drag(item.transform.position, item.transform.position, 1);
		Assert.True(item != null);
		Assert.Equal(lives.maxnumLives, lives.numOfLives);

		Play.Drag(item.transform.position, Above(wrong));
		Assert.Equal(lives.maxnumLives - 1, lives.numOfLives);
		Assert.Equal(0, Camera.main.GetComponent<Score>().GetCurrentScore());
		Assert.True(item == null);
	}

	[Fact]
	public void AnotherKindBreaksTheComboAndAFullRebotScoresNothing()
	{
		InGame();
		Combo combo = Object.FindObjectOfType<Combo>();
		ConveyorObject[] pair = TwoOfAKind();
		ConveyorObject first = pair[0], second = pair[1], other = null;
		Play.Until(() => (other = Array.Find(Items(), i => !i.CompareTag(first.tag) && i.transform.position.y < 1.5f)) != null, 30);
		Play.Touch(TouchPhase.Began, first.transform.position);
		Play.Touch(TouchPhase.Moved, second.transform.position);
		Assert.Equal(2, combo.GetCountForPointMultiplier());
		Play.Touch(TouchPhase.Moved, other.transform.position);
		Assert.Equal(0, combo.GetCountForPointMultiplier());
		Assert.False(other.IsGrabbed());

		GameObject.Find("Rebot" + first.tag).GetComponent<Rebot>().junkControl.AddJunk(10);
		Play.Touch(TouchPhase.Moved, Above(first.tag));
		Play.Touch(TouchPhase.Ended, Above(first.tag));
		Assert.Equal(0, Camera.main.GetComponent<Score>().GetCurrentScore());
		Assert.False(first.IsGrabbed());
		Assert.True(first != null);
	}
}

// Rebots.
public class RebotTests : World
{
	[Fact]
	public void ATapSendsARebotAwayAndItComesBackEmptyAfterItsSpeedLevelsTime()
	{
		PlayerPrefs.SetInt("RobotSpeedLevel", 2);
		InGame();
		ConveyorObject item = NextItem();
		string kind = item.tag;
		JunkControl junk = GameObject.Find("Rebot" + kind).GetComponent<Rebot>().junkControl;
		Play.Drag(item.transform.position, Above(kind));
		Assert.False(junk.IsEmpty());

		Play.Touch(TouchPhase.Began, Above(kind));
		Play.Touch(TouchPhase.Ended, Above(kind));
		Assert.True(junk.RebotAnim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.RollOff"));
		Assert.False(junk.generatedCollider.activeSelf);
		Assert.True(junk.awayTimerGroup.activeSelf);
		Assert.Equal(1, StatTracking.GetStat("GameAnyEmpty"));

		// away for 2 s + 0.1 full x the leave speed of level 2 (2 s)
		Play.Frames(60);
		Assert.False(junk.IsEmpty());
		Play.Frames(12);
		Assert.True(junk.IsEmpty());
		Assert.True(junk.generatedCollider.activeSelf);
	}

	[Fact]
	public void ARebotFillsToTheCapacityOfItsLevelThenGoesAway()
	{
		PlayerPrefs.SetInt("RobotCapacityLevel", 1);
		InGame();
		JunkControl junk = GameObject.Find("RebotPaper").GetComponent<Rebot>().junkControl;
		junk.AddJunk(14);
		Assert.False(junk.IsFull());
		junk.AddJunk(1);
		Assert.True(junk.IsFull());
		Assert.True(junk.RebotAnim.GetBool("RollOff"));
		Assert.Equal(1, StatTracking.GetStat("LifetimePaperFill"));
		Assert.Equal(1, StatTracking.GetStat("LifetimeAnyFill"));
	}

	[Fact]
	public void SuctionPullsNearbyItemsIntoTheirRebotAndScoresThem()
	{
		InGame();
		NextItem();
		Object.FindObjectOfType<ConveyorBelt>().SetHeadStart();
		Play.Frames(150);
		Assert.True(StatTracking.GetStat("GameRecycled") > 0);
		Assert.True(Camera.main.GetComponent<Score>().GetCurrentScore() > 0);
		Assert.Equal(0, Camera.main.GetComponent<Lives>().maxnumLives - Camera.main.GetComponent<Lives>().numOfLives);
	}

	[Fact]
	public void ARecycleMilestoneEmptiesTheRebotUnderARainbow()
	{
		InGame();
		ConveyorObject item = NextItem();
		JunkControl junk = GameObject.Find("Rebot" + item.tag).GetComponent<Rebot>().junkControl;
		StatTracking.AddStat("Recycled", 24);
		junk.AddJunk(5);
		Play.Drag(item.transform.position, Above(item.tag));
		Assert.Equal(0.1f, junk.myBotScreenUI.progressBar.value, 3);	// emptied, then the new item
		Assert.True(junk.myBotScreenUI.rainbowPanel.gameObject.activeSelf);
		Assert.Equal("25", junk.myBotScreenUI.rainbowLabel.text);
		Play.Frames(100);
		Assert.False(junk.myBotScreenUI.rainbowPanel.gameObject.activeSelf);
	}
}

// Lives and the end of a round.
public class LivesTests : World
{
	[Fact]
	public void ItemsFallingOffTheBeltCostLivesThenTheRecoveryCountdownEndsTheRound()
	{
		PlayerPrefs.SetInt("NumCoins", 0);
		PlayerPrefs.SetInt("NumGloveBombs", 1);
		InGame();
		NextItem();
		Play.Frames(100);	// the boosts are gone
		for (int tap = 0; tap < 4; tap++) Play.Touch(tap % 2 == 0 ? TouchPhase.Began : TouchPhase.Ended, new Vector3(-1.5f, 0, -6));	// the power glove
		Lives lives = Camera.main.GetComponent<Lives>();
		UIController hud = GameObject.Find("HUD Panel").GetComponent<UIController>();
		HeartControl hearts = Object.FindObjectOfType<HeartControl>();
		Play.Until(() => lives.numOfLives < lives.maxnumLives, 60);
		Assert.Equal(Color.black, hearts.hearts[lives.maxnumLives - 1].color);
		Play.Until(() => lives.numOfLives == 0, 60);
		Assert.True(hud.recoveryPanel.gameObject.activeSelf);
		Assert.True(Time.timeScale < 0.001f);

		Play.Until(() => Lives.isGameOver, 10);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(PlayerPrefs.HasKey("LastScoreEarned"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowScoreScreen"));
		Assert.True(PlayerPrefs.GetInt("LastPlayTime") > 0);
		Assert.Contains("gameplay.finished", string.Join(",", SwrveComponent.Instance.SDK.Sent));
		Assert.Contains("gameplay.Glove_used", SwrveComponent.Instance.SDK.Sent);	// the round's gameplay events
		Assert.True(PlayerPrefs.HasKey("LifetimeRecycledReported"));	// the achievements' progress
		Play.Until(() => GameObject.Find("MainMenuPanel") != null && GameObject.Find("ConveyorBelt") == null, 10);
	}

	[Fact]
	public void AnItemDroppedOnTheWallCostsItsPointsButNoLife()
	{
		InGame();
		Score score = Camera.main.GetComponent<Score>();
		score.AddScore(500, false);
		ConveyorObject item = NextItem();
		Play.Drag(item.transform.position, new Vector3(9, 0, item.transform.position.z));
		Play.Frames(45);
		Assert.True(item == null);
		Assert.Equal(400, score.GetCurrentScore());
		Assert.Equal(3, Camera.main.GetComponent<Lives>().numOfLives);
	}

	[Fact]
	public void EachRecoveryCostsTwiceTheHammersOfTheOneBefore()
	{
		PlayerPrefs.SetInt("NumCoins", 0);
		PlayerPrefs.SetInt("NumHammers", 3);
		InGame();
		Lives lives = Camera.main.GetComponent<Lives>();
		Recovery recovery = Object.FindObjectOfType<UIController>().recoveryPanel.GetComponent<Recovery>();
		lives.numOfLives = 1;
		lives.RemoveLife();
		Play.Frames(20);
		recovery.Recover();
		Assert.Equal(2, PlayerPrefs.GetInt("NumHammers"));
		Assert.Equal("2", recovery.hammerCostLabel.text);
		Assert.Equal(1, lives.numOfLives);
		Assert.Empty(Items());

		Play.Frames(30);
		lives.RemoveLife();
		Play.Frames(20);
		recovery.Recover();
		Assert.Equal(0, PlayerPrefs.GetInt("NumHammers"));
		Assert.Equal("4", recovery.hammerCostLabel.text);

		// no hammers left: the buy-hammers panel, and billing refuses the purchase
		Play.Frames(30);
		lives.RemoveLife();
		Play.Frames(20);
		recovery.Recover();
		UIController hud = Object.FindObjectOfType<UIController>();
		Assert.True(hud.buyHammersPanel.gameObject.activeSelf);
		hud.Buy5Hammers();
		Assert.Equal(0, PlayerPrefs.GetInt("NumHammers"));
		Assert.Equal(Language.Get("FAILED_TO_CONNECT"), hud.paymentStatusUI.statusText.text);
	}
}
