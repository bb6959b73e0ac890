/*
 * Offers two boosts during a run, a +5 score multiplier and a head start, through buttons that
 * appear after a delay and hide after a set window or at game over. Start labels each button with
 * either the owned count or the coin price, and Update drives the show and hide timing. The Use
 * methods spend an owned boost first, then coins, and otherwise pause time and open the coin shop.
 * Each Buy method credits coins through a purchase handler, which then closes the shop and retries
 * whichever boost opened it.
 */
using UnityEngine;
using System;

public class BoostSelector : MonoBehaviour {
	public UIButton plusFiveMultiplierButton;
	public UILabel plusFiveMultiplerCountLabel;
	public UIButton headStartButton;
	public UILabel headStartCountLabel;
	public UISprite plusFiveCoinSprite;
	public UISprite headStartCoinSprite;
	public UIPanel buyCoinsPanel;
	public UIController uiController;
	public PaymentStatusUI paymentStatusUI;

	/// <summary>
	/// Score component on the object named "Main Camera", looked up in Start only when the tutorial
	/// is complete; UsePlusFiveMultiplier calls SetPlus5 on it.
	/// </summary>
	private Score myScore;
	/// <summary>
	/// Set when the coin shop was opened because a boost couldn't be afforded, so a completed coin
	/// purchase can re-run that boost; head start is retried ahead of +5 if both are set.
	/// </summary>
	private bool headStartTriggeredCash;
	private bool plusFiveTriggeredCash;

	/// <summary>
	/// Seconds of delay before the buttons appear; secondsVisible is then the window they stay
	/// shown. Update decrements both by Time.deltaTime, so both stop while timeScale is 0.
	/// </summary>
	public float timeToBecomeVisible = 3f;
	public float secondsVisible = 3f;

	/// <summary>
	/// Last instance to run Awake; read by the static isVisible.
	/// </summary>
	public static BoostSelector instance;
	/// <summary>
	/// When true, the Buy methods skip the store and call their purchase handler directly with a
	/// null item.
	/// </summary>
	private bool bypassBilling = false;

	void Awake()
	{
		instance = this;
	}

	void Start () {
	
		//Only do stuff if the tutorial is complete
		if(PlayerPrefs.GetInt("CompletedTutorial") == 1) {
			headStartTriggeredCash = false;
			plusFiveTriggeredCash = false;
			myScore = GameObject.Find("Main Camera").GetComponent<Score>();
			
			// The buttons end this block inactive; Update turns them on when timeToBecomeVisible
			// runs out.
			plusFiveMultiplierButton.gameObject.SetActive(true);
			headStartButton.gameObject.SetActive(true);

			// A positive owned count is shown with the coin sprite hidden; otherwise the label
			// shows the coin price and the coin sprite marks it as a cost.
			if(PlayerPrefs.GetInt("NumAdd5Multiplier") > 0) {
				plusFiveMultiplerCountLabel.text = PlayerPrefs.GetInt("NumAdd5Multiplier").ToString();
				NGUITools.SetActive(plusFiveCoinSprite.gameObject, false);
			} else {
				plusFiveMultiplerCountLabel.text = StoreManager.add5MultiplierPrice.ToString();
				NGUITools.SetActive(plusFiveCoinSprite.gameObject, true);
			}
			
			if(PlayerPrefs.GetInt("NumHeadStarts") > 0) {
				headStartButton.gameObject.SetActive(true);
				headStartCountLabel.text = PlayerPrefs.GetInt("NumHeadStarts").ToString();
				NGUITools.SetActive(headStartCoinSprite.gameObject, false);
			} else {
				headStartCountLabel.text = StoreManager.headStartPrice.ToString();
				NGUITools.SetActive(headStartCoinSprite.gameObject, true);
			}
			
			plusFiveMultiplierButton.transform.gameObject.SetActive(false);
			headStartButton.transform.gameObject.SetActive(false);
		}else{
			// With the tutorial incomplete the window is zeroed, so Update never shows the buttons
			// and isVisible returns false.
			secondsVisible = 0f;
		}
	}

