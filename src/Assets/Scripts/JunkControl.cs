/*
 * Runs a junk-collecting robot that fills up, leaves when full and comes back empty, with sounds
 * timed to its animations. Start reads the saved capacity and speed upgrade levels to pick the
 * capacity, body, wheel and leave multiplier from upgrades. AddJunk raises the fill fraction and
 * calls SendBinAway once full. SendBinAway sets an animator leave flag and a return countdown, and
 * Update counts it down before calling ClearAndMoveBack. Update also drives the away-timer sprite
 * and toggles the collider by animator state. On game over it sends the robot away with no timer
 * UI.
 */
using System;
using UnityEngine;

public class JunkControl : MonoBehaviour
{
	[Serializable]
	public class RebotLevelInfo
	{
		public int capacity;
		public float leaveSpeed;
		public GameObject body;
		public GameObject wheel;
	}

	/// <summary>
	/// Awake runs before Start, so the roll-in animation and its short guard timer begin as soon as
	/// the object exists.
	/// </summary>
	void Awake()
	{
		StartRollingIn();
	}

	public float minHeight = .4f;
	public float maxHeight = 1.8f;
	public float maxScale = 4.0f;
	public RebotLevelInfo[] upgrades;
	private int speedLevel;
	private int bodyLevel;
	private float leaveTimeMultiplier = 3;

	public BotScreenUI myBotScreenUI;
	public BinSuction bs;

	public Animator RebotAnim;
	public GameObject generatedCollider;

	/// <summary>
	/// Kept in the range 0 to 1 by the clamp in AddJunk.
	/// </summary>
	private float level = 0f; //0 = empty, 1 = full
	private bool sentAway = false;
	private float returnTimer;
	private GameObject myBody;

	private int myCapacity;
	private int numItemsFilled = 0;

	public GameObject awayTimerGroup;
	public UISprite awayTimerSprite;
	private float awayTime;
	private float awayTimer = 0;
	private TweenScale awayTween;
	private bool awayEnd = false;

