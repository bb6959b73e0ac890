/*
 * Drives one buyable plugin row in the menu. Start reads the row's unlock flag from PlayerPrefs
 * and shows either the coin price or the upgrade button. Update keeps the buy button disabled for
 * passive plugins while the active-plugin purchase tutorial runs. Clicks go to PluginManager to
 * buy, equip or unequip, chosen by the status label's current text. That text is the only record
 * of equip state here, so Equip, UnEquip and the setText methods must keep it matched to the
 * localized EQUIP and UNEQUIP strings.
 */
using UnityEngine;

/* This class is for upgradable rows in the menu
 *   That need graphics updated, and disabled/enabled/unlocked status
 */
public class PluginRow : MonoBehaviour
{
	public string pluginName;
	public int coinPrice = 1000;
	public PluginManager myPluginManager;
	public UILabel statusLabel;
	public UISprite buyCoinSprite;
	public UISprite affordableBadge;
	public UpgradeDots upgradeDots;
	public UISprite rowBGSprite;
	public UIButton upgradeButton;
	public UIButton buyButton;

	public UILabel upgradeDescriptionLabel;
	public UILabel pluginDescriptionLabel;
	public UILabel pluginNameLabel;
	public UISprite pluginIconSprite;
	public bool isPurchaseable = true;
	public GameObject activePurchaseHand;

	public pluginType myPluginType;

	void Awake()
	{
		// Awake runs before Start, so every row begins with the EQUIP text; Start replaces it with
		// the price only while the plugin is still locked.
		setTextUnequipped();
	}

	void Start()
	{
		if (PlayerPrefs.GetInt (pluginName + "IsUnlocked", 0) == 0) 
		{
			statusLabel.text = coinPrice.ToString();
			NGUITools.SetActive(buyCoinSprite.gameObject, true);
			isPurchaseable = true;
			if( upgradeDots != null ){
				NGUITools.SetActive( upgradeDots.upgradeButton.gameObject, false );
			}
		} 
		else 
		{
			NGUITools.SetActive(buyCoinSprite.gameObject, false);
			isPurchaseable = false;
			if( upgradeDots != null ){
				NGUITools.SetActive( upgradeDots.upgradeButton.gameObject, true );
			}
		}
		checkAffordableBadge();
	}

	void Update()
	{
		// Checked every frame so the buy button turns back on as soon as the tutorial ends.
		if (myPluginType == pluginType.Passive && MenuTutorialManager.isDoingPurchaseActivePluginTutorial()) {
			if(buyButton.isEnabled){
				buyButton.isEnabled = false;
			}
		} else {
			if(!buyButton.isEnabled){
				buyButton.isEnabled = true;
			}
		}
	}

	/* This method makes a row equip & unequip
	 * after it has been bought
	 */
	public void OnClick()
	{
		// Any other label text, such as the price written in Start, counts as not yet bought.
		if (statusLabel.text == Language.Get("UNEQUIP"))
		{
			myPluginManager.UnequipPlugin(this);
		}
		else if (statusLabel.text == Language.Get("EQUIP"))
		{
			myPluginManager.EquipPlugin(this);
		}
		else
		{
			myPluginManager.BuyPlugin(this);
		}
	}

	//Method for equipping this plugin
	public void Equip()
	{
		StatTracking.AddStat ("Equip" + pluginName);
		setTextEquipped();	
	}

	public void setTextEquipped()
	{
		statusLabel.text = Language.Get ("UNEQUIP");
		NGUITools.SetActive (buyCoinSprite.gameObject, false);
	}

	//Method for unequipping this plugin
	public void UnEquip()
	{
		StatTracking.AddStat ("Unequip" + pluginName);
		setTextUnequipped();
	}

	public void setTextUnequipped()
	{
		statusLabel.text = Language.Get ("EQUIP");
		NGUITools.SetActive (buyCoinSprite.gameObject, false);
	}

	public string GetPluginType()
	{
		return pluginName;
	}

	public bool isAffordable(){
		// The row must still be locked and the balance at least the price: with a price of 1000,
		// 999 coins is not affordable and 1000 is.
		return isPurchaseable && !( PlayerPrefs.GetInt( "NumCoins" ) < coinPrice );
	}

	public void checkAffordableBadge(){
		//Determines whether or not a plugin can be afforded, and sets plugin badge
		if(affordableBadge != null){
			if(!isAffordable ()){
				NGUITools.SetActive (affordableBadge.gameObject, false);
			}else{
				NGUITools.SetActive (affordableBadge.gameObject, true);
			}
		}
		
		if(upgradeDots != null){
			upgradeDots.checkAffordableBadge();
		}
	}

	public enum pluginType{
		Active,
		Passive
	}

} 
