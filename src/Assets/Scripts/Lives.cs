/*
 * Tracks lives and ends a run. RemoveLife and the AddLife variants change the count and hearts,
 * and do nothing once the static isGameOver flag is set. EndGame saves score and play time to
 * PlayerPrefs, stats and analytics, then calls triggerTransitionToMainMenu. That sets isGameOver,
 * clears belt items and oil, and starts a one-second countdown. Update then waits for every robot
 * to finish its leave animation before loading scene 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lives : MonoBehaviour
{
	/// <summary>
	/// Static, so JunkControl and other scripts read the same flag; Start resets it for each new
	/// level.
	/// </summary>
	public static bool isGameOver = false;
	public int maxnumLives = 3;
	public int numOfLives = 3;
	Score score;
	public ConveyorBelt cb;
	public Mesh mesh;
	UIController hudController;
	public HeartControl heartControl;
	public JunkControl[] junkControls;

	/// <summary>
	/// Seconds left before Update may load the menu, set to 1 by triggerTransitionToMainMenu.
	/// </summary>
	public static float timeToMainMenu;
	
	void Start ()
	{
		score = Camera.main.GetComponent<Score>();
		cb = GameObject.Find ("ConveyorBelt").GetComponent<ConveyorBelt> ();
		hudController = GameObject.Find("HUD Panel").GetComponent<UIController> ();
		isGameOver = false;
	}
	
	void Update ()
	{
		if (isGameOver)
		{
			timeToMainMenu -= Time.deltaTime;
			if (timeToMainMenu <= 0)
			{
				// Returns and retries next frame if any robot is outside JumpOff or RollOff, or
				// inside one with normalizedTime below 1. An empty array loads at once.
				for (int i = 0; i < junkControls.Length; i++)
				{
					AnimatorStateInfo t = junkControls[i].RebotAnim.GetCurrentAnimatorStateInfo(0);
					if (t.IsName("Base Layer.JumpOff") || t.IsName("Base Layer.RollOff"))
					{
						if (t.normalizedTime < 1)
						{
							return;
						}
					}
					else
					{
						return;
					}
					
				}
				LoadScene.Load(1);
				isGameOver = false;
			}
		}
	}

	public void RemoveLife()
	{
		// The tutorial never costs lives.
		if (isGameOver || Generator.doingTutorial == true)
		{
			return;
		}
		numOfLives--;
		heartControl.updateHearts();
		MasterAudio.PlaySoundAndForget("Die_Heart_Break_mhm");
		cb.SetHalfSpeed();
		// Zero lives does not end the game here. Time is slowed almost to a stop while the
		// recovery dialog is open, and triggerTransitionToMainMenu later restores timeScale to 1.
		if (numOfLives <= 0)
		{
			Time.timeScale = .0000001f;
			hudController.OpenRecoveryDialog();
		}
	}

	public void AddLife()
	{
		if (isGameOver)
		{
			return;
		}
		if (numOfLives < maxnumLives)
		{
			numOfLives++;
			// Lifts a non-positive count to 1. For example, -2 becomes -1 after the increment and
			// is then set to 1.
			if (numOfLives <= 0)
			{
				numOfLives = 1;
				
			}
			heartControl.updateHearts();
		}
	}

	/// <summary>
	/// Same cap as AddLife, but animates a new heart from position instead of redrawing the row.
	/// </summary>
	public void AddLife(Vector3 position)
	{
		if (isGameOver)
		{
			return;
		}
		if (numOfLives < maxnumLives)
		{
			numOfLives ++;
			heartControl.addHeart(position);

		}
	}

	/// <summary>
	/// Raises both current and max with no upper cap.
	/// </summary>
	public void AddMaxLife (Vector3 position)
	{
		if (isGameOver)
		{
			return;
		}
		numOfLives ++;
		maxnumLives ++;
		heartControl.addHeart(position);
	}

	public void EndGame ()
	{
		if (isGameOver)
		{
			return;
		}
		StatTracking.AddStat("gameEnded");
		hudController.HideChargeBars();
		// Rounded up to whole seconds, e.g. 61.2 becomes 62.
		int playTime = Mathf.CeilToInt(Time.timeSinceLevelLoad);
		StatTracking.AddStat("PlayTime",playTime);
		int scoreEarned = score.GetCurrentScore();
		PlayerPrefs.SetInt("LastScoreEarned",scoreEarned);
		PlayerPrefs.SetInt("LastPlayTime", playTime);
		PlayerPrefs.SetFloat("LastConveyorBeltSpeed", cb.GetUnslowedSpeed());
		int highScore = PlayerPrefs.GetInt("HighScore");
		StatTracking.AddStat("Score",scoreEarned);
		// The previous best is read from PlayerPrefs, but a new best is written through
		// CloudAccess.
		if (scoreEarned > highScore)
		{
			CloudAccess.SetInt("HighScore", scoreEarned);
			SocialHelper socialHelper = GameObject.Find("Plugin Helper").GetComponent<SocialHelper>();
			if (socialHelper != null)
			{
				socialHelper.SetPlayerScore(scoreEarned);
			}
		}
		SwrveMachine swrveMachine = GameObject.Find("Plugin Helper").GetComponent<SwrveMachine>();
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("LastScoreEarned", scoreEarned.ToString());
		dict.Add("LastPlayTime", playTime.ToString());
		dict.Add("LastConveyorBeltSpeed", cb.GetUnslowedSpeed().ToString());
		swrveMachine.SendEventWithPayload(SwrveEvent.GAMEPLAY_FINISHED,dict);
		swrveMachine.SendGameplayEvents();
		AchievementCollection.Instance.UpdateAndSendProgress();
		// ReturnFromGame is read and cleared by MenuCameraMove to play the game-to-menu animation.
		PlayerPrefs.SetInt("ShowScoreScreen",1);
		PlayerPrefs.SetInt("ReturnFromGame",1);
		MasterAudio.PlaySound("Conveyor_End");
		MasterAudio.StopAllOfSound("Conveyor_Loop");
		triggerTransitionToMainMenu();
	}

	public static void triggerTransitionToMainMenu ()
	{
		Time.timeScale = 1;
		isGameOver = true;
		timeToMainMenu = 1;
		MasterAudio.PlaySoundAndForget("Objects_Vanish_With_Factory_Whistle_mhm");
		Generator gen = FindObjectOfType<Generator>();
		if (gen != null && gen.transform.childCount > 0)
		{
			// Children are gathered into an array first, then each is destroyed with a particle
			// burst at its position.
			Transform[] children = new Transform[gen.transform.childCount];
			int i = 0;

			foreach (Transform t in gen.transform)
			{
				children [i] = t;
				i++;
			}

			for (int j = 0; j < i; j++)
			{
				Destroy(children[j].gameObject);
				ParticlePlayer.instance.EmitParticles("CFXM_Plugin_Alch_item", children[j].transform.position);
			}
		}
		UIController hudController = GameObject.Find("HUD Panel").GetComponent<UIController>();
		hudController.recoveryPanel.gameObject.SetActive(false);
		Oil o = GameObject.FindObjectOfType<Oil>();
		if (o != null)
		{
			o.ClearOil();
		}
	}
}
