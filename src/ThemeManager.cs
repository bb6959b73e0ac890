/*
 * Saves which theme is in use and sells themes for coins, working over the themeRows array.
 * Activating saves the row's achievementName under "Theme", marks that row active and then
 * refreshes every row. Buying spends coins, stores the unlock flag and turns the row into an owned
 * one that can be activated. When coins are short, the cash dialog opens instead.
 */
using UnityEngine;

public class ThemeManager : MonoBehaviour {
	public ThemeRow[] themeRows;
	public StoreManager storeMan;
	
	public void activateTheme(ThemeRow themeRow) {
		PlayerPrefs.SetString("Theme", themeRow.achievementName);
		themeRow.Activate();
		
		for(int i = 0; i < themeRows.Length; i++) {
			// Only owned rows other than the chosen one are reset to "ACTIVATE". Unowned rows keep
			// their price label. The chosen row goes through checkAffordableBadge, which activates
			// it again because its name now matches the saved theme.
			if (themeRows[i] != themeRow && !themeRows[i].isPurchase) {
				themeRows[i].Deactivate();
			} else {
				themeRows[i].checkAffordableBadge();
			}
		}
	}
	
	
	public void buyTheme(ThemeRow theme) {
		if (theme.isAffordable()) {
			// isAffordable has already checked the balance. For example, 1500 coins and a price of
			// 1000 leave 500.
			PlayerPrefs.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins")-theme.coinPrice);
			PlayerPrefs.SetInt("Theme"+theme.achievementName+"IsUnlocked", 1);
			PlayerPrefs.Save();
			
			StatTracking.AddStat("Theme"+theme.achievementName+"Purchase", 1);
			
			theme.statusLabel.text = Language.Get("ACTIVATE");
			NGUITools.SetActive(theme.buyCoinSprite.gameObject, false);
			// Clearing isPurchase before checkAffordableBadge hides the badge and sends the row
			// through the owned branch.
			theme.isPurchase = false;
			theme.checkAffordableBadge();
			storeMan.UpdateLabels();
		} else {
			UIControls rcs = GameObject.Find("MainMenuPanel").GetComponent<UIControls>();
			
			rcs.OpenCashDialog();
		}
	}
	
	public void checkAffordableBadges() {
		for (int i = 0; i < themeRows.Length; i++) {
			themeRows[i].checkAffordableBadge();
		}
	}
}
