using System;
using UnityEngine;
using static Kit;

// The game's scenes as the editor would have saved them, built from the game's own components:
// 0 "Setup" (what lives across scenes, then loads the menu), 1 the menu, 2 the gameplay.
public static class Scenes
{
	public const int Setup = 0, Menu = 1, Game = 2;
	public static readonly string[] Materials = { "Paper", "Glass", "Plastic", "Metal" };

	public static void Register()
	{
		EngineHost.RegisterScene(Setup, "Setup", BuildSetup);
		EngineHost.RegisterScene(Menu, "MainMenu", BuildMenu);
		EngineHost.RegisterScene(Game, "Game", BuildGame);
	}

	// ---------------- 0: what lives across scenes ----------------
	public static void BuildSetup()
	{
		GameObject helper = Obj("Plugin Helper", null, typeof(SwrveComponent), typeof(SwrveMachine), typeof(SocialHelper));
		helper.GetComponent<SocialHelper>().DefaultFriendProfilePicture = new Texture2D(1, 1);

		Obj("CloudAccess", null, typeof(CloudAccess));
		Obj("NativeHelper", null, typeof(NativeHelper));
		Obj("CBHelper", null, typeof(CBHelper));
		AchievementCollection achievements = Add<AchievementCollection>("AchievementCollection", null);
		AchievementInfo recycler = Add<AchievementInfo>("Recycler", achievements.transform);
		recycler.achievementID = "Recycler";
		recycler.nameLocalizationKey = "RECYCLER";
		recycler.descriptionLocalizationKey = "RECYCLER_DESC";
		recycler.bIncrementalStatAchievement = true;
		recycler.statTrackerKey = "LifetimeRecycled";
		recycler.statTrackerKeyLastUpdate = "LifetimeRecycledReported";
		recycler.targetValue = 100;
		recycler.GooglePlayExtras.NumSteps = 5;
		SetField(recycler, "GooglePlayAchievementID", "CgkRecycler");
		achievements.achievements.Add(recycler);

		BuildBeltItems();
		BuildMissions();

		DailyChallengeRewards rewards = Add<DailyChallengeRewards>("DailyChallengeRewards", null);
		rewards.rewards = new DailyChallengeRewards.DailyChallengeReward[5];
		for (int i = 0; i < 5; i++)
			rewards.rewards[i] = new DailyChallengeRewards.DailyChallengeReward { rewardType = i == 4 ? DailyChallengeRewards.RewardType.safe : DailyChallengeRewards.RewardType.coin, rewardAmount = i == 4 ? 1 : 250 * (i + 1) };

		GameObject menuCamera = Obj("Camera", null, typeof(Camera), typeof(AudioListener), typeof(Animator), typeof(MenuCameraMove));
		menuCamera.GetComponent<Camera>().enabled = false;

		LoadScene loader = Add<LoadScene>("SceneLoader", null);
		loader.sceneIndex = Menu;
		loader.additive = true;
		loader.aSync = true;
		loader.waitForCloud = true;
	}

	// each scene has its own, which the next scene's load stops
	static void BuildParticlePlayer()
	{
		ParticlePlayer particles = Add<ParticlePlayer>("ParticlePlayer", null);
		foreach (string name in particleNames)
			Leaf(typeof(ParticleSystem), name, particles.transform).GetComponent<ParticleSystem>().playOnAwake = false;
	}

	static readonly string[] particleNames =
	{
		"SU Coin 4x4 Burst Multi", "SU Coin Stream", "CFXM3_Vortex_Air (Blue)", "CFXM_BrokenHeart", "CFXM_Confetti_Burst",
		"CFXM_Explosion", "CFXM_GasLeak_Down", "CFXM_GasLeak_Left", "CFXM_GasLeak_Right", "CFXM_GasLeak_Up",
		"CFXM_Icebomb_explode", "CFXM_Icecube_tap2break", "CFXM_Oil_spurt", "CFXM_Plugin_Alchemy", "CFXM_Plugin_Alch_item",
		"CFXM_Plugin_FlashBund_item", "CFXM_Plugin_FlashBundler", "CFXM_Plugin_Levitator", "CFXM_Plugin_Lifesaver_activate",
		"CFXM_Plugin_MuckConv_activate", "CFXM_Plugin_MuckConv_item", "CFXM_Plugin_Mysterioso_item",
		"CFXM_Plugin_OilBgone_activate", "CFXM_Plugin_OilBgone_rising", "CFXM_Plugin_Timewarper",
		"CFXM_Plugin_Trashstacker_idle", "CFXM_Plugin_Trashstacker_item", "CFXM_Plugin_TricklechargerR_idle",
		"CFXM_Plugin_Tricklecharger_idle", "CFXM_Plugin_Xray_idle", "CFXM_Plugin_chargesignal", "CFXM_combo_break",
		"RainbowParticles", "CFXM_HoldingItemBlack", "CFXM_HoldingItemBlue", "CFXM_HoldingItemGreen", "CFXM_HoldingItemRed",
		"CFXM_HoldingItemYellow", "CFXM_Plugin_Lev_item", "CFXM_Plugin_Lifesaver_idle", "CFXM_Plugin_OilBgone_idle",
		"CFXM_Plugin_charged", "CFXM_plugin_Safetybot_activated"
	};

	// one always-unlocked item of each material, and a rare one that a mission unlocks
	static void BuildBeltItems()
	{
		BeltItemCollection collection = Add<BeltItemCollection>("BeltItemCollection", null);
		collection.alwaysUnlocked = new BeltItem[4];
		string[] names = { "Newspaper", "Bottle", "Jug", "Can" };
		for (int i = 0; i < 4; i++)
		{
			BeltItem item = Add<BeltItem>(names[i], collection.transform);
			item.itemName = names[i];
			item.category = (BeltItem.Category)Enum.Parse(typeof(BeltItem.Category), Materials[i]);
			item.pointValue = 100;
			item.rarity = BeltItem.Rarity.VeryCommon;
			item.missionsMenuResource = "Models/" + names[i];
			collection.alwaysUnlocked[i] = item;
		}
		foreach (string name in new[] { "GoldenCan", "CrystalBottle" })
		{
			BeltItem rare = Add<BeltItem>(name, collection.transform);
			rare.itemName = name;
			rare.category = name == "GoldenCan" ? BeltItem.Category.Metal : BeltItem.Category.Glass;
			rare.pointValue = 1000;
			rare.rarity = BeltItem.Rarity.Rare;
			rare.isRare = true;
			rare.missionsMenuResource = "Models/" + name;
		}
	}

