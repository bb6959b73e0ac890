/*
 * Manages the main-menu safe panel. Reset shows the info, open-safe or unlocked-safe widget
 * depending on the stored safe counts. OpenSafe spends a hammer, or opens the cash dialog when
 * there are none, and then OpenSafeWithoutHammers lowers the counts and draws a weighted random
 * prize. Prize weights start as fixed values in Start and are replaced by Swrve values once those
 * resources are gathered, with the weight total recomputed. StoreManager credits the prize, and
 * the reward widget shows it until PrizeCollectedContinue closes the dialog.
 */
using System;
using System.Collections;
using UnityEngine;

/* This class simply controls the UI for the
 * safe object, which can be found on the main menu..
 */
public class SafeUI : MonoBehaviour
{
	//Used for GUI
	public UIWidget openSafeWidget;
    public UIWidget safeInfoWidget;
    public UIWidget rewardWidget;
    public UIWidget unlockedSafeWidget;
    public UISprite rewardSprite;
    public UILabel rewardDescriptionLabel;

	//---Safe Loot Table:--
	// Prizes and the weights that affect probability
	// The sumOfWeights is the sum of all prize weights
	Hashtable prizeTable = new Hashtable();
	int sumOfWeights;
	//----------
	private UIControls uiControls;

	private StoreManager storeManager;

	void Start()
	{
		//Setup the prize table initially
		prizeTable ["CoinBag"] = 80;
		prizeTable ["GoldenHammer"] = 10;
		prizeTable ["Glove-Icon"] = 40;
		prizeTable ["HeadStart"] = 10;
		prizeTable ["+5Multiplier"] = 10;
        uiControls = GameObject.Find("MainMenuPanel").GetComponent<UIControls>();
        storeManager = GameObject.Find("MainMenuPanel").GetComponent<StoreManager>();

        //Calculate the sum of weights
        foreach(DictionaryEntry entry in prizeTable)
		{
            // sumOfWeights starts at zero, so this runs once from Start; the Swrve reset zeroes it
            // before summing again.
            sumOfWeights += ((int)entry.Value);
		}

        // Reset also reapplies the remote weights, so it has to run after the defaults and the
        // total are set.
        Reset();
    }

	public void ResetPrizeTableForSwrve(){
		if (SwrveResource.finishedGatheringResources) {
			prizeTable["CoinBag"] = SwrveResource.SAFE_COINBAG_WEIGHT;
			prizeTable["GoldenHammer"] = SwrveResource.SAFE_HAMMER_WEIGHT;
			prizeTable["Glove-Icon"] = SwrveResource.SAFE_GLOVE_WEIGHT;
			prizeTable["HeadStart"] = SwrveResource.SAFE_HEADSTART_WEIGHT;
			prizeTable["+5Multiplier"] = SwrveResource.SAFE_5XMULTIPLIER_WEIGHT;

			sumOfWeights = 0;
			foreach(DictionaryEntry entry in prizeTable)
			{
				sumOfWeights += ((int)entry.Value);
			}
		}
	}

	public void Reset()
	{
		// No safes shows the info widget; safes with none unlocked shows the open-safe widget;
		// otherwise the unlocked-safe widget is shown.
		if (PlayerPrefs.GetInt("NumSafes", 0) == 0)
		{
            NGUITools.SetActive(safeInfoWidget.gameObject, true);
            NGUITools.SetActive(openSafeWidget.gameObject, false);
            NGUITools.SetActive(rewardWidget.gameObject, false);
            NGUITools.SetActive(unlockedSafeWidget.gameObject, false);
        }
		else if (PlayerPrefs.GetInt ("NumUnlockedSafes", 0) <= 0) 
		{
            NGUITools.SetActive(safeInfoWidget.gameObject, false);
            NGUITools.SetActive(openSafeWidget.gameObject, true);
            NGUITools.SetActive(rewardWidget.gameObject, false);
            NGUITools.SetActive(unlockedSafeWidget.gameObject, false);
        }
		else
		{
            NGUITools.SetActive(safeInfoWidget.gameObject, false);
            NGUITools.SetActive(openSafeWidget.gameObject, false);
            NGUITools.SetActive(rewardWidget.gameObject, false);
            NGUITools.SetActive(unlockedSafeWidget.gameObject, true);
        }

		ResetPrizeTableForSwrve();
    }


	void Update()
	{
	}


    /* Spend a hammer to open this safe */
    public void OpenSafe(){
        if (PlayerPrefs.GetInt("NumHammers", 0) > 0)
        {
            CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") - 1);
            OpenSafeWithoutHammers();
        }
        else
        {
            GameObject.Find("MainMenuPanel").GetComponent<UIControls>().OpenCashDialog();
        }
	}

