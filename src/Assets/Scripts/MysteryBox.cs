/*
 * A belt mystery box. At Start it either becomes the daily challenge object or draws one effect by
 * weight, destroying itself if the draw lands in the empty share. The drawn effect gets a HUD
 * icon, hidden until revealMe. While revealed, Update keeps the icon and text over the box.
 * ConveyorObjectDestroyed sends Activate to the drawn effect. SetSwrveData overwrites weights only
 * after the draw.
 */
using System;
using UnityEngine;

public class MysteryBox : MonoBehaviour {
	[Serializable]
	public class MysteryEffect
	{
		public GameObject effect;
		public int weight;
	}

	public MysteryEffect[] effects;
	public float emptyRatio = 1;
	public Camera UIcam, hudCam;
	public GameObject dailyChallengeObject;
	public int dailyChallengeAppearsOneOutOf = 2;

	public Transform iconPosTransform;

	public UIController uiController;
	public Material transparentMaterial;

	int pick;
	bool revealed = false;
	float timeToReveal = 0;
	GameObject revealText, revealIcon;

	GameObject myModel;

	// Use this for initialization
	void Start () {
		// Random.Range with ints excludes the upper bound, so this is a 1 in
		// dailyChallengeAppearsOneOutOf chance. It also needs badges remaining and no prize given
		// today.
		if ((UnityEngine.Random.Range(0,dailyChallengeAppearsOneOutOf) == 0)&&(PlayerPrefs.GetInt("DailyChallengeBadgesRemaining")>0) && PlayerPrefs.GetInt("DCPrizeGivenToday") != 1)
		{
			GameObject content = (GameObject) Instantiate(dailyChallengeObject, transform.position + Vector3.up * .5f, transform.rotation);
			content.transform.parent = transform.parent;
			DestroyImmediate(gameObject);
		}
		else
		{
			pick = PickEffect();
			// A result equal to effects.Length means the empty share was drawn.
			if (pick == effects.Length)
			{
				DestroyImmediate(gameObject);
				return;
			}

			revealText = transform.FindChild("RevealText").gameObject;
			revealIcon = NGUITools.AddChild(uiController.baseMBRevealIcon.transform.parent.gameObject,uiController.baseMBRevealIcon.gameObject);
			NGUITools.SetActive(revealIcon, revealed);
			revealIcon.transform.localScale = .3f * Vector3.one;

			switch (effects[pick].effect.name)
			{
			case "CoinRun":
				revealIcon.GetComponent<UISprite>().spriteName = "icon_coinrun";
				break;
			case "DoubleMultiplier":
				revealIcon.GetComponent<UISprite>().spriteName = "icon_2X";
				break;
			case "GloveBomb":
				revealIcon.GetComponent<UISprite>().spriteName = "Glove-Icon";
				break;
			case "GoldenHammer":
				revealIcon.GetComponent<UISprite>().spriteName = "icon_hammer";
				break;
			case "Heart":
				revealIcon.GetComponent<UISprite>().spriteName = "icon_heart";
				break;
			case "Ice":
				revealIcon.GetComponent<UISprite>().spriteName = "icon_icebomb";
				break;
			case "OilSpill":
				revealIcon.GetComponent<UISprite>().spriteName = "icon_oilbomb";
				break;
			}
		}

		SetSwrveData();
	}