	// a mission's key is built from its category, item, action and time span (Mission's lists)
	static void BuildMissions()
	{
		MissionCollection missions = Add<MissionCollection>("MissionCollection", null);
		missions.missionList = new[]
		{
			Mission(missions, "RecyclePaper", 0, 0, 1, 4, 10, "MISSION_RECYCLE_10_PAPER", "GoldenCan"),	// Regular Trash, Paper, Recycle, Lifetime
			Mission(missions, "FillRebots", 3, 4, 0, 0, 2, "MISSION_FILL_2_REBOTS", "CrystalBottle")		// Rebots, Any, Fill, Game
		};
	}

	static Mission Mission(MissionCollection missions, string name, int category, int item, int action, int timeSpan, int count, string description, string reward)
	{
		Mission mission = Add<Mission>(name, missions.transform);
		mission.categoryIndex = category;
		mission.RegularTrashItemsIndex = mission.RebotItemsIndex = item;
		mission.RegularTrashActionsIndex = mission.RebotActionsIndex = action;
		mission.timeOptionsIndex = timeSpan;
		mission.count = count;
		mission.description = description;
		mission.multiplierIncreaseReward = 0.5f;
		mission.fastUnlockPrice = 5;
		mission.beltItemReward = GameObject.Find(reward).GetComponent<BeltItem>();
		return mission;
	}

	// ---------------- 1: the menu ----------------
	public static void BuildMenu()
	{
		SceneRoots(Game, BuildMenuObjects);
	}

	static void BuildMenuObjects()
	{
		BuildParticlePlayer();
		Obj("Evil_Genius", null, typeof(Animator));
		Obj("EG_Controller", null, typeof(Animator));

		GameObject panel = Obj("MainMenuPanel", null);
		Fill(Add<DailyChallengeManager>("DailyChallengeManager", panel.transform));	// the day is counted before the panel shows it
		UIControls controls = panel.AddComponent<UIControls>();
		StoreManager store = panel.AddComponent<StoreManager>();
		controls.storeMan = store;

		controls.scorePanel = Inactive(Obj("ScorePanel", panel.transform, typeof(ScoreUI)));
		ScoreUI score = Fill(controls.scorePanel.GetComponent<ScoreUI>());
		score.myStoreManager = store;
		score.transitionSeconds = 1;
		score.friendRowPrefab = Add<FriendRow>("FriendRow", score.transform);
		EngineHost.Prefab(Fill(score.friendRowPrefab).gameObject);
		store.scoreUI = score;

		controls.safePanel = Inactive(Obj("SafePanel", panel.transform, typeof(SafeUI)));
		Fill(controls.safePanel.GetComponent<SafeUI>());
		controls.buyCashPanel = Inactive(Obj("BuyCashPanel", panel.transform, typeof(UIPanel))).GetComponent<UIPanel>();
		controls.themesPanel = Obj("ThemesPanel", panel.transform, typeof(UIPanel)).GetComponent<UIPanel>();
		controls.paymentStatusPanel = Obj("PaymentStatus", panel.transform, typeof(PaymentStatusUI));
		store.paymentStatusUI = Fill(controls.paymentStatusPanel.GetComponent<PaymentStatusUI>());
		foreach (string slide in new[] { "cashButton", "mainMenuBottomButtons", "homeButton", "gloveButton", "multiplier", "leftItems", "rightItems" })
			Obj(slide, panel.transform, typeof(UIButton), typeof(TweenPosition)).GetComponent<TweenPosition>().enabled = false;
		controls.cashButton = GameObject.Find("cashButton");
		controls.mainMenuBottomButtons = GameObject.Find("mainMenuBottomButtons").AddComponent<UIWidget>();
		controls.homeButton = GameObject.Find("homeButton").GetComponent<UIButton>();
		controls.gloveButton = GameObject.Find("gloveButton").GetComponent<UIButton>();
		controls.multiplier = GameObject.Find("multiplier").AddComponent<UIWidget>();
		controls.leftItems = GameObject.Find("leftItems").AddComponent<UIWidget>();
		controls.rightItems = GameObject.Find("rightItems").AddComponent<UIWidget>();
		Fill(controls);
		foreach (GameObject hidden in new[] { controls.lavaBombPanel, controls.settingsPanel, controls.inboxPanel, controls.creditsWindow })
			hidden.SetActive(false);

		store.pluginMan = BuildPluginShop(panel.transform, store);
		store.themeMan = Add<ThemeManager>("ThemeManager", controls.themesPanel.transform);
		store.themeMan.storeMan = store;
		store.themeMan.themeRows = new[] { Theme("Classic", 0, store.themeMan), Theme("Space", 2000, store.themeMan) };
		foreach (string side in new[] { "left", "right" })
		{
			ActivePluginButton slot = Add<ActivePluginButton>(side + "PluginSlot", store.pluginMan.transform);
			slot.LeftOrRight = side;
			slot.myPluginManager = store.pluginMan;
		}
		store.rebotCapacityUpgradeDots = Upgrade("RobotCapacityLevel", panel.transform, 500, 1000, 2000);
		store.rebotSpeedUpgradeDots = Upgrade("RobotSpeedLevel", panel.transform, 500, 1000, 2000);
		Fill(store);

		Obj("LastScores", panel.transform, typeof(SetupScore));
		BuildGoals(controls, store);
		BuildSocial(controls);
		BuildSections(controls);

		SettingsMenu settings = Fill(controls.settingsPanel.AddComponent<SettingsMenu>());
		settings.musicToggle.gameObject.AddComponent<UpdateToggle>();
		settings.musicToggle.onChange += settings.ToggleMusic;
		settings.sfxToggle.onChange += settings.ToggleSFX;
		Obj("SoundButton", panel.transform, typeof(SoundControl));
		GameObject devCamera = Obj("DevButtons", panel.transform, typeof(Camera), typeof(Button));
		devCamera.GetComponent<Camera>().orthographic = true;
		devCamera.GetComponent<Camera>().enabled = false;
		devCamera.transform.position = new Vector3(100, 0, -10);
		GameObject deletePrefs = Obj("DeletePrefsButton", devCamera.transform, typeof(DeletePrefs));
		deletePrefs.transform.localPosition = new Vector3(0, 0, 0.8f);
		devCamera.GetComponent<Button>().buttons = new Collider[] { Box(deletePrefs, new Vector3(1, 1, 0.2f), "UI") };

		MenuTutorialManager tutorial = Add<MenuTutorialManager>("MenuTutorialManager", panel.transform);
		tutorial.storeMan = store;
		Fill(tutorial);
		tutorial.tutorialBanner.SetActive(false);
		tutorial.handManager = Fill(tutorial.tutorialBanner.AddComponent<TutorialHandManager>());
		tutorial.handManager.pluginManager = store.pluginMan;
		tutorial.buttonsDisabledRebotUpgrade = new UIButton[0];
		tutorial.buttonsDisabledPurchaseActivePlugin = new UIButton[0];
		tutorial.upgradeCapacityButton = store.rebotCapacityUpgradeDots.upgradeButton;
		tutorial.upgradeSpeedButton = store.rebotSpeedUpgradeDots.upgradeButton;
	}

