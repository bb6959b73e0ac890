/*
 * Runs the revive countdown after a loss. Once the arm tween's opening duration has passed, a
 * needle sweeps from 0 to -320 degrees as real seconds run out. Recover spends hammers, restores a
 * life, and clears non-collectible items from the generator and any oil; the hammer price doubles
 * on each revive. When time runs out, the arm tween plays back and its finish callback ends the
 * game. The countdown pauses while the game is paused or the hammer shop panel is open.
 */
using UnityEngine;

public class Recovery : MonoBehaviour
{
	public UIWidget needlePivot;
	public UILabel hammerCostLabel;
	public float secondsVisible;
	public UIController hudController;
	public TweenRotation armRotationTween;
	public UILabel hammerInventoryCountLabel;
	private Lives myLives;
	private float fullTime;

	private float openTimeStamp;
	private float startDelay;
	private int costToRevive = 1;

	void Start()
	{
		Debug.Log("starting with "+secondsVisible+" seconds");
		myLives = GameObject.Find("Main Camera").GetComponent<Lives>();
		fullTime = secondsVisible;
		hammerCostLabel.text = costToRevive + "";
        startDelay = armRotationTween.duration;

	}

	void OnEnable()
	{
		armRotationTween.PlayForward();
	}

	void Update()
	{
		hammerInventoryCountLabel.text = PlayerPrefs.GetInt("NumHammers", 0)+"";
		if( Time.timeScale <= 0 ){
			return;
		}
		
		if(hudController.buyHammersPanel.gameObject.activeSelf){
			return;
		}


		// Dividing by timeScale gives real seconds even when the game runs slowed, and the check
		// above keeps timeScale above zero here; frames longer than five seconds are skipped so a
		// long stall doesn't use up the timer.
		float dt = Time.deltaTime / Time.timeScale;
		if( dt > 5 ){
			return;
		}

		secondsVisible -= dt;
        startDelay -= dt;

        if (startDelay <= 0)
        {
            if (secondsVisible > 0)
            {
                // Full time gives 0 degrees and none left gives -320; for example, 3 of 6 seconds
                // left gives -160.
                float angle = -320f + (secondsVisible / fullTime * 320f);
                Debug.Log("Rotating: " + angle);

                needlePivot.transform.eulerAngles = new Vector3(0, 0, angle);
            }
            else
            {
                Time.timeScale = 1;
                MasterAudio.StopAllOfSound("StopWatch_CountDown_Loop_mhm");
                // When the reverse playback finishes, the tween calls the named method on this
                // object, which ends the game.
                armRotationTween.eventReceiver = gameObject;
                armRotationTween.callWhenFinished = "disableRecoveryAndEndGame";
                armRotationTween.PlayReverse();
            }
        }
	}

	public void SkipTime(){
		secondsVisible -= 0.2f*fullTime;
	}


	public void disableRecoveryAndEndGame(){
		Debug.Log("DISABLE RECOVERY");
		armRotationTween.callWhenFinished = null;
		myLives.EndGame();
		gameObject.SetActive(false);
	}

	public void disableRecovery()
	{
		armRotationTween.callWhenFinished = null;
		gameObject.SetActive(false);
	}



	public void Recover()
	{
		if( Time.timeScale <= 0 ){
			return;
		}
        if (PlayerPrefs.GetInt("NumHammers") < costToRevive)
        {
            hudController.OpenBuyHammersPanel();
        }
        else
        {
            secondsVisible = fullTime;

            CloudAccess.SetInt("NumHammers", PlayerPrefs.GetInt("NumHammers") - costToRevive);
            PlayerPrefs.Save();

			// The assignment doubles the cost before it is shown, so later revives cost 2, then 4,
			// then 8.
			hammerCostLabel.text = "" + (costToRevive = (2 * costToRevive));
			
			hudController.UpdateHammerLabel();

            armRotationTween.eventReceiver = gameObject;
            armRotationTween.callWhenFinished = "disableRecovery";
            armRotationTween.PlayReverse();
            Time.timeScale = 1;
            myLives.AddLife();
            Generator myGenerator = FindObjectOfType<Generator>();
            if (myGenerator != null && myGenerator.transform.childCount > 0 )
            {
                // Children are gathered first and destroyed after the loop rather than while
                // walking the transform; coins, mystery boxes, safes and daily challenges are
                // skipped and kept.
                Transform[] children = new Transform[myGenerator.transform.childCount];
                int childCount = 0;
                foreach (Transform child in myGenerator.transform)
                {
                    if (child.tag == "MysteryBox" ||
                        child.tag == "Coin" ||
                        child.tag == "Safe" ||
                        child.tag == "DailyChallenge")
                        continue;

                    children[childCount] = child;
                    childCount++;
                }

                for (int i = 0; i < childCount; i++)
                {
                    Destroy(children[i].gameObject);
                    ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Alch_item", children[i].transform.position);
                }
            }

            Oil myOil = FindObjectOfType<Oil>();
            if (myOil != null)
            {
                myOil.ClearOil();
            }
        }
	}
}