	void Start ()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install uses upgrades[0].
		// Both saved levels index the same array, so it needs an entry for the highest level of
		// either.
		bodyLevel = PlayerPrefs.GetInt("RobotCapacityLevel");
		myCapacity = upgrades[bodyLevel].capacity;
		numItemsFilled = 0;
		myBody = upgrades[bodyLevel].body;
		myBody.SetActive(true);
		speedLevel = PlayerPrefs.GetInt("RobotSpeedLevel");
		// Seconds of absence added per unit of fill in SendBinAway.
		leaveTimeMultiplier = upgrades[speedLevel].leaveSpeed;
		upgrades[speedLevel].wheel.SetActive(true);
		awayTween = awayTimerGroup.GetComponent<TweenScale>();
		myBotScreenUI.SetLevel(0);
    }

    private bool startedRollingIn;

	// Update is called once per frame
	void Update ()
	{
		// Game over sends the robot away once, because sentAway then stays true. The return skips
		// the countdowns, the collider and the sound logic on every later frame.
		if (Lives.isGameOver)
		{
			NGUITools.SetActive(awayTimerGroup, false);
			awayEnd = false;
			if (!sentAway)
			{
				SendBinAway();
			}
			return;
		}

		// returnTimer is shared. Here it holds the 0.2 s guard from StartRollingIn, and nothing
		// else in Update runs until it expires.
		if (startedRollingIn)
		{
			returnTimer -= Time.deltaTime;
			if (returnTimer <= 0)
			{
				startedRollingIn = false;
			}
			return;
		}

		if (sentAway)
		{
			returnTimer -= Time.deltaTime;
			if (returnTimer <= 0f && !Lives.isGameOver)
			{
				ClearAndMoveBack();
			}
		}

		// awayTimer climbs from 0 toward awayTime, which is 2 s longer than the return countdown.
		// The tween is reversed one tween duration before the end, so the group has shrunk by the
		// time it is hidden. Example: full bin with multiplier 3 gives returnTimer 5 and awayTime
		// 7.
		if (awayTimer < awayTime)
		{
			awayTimer += Time.deltaTime;
			awayTimerSprite.fillAmount = awayTimer / awayTime;
			if (awayTimer >= awayTime - awayTween.duration && !awayEnd)
			{
				awayTween.PlayReverse();
				awayEnd = true;
			}
			if (awayTimer >= awayTime)
			{
				NGUITools.SetActive(awayTimerGroup, false);
				awayEnd = false;
			}
		}

		AnimatorStateInfo stateInfo = RebotAnim.GetCurrentAnimatorStateInfo(0);

		// The collider goes off while either leave flag is set, and comes back only once the
		// animator reaches Idle_01.
		if (RebotAnim.GetBool("JumpOff") || RebotAnim.GetBool("RollOff"))
		{
			generatedCollider.SetActive(false);
		}

		if (stateInfo.IsName("Base Layer.Idle_01"))
		{
			generatedCollider.SetActive(true);
		}
		else if (stateInfo.IsName("Base Layer.RollOnUp"))
		{
			if (stateInfo.normalizedTime > .68f)
			{
				MasterAudio.PlaySoundAndForget("Robot_Platform_Raise_mhm");
			}
			if (stateInfo.normalizedTime > .46f)
			{
				MasterAudio.PlaySoundAndForget("Robot_Servo_Turn_After_Retun_mhm");
			}
			if (stateInfo.normalizedTime > .01f)
			{
				if (speedLevel == 0 || speedLevel == 1)
				{
					MasterAudio.PlaySoundAndForget("Upper_Robot_Squeaky_Wheel_In_mhm");
				}
				else if (speedLevel == 2 || speedLevel == 3)
				{
					MasterAudio.PlaySoundAndForget("Robot_Motor_In_mhm");
				}
				else if (speedLevel == 4 || speedLevel == 5 || speedLevel == 6)
				{
					MasterAudio.PlaySoundAndForget("Robot_Lower_Jet_In_mhm");
				}
			}
		}
		else if (stateInfo.IsName("Base Layer.JumpOff"))
		{
			if (stateInfo.normalizedTime > .715f)
			{
				MasterAudio.PlaySoundAndForget("Robot_Platform_Lower_mhm");
			}
			if (stateInfo.normalizedTime > .67f)
			{
				MasterAudio.PlaySoundAndForget("Robot_Land_After_Jump_mhm");
			}
			if (stateInfo.normalizedTime > .1f)
			{
				MasterAudio.PlaySoundAndForget("Robot_Turn_JumpOff_Platform_mhm");
			}
			if (stateInfo.normalizedTime > .14f)
			{
				MasterAudio.PlaySoundAndForget("Robot_Servo_Turn_Before_Leaving_mhm");
			}
			if (speedLevel == 0 || speedLevel == 1)
			{
				if (stateInfo.normalizedTime > .96f)
				{
					MasterAudio.PlaySoundAndForget("Upper_Robot_Squeaky_Wheel_Away_mhm");
				}
			}
			else if (speedLevel == 2 || speedLevel == 3)
			{
				if (stateInfo.normalizedTime > .9f)
				{
					MasterAudio.PlaySoundAndForget("Robot_Motor_Away_mhm");
				}
			}
			else if (speedLevel == 4 || speedLevel == 5 || speedLevel == 6)
			{
				if (stateInfo.normalizedTime > .96f)
				{
					MasterAudio.PlaySoundAndForget("Robot_Upper_Jet_Away_mhm");
				}
			}
		}
		else if (stateInfo.IsName("Base Layer.RollOff"))
		{
			if (stateInfo.normalizedTime > .04f)
			{
				MasterAudio.PlaySoundAndForget("Robot_Servo_Turn_Before_Leaving_mhm");
			}
			if (speedLevel == 0 || speedLevel == 1)
			{
				if (stateInfo.normalizedTime > .01f)
				{
					MasterAudio.PlaySoundAndForget("Lower_Robot_Squeaky_Wheel_Away_mhm");
				}
			}
			else if (speedLevel == 2 || speedLevel == 3)
			{
				if (stateInfo.normalizedTime > .12f)
				{
					MasterAudio.PlaySoundAndForget("Robot_Motor_Away_mhm");
				}
			}
			else if (speedLevel == 4 || speedLevel == 5 || speedLevel == 6)
			{
				if (stateInfo.normalizedTime > .06f)
				{
					MasterAudio.PlaySoundAndForget("Robot_Lower_Jet_Away_mhm");
				}
			}
		}
		else if (stateInfo.IsName("Base Layer.RollOn"))
		{
			if (stateInfo.normalizedTime > .61f)
			{
				MasterAudio.PlaySoundAndForget("Robot_Servo_Turn_After_Retun_mhm");
			}
			if (stateInfo.normalizedTime > .01f)
			{
				if (speedLevel == 0 || speedLevel == 1)
				{
					MasterAudio.PlaySoundAndForget("Lower_Robot_Squeaky_Wheel_In_mhm");
				}
				else if (speedLevel == 2 || speedLevel == 3)
				{
					MasterAudio.PlaySoundAndForget("Robot_Motor_In_mhm");
				}
				else if (speedLevel == 4 || speedLevel == 5 || speedLevel == 6)
				{
					MasterAudio.PlaySoundAndForget("Robot_Lower_Jet_In_mhm");
				}
			}
		}
	}

	/// <summary>
	/// Fill fraction is items over capacity. For example, 3 items with capacity 4 gives 0.75, and 6
	/// items gives 1.5, clamped to 1. The !sentAway test stops a full robot from being sent twice.
	/// </summary>
	public void AddJunk (int itemCount)
	{
		numItemsFilled += itemCount;
		level = ((float) numItemsFilled / (float) myCapacity);
		if (level > 1)
		{
			level = 1;
		}
		myBotScreenUI.SetLevel(level);

		if (IsFull() && !sentAway)
		{
			// The Fill stat uses this object's tag, while SendBinAway's Empty stat uses the
			// parent's tag.
			StatTracking.AddStat(transform.tag + "Fill");
			StatTracking.AddStat("AnyFill");
			SendBinAway();
		}
	}

	/// <summary>
	/// A robot above y = 1 jumps off and a lower one rolls off. Suction is stopped so nothing is
	/// taken in while it is away.
	/// </summary>
	public void SendBinAway ()
	{
		StatTracking.AddStat(transform.parent.tag + "Empty");
		StatTracking.AddStat("AnyEmpty");
		bs.DisableSuction();
		if (transform.position.y > 1)
		{
			RebotAnim.SetBool("JumpOff", true);
		}
		else
		{
			RebotAnim.SetBool("RollOff", true);
		}
		sentAway = true;
		// Time away is 2 s plus fill times the multiplier. For example, half full with multiplier
		// 3 gives 3.5 s away and a 5.5 s timer display.
		awayTime = returnTimer = 2 + (level * leaveTimeMultiplier);
		awayTimer = 0;
		awayTime += 2;
		// The timer UI is shown only in normal play; Update hides it on game over.
		if (!Lives.isGameOver)
		{
			NGUITools.SetActive(awayTimerGroup, true);
			awayTween.ResetToBeginning();
			awayTween.PlayForward();
			awayTimerSprite.fillAmount = 0;
		}

	}

	/// <summary>
	/// Clearing both leave flags lets the animator leave the away states. Fill and display reset to
	/// 0 whether or not the robot was away.
	/// </summary>
	public void ClearAndMoveBack ()
	{
		if (sentAway)
		{
			sentAway = false;
			RebotAnim.SetBool("RollOff", false);
			RebotAnim.SetBool("JumpOff", false);
		}
		level = 0; 
		numItemsFilled = 0;
		myBotScreenUI.SetLevel(level);
	}

	/// <summary>
	/// Uses the same y &gt; 1 split as SendBinAway to choose the upper or lower entry animation.
	/// </summary>
	public void StartRollingIn()
	{
		startedRollingIn = true;
		bs.DisableSuction();
		if (transform.position.y > 1)
		{
			RebotAnim.Play(Animator.StringToHash("Base Layer.RollOnUp")); 
		}
		else
		{
			RebotAnim.Play(Animator.StringToHash("Base Layer.RollOn"));
		}
		returnTimer = .2f;
	}

	/// <summary>
	/// True once the clamped fill reaches 1.
	/// </summary>
	public bool IsFull()
	{
		if (level >= 1)
		{
			return true;
		}
		return false;
	}

	public bool IsEmpty()
	{
		if (level <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// myBody is assigned in Start, so this must not be called before Start has run.
	/// </summary>
	public bool isVisible()
	{
		return myBody.renderer.isVisible;
	}
}