	void Update () {
		// At game over both buttons are hidden every frame and neither timer advances.
		if(Lives.isGameOver) {
			plusFiveMultiplierButton.transform.gameObject.SetActive(false);
			headStartButton.transform.gameObject.SetActive(false);
			return;
		}
		
		// First phase: count down the delay and, on the frame it reaches zero, show the buttons if
		// a window remains. With 3 and 3 seconds they appear at about 3 s and hide at about 6 s of
		// scaled time.
		if(timeToBecomeVisible > 0f) {
			timeToBecomeVisible -= Time.deltaTime;
			if(timeToBecomeVisible <= 0 && secondsVisible > 0f)
			{
				plusFiveMultiplierButton.transform.gameObject.SetActive(true);
				headStartButton.transform.gameObject.SetActive(true);
			}
			return;
		}
		
		// Second phase: use up the window; once it is at or below zero the buttons are hidden on
		// every later frame.
		this.secondsVisible -= Time.deltaTime;
		if(this.secondsVisible <= 0f) {
			plusFiveMultiplierButton.transform.gameObject.SetActive(false);
			headStartButton.transform.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Also true during the initial delay, because secondsVisible only starts falling once the
	/// delay has run out.
	/// </summary>
	public static bool isVisible() {
		if(instance != null && instance.secondsVisible > 0f)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Tries, in order, an owned +5 multiplier, then paying StoreManager.add5MultiplierPrice in
	/// coins, then opening the coin shop; values are read from PlayerPrefs and written through
	/// CloudAccess.SetInt.
	/// </summary>
	public void UsePlusFiveMultiplier() {
		if(Lives.isGameOver) {
			return;
		}
		
		if(PlayerPrefs.GetInt("NumAdd5Multiplier") > 0) {
			CloudAccess.SetInt("NumAdd5Multiplier", PlayerPrefs.GetInt("NumAdd5Multiplier")-1);
			plusFiveMultiplierButton.transform.gameObject.SetActive(false);
			myScore.SetPlus5();
			SwrveMachine.singleton.SendEvent(SwrveEvent.GAMEPLAY_PLUS_FIVE_MULTIPLIER);
			MasterAudio.PlaySoundAndForget("Plugin_FireOff_mhm");
		} else if (PlayerPrefs.GetInt("NumCoins") >= StoreManager.add5MultiplierPrice) {
			CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") - StoreManager.add5MultiplierPrice);

			// send purchase event
			SwrveMachine.singleton.SendPurchaseEvent("consumable_5x_multiplier", "Coins", StoreManager.add5MultiplierPrice, 1);

			plusFiveMultiplierButton.transform.gameObject.SetActive(false);
			myScore.SetPlus5();
			SwrveMachine.singleton.SendEvent(SwrveEvent.GAMEPLAY_PLUS_FIVE_MULTIPLIER);
			uiController.UpdateCoinLabel();
			MasterAudio.PlaySoundAndForget("Plugin_FireOff_mhm");
		} else {
			Time.timeScale = 0;//Pause the game while the player is in the store
			NGUITools.SetActive(buyCoinsPanel.gameObject, true);
			// Lets the purchase handler call this method again after crediting coins.
			plusFiveTriggeredCash = true;
		}
	}
	
	/// <summary>
	/// Same three-way order as UsePlusFiveMultiplier, but the boost is applied by SetHeadStart on
	/// the ConveyorBelt component of the object named "ConveyorBelt", and the sound plays before
	/// stock or coins are deducted.
	/// </summary>
	public void UseHeadStart() {
		if(Lives.isGameOver) {
			return;
		}
		
		if(PlayerPrefs.GetInt("NumHeadStarts") > 0) {
			MasterAudio.PlaySoundAndForget("Head Start SFX mhm");
			CloudAccess.SetInt("NumHeadStarts", PlayerPrefs.GetInt("NumHeadStarts")-1);
			headStartButton.transform.gameObject.SetActive(false);
			GameObject.Find("ConveyorBelt").GetComponent<ConveyorBelt>().SetHeadStart();
		} else if (PlayerPrefs.GetInt("NumCoins") >= StoreManager.headStartPrice) {
			MasterAudio.PlaySoundAndForget("Head Start SFX mhm");
			CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") - StoreManager.headStartPrice);

			SwrveMachine.singleton.SendPurchaseEvent("consumable_head_start", "Coins", StoreManager.headStartPrice, 1);

			headStartButton.transform.gameObject.SetActive(false);
			GameObject.Find("ConveyorBelt").GetComponent<ConveyorBelt>().SetHeadStart();
			uiController.UpdateCoinLabel();
		} else {
			Time.timeScale = 0;//Pause the game while we're in the store
			NGUITools.SetActive(buyCoinsPanel.gameObject, true);
			headStartTriggeredCash = true;
		}
	}
	
	
	
	#region Purchasing
	/// <summary>
	/// Restores timeScale to 1, undoing the pause set by the Use methods.
	/// </summary>
	public void CloseBuyCoinsPanel() {
		NGUITools.SetActive(buyCoinsPanel.gameObject, false);
		Time.timeScale = 1;
	}

	/// <summary>
	/// Each Buy method follows one pattern: show the processing status, subscribe its own handler
	/// to Unibiller.onPurchaseComplete, then request the matching SwrveResource item.
	/// </summary>
	public void Buy10kCoins() {
		if(bypassBilling) {
			on10kCoinPurchased(null);
		} else {
			paymentStatusUI.ShowProcessing();
			Unibiller.onPurchaseComplete += on10kCoinPurchased;
			UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_SACK_OF_COINS);
		}
	}

	/// <summary>
	/// Credits 10000 coins, reports the purchase with the price parsed from
	/// item.localizedPriceString in currency style, sends to cloud and saves, then closes the shop
	/// and retries the boost that opened it, head start first.
	/// </summary>
	public void on10kCoinPurchased(PurchasableItem item) {
		MasterAudio.PlaySoundAndForget("HUD_Buy_Button_mhm");
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 10000);

		SwrveMachine.singleton.SendIAPEvent(1,SwrveResource.ITEM_ID_SACK_OF_COINS,Double.Parse(item.localizedPriceString, System.Globalization.NumberStyles.Currency),"USD");
		SwrveMachine.singleton.SendCurrencyGivenEvent("Coins", 10000d);

		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save ();

		// Removing the handler keeps it from running again when a later purchase completes, since
		// each Buy call adds it anew.
		Unibiller.onPurchaseComplete -= on10kCoinPurchased;
		CloseBuyCoinsPanel();
		if(headStartTriggeredCash) {
			UseHeadStart();
		} else if (plusFiveTriggeredCash) {
			UsePlusFiveMultiplier();
		}
		uiController.UpdateCoinLabel();
	}

	/// <summary>
	/// Same flow as Buy10kCoins for the jar item.
	/// </summary>
	public void Buy50kCoins() {
		if(bypassBilling) {
			on50kCoinPurchase(null);
		} else {
			paymentStatusUI.ShowProcessing();
			Unibiller.onPurchaseComplete += on50kCoinPurchase;
			UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_JAR_OF_COINS);
		}
	}

