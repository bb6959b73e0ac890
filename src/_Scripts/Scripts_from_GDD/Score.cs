using UnityEngine;

public class Score : MonoBehaviour {
	public float multiplier = 1;
	/// <summary>
	/// The cap applies only in addToMultiplier; SetPlus5 and the saved base multiplier are not
	/// clamped.
	/// </summary>
	private const float maxMultiplier = 10;
	public float maxTextScale = 2;
	public TextMesh scoreText;
	public TextMesh multiplierText;

	public UISprite multiplierProgress;
	public UILabel nguiMultiplierLabel;
	
	private int currentScore = 0;
	private Vector3 originalScale;

	private bool doubleMultiplier = false;
	private float doubleMultiplierValue;

	private float currentMultLabelSizeScale = 1;
	private float maxMultLabelSizeScale = 1.5f;
	private float minMultLabelSizeScale = 1.05f;
	private float multScaleRate = 2f;
	private bool multScaleGoingUp = true;
	
	private float doubleTimer;
	
	private float percToNextMultiplierChange = 0;
	private float percProgressDisplayVal = 0;

	public static int numCoinsEarned = 0;

	// Use this for initialization
	void Start () {
		originalScale = scoreText.transform.localScale;
		// Each game starts from the saved base multiplier, or 1 if none is saved.
		multiplier = PlayerPrefs.GetFloat("BaseMultiplier", 1);

		//keep track of each time we play
		numCoinsEarned = 0;
		
		//make sure everything is correct
		UpdateTextAndMultiplier();
	}
	
	// Update is called once per frame
	void Update () {
		// When the target falls because a new tenth has begun, the bar restarts from empty instead
		// of sliding back.
		if(percProgressDisplayVal > percToNextMultiplierChange) {
			percProgressDisplayVal = 0;
		}
		// Closes half of the remaining gap each frame, e.g. from 0 toward 0.8 it shows 0.4, then
		// 0.6.
		percProgressDisplayVal = Mathf.Lerp(percProgressDisplayVal, percToNextMultiplierChange, .5f);
		multiplierProgress.fillAmount = percProgressDisplayVal;

		//do the double multiplier stuff
		if (doubleMultiplier) {
			doubleTimer -= Time.deltaTime;
			
			// On expiry, UpdateTextAndMultiplier resets the label to white at normal scale.
			if(doubleTimer <= 0) {
				doubleMultiplier = false;
				UpdateTextAndMultiplier();
			}
			
			updateMultiplierTextScale();
		}
		
		//move the score implosion text back toward its original scale
		scoreText.transform.localScale = Vector3.MoveTowards(scoreText.transform.localScale, originalScale, 2 * Time.deltaTime);
	}
	
	//add and refresh NOT dependent on the setrate tweener
	public void SetPlus5() {
		multiplier += 5;

		UpdateTextAndMultiplier();
	}
	
	//add and refresh dependent on the setrate tweener
	public void SetDoubleTime(float time) {
		// Doubles the multiplier for the given seconds; calling it again restarts the timer rather
		// than stacking.
		doubleMultiplier = true;
		doubleTimer = time;
		currentMultLabelSizeScale = 1;
		multScaleGoingUp = true;
		
		UpdateTextAndMultiplier();
	}
	
	public int AddScore(int points) {
		return AddScore(points, true);
	}
	
