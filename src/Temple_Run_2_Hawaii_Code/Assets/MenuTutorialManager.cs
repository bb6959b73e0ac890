/*
 * Runs two store tutorials in the menu: one for upgrading Rebots and one for buying an active
 * plugin. Static methods forward to the single scene instance set in Awake and share the static
 * doingTutorial and currentTutorial flags. A Start method sets those flags, disables a listed set
 * of buttons and shows the banner with a shop pointer. MadeItToLair, called on reaching the lair,
 * swaps in step-specific text and hands. The Finish methods re-enable the buttons, hide the banner
 * and send an analytics step event.
 */
using UnityEngine;

public class MenuTutorialManager : MonoBehaviour {

	/// <summary>
	/// Every static wrapper dereferences this, so none of them may run before Awake has assigned
	/// it.
	/// </summary>
	public static MenuTutorialManager instance = null;
	public static Tutorial currentTutorial;
	public static bool doingTutorial = false;

	public GameObject tutorialBanner;
	public UILabel tutorialLabel;
	public UIButton[] buttonsDisabledRebotUpgrade;
	public UIButton[] buttonsDisabledPurchaseActivePlugin;
	public UIButton upgradeCapacityButton, upgradeSpeedButton;
	public StoreManager storeMan;

	/// <summary>
	/// Each flag is set when its upgrade is bought, so the tutorial finishes on whichever of the
	/// two comes second, in either order.
	/// </summary>
	private static bool hasUpgradedCapacity, hasUpgradedSpeed;

	public TutorialHandManager handManager;

	// Use this for initialization
	void Awake () {
		instance = this;
	}

	public static bool isDoingRebotUpgradeTutorial()
	{
		return doingTutorial && currentTutorial == Tutorial.BuyRebotUpgrades;
	}

	public static bool isDoingPurchaseActivePluginTutorial()
	{
		return doingTutorial && currentTutorial == Tutorial.PurchaseActivePlugin;
	}

	public static void StartRebotUpgradeTutorial()
	{
		instance.startRebotUpgradeTutorial();
	}

	public static void FinishRebotUpgradeTutorial()
	{
		instance.finishRebotUpgradeTutorial();
		SwrveMachine.singleton.SendEvent(SwrveEvent.TUTORIAL_STEP_REBOTUPGRADE);
	}

	public static void StartPurchaseActivePluginTutorial()
	{
		instance.startPurchaseActivePluginTutorial();
	}
	
	public static void FinishPurchaseActivePluginTutorial()
	{
		instance.finishPurchaseActivePluginTutorial();
		SwrveMachine.singleton.SendEvent(SwrveEvent.TUTORIAL_STEP_PLUGINPURCHASE);
	}

	public static void UpgradedCapacity()
	{
		hasUpgradedCapacity = true;
		instance.upgradeCapacityButton.isEnabled = false;
		instance.handManager.deactivateCapacityHand();
		// Example: buying speed first only sets hasUpgradedSpeed; the later capacity purchase sees
		// it and finishes the tutorial.
		if( hasUpgradedSpeed )
			FinishRebotUpgradeTutorial();
	}

	public static void UpgradedSpeed()
	{
		hasUpgradedSpeed = true;
		instance.upgradeSpeedButton.isEnabled = false;
		instance.handManager.deactivateSpeedHand();
		if( hasUpgradedCapacity )
			FinishRebotUpgradeTutorial();
	}

	public static void MadeItToLair()
	{
		// The plugin tutorial is checked first; both checks require doingTutorial, so outside a
		// tutorial nothing happens.
		if(isDoingPurchaseActivePluginTutorial())
		{
			instance.tutorialLabel.text = Language.Get("PURCHASE_ALCHEMY", "Tutorial");
			instance.handManager.activateAlchemyPurchaseHand();
			NGUITools.SetActive(instance.tutorialBanner, true);
		}
		else if( isDoingRebotUpgradeTutorial () )
		{
			// The upgrade tutorial grants 1000 coins on arrival and records an "AddedCoins" flag
			// through CloudAccess.
			instance.storeMan.AddCoins(1000);
			CloudAccess.SetInt("AddedCoins", 1);
			instance.tutorialLabel.text = Language.Get("AWARDED_1000_SILVER_BUY_UPGRADES", "Tutorial");
			instance.handManager.activateRebotUpgradeHands();
			NGUITools.SetActive(instance.tutorialBanner,true);

		}

	}

	public void startRebotUpgradeTutorial()
	{
		doingTutorial = true;
		currentTutorial = Tutorial.BuyRebotUpgrades;
		for( int i = 0; i < buttonsDisabledRebotUpgrade.Length; i++)
			buttonsDisabledRebotUpgrade[i].isEnabled = false;
		NGUITools.SetActive(tutorialBanner, true);
		// The shop pointer comes from a TutorialHandManager on the banner object itself, not from
		// the handManager field.
		tutorialBanner.GetComponent<TutorialHandManager>().activateShopHand();
		tutorialLabel.text = Language.Get("GO_TO_STORE_UPGRADE_REBOTS", "Tutorial");

	}

	public void finishRebotUpgradeTutorial()
	{
		doingTutorial = false;
		for( int i = 0; i < buttonsDisabledRebotUpgrade.Length; i++)
			buttonsDisabledRebotUpgrade[i].isEnabled = true;
		// The upgrade buttons, disabled one at a time as each upgrade was bought, are re-enabled
		// here along with the listed buttons.
		upgradeSpeedButton.isEnabled = true;
		upgradeCapacityButton.isEnabled = true;
		NGUITools.SetActive(tutorialBanner,false);
	}

	public void startPurchaseActivePluginTutorial()
	{
		doingTutorial = true;
		currentTutorial = Tutorial.PurchaseActivePlugin;
		for(int i =0; i < buttonsDisabledPurchaseActivePlugin.Length;i++)
			buttonsDisabledPurchaseActivePlugin[i].isEnabled = false;
		NGUITools.SetActive(tutorialBanner, true);
		tutorialLabel.text = Language.Get("GO_TO_STORE_PURCHASE_PLUGIN", "Tutorial");
		tutorialBanner.GetComponent<TutorialHandManager>().activateShopHand();
	}

	public void finishPurchaseActivePluginTutorial()
	{
		doingTutorial = false;
		for(int i =0; i < buttonsDisabledPurchaseActivePlugin.Length;i++)
			buttonsDisabledPurchaseActivePlugin[i].isEnabled = true;
		NGUITools.SetActive(tutorialBanner, false);
		instance.handManager.deactivatePluginPurchaseHand();
	}
	public void DismissTutorialText()
	{
		NGUITools.SetActive(tutorialBanner,false);
	}

	public enum Tutorial
	{
		BuyRebotUpgrades,
		PurchaseActivePlugin
	}
}