	/// <summary>
	/// Same as on10kCoinPurchased with 50000 coins and the jar item id.
	/// </summary>
	public void on50kCoinPurchase(PurchasableItem item) {
		MasterAudio.PlaySoundAndForget("HUD_Buy_Button_mhm");
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 50000);

		SwrveMachine.singleton.SendIAPEvent(1, SwrveResource.ITEM_ID_JAR_OF_COINS,Double.Parse(item.localizedPriceString, System.Globalization.NumberStyles.Currency),"USD");
		SwrveMachine.singleton.SendCurrencyGivenEvent("Coins", 50000d);
		
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save ();

		Unibiller.onPurchaseComplete -= on50kCoinPurchase;
		CloseBuyCoinsPanel();
		if(headStartTriggeredCash) {
			UseHeadStart();
		} else if (plusFiveTriggeredCash) {
			UsePlusFiveMultiplier();
		}
		uiController.UpdateCoinLabel();
	}

	/// <summary>
	/// Same flow as Buy10kCoins for the pail item.
	/// </summary>
	public void Buy120kCoins() {
		if(bypassBilling) {
			on120kCoinPurcahse(null);
		} else {
			paymentStatusUI.ShowProcessing();
			Unibiller.onPurchaseComplete += on120kCoinPurcahse;
			UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_PAIL_OF_COINS);
		}
	}

	/// <summary>
	/// Same as on10kCoinPurchased with 120000 coins and the pail item id.
	/// </summary>
	public void on120kCoinPurcahse(PurchasableItem item) {
		MasterAudio.PlaySoundAndForget("HUD_Buy_Button_mhm");
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 120000);
		
		SwrveMachine.singleton.SendIAPEvent(1, SwrveResource.ITEM_ID_PAIL_OF_COINS,Double.Parse(item.localizedPriceString, System.Globalization.NumberStyles.Currency),"USD");
		SwrveMachine.singleton.SendCurrencyGivenEvent("Coins", 120000d);

		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save ();

		Unibiller.onPurchaseComplete -= on120kCoinPurcahse;
		CloseBuyCoinsPanel();
		if(headStartTriggeredCash) {
			UseHeadStart();
		} else if (plusFiveTriggeredCash) {
			UsePlusFiveMultiplier();
		}
		uiController.UpdateCoinLabel();
	}
	
	/// <summary>
	/// Same flow as Buy10kCoins for the jug item.
	/// </summary>
	public void Buy280kCoins() {
		if(bypassBilling) {
			on280kCoinPurcahse(null);
		} else {
			paymentStatusUI.ShowProcessing();
			Unibiller.onPurchaseComplete += on280kCoinPurcahse;
			UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_JUG_OF_COINS);
		}
	}

	/// <summary>
	/// Same as on10kCoinPurchased with 280000 coins and the jug item id.
	/// </summary>
	public void on280kCoinPurcahse(PurchasableItem item) {
		MasterAudio.PlaySoundAndForget("HUD_Buy_Button_mhm");
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 280000);

		SwrveMachine.singleton.SendIAPEvent(1, SwrveResource.ITEM_ID_JUG_OF_COINS,Double.Parse(item.localizedPriceString, System.Globalization.NumberStyles.Currency),"USD");
		SwrveMachine.singleton.SendCurrencyGivenEvent("Coins", 280000d);

		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save ();

		Unibiller.onPurchaseComplete -= on280kCoinPurcahse;
		CloseBuyCoinsPanel ();
		if(headStartTriggeredCash) {
			UseHeadStart();
		} else if (plusFiveTriggeredCash) {
			UsePlusFiveMultiplier();
		}
		uiController.UpdateCoinLabel();
	}

	/// <summary>
	/// Same flow as Buy10kCoins for the cauldron item.
	/// </summary>
	public void Buy750kCoins() {
		if(bypassBilling) {
			on750kCoinPurcahse(null);
		} else {
			paymentStatusUI.ShowProcessing();
			Unibiller.onPurchaseComplete += on750kCoinPurcahse;
			UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_CAULDRON_OF_COINS);
		}
	}

	/// <summary>
	/// Like the other handlers with 750000 coins, but the currency event goes out before the IAP
	/// event and the handler is removed before saving.
	/// </summary>
	public void on750kCoinPurcahse(PurchasableItem item) {
		MasterAudio.PlaySoundAndForget("HUD_Buy_Button_mhm");
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 750000);

		SwrveMachine.singleton.SendCurrencyGivenEvent("Coins", 750000d);
		SwrveMachine.singleton.SendIAPEvent(1,SwrveResource.ITEM_ID_CAULDRON_OF_COINS,Double.Parse(item.localizedPriceString, System.Globalization.NumberStyles.Currency),"USD"); 
		
		CloudAccess.PrepareAndSendToCloud();

		Unibiller.onPurchaseComplete -= on750kCoinPurcahse;

		PlayerPrefs.Save ();
		CloseBuyCoinsPanel();
		if(headStartTriggeredCash) {
			UseHeadStart();
		} else if (plusFiveTriggeredCash) {
			UsePlusFiveMultiplier();
		}
		uiController.UpdateCoinLabel();
	}

	#endregion Purchasing
}