	public int AddScore(int points, bool useMultiplier) {
		//figure out the actual number of points we should get, given the multiplier
		int pointsWithMultiplier;
		
		if(useMultiplier) {
			float totalMultiplier = multiplier;
			
			//if we have the double multiplier going, x it by 2
			if(doubleMultiplier) {
				totalMultiplier *= 2;
			}
			
			// The stat gets only the whole part, e.g. 3.75 doubled is 7.5 and is stored as 7.
			StatTracking.SetStat("UseMultiplier", (int)System.Math.Floor((decimal)totalMultiplier));

			//add truncated number to the score
			float truncatedMultiplier = (float)(System.Math.Truncate((decimal)totalMultiplier * 10m) / 10m);
			// The multiplier is cut to one decimal before use, e.g. 2.57 becomes 2.5, so 100
			// points give 250; the int cast truncates toward zero.
			pointsWithMultiplier = (int)(points * truncatedMultiplier);
		} else {
			pointsWithMultiplier = points;
		}
		
		//points can be negative, so we need to take that into account when adding to the score here
		currentScore += pointsWithMultiplier;
		
		//if the score is negative, just say the pointswithmultiplier is equal
		if(currentScore < 0) {			
			// The score never goes below zero, and the returned amount shrinks to what was
			// actually taken: a score of 30 plus -50 returns -30.
			pointsWithMultiplier -= currentScore;
			currentScore = 0;
		}
		
		//increase the size of the notification, growing more with greater addition
		scoreText.transform.localScale += Vector3.one * (points / 1000f);
		
		// The scale grows by the raw points / 1000, e.g. 500 points adds 0.5, and is capped at
		// maxTextScale on every axis.
		if(scoreText.transform.localScale.x > maxTextScale) {
			scoreText.transform.localScale = Vector3.one * maxTextScale;
		}
		
		//add the points to the score and multiplier, and display it in the gui
		UpdateTextAndMultiplier();
		
		//send out the number of points we got, so people can tweak their coin or other counts accordingly
		return (pointsWithMultiplier);
	}
	
	public int GetCurrentScore() {
		return currentScore;
	}

  public void KillScore() {
    currentScore = 0;

    UpdateTextAndMultiplier();
  }
	
	//public so achievements and other things can affect it directly
	public void addToMultiplier(float amountToAdd) {
		multiplier += amountToAdd;
		// Clamps at 10, e.g. 9.5 plus 1 gives 10.
		if (multiplier > maxMultiplier) {
			multiplier = maxMultiplier;
		}
		
		UpdateTextAndMultiplier();
	}
	
	public void updateMultiplierTextScale() {
		if(doubleMultiplier) {
			nguiMultiplierLabel.color = new Color(1.0f, 200.0f/255.0f, 2.0f/255.0f);
			
			//double x logic
			if(multScaleGoingUp) {
				currentMultLabelSizeScale += Time.deltaTime * multScaleRate;
				
				// While double time is active, the label pulses between about 1.05 and 1.5 at 2
				// units per second. The bounds are checked after each step, so the scale can
				// overshoot slightly.
				if(currentMultLabelSizeScale >= maxMultLabelSizeScale) {
					multScaleGoingUp = false;
				}
			} else {
				currentMultLabelSizeScale -= Time.deltaTime * multScaleRate;
				
				if(currentMultLabelSizeScale <= minMultLabelSizeScale) {
					multScaleGoingUp = true;
				}
			}
			
			nguiMultiplierLabel.transform.localScale = Vector3.one * currentMultLabelSizeScale;
		} else {
			nguiMultiplierLabel.color = Color.white;
			nguiMultiplierLabel.transform.localScale = Vector3.one;
		}
	}
	
	private void UpdateTextAndMultiplier() {
		scoreText.text = "" + currentScore;
		
		//beef up the multiplier if we're on double points
		float totalMultiplier = multiplier;
		
		// Outside double time the label style is reset here; during double time,
		// updateMultiplierTextScale sets it every frame.
		if(doubleMultiplier) {
			totalMultiplier = multiplier * 2;
		} else {
			nguiMultiplierLabel.color = Color.white;
			nguiMultiplierLabel.transform.localScale = Vector3.one;
		}
		
		//only display numbers with 1 decimal place
		float truncatedMultiplier = (float)(System.Math.Truncate((decimal)totalMultiplier * 10m) / 10m);	
		// Progress toward the next tenth is the dropped remainder over 0.1, e.g. 2.57 shows x2.5
		// with 0.7 progress.
		nguiMultiplierLabel.text = "x" + truncatedMultiplier.ToString();
		
		//figure out how far we are though the current multiplier progress amount	
		percToNextMultiplierChange = (totalMultiplier - truncatedMultiplier) / 0.1f;
	}
}