    public void OpenSafeWithoutHammers()
    {
        MasterAudio.PlaySoundAndForget("Safe_Open_mhm", 1, null, 0, null);
		SwrveMachine.singleton.SendEvent( SwrveEvent.TRIGGER_OPENED_SAFE );
        int numSafesRemaining = PlayerPrefs.GetInt("NumUnlockedSafes", 0);
        // The unlocked count is lowered only when above zero, so opening with none unlocked leaves
        // it at zero.
        if (numSafesRemaining > 0)
        {
            numSafesRemaining--;
            CloudAccess.SetInt("NumUnlockedSafes", numSafesRemaining);
        }

        NGUITools.SetActive(rewardWidget.gameObject, true);
        NGUITools.SetActive(openSafeWidget.gameObject, false);
        NGUITools.SetActive(unlockedSafeWidget.gameObject, false);
        StatTracking.AddStat("OpenSafe");

        CloudAccess.SetInt("NumSafes", PlayerPrefs.GetInt("NumSafes") - 1);
        PlayerPrefs.Save();

        storeManager.UpdateLabels();

        //Reset/Set-up GUI Buttons
        uiControls.UpdateSafeCount();

        //Pick a lucky prize
        int prize = UnityEngine.Random.Range(0, sumOfWeights);
        // Integer Random.Range excludes its upper bound, so the draw lies from 0 to sumOfWeights
        // minus 1. Weights are subtracted in turn, and the first entry that takes the draw below
        // zero wins. With the defaults, a draw of 85 passes an 80-weight entry with 5 left and
        // then lands in any next entry heavier than 5. Hashtable order is not insertion order, but
        // each key still gets a share equal to its weight.
        foreach (DictionaryEntry entry in prizeTable)
        {
            prize -= ((int)entry.Value);

            if (prize < 0)
            {
                Debug.Log("Prize won: " + entry.Key.ToString());

                switch (entry.Key.ToString())
                {
                    case "CoinBag":
                        // The maximum is excluded, so the coin prize runs from MIN to MAX minus
                        // one; the other prizes below are drawn the same way.
                        int coinPrize = UnityEngine.Random.Range(SwrveResource.SAFE_COINBAG_RANGE_MIN, SwrveResource.SAFE_COINBAG_RANGE_MAX);
						rewardDescriptionLabel.text = coinPrize + " " + Language.Get("COINS");
                        storeManager.AddCoins(coinPrize);
                        rewardSprite.spriteName = "item_coins3";
                        break;
                    case "GoldenHammer":
                        int hammerPrize = UnityEngine.Random.Range(SwrveResource.SAFE_HAMMER_RANGE_MIN, SwrveResource.SAFE_HAMMER_RANGE_MAX);
						rewardDescriptionLabel.text = hammerPrize + " " + Language.Get("HAMMERS"); 
                        storeManager.AddHammers(hammerPrize);

                        if( hammerPrize == 1 ){
                            rewardSprite.spriteName = "icon_hammer-(1)";
                        }
                        else if( hammerPrize == 2 ){
                            rewardSprite.spriteName = "icon_hammer-(1)";
                        }
                        else{
                            rewardSprite.spriteName = "icon_hammer-(1)";
                        }
                        break;
                    case "Glove-Icon":
                        int glovePrize = UnityEngine.Random.Range(SwrveResource.SAFE_GLOVE_RANGE_MIN, SwrveResource.SAFE_GLOVE_RANGE_MAX);
						rewardDescriptionLabel.text = glovePrize + " " + Language.Get("GLOVES");
                        storeManager.AddGloves(glovePrize);
                        rewardSprite.spriteName = "icon_glove";
                        break;
                    case "HeadStart":
                        int headStartPrize = UnityEngine.Random.Range(SwrveResource.SAFE_HEADSTART_RANGE_MIN, SwrveResource.SAFE_HEADSTART_RANGE_MAX);
						rewardDescriptionLabel.text = headStartPrize + " " + Language.Get("HEADSTART");
                        storeManager.AddHeadStarts(headStartPrize);
                        rewardSprite.spriteName = "button_headstart";
                        break;
                    case "+5Multiplier":
                        int plus5Prize = UnityEngine.Random.Range(SwrveResource.SAFE_5XMULTIPLIER_RANGE_MIN, SwrveResource.SAFE_5XMULTIPLIER_RANGE_MAX);
						rewardDescriptionLabel.text = plus5Prize + Language.Get( "PLUS_5_MULTIPLIER" );
                        storeManager.AddMultipliers(plus5Prize);
                        rewardSprite.spriteName = "button_plus5";    
                        break;
                    default:
                        break;
                }
                // Leaves the foreach once a prize is awarded, so each opening gives one prize.
                break;
            }
        }
    }

    public void PrizeCollectedContinue()
    {
		MasterAudio.PlaySoundAndForget("Safe_Claim_Reward_mhm", 1, null, 0, null);
		uiControls.CloseSafeDialog();
    }
}
