/*
 * Runs the in-game store: it shows the player's coin, hammer and consumable counts, sells coin
 * packs, hammer packs and a one-time coin duplicator through Unibiller, and sells consumables for
 * coins. Each real-money buy takes one path: a Buy method subscribes its matching handler to
 * Unibiller.onPurchaseComplete, shows the processing UI and starts the purchase; the handler then
 * adds the goods through CloudAccess, reports them through SwrveMachine, refreshes the labels and
 * unsubscribes itself. Counts are kept under PlayerPrefs keys such as NumCoins, NumHammers and
 * NumGloveBombs, and UpdateLabels redraws every label and affordable badge from those keys. Start
 * replaces the static default prices with SwrveResource values, which the coin-priced buys and the
 * badges then use.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Store component; it expects a UIControls component on the same GameObject, which the purchase
/// handlers and coin-priced buys look up to choose a coin-stream source or to open the cash dialog.
/// </summary>
public class StoreManager : MonoBehaviour
{
	/// <summary>
	/// Shows the coin balance; its world position is also the end point of every coin-stream
	/// particle effect.
	/// </summary>
	public UILabel coinCashLabel;
	public UILabel hammerCashLabel;
	public UILabel gloveChargeWidgetCountLabel;
	public UILabel headStartCountLabel;
	public UILabel headStartPriceLabel;
	public UILabel add5MultiplierLabel;
	public UILabel add5MultiplierPriceLabel;
	
	/// <summary>
	/// Labels inside the store page, as distinct from the widget count labels above, so glove
	/// charges are shown in two places and both are refreshed together.
	/// </summary>
	public UILabel gloveChargeStorePriceLabel;
	public UILabel gloveChargeStoreCountLabel;
	public UILabel coinDuplicatorStorePriceLabel;
	public UIButton coinDuplicatorStoreButton;
	
	public UIButton powerGloveStoreButton;
	public UIButton headStartStoreButton;
	public UIButton multiplierStoreButton;
	
	/// <summary>
	/// Coin pack icons on the store page; a coin purchase handler starts its coin stream here when
	/// the cash panel is not enabled.
	/// </summary>
	public UISprite coin10kSprite;
	public UISprite coin50kSprite;
	public UISprite coin120kSprite;
	public UISprite coin280kSprite;
	public UISprite coin750kSprite;
	
	/// <summary>
	/// The same coin pack icons on the buy-cash panel, used as the stream source when that panel is
	/// enabled.
	/// </summary>
	public UISprite cashBarCoin10kSprite;
	public UISprite cashBarCoin50kSprite;
	public UISprite cashBarCoin120kSprite;
	public UISprite cashBarCoin280kSprite;
	public UISprite cashBarCoin750kSprite;
	
	public PluginManager pluginMan;
	public ThemeManager themeMan;
	
	/// <summary>
	/// Badges shown only when the current coin balance covers the matching consumable's price;
	/// glove charges have two badges that are always switched together.
	/// </summary>
	public UISprite headStartAffordableBadge;
	public UISprite add5multiplierAffordableBadge;
	public UISprite gloveChargeAffordableBadge;
	public UISprite gloveChargeAffordableBadge2;
	
	/// <summary>
	/// Upgrade dot rows that run their own affordability check each time the store badges are
	/// checked.
	/// </summary>
	public UpgradeDots rebotCapacityUpgradeDots;
	public UpgradeDots rebotSpeedUpgradeDots;
	
	public ScoreUI scoreUI;
	
	public PaymentStatusUI paymentStatusUI;
	
	public const float OneThousandCoinPrice = 1.99f;
	/// <summary>
	/// Default coin prices; Start overwrites them from SwrveResource. They are static, so every
	/// StoreManager instance shares one value.
	/// </summary>
	public static int gloveChargePrice = 850;
	public static int headStartPrice = 1500;
	public static int add5MultiplierPrice = 4000;
	
	/// <summary>
	/// Displayed on the coin duplicator price label until the duplicator is owned.
	/// </summary>
	private static float coinDuplicatorPrice = 4.99f;
	
	/// <summary>
	/// When true, each real-money Buy method calls its own purchase handler at once with a null
	/// item instead of opening the store flow.
	/// </summary>
	private bool bypassBilling = false;
	
	// Use this for initialization
	void Start ()
	{
		// Prices are taken from SwrveResource before any label or badge is drawn, so the price
		// labels and the first badge check use these values rather than the defaults.
		gloveChargePrice = SwrveResource.INGAME_CURRENCY_POWER_GLOVE;
		headStartPrice = SwrveResource.INGAME_CURRENCY_HEADSTART;
		add5MultiplierPrice = SwrveResource.INGAME_CURRENCY_5XMULTIPLIER;
		
		add5MultiplierPriceLabel.text = add5MultiplierPrice.ToString();
		headStartPriceLabel.text = headStartPrice.ToString();
		
		// A missing NumCoins key is treated as a first run; otherwise all counts are read back
		// from PlayerPrefs.
		if ( PlayerPrefs.HasKey("NumCoins") )
		{
			int coins = PlayerPrefs.GetInt("NumCoins");
			coinCashLabel.text = coins.ToString();
			hammerCashLabel.text = PlayerPrefs.GetInt("NumHammers").ToString();
			gloveChargeWidgetCountLabel.text = PlayerPrefs.GetInt("NumGloveBombs").ToString();
			headStartCountLabel.text = PlayerPrefs.GetInt("NumHeadStarts").ToString();
			add5MultiplierLabel.text = PlayerPrefs.GetInt("NumAdd5Multiplier").ToString();
			
			gloveChargeStoreCountLabel.text = PlayerPrefs.GetInt("NumGloveBombs").ToString();
			
			// A value of 0 means the duplicator is not owned; any other value shows it as
			// purchased and disables its button, coloured green.
			if ( PlayerPrefs.GetInt("CoinDuplicatorPurchased") == 0 )
			{
				coinDuplicatorStorePriceLabel.text = coinDuplicatorPrice.ToString();
			}
			else
			{
				coinDuplicatorStorePriceLabel.text = Language.Get("PURCHASED");
				coinDuplicatorStoreButton.disabledColor = Color.green;
				coinDuplicatorStoreButton.isEnabled = false;
				coinDuplicatorStoreButton.UpdateColor(false, true);
			}
			
			checkStoreAffordableBadges(coins);
		}
		else
		{
			// First run: every count is shown as 0 and written as 0 through CloudAccess, including
			// the duplicator flag, so later reads find the keys present.
			coinCashLabel.text = "0";
			CloudAccess.SetInt("NumCoins", 0);
			hammerCashLabel.text = "0";
			CloudAccess.SetInt("NumHammers", 0);
			gloveChargeWidgetCountLabel.text = "0";
			CloudAccess.SetInt("NumGloveBombs", 0);
			headStartCountLabel.text = "0";
			CloudAccess.SetInt("NumHeadStarts", 0);
			add5MultiplierLabel.text = "0";
			CloudAccess.SetInt("NumAdd5Multiplier", 0);
			
			gloveChargeStoreCountLabel.text = "0";
			CloudAccess.SetInt("NumGloveBombs", 0);
			coinDuplicatorStorePriceLabel.text = "$" + coinDuplicatorPrice.ToString();
			CloudAccess.SetInt("CoinDuplicatorPurchased", 0);
			
			// With no coins yet, the badge check runs against 0, so each price-based badge is
			// hidden unless a price is 0 or less.
			checkStoreAffordableBadges(0);
		}
		
		gloveChargeStorePriceLabel.text = gloveChargePrice.ToString();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Aims the named coin-stream effect from a source position toward the coin balance label. For
	/// example, from (0,0,0) with the label at (3,4,0), the direction is (3,4,0) with Vector3.back
	/// as the up axis, and the length passed on is 5.
	/// </summary>
	void ActivateCoinStream(Vector3 from)
	{
		Vector3 dif = coinCashLabel.transform.position - from;
		
		ParticlePlayer.instance.EmitParticles( "SU Coin Stream", from, Quaternion.LookRotation(dif, Vector3.back), dif.magnitude );
	}
	
	/// <summary>
	/// Unlike the other coin packs, this one subscribes before showing the processing UI, sends an
	/// IAP event first, and starts the purchase directly with a product identifier instead of going
	/// through UnibillHelper.
	/// </summary>
	public void Buy10kCoins()
	{
		Debug.Log("In buy 10k coins");
		
		if ( bypassBilling )
		{
			on10kCoinPurchased(null);
			return;
		}

		Unibiller.onPurchaseComplete += on10kCoinPurchased;
		paymentStatusUI.ShowProcessing();
		
		SwrveMachine.singleton.SendEvent( SwrveEvent.SWRVE_IAP );
	
	
		Unibiller.initiatePurchase ("com.elrera.scrapsquad.sack_of_coins_a");
	}
	
	/// <summary>
	/// Grants 10,000 coins, plays the coin stream from whichever pack icon is visible, reports the
	/// grant, and reports the sale with the latest receipt, then syncs, saves, redraws and shows
	/// the success UI.
	/// </summary>
	public void on10kCoinPurchased(PurchasableItem item)
	{
		Debug.Log ("BUY 10K COINS PURCHASE CALLBACK");

		
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		// The new balance is the PlayerPrefs value plus 10,000, written through CloudAccess; the
		// label update further down reads it back from PlayerPrefs.
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 10000);
		
		UIControls controls = base.gameObject.GetComponent<UIControls>();
		if(controls.buyCashPanel.enabled == true)
		{
			ActivateCoinStream( cashBarCoin10kSprite.transform.position );
		}
		else
		{
			ActivateCoinStream( coin10kSprite.transform.position );
		}
		
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Coins", 10000 );
		
		// Only the last receipt in the returned array is logged, and the IAP event is sent only if
		// at least one receipt exists.
		string[] purchases = Unibiller.GetAllPurchaseReceipts(item);
		if(purchases.Length> 0)
		{
			string transaction_receipt = purchases[purchases.Length-1];
			Debug.Log ("Receipt:  " + transaction_receipt);
			// NumberStyles.Currency lets the localized price keep its currency symbol and group
			// separators; parsing follows the current culture, so under en-US a string like
			// "$1.99" yields 1.99.
			Debug.Log("SENDING RECEIPT FOR 10K COIN PURCHASE: " + Double.Parse( item.localizedPriceString, NumberStyles.Currency ).ToString() );
			SwrveMachine.singleton.SendIAPEvent( 1, 
			                                    SwrveResource.ITEM_ID_SACK_OF_COINS, 
			                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
			                                    "USD");
		}
		
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save();
		
		coinCashLabel.text = PlayerPrefs.GetInt("NumCoins").ToString();
		
		UpdateLabels();
		
		// The handler removes itself from onPurchaseComplete so that a later purchase of another
		// item does not grant these coins again.
		Unibiller.onPurchaseComplete -= on10kCoinPurchased;
		paymentStatusUI.ShowSuccess();
	}
	
	public void Buy50kCoins()
	{
		if ( bypassBilling )
		{
			on50kCoinPurchase(null);
			return;
		}
	
		paymentStatusUI.ShowProcessing();
		
		Unibiller.onPurchaseComplete += on50kCoinPurchase;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_JAR_OF_COINS);
	}
	
	/// <summary>
	/// Same flow as the 10k handler with 50,000 coins, except the IAP event is sent without
	/// checking receipts and no success UI is shown.
	/// </summary>
	public void on50kCoinPurchase(PurchasableItem item) {
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 50000);
		
		UIControls controls = base.gameObject.GetComponent<UIControls>();
		if(controls.buyCashPanel.enabled == true)
		{
			ActivateCoinStream( cashBarCoin50kSprite.transform.position );
		}
		else
		{
			ActivateCoinStream( coin50kSprite.transform.position );
		}

		
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Coins", 50000 );
		// The price sent is parsed from the item's localized price string, while the currency code
		// is always reported as USD.
		SwrveMachine.singleton.SendIAPEvent( 1, 
		                                    SwrveResource.ITEM_ID_JAR_OF_COINS, 
		                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
		                                    "USD");
		
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save();
		
		coinCashLabel.text = PlayerPrefs.GetInt("NumCoins").ToString();
		UpdateLabels();
		
		Unibiller.onPurchaseComplete -= on50kCoinPurchase;
	}
	
	public void Buy120kCoins()
	{
		if ( bypassBilling )
		{
			on120kCoinPurcahse(null);
			return;
		}
	
		paymentStatusUI.ShowProcessing();
		
		Unibiller.onPurchaseComplete += on120kCoinPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_PAIL_OF_COINS);
	}
	
	/// <summary>
	/// Grants 120,000 coins following the 50k handler's steps, with the 120k sprites as stream
	/// sources.
	/// </summary>
	public void on120kCoinPurcahse(PurchasableItem item)
	{
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 120000);
		
		UIControls controls = base.gameObject.GetComponent<UIControls>();
		if(controls.buyCashPanel.enabled == true)
		{
			ActivateCoinStream( cashBarCoin120kSprite.transform.position );
		}
		else
		{
			ActivateCoinStream( coin120kSprite.transform.position );
		}
		
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Coins", 120000 );
		SwrveMachine.singleton.SendIAPEvent( 1, 
		                                    SwrveResource.ITEM_ID_PAIL_OF_COINS, 
		                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
		                                    "USD");
		
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save();
		
		coinCashLabel.text = PlayerPrefs.GetInt("NumCoins").ToString();
		UpdateLabels();
		
		Unibiller.onPurchaseComplete -= on120kCoinPurcahse;
	}
	
	public void Buy280kCoins()
	{
		if ( bypassBilling )
		{
			on280kCoinPurcahse(null);
			return;
		}
		
		paymentStatusUI.ShowProcessing();
		
		Unibiller.onPurchaseComplete += on280kCoinPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_JUG_OF_COINS);
	}
	
	/// <summary>
	/// Grants 280,000 coins following the 50k handler's steps, with the 280k sprites as stream
	/// sources.
	/// </summary>
	public void on280kCoinPurcahse(PurchasableItem item)
	{
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 280000);
		
		UIControls controls = base.gameObject.GetComponent<UIControls>();
		if(controls.buyCashPanel.enabled == true)
		{
			ActivateCoinStream( cashBarCoin280kSprite.transform.position );
		}
		else
		{
			ActivateCoinStream( coin280kSprite.transform.position );
		}
		
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Coins", 280000 );
		SwrveMachine.singleton.SendIAPEvent( 1, 
		                                    SwrveResource.ITEM_ID_JUG_OF_COINS, 
		                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
		                                    "USD");
		
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save();
		
		coinCashLabel.text = PlayerPrefs.GetInt("NumCoins").ToString();
		UpdateLabels();
		
		Unibiller.onPurchaseComplete -= on280kCoinPurcahse;
	}
	
	public void Buy750kCoins()
	{
		if ( bypassBilling )
		{
			on750kCoinPurcahse(null);
			return;
		}
		
		paymentStatusUI.ShowProcessing();
		
		Unibiller.onPurchaseComplete += on750kCoinPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_CAULDRON_OF_COINS);
	}
	
	/// <summary>
	/// Grants 750,000 coins following the 50k handler's steps, with the 750k sprites as stream
	/// sources.
	/// </summary>
	public void on750kCoinPurcahse(PurchasableItem item)
	{
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 750000);
		
		UIControls controls = base.gameObject.GetComponent<UIControls>();
		if(controls.buyCashPanel.enabled == true)
		{
			ActivateCoinStream( cashBarCoin750kSprite.transform.position );
		}
		else
		{
			ActivateCoinStream( coin750kSprite.transform.position );
		}
		
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Coins", 750000 );
		SwrveMachine.singleton.SendIAPEvent( 1, 
		                                    SwrveResource.ITEM_ID_CAULDRON_OF_COINS, 
		                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
		                                    "USD");
		
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save();
		
		coinCashLabel.text = PlayerPrefs.GetInt("NumCoins").ToString();
		UpdateLabels();
		
		Unibiller.onPurchaseComplete -= on750kCoinPurcahse;
	}
	
	/// <summary>
	/// Adds coins from a non-purchase source: the grant is reported to analytics, synced to the
	/// cloud, saved and redrawn, but no sound, particles or IAP event are produced.
	/// </summary>
	public void AddCoins (int numCoins) {
		CloudAccess.SetInt ("NumCoins", PlayerPrefs.GetInt ("NumCoins") + numCoins);
		
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Coins", numCoins );
		
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save ();
		UpdateLabels ();
	}

	public void Buy5Hammers()
	{
		if ( bypassBilling )
		{
			on5HammerPurcahse(null);
			return;
		}
		
		paymentStatusUI.ShowProcessing();
		
		Unibiller.onPurchaseComplete += on5HammerPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_HANDFUL_OF_HAMMERS);
	}
	
	/// <summary>
	/// Grants 5 hammers and reports both the currency and the sale; only the hammer label is
	/// refreshed here, and no cloud sync or save is made.
	/// </summary>
	public void on5HammerPurcahse(PurchasableItem item)
	{
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") + 5);
		
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Hammers", 5 );
		SwrveMachine.singleton.SendIAPEvent( 1, 
		                                    SwrveResource.ITEM_ID_HANDFUL_OF_HAMMERS, 
		                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
		                                    "USD");
		
		hammerCashLabel.text = PlayerPrefs.GetInt("NumHammers").ToString();
		Debug.Log ("buy 5 hammers");
		
		Unibiller.onPurchaseComplete -= on5HammerPurcahse;
	}

	public void Buy25Hammers()
	{
		if ( bypassBilling )
		{
			on25HammerPurcahse(null);
			return;
		}
		
		paymentStatusUI.ShowProcessing();
		
		Unibiller.onPurchaseComplete += on25HammerPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_BOX_OF_HAMMERS);
	}
	
	/// <summary>
	/// Grants 25 hammers and then runs the full UpdateLabels refresh before unsubscribing.
	/// </summary>
	public void on25HammerPurcahse(PurchasableItem item)
	{
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") + 25);
		
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Hammers", 25 );
		SwrveMachine.singleton.SendIAPEvent( 1, 
		                                    SwrveResource.ITEM_ID_BOX_OF_HAMMERS, 
		                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
		                                    "USD");
		
		hammerCashLabel.text = PlayerPrefs.GetInt("NumHammers").ToString();
		UpdateLabels();
		Unibiller.onPurchaseComplete -= on25HammerPurcahse;
	}
	
	public void Buy100Hammers()
	{
		if ( bypassBilling )
		{
			on100HammerPurcahse(null);
			return;
		}
	
		paymentStatusUI.ShowProcessing();
		
		Unibiller.onPurchaseComplete += on100HammerPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_PILE_OF_HAMMERS);
	}
	
	/// <summary>
	/// Grants 100 hammers; unsubscribing happens before the label refresh in this handler.
	/// </summary>
	public void on100HammerPurcahse(PurchasableItem item)
	{
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") + 100);
		
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Hammers", 100 );
		SwrveMachine.singleton.SendIAPEvent( 1, 
		                                    SwrveResource.ITEM_ID_PILE_OF_HAMMERS, 
		                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
		                                    "USD");
		
		hammerCashLabel.text = PlayerPrefs.GetInt("NumHammers").ToString();
		Unibiller.onPurchaseComplete -= on100HammerPurcahse;
		UpdateLabels();
	}
	
	public void Buy250Hammers()
	{
		if ( bypassBilling )
		{
			on250HammerPurcahse(null);
			return;
		}
		
		paymentStatusUI.ShowProcessing();
		
		Unibiller.onPurchaseComplete += on250HammerPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_TRUCKLOAD_OF_HAMMERS);
	}
	
	/// <summary>
	/// Grants 250 hammers in the same order as the 100-hammer handler.
	/// </summary>
	public void on250HammerPurcahse(PurchasableItem item)
	{
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") + 250);
		
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Hammers", 250 );
		SwrveMachine.singleton.SendIAPEvent( 1, 
		                                    SwrveResource.ITEM_ID_TRUCKLOAD_OF_HAMMERS, 
		                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
		                                    "USD");
		
		hammerCashLabel.text = PlayerPrefs.GetInt("NumHammers").ToString();
		Unibiller.onPurchaseComplete -= on250HammerPurcahse;
		UpdateLabels();
	}
	
	public void BuyUltimateGeniusBundle()
	{
		if ( bypassBilling )
		{
			onBuyUltimateGeniusBundle(null);
			return;
		}
		
		paymentStatusUI.ShowProcessing();
		
		Unibiller.onPurchaseComplete += onBuyUltimateGeniusBundle;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_ULTIMATE_GENIUS_BUNDLE);
	}
	
	/// <summary>
	/// Grants both currencies in one purchase, 300 hammers and 1,000,000 coins, reporting each as
	/// given and sending one IAP event for the bundle. The cloud sync runs here, with no
	/// PlayerPrefs.Save call.
	/// </summary>
	public void onBuyUltimateGeniusBundle(PurchasableItem item)
	{
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") + 300);
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Hammers", 300 );
		hammerCashLabel.text = PlayerPrefs.GetInt("NumHammers").ToString();
		
		CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + 1000000);
		SwrveMachine.singleton.SendCurrencyGivenEvent( "Coins", 1000000 );
		SwrveMachine.singleton.SendIAPEvent( 1, 
		                                    SwrveResource.ITEM_ID_ULTIMATE_GENIUS_BUNDLE, 
		                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
		                                    "USD");
		
		CloudAccess.PrepareAndSendToCloud();
		
		coinCashLabel.text = PlayerPrefs.GetInt("NumCoins").ToString();
		Unibiller.onPurchaseComplete -= onBuyUltimateGeniusBundle;
		UpdateLabels();
	}
	
	/// <summary>
	/// Spends gloveChargePrice coins for one glove charge when the balance covers it; a balance
	/// exactly equal to the price is enough, so 850 coins at a price of 850 leaves 0. Otherwise the
	/// cash dialog opens.
	/// </summary>
	public void Buy1LavaBomb()
	{
		if (PlayerPrefs.GetInt ("NumCoins") >= gloveChargePrice) 
		{
			MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
			CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") - gloveChargePrice);
			
			SwrveMachine.singleton.SendPurchaseEvent( "consumable_power_glove", "Coins", gloveChargePrice, 1 );
			
			coinCashLabel.text = PlayerPrefs.GetInt ("NumCoins").ToString ();
			ParticlePlayer.instance.EmitParticles( "SU Coin 4x4 Burst Multi", 
			                                      powerGloveStoreButton.transform.position );
			
			CloudAccess.SetInt ("NumGloveBombs", PlayerPrefs.GetInt ("NumGloveBombs") + 1);
		} 
		else 
		{
			// UIControls is looked up by type name string here, which returns null if no component
			// of that name exists on this GameObject.
			UIControls controls = base.gameObject.GetComponent ("UIControls") as UIControls;
			controls.OpenCashDialog();
		}
		
		// Labels and badges are redrawn in both branches, so a failed buy still refreshes the
		// affordable badges.
		UpdateLabels ();
	}

	/// <summary>
	/// Spends headStartPrice coins for one head start; unlike the other coin-priced buys, it also
	/// syncs to the cloud and saves PlayerPrefs on success.
	/// </summary>
	public void Buy1HeadStart()
	{
		if (PlayerPrefs.GetInt ("NumCoins") >= headStartPrice) 
		{
			MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
			CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") - headStartPrice);
			
			SwrveMachine.singleton.SendPurchaseEvent( "consumable_head_start", "Coins", headStartPrice, 1 );
			
			coinCashLabel.text = PlayerPrefs.GetInt ("NumCoins").ToString ();
			ParticlePlayer.instance.EmitParticles( "SU Coin 4x4 Burst Multi", 
			                                      headStartStoreButton.transform.position );
			
			CloudAccess.SetInt ("NumHeadStarts", PlayerPrefs.GetInt ("NumHeadStarts") + 1);
			
			CloudAccess.PrepareAndSendToCloud();
			PlayerPrefs.Save();
		} 
		else 
		{
			UIControls controls = base.gameObject.GetComponent ("UIControls") as UIControls;
			controls.OpenCashDialog();
		}
		
		UpdateLabels ();
	}

	/// <summary>
	/// Spends add5MultiplierPrice coins for one multiplier; the coin label is not set directly here
	/// and is refreshed only by the final UpdateLabels call.
	/// </summary>
	public void Buy1Add5Multiplier()
	{
		if (PlayerPrefs.GetInt ("NumCoins") >= add5MultiplierPrice) 
		{
			MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
			CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") - add5MultiplierPrice);
			
			SwrveMachine.singleton.SendPurchaseEvent( "consumable_5x_multiplier", "Coins", add5MultiplierPrice, 1 );
			ParticlePlayer.instance.EmitParticles( "SU Coin 4x4 Burst Multi", 
			                                      multiplierStoreButton.transform.position );
			
			CloudAccess.SetInt ("NumAdd5Multiplier", PlayerPrefs.GetInt ("NumAdd5Multiplier") + 1);
		} 
		else 
		{
			UIControls controls = base.gameObject.GetComponent ("UIControls") as UIControls;
			controls.OpenCashDialog();
		}
		
		UpdateLabels ();
	}
	
	/// <summary>
	/// Redraws every count label from PlayerPrefs, asks the plugin and theme managers to re-check
	/// their own badges, then checks the store badges against the same coin count.
	/// </summary>
	public void UpdateLabels()
	{
		int NumCoins = PlayerPrefs.GetInt("NumCoins");
		coinCashLabel.text = NumCoins.ToString();
		// Forces the label to rebuild its text straight away instead of waiting for the next NGUI
		// update.
		coinCashLabel.UpdateNGUIText();
		hammerCashLabel.text = PlayerPrefs.GetInt("NumHammers").ToString();
		add5MultiplierLabel.text = PlayerPrefs.GetInt("NumAdd5Multiplier").ToString();
		gloveChargeWidgetCountLabel.text = PlayerPrefs.GetInt("NumGloveBombs").ToString();
		gloveChargeStoreCountLabel.text = PlayerPrefs.GetInt("NumGloveBombs").ToString();
		headStartCountLabel.text = PlayerPrefs.GetInt("NumHeadStarts").ToString();
		
		pluginMan.checkAffordableBadges();
		themeMan.checkAffordableBadges();
		
		checkStoreAffordableBadges(NumCoins);
	}
	
	/// <summary>
	/// Shows a badge when numCoins is at least that item's price and hides it otherwise; for
	/// example, with a glove price of 850, 849 coins hide both glove badges and 850 shows them. The
	/// upgrade dot rows do their own check first.
	/// </summary>
	public void checkStoreAffordableBadges(int numCoins)
	{
		rebotSpeedUpgradeDots.checkAffordableBadge();
		rebotCapacityUpgradeDots.checkAffordableBadge();
	
		if(numCoins >= gloveChargePrice)
		{
			NGUITools.SetActive(gloveChargeAffordableBadge.gameObject, true);
			NGUITools.SetActive(gloveChargeAffordableBadge2.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(gloveChargeAffordableBadge.gameObject, false);
			NGUITools.SetActive(gloveChargeAffordableBadge2.gameObject, false);
		}
		
		if(numCoins >= headStartPrice)
		{
			NGUITools.SetActive(headStartAffordableBadge.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(headStartAffordableBadge.gameObject, false);
		}
		
		if(numCoins >= add5MultiplierPrice)
		{
			NGUITools.SetActive(add5multiplierAffordableBadge.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(add5multiplierAffordableBadge.gameObject, false);
		}
	}
	
	/// <summary>
	/// The coin duplicator has no bypassBilling branch, so it always goes through the store.
	/// </summary>
	public void BuyCoinDuplicator()
	{
		paymentStatusUI.ShowProcessing();
		
		Unibiller.onPurchaseComplete += onCoinDuplicatorPurcahse;
		UnibillHelper.singleton.PurchaseItem(SwrveResource.IAP_COIN_DUPLICATOR);
	}
	
	/// <summary>
	/// Marks the duplicator as owned if the flag is missing or 0; an already-set flag only logs.
	/// The same handler is reused for restored purchases, where item is null and the IAP event is
	/// skipped.
	/// </summary>
	public void onCoinDuplicatorPurcahse(PurchasableItem item)
	{
		if ( PlayerPrefs.HasKey("CoinDuplicatorPurchased") )
		{
			if ( PlayerPrefs.GetInt("CoinDuplicatorPurchased") == 0 )
			{
				CloudAccess.SetInt("CoinDuplicatorPurchased", 1);
			}
			else
			{
				Debug.Log ("Coin duplicator already purchased.");
			}
		}
		else
		{
			CloudAccess.SetInt("CoinDuplicatorPurchased", 1);
		}
		
		MasterAudio.PlaySound( "HUD_Buy_Button_mhm" );
		
		if ( item != null )
		{
			SwrveMachine.singleton.SendIAPEvent( 1, 
			                                    SwrveResource.ITEM_ID_COIN_DUPLICATOR, 
			                                    Double.Parse( item.localizedPriceString, NumberStyles.Currency ), 
			                                    "USD");
		}
		
		coinDuplicatorStorePriceLabel.text = Language.Get("PURCHASED");
		// Here the button's enabled property is cleared, whereas Start sets isEnabled for an
		// already-owned duplicator.
		coinDuplicatorStoreButton.enabled = false;
		coinDuplicatorStoreButton.disabledColor = Color.green;
		coinDuplicatorStoreButton.UpdateColor(false, true);
		
		Unibiller.onPurchaseComplete -= onCoinDuplicatorPurcahse;
		
		// Tells the score UI to turn off its own coin duplicator buttons now that it is owned.
		scoreUI.deactivateCoinDuplicatorButtons();
	}
	
	/// <summary>
	/// Subscribes before calling restoreTransactions so the restore callback cannot be missed.
	/// </summary>
	public void RestorePurchases()
	{
		Unibiller.onTransactionsRestored += onRestorePurchases;
		
		paymentStatusUI.ShowProcessing();
		
		Unibiller.restoreTransactions();
	}
	
	/// <summary>
	/// Unsubscribes first so a later restore does not run this twice; the duplicator is granted
	/// only if the restore succeeded and the store reports at least one purchase of the duplicator
	/// product.
	/// </summary>
	public void onRestorePurchases(bool wasSuccessful)
	{
		Unibiller.onTransactionsRestored -= onRestorePurchases;
		
		if ( wasSuccessful &&
		   Unibiller.GetPurchaseCount("com.elrera.scrapsquad.coin_duplicator_a") > 0 )
		{
			onCoinDuplicatorPurcahse(null);
		}
		
	}
	
	/// <summary>
	/// Adds hammers, glove charges, head starts or multipliers from non-purchase sources; each of
	/// these four methods writes the new total, syncs to the cloud, saves and redraws, without any
	/// analytics event.
	/// </summary>
	public void AddHammers (int numHammersToAdd) {
		CloudAccess.SetInt ("NumHammers", PlayerPrefs.GetInt ("NumHammers") + numHammersToAdd);
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save ();
		UpdateLabels ();
	}

	public void AddGloves (int numGlovesToAdd) {
		CloudAccess.SetInt ("NumGloveBombs", PlayerPrefs.GetInt ("NumGloveBombs") + numGlovesToAdd);
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save ();
		UpdateLabels ();
	}

	public void AddHeadStarts (int numHeadStartsToAdd) {
		CloudAccess.SetInt ("NumHeadStarts", PlayerPrefs.GetInt ("NumHeadStarts") + numHeadStartsToAdd);
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save ();
		UpdateLabels ();
	}

	public void AddMultipliers (int numMultipliersToAdd) {
		CloudAccess.SetInt ("NumAdd5Multiplier", PlayerPrefs.GetInt ("NumAdd5Multiplier") + numMultipliersToAdd);
		CloudAccess.PrepareAndSendToCloud();
		PlayerPrefs.Save ();
		UpdateLabels ();
	}
}