	// the lair (plugins, store, boosts, themes), friends and goals (missions, daily challenge, achievements):
	// each panel slides in when its section opens it
	static void BuildSections(UIControls controls)
	{
		GameObject boosts = Obj("BoostsPanel", controls.transform);
		GameObject[] panels = { controls.pluginsPanel, controls.storePanel, boosts, controls.themesPanel.gameObject, controls.friendsPanel,
			controls.missionsPanel, controls.dailyChallengePanel, controls.achievementsPanel };
		foreach (GameObject p in panels)
		{
			TweenPosition slide = p.AddComponent<TweenPosition>();
			slide.enabled = false;
			slide.from = p.transform.localPosition = new Vector3(0, -2000, 0);	// below the screen until its section slides it in
		}
		controls.lairSection = Section("LairSection", controls, panels);
		controls.friendsSection = Section("FriendsSection", controls, panels);
		controls.goalsSection = Section("GoalsSection", controls, panels);
	}

	static UISection Section(string name, UIControls controls, GameObject[] panels)
	{
		UISection section = Add<UISection>(name, controls.transform);
		section.pluginPanel = panels[0];
		section.storePanel = panels[1];
		section.boostsPanel = panels[2];
		section.themePanel = panels[3];
		section.friendsPanel = panels[4];
		section.missionsPanel = panels[5];
		section.dailyChallengePanel = panels[6];
		section.achievementsPanel = panels[7];
		section.bottomButtons = Add<UIWidget>("BottomButtons", section.transform);
		section.bottomButtons.gameObject.AddComponent<TweenPosition>().enabled = false;
		return Fill(section);
	}

	// the friends' scores and the inbox of app requests
	static void BuildSocial(UIControls controls)
	{
		FriendsUI friends = controls.friendsPanel.AddComponent<FriendsUI>();
		friends.friendRowPrefab = Fill(Add<FriendRow>("FriendRow", friends.transform));
		EngineHost.Prefab(friends.friendRowPrefab.gameObject);
		Fill(friends);
		Inbox inbox = controls.inboxPanel.AddComponent<Inbox>();
		inbox.mainMenuPanel = controls;
		inbox.messageRowPrefab = Fill(Add<MessageRow>("MessageRow", inbox.transform));
		EngineHost.Prefab(inbox.messageRowPrefab.gameObject);
		Fill(inbox);
	}

	// the missions' gallery, the daily challenge and the achievements, each in its panel
	static void BuildGoals(UIControls controls, StoreManager store)
	{
		MissionUIController gallery = controls.missionsPanel.AddComponent<MissionUIController>();
		MissionDetailUI detail = Fill(Add<MissionDetailUI>("MissionDetail", gallery.transform));
		detail.gameObject.SetActive(false);
		gallery.galleryItems = new GalleryItem[12];
		for (int i = 0; i < 12; i++)
		{
			GalleryItem item = gallery.galleryItems[i] = Add<GalleryItem>("GalleryItem" + i, gallery.transform);
			item.detailPanel = detail;
			item.blackSilhouette = new Material();
			Fill(item);
		}
		Fill(gallery);

		GameObject challenge = controls.dailyChallengePanel;
		DailyChallengeUI ui = challenge.AddComponent<DailyChallengeUI>();
		ui.dcm = controls.GetComponentInChildren<DailyChallengeManager>();
		ui.todayBadges = new UISprite[5];
		ui.completedCheckmarks = new UISprite[5];
		ui.dailyChallengeBadges = new DCBadge[5];
		ui.rewardAmountLabels = new UILabel[5];
		for (int i = 0; i < 5; i++)
		{
			ui.todayBadges[i] = Add<UISprite>("Today" + i, challenge.transform);
			ui.completedCheckmarks[i] = Add<UISprite>("Checkmark" + i, challenge.transform);
			ui.dailyChallengeBadges[i] = Fill(Add<DCBadge>("Battery" + i, challenge.transform));
			ui.rewardAmountLabels[i] = Add<UILabel>("Reward" + i, challenge.transform);
		}
		Fill(ui);

		AchievementUI achievements = controls.achievementsPanel.AddComponent<AchievementUI>();
		achievements.achievementCollection = AchievementCollection.Instance;
		achievements.achievementRowPrefab = Fill(Add<AchievementRow>("AchievementRow", achievements.transform));
		EngineHost.Prefab(achievements.achievementRowPrefab.gameObject);
		Fill(achievements);
	}

	static ThemeRow Theme(string name, int price, ThemeManager themes)
	{
		ThemeRow row = Add<ThemeRow>(name + "Theme", themes.transform);
		row.achievementName = name;
		row.coinPrice = price;
		row.isFree = price == 0;
		row.themeMan = themes;
		row.myButton = Obj("Button", row.transform, typeof(UIButton), typeof(UIWidget)).GetComponent<UIButton>();
		row.myButton.gameObject.AddComponent<BoxCollider>();
		return Fill(row);
	}

	static UpgradeDots Upgrade(string type, Transform parent, params int[] prices)
	{
		UpgradeDots dots = Add<UpgradeDots>(type + "Dots", parent);
		dots.upgradeType = type;
		dots.prices = prices;
		dots.dots = new UISprite[3];
		for (int i = 0; i < 3; i++) dots.dots[i] = Add<UISprite>("Dot" + i, dots.transform);
		return Fill(dots);
	}

	// every plugin, the four active ones first
	static readonly string[] PluginNames = { "Alchemy", "TWE", "Levitator", "FlashBundler", "Xray", "OilBGone", "MuckConverter", "Mysterioso", "TrashStacker", "SavingThrow", "TrickleCharger", "SafetyBot", "LifeSaver", "Hammerize" };

