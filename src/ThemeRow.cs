/*
 * Drives one row of the theme store. isPurchase and the label text hold its state. Start marks the
 * row owned when it is free or its unlock flag is set, and otherwise shows the price. OnClick
 * either activates or buys through themeMan. checkAffordableBadge refreshes the badge and, for
 * owned rows, picks active or inactive by comparing achievementName with the saved theme.
 */
using UnityEngine;

public class ThemeRow : MonoBehaviour {
	public string achievementName;
	public ThemeManager themeMan;
	
	public UILabel statusLabel;
	public UISprite buyCoinSprite;
	public UISprite affordableBadge;
	public UIButton myButton;
	public int coinPrice = 1000;
	public bool isFree;
	/// <summary>
	/// True while the theme is still for sale. Start recomputes it from preferences and
	/// ThemeManager.buyTheme clears it.
	/// </summary>
	public bool isPurchase = true;

	void Start () {
		
		if (!isFree && PlayerPrefs.GetInt("Theme"+achievementName+"IsUnlocked", 0) == 0) {
			statusLabel.text = coinPrice.ToString();
			Debug.Log("setting"+name+" status label to "+statusLabel.text);
			NGUITools.SetActive(buyCoinSprite.gameObject, true);
			isPurchase = true;
		} else {
			NGUITools.SetActive(buyCoinSprite.gameObject, false);
			isPurchase = false;
		}
		checkAffordableBadge();
	}
	
	void Update () {
	
	}
	
	public void OnClick() {
		// The label text doubles as state. Any other text leads to a purchase attempt, and only
		// when the row is unowned.
		if (statusLabel.text == Language.Get("ACTIVATE")) {
			themeMan.activateTheme(this);
		}
		else if (isPurchase) {
			themeMan.buyTheme(this);
		}
	}
	
	public void Activate() {
		statusLabel.text = Language.Get("ACTIVE");
		myButton.disabledColor = Color.green;
		myButton.UpdateColor(false, true);
		// With the collider off, an active row receives no clicks. Deactivate turns it back on.
		myButton.collider.enabled = false;
	}
	
	public void Deactivate() {
		statusLabel.text = Language.Get("ACTIVATE");
		myButton.UpdateColor(true, true);
		myButton.collider.enabled = true;
	}
	
	public bool isAffordable() {
		// Owned rows never count as affordable, so their badge stays hidden.
		if (isPurchase) {
			if (PlayerPrefs.GetInt("NumCoins") >= coinPrice) {
				return true;
			}
		}
		return false;
	}
	
	public void checkAffordableBadge() {
		if (affordableBadge != null) {
			if (isAffordable()) {
				NGUITools.SetActive(affordableBadge.gameObject, true);
			} else {
				NGUITools.SetActive(affordableBadge.gameObject, false);
			}
		}
		
		// Rows still for sale are not touched, so they keep their price label.
		if (!isPurchase) {
			if (PlayerPrefs.GetString("Theme", string.Empty) == achievementName) {
				Activate();
			} else {
				Deactivate();
			}
		}
	}
}
