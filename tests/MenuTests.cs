using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The menu scene: a returning player with coins.
public abstract class MenuWorld : World
{
	protected UIControls controls;
	protected StoreManager store;

	protected void InMenu(int coins)
	{
		PlayerPrefs.SetInt("NumCoins", coins);
		PlayerPrefs.SetInt("AddedCoins", 1);
		Play.ToMenu();
		controls = GameObject.Find("MainMenuPanel").GetComponent<UIControls>();
		store = controls.storeMan;
	}
}

// The store.
public class StoreTests : MenuWorld
{
	[Fact]
	public void ConsumablesCostCoinsAndPacksGoThroughBillingWhichRefusesUnpaid()
	{
		InMenu(1000);
		Assert.True(store.gloveChargeAffordableBadge.gameObject.activeSelf);
		Assert.False(store.headStartAffordableBadge.gameObject.activeSelf);
		store.Buy1LavaBomb();
		Assert.Equal(150, PlayerPrefs.GetInt("NumCoins"));
		Assert.False(store.gloveChargeAffordableBadge.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("NumGloveBombs"));
		Assert.Equal("150", store.coinCashLabel.text);
		store.Buy1HeadStart();
		Assert.Equal(0, PlayerPrefs.GetInt("NumHeadStarts"));
		Assert.True(controls.buyCashPanel.gameObject.activeSelf);

		store.Buy10kCoins();
		Assert.Equal(150, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(Language.Get("FAILED_TO_CONNECT"), store.paymentStatusUI.statusText.text);
		store.RestorePurchases();
		Assert.Equal(0, PlayerPrefs.GetInt("CoinDuplicatorPurchased"));
		Assert.Equal(Language.Get("NO_PRODUCTS_TO_RESTORE"), store.paymentStatusUI.statusText.text);

		// only when the store takes payment is the pack given
		Unibiller.CompletePurchaseForTest(SwrveResource.IAP_SACK_OF_COINS);
		Assert.Equal(10150, PlayerPrefs.GetInt("NumCoins"));
		Assert.False(store.paymentStatusUI.greyOut.gameObject.activeSelf);
		Assert.Contains("iap 1 sack_of_coins 0.99 USD", SwrveComponent.Instance.SDK.Sent);
	}
}

// The plugin shop.
public class PluginShopTests : MenuWorld
{
	[Fact]
	public void BoughtPluginsFillTheFreeSlotsThenAReplacementIsAskedFor()
	{
		InMenu(60000);
		PluginManager shop = store.pluginMan;
		Assert.Equal(shop.pluginPrefixes.Length, shop.allInstantiatedRows.Length);
		Assert.Equal(5, shop.sectionDividers.Length);
		PluginRow alchemy = Row(shop, "Alchemy"), xray = Row(shop, "Xray"), stacker = Row(shop, "TrashStacker");
		MenuTutorialManager.StartPurchaseActivePluginTutorial();
		Play.Frames(1);
		MenuTutorialManager.MadeItToLair();
		Assert.True(alchemy.activePurchaseHand.activeSelf);	// the tutorial's hand on the plugin it asks for

		alchemy.OnClick();
		Assert.Equal(1, PlayerPrefs.GetInt("AlchemyIsUnlocked"));
		Assert.Equal(60000 - alchemy.coinPrice, PlayerPrefs.GetInt("NumCoins"));
		Assert.False(MenuTutorialManager.isDoingPurchaseActivePluginTutorial());
		Assert.Equal("Alchemy", PlayerPrefs.GetString("LeftPlugin"));
		Assert.Equal(1, StatTracking.GetStat("GameActivePurchase"));
		xray.OnClick();
		Assert.Equal("Xray", PlayerPrefs.GetString("RightPlugin"));
		stacker.OnClick();
		Assert.Equal(Language.Get("EQUIP"), stacker.statusLabel.text);
		Assert.Equal("Section 1", shop.sectionDividers[0].sectionName.text);
		Assert.Equal("Buy 1 more plugin to unlock", shop.sectionDividers[2].sectionName.text);

		// both slots taken: the replace dialog, then the slot the player taps
		stacker.OnClick();
		Assert.True(shop.popOverReplaceDialog.gameObject.activeSelf);
		Array.Find(Object.FindObjectsOfType<ActivePluginButton>(), b => b.LeftOrRight == "left").OnClick();
		Assert.Equal("TrashStacker", PlayerPrefs.GetString("LeftPlugin"));
		Assert.Equal(Language.Get("EQUIP"), alchemy.statusLabel.text);
		shop.SwapPlugins();
		Assert.Equal("Xray", PlayerPrefs.GetString("LeftPlugin"));
		Assert.Equal("TrashStacker", PlayerPrefs.GetString("RightPlugin"));

		// every plugin can be bought, and then no section is locked
		foreach (PluginRow row in shop.allInstantiatedRows)
			if (row.isPurchaseable) row.OnClick();
		Assert.All(shop.pluginPrefixes, p => Assert.Equal(1, PlayerPrefs.GetInt(p + "IsUnlocked")));
		Assert.All(shop.greyOuts, lockOverlay => Assert.False(lockOverlay.gameObject.activeSelf));
	}