	// the plugin shop's rows are made from the collection when it starts, Alchemy's first, where the plugin
	// tutorial's hand points; the shop sells the plugins it has prefixes for
	static PluginManager BuildPluginShop(Transform parent, StoreManager store)
	{
		PluginManager shop = Add<PluginManager>("PluginManager", parent);
		shop.storeMan = store;
		shop.pluginCollection = Add<PluginCollection>("PluginCollection", shop.transform);
		string[] sold = Array.FindAll(PluginNames, name => Array.IndexOf(shop.pluginPrefixes, name) >= 0);
		shop.pluginCollection.plugins = new Plugin[sold.Length];
		for (int i = 0; i < sold.Length; i++)
		{
			Plugin plugin = shop.pluginCollection.plugins[i] = Add<Plugin>(sold[i], shop.pluginCollection.transform);
			plugin.myPluginType = i < 4 ? Plugin.pluginType.Active : Plugin.pluginType.Passive;
			plugin.coinPrice = 1000 + 500 * i;
			plugin.pluginNameKey = plugin.name.ToUpper();
			plugin.pluginDescriptionKey = plugin.name.ToUpper() + "_DESC";
			plugin.pluginSheet = "Plugins";
			plugin.spriteName = plugin.name;
			plugin.upgradeType = plugin.name + "UpgradeLevel";
			plugin.upgradePriceList = new[] { 1000, 2500, 5000 };
		}
		shop.greyOuts = new UISprite[(sold.Length - 3) / 3];	// a lock over each full section after the first
		shop.activeRowPrefab = PluginRowPrefab("ActiveRow", shop.transform, PluginRow.pluginType.Active);
		shop.passiveRowPrefab = PluginRowPrefab("PassiveRow", shop.transform, PluginRow.pluginType.Passive);
		shop.sectionDividerPrefab = Fill(Add<SectionDivider>("SectionDivider", shop.transform));
		EngineHost.Prefab(shop.sectionDividerPrefab.gameObject);
		shop.sectionLockPrefab = Add<UISprite>("SectionLock", shop.transform);
		EngineHost.Prefab(shop.sectionLockPrefab.gameObject);
		Fill(shop);
		shop.popOverReplaceDialog.gameObject.SetActive(false);
		return shop;
	}

	static PluginRow PluginRowPrefab(string name, Transform parent, PluginRow.pluginType type)
	{
		PluginRow row = Add<PluginRow>(name, parent);
		row.myPluginType = type;
		if (type == PluginRow.pluginType.Active) row.upgradeDots = Upgrade("PluginUpgrade", row.transform);
		Fill(row);
		row.pluginNameLabel.gameObject.AddComponent<NGUILocalizeM2H>();
		row.pluginDescriptionLabel.gameObject.AddComponent<NGUILocalizeM2H>();
		row.activePurchaseHand.SetActive(false);
		EngineHost.Prefab(row.gameObject);
		return row;
	}

	// ---------------- 2: the gameplay ----------------
	public static void BuildGame()
	{
		SceneRoots(Menu, BuildGameObjects);
	}