	void SetSwrveData ()
	{
		foreach (MysteryEffect temp in effects)
		{
			switch (temp.effect.name)
			{
			case "CoinRun":
				temp.weight = SwrveResource.MYSTERY_BOX_WEIGHT_COIN_RUN;
				break;
			case "DoubleMultiplier":
				temp.weight = SwrveResource.MYSTERY_BOX_WEIGHT_DOUBLE_MULTIPLIER;
				break;
			case "GloveBomb":
				temp.weight = SwrveResource.MYSTERY_BOX_WEIGHT_POWER_GLOVE;
				break;
			case "GoldenHammer":
				temp.weight = SwrveResource.MYSTERY_BOX_WEIGHT_HAMMER;
				break;
			case "Heart":
				temp.weight = SwrveResource.MYSTERY_BOX_WEIGHT_HEART;
				break;
			case "Ice":
				temp.weight = SwrveResource.MYSTERY_BOX_WEIGHT_ICE;
				break;
			case "OilSpill":
				temp.weight = SwrveResource.MYSTERY_BOX_WEIGHT_OIL_SPILL;
				break;
			}
		}
		// PickEffect adds total times emptyRatio as an empty share, so a ratio of 1 makes half of
		// all draws empty.
		emptyRatio = SwrveResource.MYSTERY_BOX_PERCENTAGE * 2;
	}

	public void revealMe ()
	{
		revealed = true;
		NGUITools.SetActive(revealIcon, true);
		if (myModel != null)
		{
			MeshRenderer[] list = myModel.GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < list.Length; i++)
			{
				list[i].material = transparentMaterial;
			}
		}
	}

	public void revealMe (float _timeToReveal)
	{
		revealed = true;
		timeToReveal = _timeToReveal;
	}

	public bool isRevealed ()
	{
		return revealed;
	}

	public void AlterWeightByPercentage (string effectName, float percentage)
	{
		for (int i = 0; i < effects.Length; i++)
		{
			if (effects[i].effect.name == effectName)
			{
				// The cast truncates, e.g. weight 5 at 0.5 becomes 2.
				effects[i].weight = (int)(effects[i].weight * percentage);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Counts down a delayed reveal set by revealMe(float), then does the full reveal.
		if (timeToReveal > 0)
		{
			timeToReveal -= Time.deltaTime;
			if (timeToReveal <= 0)
			{
				revealMe ();
			}
		}
		if (revealed)
		{
			revealText.transform.position = UIcam.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position)).origin + new Vector3(0,0,.2f);
			revealIcon.transform.position = hudCam.ScreenPointToRay(Camera.main.WorldToScreenPoint(iconPosTransform.position)).origin + new Vector3(0,0,.2f);
		}
		revealText.GetComponent<TextMesh>().text = string.Empty;
	}

	public void ConveyorObjectDestroyed (Vector3 position)
	{
		StatTracking.AddStat("OpenMysteryBox");
		// DontRequireReceiver means no error if the effect object has no Activate. The box
		// position is sent rather than the argument.
		effects[pick].effect.SendMessage("Activate", transform.position, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Builds cumulative limits and maps one draw onto them. A Heart counts as weight 0 when lives
	/// are full. Example: weights 2 and 3 with emptyRatio 1 give limits 2 and 5 and a total of 10.
	/// Draws 0–1 give 0, 2–4 give 1, and 5–9 give nothing. If every weight is 0, the draw is 0, no
	/// limit exceeds it, and the box is empty.
	/// </summary>
	public int PickEffect ()
	{
		Lives temp = Camera.main.GetComponent<Lives>();
		bool doRemoveHeart = (temp.maxnumLives == temp.numOfLives);
		int[] limits = new int[effects.Length + 1];
		int total = 0;
		for (int i = 0; i < effects.Length; i ++)
		{
			if (doRemoveHeart && effects[i].effect.name == "Heart")
			{
				total += 0;
			}
			else
			{
				total += effects[i].weight;
			}
			limits[i] = total;
		}
		total = total + (int)(total * emptyRatio);
		limits[effects.Length] = total;

		int range = UnityEngine.Random.Range(0,total);
		int minLimit = 0;
		for (int i = 0; i < effects.Length; i++)
		{
			if (range >= minLimit && range < limits[i])
			{
				return i;
			}
			minLimit = limits[i];
		}
		return effects.Length;
	}

	void OnDestroy (){
		// The icon sits under the HUD parent, not the box, so it must be destroyed here.
		if( revealIcon != null )NGUITools.DestroyImmediate(revealIcon);
	}

	public void setModel(GameObject g){
		myModel = g;
	}
}