	static PluginRow Row(PluginManager shop, string plugin)
	{
		return Array.Find(shop.allInstantiatedRows, r => r.pluginName == plugin);
	}

	[Fact]
	public void APluginTooDearOpensTheCashDialog()
	{
		InMenu(500);
		Array.Find(store.pluginMan.allInstantiatedRows, r => r.pluginName == "Xray").OnClick();
		Assert.Equal(0, PlayerPrefs.GetInt("XrayIsUnlocked"));
		Assert.True(controls.buyCashPanel.gameObject.activeSelf);
	}
}

// Upgrades.
public class UpgradeTests : MenuWorld
{
	[Fact]
	public void UpgradesBuyTheNextLevelWithCoinsUpToTheLast()
	{
		InMenu(4000);
		PluginRow alchemy = Array.Find(store.pluginMan.allInstantiatedRows, r => r.pluginName == "Alchemy");
		Assert.True(alchemy.upgradeDots.affordableBadge.gameObject.activeSelf);	// its price known as the menu opens
		UpgradeDots capacity = store.rebotCapacityUpgradeDots;
		Assert.Equal("500", capacity.priceLabel.text);
		Assert.True(capacity.affordableBadge.gameObject.activeSelf);
		capacity.Upgrade();
		capacity.Upgrade();
		Assert.Equal(2, PlayerPrefs.GetInt("RobotCapacityLevel"));
		Assert.Equal(2500, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal("UpgradeDotFull", capacity.dots[1].spriteName);
		Assert.Equal("UpgradeDotEmpty", capacity.dots[2].spriteName);
		Assert.Equal(2, StatTracking.GetStat("LifetimeAnyUpgradeCapacity"));
		capacity.Upgrade();
		Assert.Equal(500, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(1, StatTracking.GetStat("LifetimeAnyMaxCapacity"));
		Assert.Equal("MAX", capacity.priceLabel.text);
		Assert.False(capacity.upgradeButton.isEnabled);
		capacity.Upgrade();
		Assert.Equal(3, PlayerPrefs.GetInt("RobotCapacityLevel"));
		Assert.Equal(500, PlayerPrefs.GetInt("NumCoins"));

		alchemy.upgradeDots.Upgrade();
		Assert.Equal(0, PlayerPrefs.GetInt("AlchemyUpgradeLevel"));
		Assert.True(controls.buyCashPanel.gameObject.activeSelf);
	}

	[Fact]
	public void TheRebotUpgradeTutorialEndsWhenBothAreUpgraded()
	{
		PlayerPrefs.SetInt("NumCoins", 2000);
		Play.ToMenu();
		store = GameObject.Find("MainMenuPanel").GetComponent<StoreManager>();
		MenuTutorialManager.StartRebotUpgradeTutorial();
		Assert.True(MenuTutorialManager.isDoingRebotUpgradeTutorial());
		store.rebotCapacityUpgradeDots.Upgrade();
		Assert.True(MenuTutorialManager.isDoingRebotUpgradeTutorial());
		Assert.False(store.rebotCapacityUpgradeDots.upgradeButton.isEnabled);	// the speed is to be upgraded next
		store.rebotSpeedUpgradeDots.Upgrade();
		Assert.False(MenuTutorialManager.isDoingRebotUpgradeTutorial());
		Assert.Contains("tutorial.step_rebotupgrade", SwrveComponent.Instance.SDK.Sent);
	}
}

// Themes.
public class ThemeTests : MenuWorld
{
	[Fact]
	public void AThemeIsBoughtWithCoinsThenIsTheOneActive()
	{
		InMenu(2500);
		controls.OpenThemesDialog();
		Play.Frames(1);
		ThemeManager themes = store.themeMan;
		ThemeRow classic = themes.themeRows[0], space = themes.themeRows[1];
		space.OnClick();
		Assert.Equal(500, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(Language.Get("ACTIVATE"), space.statusLabel.text);
		space.OnClick();
		Assert.Equal("Space", PlayerPrefs.GetString("Theme"));
		Assert.Equal(Language.Get("ACTIVE"), space.statusLabel.text);
		classic.OnClick();
		Assert.Equal("Classic", PlayerPrefs.GetString("Theme"));
		Assert.Equal(Language.Get("ACTIVATE"), space.statusLabel.text);
	}
}

// Safes.
public class SafeTests : MenuWorld
{
	[Fact]
	public void AHammerOpensASafeForAWeightedPrize()
	{
		PlayerPrefs.SetInt("NumSafes", 1);
		PlayerPrefs.SetInt("NumHammers", 1);
		InMenu(0);
		SwrveResource.SAFE_COINBAG_WEIGHT = 0;
		SwrveResource.SAFE_HAMMER_WEIGHT = 0;
		SwrveResource.SAFE_HEADSTART_WEIGHT = 0;
		SwrveResource.SAFE_5XMULTIPLIER_WEIGHT = 0;
		controls.OpenSafeDialog();
		Play.Frames(1);
		SafeUI safe = controls.safePanel.GetComponent<SafeUI>();
		safe.OpenSafe();
		Assert.Equal(0, PlayerPrefs.GetInt("NumHammers"));
		Assert.Equal(0, PlayerPrefs.GetInt("NumSafes"));
		Assert.InRange(PlayerPrefs.GetInt("NumGloveBombs"), SwrveResource.SAFE_GLOVE_RANGE_MIN, SwrveResource.SAFE_GLOVE_RANGE_MAX);
		Assert.EndsWith(Language.Get("GLOVES"), safe.rewardDescriptionLabel.text);
		safe.PrizeCollectedContinue();

		safe.OpenSafe();
		Assert.True(controls.buyCashPanel.gameObject.activeSelf);
	}
}

// The score screen.
public class ScoreScreenTests : MenuWorld
{
	[Fact]
	public void TheLastRoundIsTalliedAndPaidInCoins()
	{
		PlayerPrefs.SetInt("ShowScoreScreen", 1);
		PlayerPrefs.SetInt("LastScoreEarned", 2000);
		SavedStats("GameMetalRecycle", 7, "GameCoinCollect", 5);
		InMenu(100);
		ScoreUI score = controls.scorePanel.GetComponent<ScoreUI>();
		Assert.True(controls.scorePanel.activeSelf);
		// 2000 points at 0.075 coins each, and the 5 coins picked up
		Assert.Equal(100 + 150 + 5, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(0, StatTracking.GetStat("GameMetalRecycle"));
		Play.Frames(120);
		Assert.Equal("7", score.metalCountLabel.text);
		Assert.Equal("2,000", score.lastScoreLabel.text);
		Assert.Equal("155", score.coinsRewardedLabel.text);
	}

	[Fact]
	public void ACoinDuplicatorRentalDoublesTheCoins()
	{
		PlayerPrefs.SetInt("ShowScoreScreen", 1);
		PlayerPrefs.SetInt("LastScoreEarned", 2000);
		PlayerPrefs.SetInt("NumOwnedCoinDupes", 2);
		InMenu(0);
		Assert.Equal(300, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("NumOwnedCoinDupes"));
		Assert.Equal(1f, controls.scorePanel.GetComponent<ScoreUI>().x2Label.alpha);
	}
}