	static void BuildGameObjects()
	{
		BuildParticlePlayer();
		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(Score), typeof(Lives), typeof(GamePlayMilestone));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 24, -2);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.GetComponent<Camera>().nearClipPlane = 10;
		Obj("GameTimeDebugText", cam.transform, typeof(GUIText));
		Camera uiCam = Obj("UICamera", null, typeof(Camera)).GetComponent<Camera>();
		uiCam.orthographic = true;
		uiCam.transform.position = new Vector3(0, 0, -50);

		Score score = Fill(cam.GetComponent<Score>());
		GamePlayMilestone milestones = cam.GetComponent<GamePlayMilestone>();
		milestones.recycleCountMilestones = new[] { 25, 50, 100, 200 };

		GameObject hud = Obj("HUD Panel", null);
		UIController ui = hud.AddComponent<UIController>();
		ui.UICam = uiCam;
		ui.myScore = score;
		ui.recoveryPanel = Inactive(Obj("RecoveryPanel", hud.transform, typeof(UIWidget), typeof(Recovery))).GetComponent<UIWidget>();
		ui.buyHammersPanel = Inactive(Obj("BuyHammersPanel", hud.transform, typeof(UIPanel))).GetComponent<UIPanel>();
		ui.quitPanel = Inactive(Obj("QuitPanel", hud.transform, typeof(UIPanel))).GetComponent<UIPanel>();
		ui.pausePanel = Inactive(Obj("PausePanel", hud.transform));
		ui.paymentStatusUI = Fill(Add<PaymentStatusUI>("PaymentStatus", hud.transform));
		Fill(ui);
		ui.musicToggle.onChange += ui.ToggleMusic;
		ui.sfxToggle.onChange += ui.ToggleSFX;
		Recovery recovery = Fill(ui.recoveryPanel.GetComponent<Recovery>());
		recovery.hudController = ui;
		recovery.secondsVisible = 5;
		recovery.armRotationTween.duration = 0.5f;

		BoostSelector boosts = Add<BoostSelector>("BoostSelector", hud.transform);
		boosts.uiController = ui;
		boosts.paymentStatusUI = ui.paymentStatusUI;
		boosts.buyCoinsPanel = Inactive(Obj("BuyCoinsPanel", hud.transform, typeof(UIPanel))).GetComponent<UIPanel>();
		Fill(boosts);

		Obj("Score Label", hud.transform, typeof(UILabel));
		HeartControl hearts = Add<HeartControl>("Hearts", hud.transform);
		hearts.hearts = new UISprite[5];
		for (int i = 0; i < 5; i++) hearts.hearts[i] = Add<UISprite>("Heart" + i, hearts.transform);
		TutorialUI tutorial = Fill(Add<TutorialUI>("TutorialUI", hud.transform));
		tutorial.tutorialPics = new GameObject[6];
		for (int i = 0; i < 6; i++) tutorial.tutorialPics[i] = Inactive(Obj("TutorialPic" + i, tutorial.transform));
		tutorial.banner.SetActive(false);
		foreach (string popup in new[] { "Mission Objective PopUp", "Mission Complete PopUp" })
			Fill(Add<MissionCompletePopup>(popup, hud.transform)).gameObject.AddComponent<TweenPosition>().enabled = false;
		FloatingTextSpawner spawner = Add<FloatingTextSpawner>("FloatingTextSpawner", hud.transform);
		spawner.ftPrefab = FloatingTextPrefab(spawner.transform);

		// the belt: items ride along -z on its top (y = 0.5) and fall off its end onto the floor
		GameObject belt = Obj("ConveyorBelt", null, typeof(ConveyorBelt));
		BoxCollider beltBox = Box(belt, new Vector3(4, 0.5f, 24), "Default");
		beltBox.center = new Vector3(0, 0.25f, 0);
		ConveyorBelt conveyor = belt.GetComponent<ConveyorBelt>();
		conveyor.gameTime = 120;
		conveyor.fastestSpeed = 4;
		conveyor.speedCurves = new[] { new ConveyorBelt.SpeedCurve { curve = Line(0.3f, 1f) } };
		Obj("BeltTexture", belt.transform, typeof(MeshRenderer), typeof(UVscroll));
		GameObject floor = Obj("Floor", null, typeof(TriggerDestroy));
		Box(floor, new Vector3(60, 1, 600), "Default").isTrigger = true;	// long enough for items thrown off at head-start speed
		floor.transform.position = new Vector3(0, -4, 0);
		foreach (float x in new[] { -9f, 9f })
		{
			GameObject wall = Obj("wall", null);
			Box(wall, new Vector3(1, 2, 60), "Default");
			wall.transform.position = new Vector3(x, 0, 0);
		}

		// the player's finger moves grabbed items on this plane
		GameObject grabPlane = Obj("GrabPlane", null, typeof(GrabbedObjects));
		Box(grabPlane, new Vector3(40, 0.1f, 40), "GrabPlane").transform.position = new Vector3(0, 2, 0);
		Combo combo = Add<Combo>("Combo", null);
		combo.UIcam = uiCam;
		combo.FloatingText = FloatingTextPrefab(combo.transform).gameObject;
		combo.comboMultiplierCurve = Line(0, 1);
		combo.numRecycleToIncreaseMultCurve = Line(10, 20);
		combo.comboMultiplierMax = 3;
		combo.comboMultiplierMaxItems = 8;
		Fill(combo, "currentGrabParticles");
		EngineHost.Prefab(combo.destroyParticles.gameObject);
		GrabbedObjects grabbed = grabPlane.GetComponent<GrabbedObjects>();
		grabbed.combo = combo;
		grabbed.itemMask = 1 << LayerMask.NameToLayer("Items");
		grabbed.grabPlaneMask = 1 << LayerMask.NameToLayer("GrabPlane");
		grabbed.grabbedItemMask = 1 << LayerMask.NameToLayer("GrabbedItems");
		grabbed.tutUI = tutorial;
		InputController input = Add<InputController>("InputController", null);
		input.touchableLayers = new[] { new InputController.TouchableLayer { layer = "Oil" }, new InputController.TouchableLayer { layer = "Ice" },
			new InputController.TouchableLayer { layer = "PluginControl" }, new InputController.TouchableLayer { layer = "Bins" },
			new InputController.TouchableLayer { layer = "GrabPlane" } };
		ActivateDoubleTapAbility glove = grabPlane.AddComponent<ActivateDoubleTapAbility>();
		glove.UIcam = uiCam;
		glove.uiController = ui;

		// four rebots beside the end of the belt, one for each material
		Lives lives = cam.GetComponent<Lives>();
		lives.cb = conveyor;
		lives.heartControl = hearts;
		lives.junkControls = new JunkControl[4];
		conveyor.bins = new BinSuction[4];
		Vector3[] spots = { new Vector3(-3.5f, 0, -8), new Vector3(3.5f, 0, -8), new Vector3(-3.5f, 0, -2), new Vector3(3.5f, 0, -2) };
		for (int i = 0; i < 4; i++)
		{
			Rebot rebot = BuildRebot(Materials[i], spots[i], combo);
			lives.junkControls[i] = rebot.junkControl;
			conveyor.bins[i] = rebot.binSuction;
		}

		// the generator drops patterns of items at the far end of the belt
		Generator generator = Add<Generator>("Generator", null);
		generator.transform.position = new Vector3(0, 1, 10);
		generator.belt = conveyor;
		generator.tutUI = tutorial;
		generator.itemCount = 5;	// the type slots take the four materials and trash
		generator.gloveBombCountLabel = ui.gloveCountLabel;
		generator.items = new GameObject[11];
		generator.stackedItems = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			generator.items[i] = ItemPrefab(Materials[i], 1, combo, generator.transform.parent);
			generator.stackedItems[i] = ItemPrefab(Materials[i], 3, combo, generator.transform.parent);
		}
		glove.generator = generator;
		BuildSpecialItems(generator, combo, ui, lives, conveyor, tutorial);
		generator.items[4] = generator.items[5] = ItemPrefab("Trash", 1, combo, null);
		generator.items[4].GetComponent<ConveyorObject>().objectType = ConveyorObject.CO_Type.Trash;
		Array.Resize(ref generator.stackedItems, 5);
		generator.stackedItems[4] = ItemPrefab("Trash", 3, combo, null);
		SelectPlugin left = BuildPluginSide("Left", -3.5f, generator, conveyor, combo, grabPlane, ui.leftChargeBarTween);
		SelectPlugin right = BuildPluginSide("Right", 3.5f, generator, conveyor, combo, grabPlane, ui.rightChargeBarTween);
		left.Plugins[Array.FindIndex(left.Plugins, p => p.name == "TrickleCharger")].GetComponent<PP_Charger>().sp = right;
		right.Plugins[Array.FindIndex(right.Plugins, p => p.name == "TrickleCharger")].GetComponent<PP_Charger>().sp = left;

		// the pause panel shows the current mission; the theme changes the belt's look
		PauseManager pause = Fill(ui.pausePanel.AddComponent<PauseManager>());
		GameCurrMissionDisplay mission = Fill(pause.missionDetailPanel.AddComponent<GameCurrMissionDisplay>(), "reward3DModel");
		mission.blackSilhoutte = new Material();
		ThemeController theme = Add<ThemeController>("ThemeController", null);
		theme.themes = new[] { new ThemeController.GameTheme { name = "Space", changes = new[] {
			new ThemeController.GameTheme.ThemeChange { type = ThemeController.GameTheme.ThemeChange.changeType.ChangeTexture, objectToChange = belt.transform.Find("BeltTexture").gameObject, newTexture = new Texture2D(4, 4) },
			new ThemeController.GameTheme.ThemeChange { type = ThemeController.GameTheme.ThemeChange.changeType.EnableGameObject, objectToChange = Inactive(Obj("Stars", belt.transform)) } } } };
		Fill(Add<NextFriendScoreUI>("NextFriendScore", hud.transform));
		Obj("HighScoreToBeat", hud.transform, typeof(ScoreToSocial)).GetComponent<ScoreToSocial>().socialPic = Obj("SocialPic", hud.transform);
		uiCam.gameObject.AddComponent<Pause>().pauseScreen = ui.pausePanel;
		GameObject pauseButton = Obj("PauseButton", uiCam.transform);
		uiCam.GetComponent<Pause>().pauseButton = Box(pauseButton, new Vector3(1, 1, 1), "UI");
		pauseButton.transform.localPosition = new Vector3(0, 0, 1);
		generator.patternCollection = Patterns("PatternCollection", ObjectPattern.PatternDifficulty.Easy);
		SpecialPattern(generator.patternCollection, ObjectPattern.PatternDifficulty.Easy, 6, 0, 7);
		SpecialPattern(generator.patternCollection, ObjectPattern.PatternDifficulty.Coins, 9, 9, 9);
		SpecialPattern(generator.patternCollection, ObjectPattern.PatternDifficulty.Rare, 8);
		generator.tutorialPatternCollection = Patterns("TutorialPatternCollection", ObjectPattern.PatternDifficulty.VeryEasy);

	}

	// the items a pattern places in slots 6 to 10: 6 a mystery box, 7 a safe, 8 a rare item, 9 a coin;
	// a mystery box may turn into a daily-challenge battery
	static void BuildSpecialItems(Generator generator, Combo combo, UIController ui, Lives lives, ConveyorBelt belt, TutorialUI tutorial)
	{
		GameObject battery = Pickup(ItemPrefab("DailyChallenge", 1, combo, null), "NumDailyChallengeBatteries");
		GameObject box = ItemPrefab("MysteryBox", 1, combo, null);
		box.GetComponent<ConveyorObject>().objectType = ConveyorObject.CO_Type.Pickup;	// no plugin turns it into another item
		MysteryBox mystery = box.AddComponent<MysteryBox>();
		mystery.UIcam = mystery.hudCam = ui.UICam;
		mystery.uiController = ui;
		mystery.dailyChallengeObject = battery;
		mystery.iconPosTransform = Obj("IconPos", box.transform).transform;
		mystery.transparentMaterial = new Material();
		Obj("RevealText", box.transform, typeof(TextMesh));
		ui.baseMBRevealIcon.gameObject.SetActive(false);
		mystery.effects = MysteryEffects(generator, combo, ui, lives, belt, tutorial);
		generator.items[6] = box;
		generator.items[7] = Pickup(ItemPrefab("Safe", 1, combo, null), "NumSafes");
		generator.items[8] = ItemPrefab("Rare", 1, combo, null);
		generator.items[8].GetComponent<ConveyorObject>().objectType = ConveyorObject.CO_Type.Rare;
		RareHelper rare = generator.items[8].AddComponent<RareHelper>();
		rare.assignableBins = new RareHelper.BinAssignment[4];
		for (int i = 0; i < 4; i++)
		{
			Rebot rebot = GameObject.Find("Rebot" + Materials[i]).GetComponent<Rebot>();
			rare.assignableBins[i] = new RareHelper.BinAssignment { tagName = Materials[i], jc = rebot.junkControl, bs = rebot.binSuction };
		}
		generator.items[9] = Pickup(ItemPrefab("Coin", 1, combo, null), "NumCoins");
		generator.items[10] = battery;

		DailyChallengeProgressPopup progress = Add<DailyChallengeProgressPopup>("DailyChallengeProgressPopup", ui.transform);
		progress.dailyChallengeBadges = new DCBadge[5];
		for (int i = 0; i < 5; i++) progress.dailyChallengeBadges[i] = Fill(Add<DCBadge>("Badge" + i, progress.transform));
		TweenPosition flyIn = progress.gameObject.AddComponent<TweenPosition>();
		flyIn.enabled = false;
		flyIn.eventReceiver = progress.gameObject;
		flyIn.callWhenFinished = "moveFinished";
		Fill(Add<DailyChallengePopup>("DailyChallengePopup", ui.transform)).gameObject.AddComponent<TweenPosition>().enabled = false;
	}

	static GameObject Pickup(GameObject item, string prefKey)
	{
		item.AddComponent<Pickup>().PP_name = prefKey;
		item.GetComponent<ConveyorObject>().objectType = ConveyorObject.CO_Type.Pickup;
		return item;
	}

	// what a mystery box can hold, each an object of the scene that the box tells to Activate
	static MysteryBox.MysteryEffect[] MysteryEffects(Generator generator, Combo combo, UIController ui, Lives lives, ConveyorBelt belt, TutorialUI tutorial)
	{
		GameObject effects = Obj("MysteryBoxEffects", null);
		MB_Coins coins = Add<MB_Coins>("CoinRun", effects.transform);
		coins.gen = generator;
		coins.cb = belt;
		coins.UIcam = ui.UICam;
		coins.FloatingText = combo.FloatingText;
		coins.destroyParticles = combo.destroyParticles;
		coins.timeUpgradeLevels = new[] { 6f, 8f, 10f };
		coins.beltSpeed = 0.5f;
		MB_DoubleMulti doubler = Add<MB_DoubleMulti>("DoubleMultiplier", effects.transform);
		doubler.UIcam = ui.UICam;
		doubler.uiController = ui;
		doubler.score = ui.myScore;
		doubler.FloatingText = combo.FloatingText;
		doubler.timeUpgradeLevels = new[] { 10f, 15f, 20f };
		doubler.doubleMultIcon = Add<UISprite>("DoubleMultIcon", ui.transform);
		doubler.doubleMultIcon.gameObject.AddComponent<DestroyableSprite>();
		doubler.doubleMultIcon.gameObject.SetActive(false);
		MB_Pickup gloves = PickupEffect("GloveBomb", "NumGloveBombs", effects.transform, ui);
		MB_Pickup hammers = PickupEffect("GoldenHammer", "NumHammers", effects.transform, ui);
		MB_Heart heart = Add<MB_Heart>("Heart", effects.transform);
		heart.UIcam = ui.UICam;
		heart.hudController = ui;
		heart.lives = lives;
		MB_Ice ice = Add<MB_Ice>("Ice", effects.transform);
		ice.gen = generator;
		ice.cb = belt;
		ice.tutUI = tutorial;
		ice.destroyParticles = combo.destroyParticles;
		ice.tank = EngineHost.Prefab(Obj("IceTank", null));
		ice.ice = EngineHost.Prefab(Obj("IceCube", null, typeof(Ice)));
		Box(ice.ice, new Vector3(0.8f, 0.8f, 0.8f), "Ice");
		MB_OilSpill oil = Add<MB_OilSpill>("OilSpill", effects.transform);
		oil.tutUI = tutorial;
		oil.Oil = Obj("Oil", null, typeof(MeshRenderer), typeof(Oil), typeof(Fade));
		Box(oil.Oil, new Vector3(30, 0.01f, 40), "Oil").enabled = false;
		Texture2D oilTexture = new Texture2D(64, 64);
		Color[] black = new Color[64 * 64];
		for (int i = 0; i < black.Length; i++) black[i] = Color.black;
		oilTexture.SetPixels(black);
		oil.Oil.GetComponent<MeshRenderer>().material = new Material { mainTexture = oilTexture, color = Color.clear };
		MB_BonusPoints bonus = Add<MB_BonusPoints>("BonusPoints", effects.transform);
		bonus.UIcam = ui.UICam;
		bonus.FloatingText = combo.FloatingText;

		MonoBehaviour[] all = { coins, doubler, gloves, hammers, heart, ice, oil, bonus };
		int[] weights = { 200, 100, 100, 50, 100, 200, 200, 100 };
		MysteryBox.MysteryEffect[] list = new MysteryBox.MysteryEffect[all.Length];
		for (int i = 0; i < all.Length; i++) list[i] = new MysteryBox.MysteryEffect { effect = all[i].gameObject, weight = weights[i] };
		return list;
	}

	static MB_Pickup PickupEffect(string name, string prefKey, Transform parent, UIController ui)
	{
		MB_Pickup pickup = Add<MB_Pickup>(name, parent);
		pickup.ItemRef = prefKey;
		pickup.uiController = ui;
		pickup.gloveBombCountLabel = ui.gloveCountLabel;
		pickup.hammerCountLabel = ui.hammerCountLabel;
		pickup.gloveBombSprite = Add<UISprite>("GloveIcon", ui.transform);
		pickup.gloveBombSprite.gameObject.AddComponent<DestroyableGloveIcon>().uiController = ui;
		pickup.hammerSprite = Add<UISprite>("HammerIcon", ui.transform);
		pickup.hammerSprite.gameObject.AddComponent<DestroyableHammerIcon>().uiController = ui;
		return pickup;
	}

	static FloatingText FloatingTextPrefab(Transform parent)
	{
		FloatingText text = Add<FloatingText>("FloatingText", parent);
		text.gameObject.AddComponent<TextMesh>();
		EngineHost.Prefab(text.gameObject);
		return text;
	}

	static Rebot BuildRebot(string material, Vector3 spot, Combo combo)
	{
		GameObject body = Obj("Rebot" + material, null, typeof(Rebot), typeof(Animator));
		body.tag = material;
		body.transform.position = spot;
		Rebot rebot = body.GetComponent<Rebot>();
		rebot.combo = combo;
		rebot.animator = body.GetComponent<Animator>();
		rebot.animator.defaultState = "Base Layer.Idle_01";
		GameObject bin = Obj("Bin", body.transform);
		Box(bin, new Vector3(3, 2, 3), "Bins").center = new Vector3(0, 1, 0);
		rebot.binSuction = Add<BinSuction>("Suction", body.transform);
		rebot.binSuction.transform.localPosition = new Vector3(-Math.Sign(spot.x), 0, 0);	// 1 toward the belt, so its reach covers every lane
		rebot.binSuction.energyBar = Add<ProgressBar>("EnergyBar", body.transform);
		rebot.activeBinParticles = (ParticleSystem)Leaf(typeof(ParticleSystem), "ActiveBinParticles", body.transform);

		JunkControl junk = Add<JunkControl>("JunkControl", body.transform);
		junk.tag = material;
		junk.bs = rebot.binSuction;
		junk.RebotAnim = rebot.animator;
		junk.generatedCollider = bin;
		junk.upgrades = new JunkControl.RebotLevelInfo[4];
		for (int level = 0; level < 4; level++)
			junk.upgrades[level] = new JunkControl.RebotLevelInfo
			{
				capacity = 10 + 5 * level,
				leaveSpeed = 3 - 0.5f * level,
				body = Inactive(Obj("Body" + level, body.transform)),
				wheel = Inactive(Obj("Wheel" + level, body.transform))
			};
		junk.myBotScreenUI = Fill(Add<BotScreenUI>("BotScreen", body.transform));
		junk.myBotScreenUI.rainbowPanel.gameObject.SetActive(false);
		junk.awayTimerGroup = Inactive(Obj("AwayTimer", body.transform, typeof(TweenScale)));
		junk.awayTimerGroup.GetComponent<TweenScale>().enabled = false;
		junk.awayTimerSprite = Add<UISprite>("AwayTimerSprite", junk.awayTimerGroup.transform);
		rebot.junkControl = junk;
		return rebot;
	}

	// an item as the generator copies it: it rides the belt, can be grabbed, and knows its rebot
	static GameObject ItemPrefab(string material, int stack, Combo combo, Transform parent)
	{
		GameObject item = Obj("Item" + material + (stack > 1 ? "Stack" : ""), parent, typeof(CharacterController), typeof(ConveyorObject));
		item.tag = material;
		item.layer = LayerMask.NameToLayer("Items");
		CharacterController cc = item.GetComponent<CharacterController>();
		cc.radius = 0.3f;
		cc.height = 0.6f;
		ConveyorObject co = item.GetComponent<ConveyorObject>();
		co.objectType = stack > 1 ? ConveyorObject.CO_Type.Stacked : ConveyorObject.CO_Type.Base;
		co.pointMultiplier = stack;
		GameObject rebot = GameObject.Find("Rebot" + material);
		if (rebot != null)
		{
			co.junkControl = rebot.GetComponent<Rebot>().junkControl;
			co.bin = rebot.GetComponent<Rebot>().binSuction;
		}
		co.UIcam = combo.UIcam;
		co.FloatingText = combo.FloatingText;
		co.destroyParticles = combo.destroyParticles;
		co.ModelList = new[] { EngineHost.Prefab(Obj("Model" + material, null, typeof(MeshRenderer))) };
		return EngineHost.Prefab(item);
	}

	// a plugin socket beside the belt: every plugin is there, the one saved for this side is switched on
	static SelectPlugin BuildPluginSide(string side, float x, Generator generator, ConveyorBelt belt, Combo combo, GameObject grabPlane, TweenScale barTween)
	{
		SelectPlugin socket = Add<SelectPlugin>(side, null);
		socket.transform.position = new Vector3(x, 0.5f, 4);
		socket.chargeBar = Add<ProgressBar>("ChargeBar", socket.transform);
		socket.nguiChargeBar = (UISlider)Leaf(typeof(UISlider), "NguiChargeBar", socket.transform);
		socket.cp_message = Add<TextMesh>("Message", socket.transform);
		ChargeBarManager bar = socket.nguiChargeBar.gameObject.AddComponent<ChargeBarManager>();
		bar.chargeBar = socket.nguiChargeBar;
		bar.objectScaleTween = barTween;
		Fill(bar);
		ProgressBarSoundManager sound = socket.nguiChargeBar.gameObject.AddComponent<ProgressBarSoundManager>();
		socket.nguiChargeBar.onChange += sound.PlayChargeUpSound;
		socket.nguiChargeBar.onChange += bar.UpdateColor;

		string[] names = PluginNames;
		socket.Plugins = new GameObject[names.Length];
		MysteryBox box = generator.items[6].GetComponent<MysteryBox>();
		for (int i = 0; i < names.Length; i++)
		{
			GameObject plugin = socket.Plugins[i] = Inactive(Obj(names[i], socket.transform, typeof(ConveyorPlugin)));
			ConveyorPlugin control = plugin.GetComponent<ConveyorPlugin>();
			if (i < 4)
			{
				control.pluginUpgrade = names[i] + "UpgradeLevel";
				control.chargesAtLevel = new[] { 4, 3, 2, 2 };
				Box(plugin, new Vector3(2, 1, 2), "PluginControl");
			}
			switch (names[i])
			{
				case "Alchemy":
					PC_Wheel wheel = plugin.AddComponent<PC_Wheel>();
					wheel.wheelCenter = plugin.transform;
					wheel.wheelToRotate = Obj("Wheel", plugin.transform).transform;
					PE_Alchemy alchemy = plugin.AddComponent<PE_Alchemy>();
					alchemy.generator = generator;
					alchemy.upgradeRanges = new[] { 6f, 7f, 8f, 9f };
					alchemy.destroyParticles = combo.destroyParticles;
					break;
				case "TWE":
					PC_Pull pull = plugin.AddComponent<PC_Pull>();
					pull.switchToPull = Obj("Handle", plugin.transform).transform;
					pull.grabPlaneMask = 1 << LayerMask.NameToLayer("GrabPlane");
					pull.lineMaterial = new Material();
					PE_TimeWarp warp = plugin.AddComponent<PE_TimeWarp>();
					warp.cb = belt;
					warp.gen = generator;
					warp.upgrades = new PE_TimeWarp.UpgradeSet[4];
					for (int level = 0; level < 4; level++) warp.upgrades[level] = new PE_TimeWarp.UpgradeSet { time = 2 + level, beltPercentage = -0.5f };
					break;
				case "Levitator":
					PC_Tap tap = plugin.AddComponent<PC_Tap>();
					tap.button = Obj("Button", plugin.transform).transform;
					tap.downPoint = Vector3.down * 0.2f;
					PE_Levitate levitate = plugin.AddComponent<PE_Levitate>();
					levitate.levitateTimes = new[] { 4f, 5f, 6f, 7f };
					levitate.gen = generator;
					levitate.grabPlane = grabPlane;
					levitate.levitateCollider = Obj("LevitateZone", null, typeof(PE_Levitate_Supplemental));
					Box(levitate.levitateCollider, new Vector3(4, 1, 3), "Default").isTrigger = true;
					levitate.levitateCollider.transform.position = new Vector3(0, 0, 2);
					break;
				case "FlashBundler":
					plugin.AddComponent<Animator>();
					plugin.AddComponent<PC_Switch>().anim = plugin.GetComponent<Animator>();
					PE_Flash flash = plugin.AddComponent<PE_Flash>();
					flash.gen = generator;
					flash.upgradeRanges = new[] { 6f, 7f, 8f, 9f };
					break;
				case "Xray":
					plugin.AddComponent<PP_Xray>();
					Zone(plugin, typeof(PP_Xray_Supplemental));
					break;
				case "OilBGone": plugin.AddComponent<PP_OilBGone>(); break;
				case "MuckConverter":
					plugin.AddComponent<PP_MuckConv>().gen = generator;
					Zone(plugin, typeof(PP_MuckConv_Supplemental)).GetComponent<PP_MuckConv_Supplemental>().generator = generator;
					break;
				case "Mysterioso":
					plugin.AddComponent<PP_Mysterioso>().mb = box;
					Zone(plugin, typeof(PP_Mysterioso_Supp));
					break;
				case "TrashStacker":
					PP_Stacker stacker = plugin.AddComponent<PP_Stacker>();
					stacker.gen = generator;
					stacker.destroyParticles = combo.destroyParticles;
					stacker.chanceCurve = Line(0, 1);
					break;
				case "TrickleCharger": plugin.AddComponent<PP_Charger>(); break;
				case "SafetyBot":
					plugin.AddComponent<PP_SafetyBot>();
					Zone(plugin, typeof(PP_SafetyBot_Supplemental)).GetComponent<PP_SafetyBot_Supplemental>().cb = belt;
					break;
				case "LifeSaver": plugin.AddComponent<PP_LifeSaver>(); break;
				case "Hammerize": plugin.AddComponent<PP_Hammerize>().mb = box; break;
			}
		}

		// the arm that holds the socket, which goes when no plugin was chosen for this side
		GameObject arm = Obj(side + "PluginArm", null, typeof(Animator));
		arm.transform.position = socket.transform.position;
		arm.GetComponent<Animator>().defaultState = "Base Layer.Plugged";
		PluginArmControl armControl = arm.AddComponent<PluginArmControl>();
		armControl.plugins = socket.transform;
		armControl.connection = Obj("Connection", arm.transform).transform;
		return socket;
	}

	// the part of a passive plugin that watches the items pass on the belt
	static GameObject Zone(GameObject plugin, Type watcher)
	{
		GameObject zone = Obj("Zone", plugin.transform, watcher);
		Box(zone, new Vector3(4, 2, 2), "Default").isTrigger = true;
		zone.transform.position = new Vector3(0, 1, 6);
		return zone;
	}

	// an item between a mystery box and a safe, coins for a coin run, a rare item when one must come
	static void SpecialPattern(GameObject collection, ObjectPattern.PatternDifficulty difficulty, params int[] slots)
	{
		ObjectPattern pattern = Add<ObjectPattern>(difficulty + "Pattern", collection.transform);
		pattern.difficulty = difficulty;
		pattern.GetComponent<BoxCollider>().size = new Vector3(2, 0, 4);
		pattern.usableCOs = new ObjectPattern.ObjectInfo[slots.Length];
		for (int i = 0; i < slots.Length; i++)
			pattern.usableCOs[i] = new ObjectPattern.ObjectInfo { typeSlot = slots[i], patternPos = new Vector2(-0.5f + 0.5f * i, -0.5f + 0.5f * i) };
	}

	// rows of items across the belt, each row of one slot's type
	static GameObject Patterns(string name, ObjectPattern.PatternDifficulty difficulty)
	{
		GameObject collection = Obj(name, null, typeof(Escalation));
		Escalation escalation = collection.GetComponent<Escalation>();
		// the tutorial's steps (sorting, combos, the glove) each use its patterns
		int segments = difficulty == ObjectPattern.PatternDifficulty.VeryEasy ? 3 : 1;
		escalation.escalations = new Escalation.EscalationSegments[segments];
		for (int i = 0; i < segments; i++)
			escalation.escalations[i] = new Escalation.EscalationSegments { time = 1000, difficulties = new[] { difficulty } };
		for (int p = 0; p < 2; p++)
		{
			ObjectPattern pattern = Add<ObjectPattern>("Pattern" + p, collection.transform);
			pattern.difficulty = difficulty;
			pattern.GetComponent<BoxCollider>().size = new Vector3(2, 0, 6);
			pattern.usableCOs = new ObjectPattern.ObjectInfo[3];
			for (int i = 0; i < 3; i++)
				pattern.usableCOs[i] = new ObjectPattern.ObjectInfo { typeSlot = (i + p) % 2, patternPos = new Vector2(-0.6f + 0.6f * i, -0.6f + 0.6f * i) };
		}
		return collection;
	}
}
