/*
 * Shows the pointing hands that guide the tutorial. Every activate method first hides all four
 * hands, so only the requested group is visible. The plugin-purchase hand is taken in Start from
 * the first row in pluginManager.allInstantiatedRows. That list must already hold a row by then.
 */
using UnityEngine;

public class TutorialHandManager : MonoBehaviour {
	public GameObject shopHand;
	public GameObject upgradeCapacityHand;
	public GameObject upgradeSpeedHand;
	
	public PluginManager pluginManager;
	
	private GameObject purchasePluginHand;

	void Start () {
		purchasePluginHand = pluginManager.allInstantiatedRows[0].activePurchaseHand;
	}
	
	void Update () {
	
	}
	
	public void activateShopHand() {
		deactivateAllHands();
		NGUITools.SetActive(shopHand, true);
	}
	
	/// <summary>
	/// Both upgrade hands appear together. Each one can then be hidden separately with its own
	/// deactivate method.
	/// </summary>
	public void activateRebotUpgradeHands() {
		deactivateAllHands();
		NGUITools.SetActive(upgradeSpeedHand, true);
		NGUITools.SetActive(upgradeCapacityHand, true);
	}
	
	public void deactivateCapacityHand() {
		NGUITools.SetActive(upgradeCapacityHand, false);
	}
	
	public void deactivateSpeedHand() {
		NGUITools.SetActive(upgradeSpeedHand, false);
	}
	
	public void activateAlchemyPurchaseHand() {
		deactivateAllHands();
		NGUITools.SetActive(purchasePluginHand, true);
	}
	
	/// <summary>
	/// Hides every hand, not only the purchase hand.
	/// </summary>
	public void deactivatePluginPurchaseHand() {
		deactivateAllHands();
	}
	
	private void deactivateAllHands() {
		NGUITools.SetActive(shopHand, false);
		NGUITools.SetActive(upgradeCapacityHand, false);
		NGUITools.SetActive(upgradeSpeedHand, false);
		NGUITools.SetActive(purchasePluginHand, false);
	}
}
