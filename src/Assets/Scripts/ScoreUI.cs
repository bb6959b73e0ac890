/*
 * Builds the end-of-game score screen. Start reads the last run's stats and score and computes the
 * coin reward, which is doubled by a purchased duplicator or by using up one owned rental. It then
 * credits the coins, may start a menu tutorial and clears the per-game stats. Update counts each
 * stat label up from zero in a fixed order, one at a time, sharing one timer through CalcValue.
 * LoadScores rebuilds the Facebook friend leaderboard rows under the table, and slideAway plays
 * the panel's exit tween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScoreUI : MonoBehaviour
{
	public UILabel lastScoreLabel;
	public UILabel highScoreLabel;
	public UILabel lastPlayTimeLabel;
	public UILabel lastBeltSpeedLabel;
	public UILabel coinsRewardedLabel;
	public StoreManager myStoreManager;
	public UILabel x2Label;
    public GameObject buyCoinDupButton;
    public GameObject requestCoinDupButton;
    public UILabel rentalsRemainingText;
    public GameObject connectToFacebook;
    public FriendRow[] currFriendRows;
    public FriendRow friendRowPrefab;
    private SocialHelper mySocialHelper;
    public UITable table;
	//stat label:
	public UILabel metalCountLabel;
	public UILabel paperCountLabel;
	public UILabel glassCountLabel;
	public UILabel plasticCountLabel;
	public UILabel coinCountLabel;

	public TweenPosition tweenPosition;
	private float secondsIn;
	public float transitionSeconds;
	public float pointToCoinConversionRate = 0.075f;
	//stat count:
	private int metalCount;
	private int paperCount;
	private int glassCount;
	private int plasticCount;
	private int coinCount;
	//Other:
	private int totalCount;
	private int totalCoinCount;
	private int metalTarget;
	private int paperTarget;
	private int glassTarget;
	private int plasticTarget;
	private int coinTarget;
	private int totalTarget;
	private int totalCoinTarget;

	void Start()
	{
		secondsIn = 0;
		//Final Score
		if (PlayerPrefs.HasKey("HighScore"))
		{
			highScoreLabel.text = PlayerPrefs.GetInt("HighScore").ToString("N0");
		}
		else
		{
			highScoreLabel.text = "0";
		}
		// Every count starts at zero so Update animates each stat from nothing up to its target.
		totalCoinCount = totalCount = coinCount = plasticCount = glassCount = paperCount = metalCount = 0;
		metalTarget = StatTracking.GetStat("GameMetalRecycle");
		paperTarget = StatTracking.GetStat("GamePaperRecycle");
		glassTarget = StatTracking.GetStat("GameGlassRecycle");
		plasticTarget = StatTracking.GetStat("GamePlasticRecycle");
		coinTarget = StatTracking.GetStat("GameCoinCollect");
		totalTarget = PlayerPrefs.GetInt("LastScoreEarned");
		//Time Played
		if (PlayerPrefs.HasKey("LastPlayTime"))
		{
			lastPlayTimeLabel.text = PlayerPrefs.GetInt("LastPlayTime") + " "+Language.Get("SECONDS");
		}
		else
		{
			lastPlayTimeLabel.text = "0 "+Language.Get("SECONDS");
		}
		//Conveyor belt speed attained
		if (PlayerPrefs.HasKey("LastConveyorBeltSpeed"))
		{
			float beltSpeed = PlayerPrefs.GetFloat("LastConveyorBeltSpeed");
			// Rounds to two decimals: 1.2345 becomes 123 hundredths and is shown as x1.23.
			beltSpeed = Mathf.RoundToInt(beltSpeed * 100) / 100f;
			lastBeltSpeedLabel.text = "x" + beltSpeed;
		}
		else
		{
			lastBeltSpeedLabel.text = "x1";
		}
		//Calculate Coins to award player
		bool coinDupHasRentalsLeft = false;
		// A rental is used up here before the reward is worked out, and numOwnedDupes then holds
		// the number left for the rentals text.
		int numOwnedDupes = PlayerPrefs.GetInt("NumOwnedCoinDupes", 0);
        if(numOwnedDupes > 0)
        {
            coinDupHasRentalsLeft = true;
            numOwnedDupes--;
            CloudAccess.SetInt("NumOwnedCoinDupes", numOwnedDupes);
        }

		// Score times the rate times the remote percentage, rounded, plus coins picked up. For
		// example, 10,000 points at 0.075 with a percentage of 1 gives 750; adding 20 collected
		// coins gives 770, or 1,540 when doubled.
		int coinsToGive = Mathf.RoundToInt(PlayerPrefs.GetInt("LastScoreEarned") * pointToCoinConversionRate*SwrveResource.COIN_CONVERSION_PERCENTAGE) + StatTracking.GetStat("GameCoinCollect");
        //check if coin duplicator has been purchased for this game
        if (PlayerPrefs.GetInt("CoinDuplicatorPurchased") == 1)
        {
            coinsToGive *= 2;
			// A purchased duplicator hides both duplicator buttons, while a rental doubles the
			// coins but leaves the buttons shown.
			x2Label.alpha = 1;
            //hide buttons
            buyCoinDupButton.SetActive(false);
            requestCoinDupButton.SetActive(false);
        }
		else if(coinDupHasRentalsLeft){
			coinsToGive *= 2;
			x2Label.alpha = 1;
			buyCoinDupButton.SetActive(true);
			requestCoinDupButton.SetActive(true);
		}
        else
        {
			x2Label.alpha = 0;
            buyCoinDupButton.SetActive(true);
            requestCoinDupButton.SetActive(true);
		}
		//Display text about coin dup rentals:
		string rentalTextString = Language.Get("X_COIN_DUPLICATOR_RENTALS");
		// Exactly one rental left uses the singular string; any other count, zero included, fills
		// {X} in the plural string.
		if(numOwnedDupes == 1){
			//Singular text for 1 rental
			rentalTextString = Language.Get("ONE_COIN_DUPLICATOR_RENTAL");
		}
		else{
			//Plural text for > 1 rentals
			rentalTextString = rentalTextString.Replace("{X}", ""+numOwnedDupes);
		}
		rentalsRemainingText.text = rentalTextString;
		// The tally target is the final, possibly doubled, reward, so the count-up ends on the
		// amount actually credited.
		totalCoinTarget = coinsToGive;
		myStoreManager.AddCoins(coinsToGive);
		//Tutorial controls - Basically: first time playing, give coins & avoid conflict between add coins and tutorial completion tracker
		if( (PlayerPrefs.GetInt( "RobotCapacityLevel", 0 )<=0)  && PlayerPrefs.GetInt( "RobotCapacityLevel", 0 ) <= 0 ){
			if( PlayerPrefs.GetInt( "AddedCoins", 0 ) == 0 ){
				MenuTutorialManager.StartRebotUpgradeTutorial();
			}
		}
		else if( PlayerPrefs.GetInt( "AlchemyIsUnlocked", 0 ) == 0 && PlayerPrefs.GetInt( "NumCoins", 0 ) > 800 ){
			MenuTutorialManager.StartPurchaseActivePluginTutorial();
		}

		// Runs last, after every game stat this screen needs has been copied into its targets.
		StatTracking.JustClearGameStats ();
    }
    
    void Update()
    {
		//Increment count of recycled items
		if(metalCount < metalTarget){
			metalCountLabel.text = CalcValue(metalTarget, ref metalCount).ToString("N0");
			MasterAudio.PlaySound("HUD_ScoreScreenTally_mhm", 1);
		}
		else if(paperCount < paperTarget){
			paperCountLabel.text = CalcValue(paperTarget, ref paperCount).ToString("N0");
			MasterAudio.PlaySound("HUD_ScoreScreenTally_mhm", 1);
		}
		else if(glassCount < glassTarget){
			glassCountLabel.text = CalcValue(glassTarget, ref glassCount).ToString("N0");
			MasterAudio.PlaySound("HUD_ScoreScreenTally_mhm", 1);
		}
		else if(plasticCount < plasticTarget){
			plasticCountLabel.text = CalcValue(plasticTarget, ref plasticCount).ToString("N0");
			MasterAudio.PlaySound("HUD_ScoreScreenTally_mhm", 1);
		}
		else if(coinCount < coinTarget){
			coinCountLabel.text = CalcValue(coinTarget, ref coinCount).ToString("N0");
			MasterAudio.PlaySound("HUD_ScoreScreenTally_mhm", 1);
		}
		else if(totalCount < totalTarget){
			lastScoreLabel.text = CalcValue(totalTarget, ref totalCount).ToString("N0");
			MasterAudio.PlaySound("HUD_ScoreScreenTally_mhm", 1);
		}
		else if(totalCoinCount < totalCoinTarget){
			coinsRewardedLabel.text = CalcValue(totalCoinTarget, ref totalCoinCount).ToString("N0");
			MasterAudio.PlaySound("HUD_ScoreScreenTally_mhm", 1);
		}
    }

	/// <summary>
	/// Returns the part of targetValue matching how far secondsIn is into transitionSeconds and
	/// writes it to count. Once the time is reached, it returns the exact target and resets
	/// secondsIn, so the next tally gets its own full transition. For example, with 2 transition
	/// seconds, 0.5 seconds in and a target of 400 gives 100.
	/// </summary>
	private int CalcValue(int targetValue, ref int count){
		int val = -1;
		secondsIn += Time.deltaTime;
		if (secondsIn < transitionSeconds)
		{
			val = (int)((secondsIn / transitionSeconds) * targetValue);
			count = val;
		}
		else
		{   //If we are slow, we should make sure we end at the right time
			val = targetValue;
			secondsIn = 0;
			count = targetValue;
		}
		return val;
	}

    public void deactivateCoinDuplicatorButtons()
    {
        buyCoinDupButton.SetActive(false);
        requestCoinDupButton.SetActive(false);
    }

    public void LoadScores()
    {
		Debug.Log( "In Score UI LoadScores()" );
        //REMOVE CURRENT ROWS FOR THAT SCREEN
        if(currFriendRows != null && currFriendRows.Length > 0)
        {
            for(int i = 0; i < currFriendRows.Length; i++)
            {
                if(currFriendRows[i] != null)
                {
                    Destroy(currFriendRows[i].gameObject);
                }
            }
        }
        //Get the existing social Helper if mySocialHelper is null
        if(mySocialHelper == null)
        {
            mySocialHelper = GetSocialHelper();
			Debug.Log("getting social helper in LoadScores()");
        }
        if (FB.IsLoggedIn)
        {
            NGUITools.SetActive (connectToFacebook, false);
            List<FriendScore> scores = new List<FriendScore>();

            if (mySocialHelper != null)
            {
                scores = mySocialHelper.GetFriendScores(true);
            }
            else
            {
                Debug.Log("MY SOCIAL HELPER IS NULL");
            }
            //Generate a row for each friend-score available
            if (scores != null)
            {
                // The array is sized to the score list and filled in order, so it holds just the
                // rows made here for the next reload to remove.
                currFriendRows = new FriendRow[scores.Count];
                int count = 0;
                foreach(var score in scores)
                {
					Debug.Log( "There are scores in LoadScores()" );
                    FriendRow newRow = NGUITools.AddChild(table.gameObject, friendRowPrefab.gameObject).GetComponent<FriendRow>();
                    newRow.name.text = score.name;
                    newRow.score.text = score.score.ToString("N0");
                    Debug.Log("Score ID: " + score.id);
                    newRow.profilePicTexture.mainTexture = mySocialHelper.GetFriendImageFromID(score.id);
                    newRow.SetSocialNetworkTypeAndUpdateSocialNetworkIcon(score.type);
                    currFriendRows[count] = newRow;
                    count++;
                }
            }
            //Realign the attack scores table
            table.Reposition();
        }
        else
        {
			//There should be a message alerting the user that they can login to our Facebook page
            NGUITools.SetActive(connectToFacebook, true);
        }
    }

    public SocialHelper GetSocialHelper(){
        Debug.Log("GetSocialHelper Called");
        SocialHelper socialHelper;
        try
        {
            // With no Plugin Helper object, Find returns null and GetComponent on it throws
            // NullReferenceException, which is caught so the method returns null.
            socialHelper = GameObject.Find("Plugin Helper").GetComponent<SocialHelper>();
        }
        catch (NullReferenceException)
        {
            Debug.Log("Null reference finding Plugin Helper in Inbox");
            socialHelper = null;
        }
        return socialHelper;
    }  

	public void slideAway(){
		tweenPosition.PlayForward ();
	}

}
