using UnityEngine;

/* The level of one upgrade (rebot capacity, rebot speed or a plugin) shown as dots,
 *   with the price of the next level and the button that buys it with coins.
 *   The level is kept in PlayerPrefs under upgradeType.
 */
public class UpgradeDots : MonoBehaviour
{
	public string upgradeType;
	public int[] prices;	// price of each next level; a plugin's come from its Plugin
	public UIButton upgradeButton;
	public UISprite[] dots;
	public string fullDotSprite = "UpgradeDotFull";
	public string emptyDotSprite = "UpgradeDotEmpty";
	public UILabel priceLabel;
	public UISprite affordableBadge;

	void Start()
	{
		if (prices == null || prices.Length == 0)
		{
			PluginCollection collection = FindObjectOfType<PluginCollection>();
			if (collection != null)
			{
				foreach (Plugin plugin in collection.plugins)
				{
					if (plugin.upgradeType == upgradeType)
					{
						prices = plugin.upgradePriceList;
					}
				}
			}
		}
		UpdateDots();
	}

	int Level()
	{
		return PlayerPrefs.GetInt(upgradeType);
	}

	bool IsMaxLevel()
	{
		return prices == null || Level() >= prices.Length;
	}

	// the upgrade button's handler
	public void Upgrade()
	{
		if (IsMaxLevel())
		{
			return;
		}
		GameObject menu = GameObject.Find("MainMenuPanel");
		int price = prices[Level()];
		if (PlayerPrefs.GetInt("NumCoins") < price)
		{
			menu.GetComponent<UIControls>().OpenCashDialog();
			return;
		}
		MasterAudio.PlaySound("HUD_Buy_Button_mhm");
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") - price);
		CloudAccess.SetInt(upgradeType, Level() + 1);
		SwrveMachine.singleton.SendPurchaseEvent(upgradeType, "Coins", price, 1);
		UpdateDots();

		StatTracking.AddStat("AnyUpgrade");
		if (upgradeType == "RobotCapacityLevel")
		{
			StatTracking.AddStat("AnyUpgradeCapacity");
			if (IsMaxLevel())
				StatTracking.AddStat("AnyMaxCapacity");
			if (MenuTutorialManager.isDoingRebotUpgradeTutorial())
				MenuTutorialManager.UpgradedCapacity();
		}
		else if (upgradeType == "RobotSpeedLevel")
		{
			StatTracking.AddStat("AnyUpgradeSpeed");
			if (IsMaxLevel())
				StatTracking.AddStat("AnyMaxSpeed");
			if (MenuTutorialManager.isDoingRebotUpgradeTutorial())
				MenuTutorialManager.UpgradedSpeed();
		}
		else
		{
			Transform row = transform;
			while (row != null && row.GetComponent<PluginRow>() == null)
				row = row.parent;
			if (row != null)
			{
				string pluginKind = row.GetComponent<PluginRow>().myPluginType.ToString();
				StatTracking.AddStat(pluginKind + "Upgrade");
				StatTracking.SetStat(pluginKind + "UpgradeLevel", Level(), true);
			}
			StatTracking.SetStat("AnyUpgradeLevel", Level(), true);
		}

		menu.GetComponent<StoreManager>().UpdateLabels();
	}

	void UpdateDots()
	{
		int level = Level();
		for (int i = 0; i < dots.Length; i++)
		{
			dots[i].spriteName = i < level ? fullDotSprite : emptyDotSprite;
		}
		if (priceLabel != null)
		{
			priceLabel.text = IsMaxLevel() ? "MAX" : prices[level].ToString();
		}
		upgradeButton.isEnabled = !IsMaxLevel();
		checkAffordableBadge();
	}

	public void checkAffordableBadge()
	{
		if (affordableBadge != null)
		{
			NGUITools.SetActive(affordableBadge.gameObject, !IsMaxLevel() && PlayerPrefs.GetInt("NumCoins") >= prices[Level()]);
		}
	}
}
