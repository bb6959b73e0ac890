/*
 * Gathers grabbed conveyor items that share a tag into a combo, counts a point multiplier, and
 * scores, releases or discards the group when it reaches a bin. AddToCombo grows the list and the
 * count. ReadyToScore arms scoring for one bin and rebot, and ClearCombo then either scores and
 * destroys the items or only releases them. ClearComboNoPoints disarms scoring before clearing.
 * The tag, count, rare tally and ready flag are shared across these calls and reset at the end of
 * ClearCombo, while Update mirrors the score and shows the multiplier above the combo.
 */
using UnityEngine;

using System.Collections.Generic;

public class Combo : MonoBehaviour
{
    // Editing details
    public float chargeAmount = 5f;
    public TextMesh comboText;
    public Camera UIcam;
    public GameObject FloatingText;
    public ProgressBar chargeBar;
    public ParticleSystem destroyParticles;

    public AnimationCurve comboMultiplierCurve;
    public AnimationCurve numRecycleToIncreaseMultCurve;
    public float comboMultiplierMax;
    public float comboMultiplierMaxItems;

    private UILabel scoreLabel;

    // Game state variables
    private List<ConveyorObject> conveyorObjects = new List<ConveyorObject>();
    private bool readyToScore;
    private bool enteringCorrectBin;
    private Rebot activeRebot;
    private Score score;
    private Lives lives;
    private int countForPointMultiplier;
    private bool addToMultiplier;
    private int numRares;
    public ParticleSystem currentGrabParticles;
    GamePlayMilestone gameMilestones;

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.HasKey("ChargeFill"))
        {
            // A stored ChargeFill of 0.5 leaves the default 5 unchanged, and 1.0 doubles it to 10.
            chargeAmount *= PlayerPrefs.GetFloat("ChargeFill") * 2.0f;
        }
        score = Camera.main.GetComponent<Score>();
        scoreLabel = GameObject.Find("Score Label").GetComponent<UILabel>();
        scoreLabel.text = score.GetCurrentScore().ToString();
        lives = Camera.main.GetComponent<Lives>();
        gameMilestones = Camera.main.GetComponent<GamePlayMilestone>();
    }


    void Update()
    {
        scoreLabel.text = score.GetCurrentScore().ToString();
        if (countForPointMultiplier > 1)
        {
            comboText.text = "x" + countForPointMultiplier;
            // Projects the combo's world position to the screen through the main camera, then into
            // the UI camera's space, 2 units up and 0.25 along z. The label is shown only from x2
            // upward.
            comboText.transform.position = UIcam.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position)).origin + Vector3.up * 2.0f;
            comboText.transform.position += new Vector3(0f, 0f, 0.25f);
        }
        else
        {
            comboText.text = string.Empty;
        }
    }

    public bool ContainsObjects()
    {

        return conveyorObjects.Count > 0 ? true : false;
    }

    public void AddToCombo(ConveyorObject newCO)
    {
        if (newCO.objectType == ConveyorObject.CO_Type.Rare)
        {
            numRares++;
        } 
        // The combo takes the tag of the newest item. The flag turns on only when that tag
        // changes, so while it stays off, items whose tag already matches add nothing to the
        // count.
        if (this.tag != newCO.tag)
        {
            addToMultiplier = true;

            this.tag = newCO.tag;
        }
        conveyorObjects.Add(newCO);

        if (addToMultiplier)
        {
            countForPointMultiplier += newCO.pointMultiplier;
            // The count picks the clip variant, from P_02 up to P_08. Counts above 8 reuse P_08,
            // and a count of 1 plays no combo sound.
            if (countForPointMultiplier <= 8 && countForPointMultiplier >= 2)
            {
                string tempSound = "Combo Point PU MHM P_0" + countForPointMultiplier;
				MasterAudio.PlaySound("Combo_Point_PU", 1f, null, 0f, tempSound);
            }
            else if (countForPointMultiplier > 8)
            {
				MasterAudio.PlaySound("Combo_Point_PU", 1f, null, 0f, "Combo Point PU MHM P_08");
            }
        }

        switch (this.tag)
        {
            case "Glass":
				MasterAudio.PlaySound("Glass_Pickup");
                break;
            case "Metal":
				MasterAudio.PlaySound("Aluminum_Pickup");
                break;
            case "Paper":
				MasterAudio.PlaySound("Paper_Pickup");
                break;
            case "Plastic":
				MasterAudio.PlaySound("Plastic_Bottle_Pickup");
                break;
            case "Coin":
			MasterAudio.PlaySound("Coin_Collect_A");
                break;
        }

    }

    public void setParticles()
    {
        // Only one holding effect exists per combo. Its colour follows the tag, it falls back to
        // black for other tags, and it is parented so it follows the combo. ClearCombo stops it
        // and clears the field.
        if (currentGrabParticles != null)
            return;

        switch (this.tag)
        {
            case "Glass":
                currentGrabParticles = ParticlePlayer.instance.StartPlaying("CFXM_HoldingItemYellow", transform.position);
                break;
            case "Metal":
                currentGrabParticles = ParticlePlayer.instance.StartPlaying("CFXM_HoldingItemRed", transform.position);
                break;
            case "Paper":
                currentGrabParticles = ParticlePlayer.instance.StartPlaying("CFXM_HoldingItemBlue", transform.position);
                break;
            case "Plastic":
                currentGrabParticles = ParticlePlayer.instance.StartPlaying("CFXM_HoldingItemGreen", transform.position);
                break;
            default:
                currentGrabParticles = ParticlePlayer.instance.StartPlaying("CFXM_HoldingItemBlack", transform.position);
                break;
        }

        currentGrabParticles.transform.parent = transform;
    }

    public void BreakComboMultiplier()
    {
        countForPointMultiplier = 0;
        addToMultiplier = false;
    }

    public void ClearComboNoPoints(LayerMask itemMask)
    {
        // Trash Bin Dunked, means no points should be added
        readyToScore = false;
        // Clearing the ready flag first sends ClearCombo down its release-only path. The rebot is
        // then closed and forgotten.
        ClearCombo(itemMask);
        if (activeRebot != null)
        {
            activeRebot.closeMouth();
            activeRebot = null;
        }
    }

    //expects a proper call to the ReadytoScore function prior to calling.
    public void ClearCombo(LayerMask itemMask)
    {
        if (conveyorObjects.Count > 0)
        {
            if (currentGrabParticles != null)
            {
                ParticlePlayer.instance.StopPlaying(currentGrabParticles);
                currentGrabParticles = null;
            }
            // Only score the combo if Score = true
            if (readyToScore)
            {
                readyToScore = false;

                int pointsRecycled = 0;
                int totalScore = 0;
                // The bin's JunkControl is read from the first item before the loop destroys the
                // items, on the assumption that every item in the combo shares it.
                JunkControl tempjunk = conveyorObjects[0].junkControl;
                foreach (ConveyorObject co in conveyorObjects)
                {
                    if (co != null)
                    {
                        Destroy(co.gameObject);
                        totalScore += co.pointValue * co.pointMultiplier;
                        pointsRecycled += co.pointMultiplier;
                    }
                }
                if (enteringCorrectBin)
                {
                    StatTracking.AddStat("Recycled", pointsRecycled);
                    gameMilestones.CheckForMilestone(tempjunk);
                    tempjunk.AddJunk(pointsRecycled);    
                }
                if (countForPointMultiplier == 1)
                {
                    // A lone item does not count as a combo, so its count drops to 0 before the
                    // curve is applied.
                    BreakComboMultiplier();
                }

                // With comboMultiplierMaxItems 10 and a count of 5, normMult is 0.5. If the curve
                // gives 0.4 there and comboMultiplierMax is 3, the multiplier is 1 + 0.4 * 2 =
                // 1.8, so a total of 100 becomes 180. Counts above the item cap clamp to 1.
                float normMult = countForPointMultiplier > comboMultiplierMaxItems ? 1.0f : (float) countForPointMultiplier / comboMultiplierMaxItems;
                float curveMultiplier = 1.0f + comboMultiplierCurve.Evaluate(normMult) * (comboMultiplierMax - 1.0f);
                int finalScore = (int) (totalScore * curveMultiplier);




                string scoreText = string.Empty;

                if (enteringCorrectBin)
                {
                    if (Generator.doingTutorial)
                    {
                        PlayerPrefs.SetInt("Tutorial0", PlayerPrefs.GetInt("Tutorial0")+1);
                        if (countForPointMultiplier >= 3)
                        {
                            PlayerPrefs.SetInt("Tutorial1", PlayerPrefs.GetInt("Tutorial1")+1);
                        }
                    }
                    StatTracking.AddStat(this.tag + "Recycle", pointsRecycled);
                    if (numRares > 0)
                    {
                        StatTracking.AddStat("Rare" + this.tag + "Recycle", numRares);
                    }
                    StatTracking.SetStat(this.tag + "MaxCombo", countForPointMultiplier, true);
                    StatTracking.SetStat("AnyMaxCombo", countForPointMultiplier, true);
                    // activeRebot must already have been set by ReadyToScore, because it is used
                    // here without a null check.
                    activeRebot.closeMouth();
                    scoreText = "+" + score.AddScore(finalScore);
                    switch (this.tag)
                    {
                        case "Glass":
							MasterAudio.PlaySound("Glass_Dispose");
                            break;
                        case "Metal":
							MasterAudio.PlaySound("Aluminum_Dispose");
                            break;
                        case "Paper":
							MasterAudio.PlaySound("Paper_Dispose");
                            break;
                        case "Plastic":
							MasterAudio.PlaySound("Plastic_Bottle_Dispose");
                            break;
                    }
					MasterAudio.PlaySound("Bin_Dispose");
					MasterAudio.PlaySoundAndForget("Rebot_Beep_Eat_Good_mhm");

                   
                    // The charge grows by the combo count divided by the curve value at the
                    // score's current multiplier. For example, a count of 4 and a curve value of 8
                    // add 0.5.
                    float chargeAdd = (float)countForPointMultiplier / numRecycleToIncreaseMultCurve.Evaluate(score.multiplier);
                    score.addToMultiplier(chargeAdd );
                }
                else
                {
                    activeRebot.wrongBinEmote();
					MasterAudio.PlaySound("Bin_WrongBin");
					MasterAudio.PlaySoundAndForget("Rebot_Beep_Eat_Bad_mhm");
                    lives.RemoveLife();
                    ParticlePlayer.instance.EmitParticles("CFXM_BrokenHeart", activeRebot.transform.position + Vector3.up);

                }

                scoreLabel.text = score.GetCurrentScore().ToString();
                // The text is written onto the template before Instantiate, so the spawned copy
                // carries it.
                FloatingText.GetComponent<FloatingText>().SetText(scoreText);
                Instantiate(FloatingText, UIcam.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position)).origin + new Vector3(0f, 0f, .2f), Quaternion.identity);

                // The template is switched to play on awake and self-kill just long enough for the
                // clone to copy those settings, then switched back so the template stays inert.
                destroyParticles.playOnAwake = true;
                destroyParticles.GetComponent<KillParticle>().kill = true;
                Instantiate(destroyParticles, transform.position, Quaternion.identity);
                destroyParticles.GetComponent<KillParticle>().kill = false;

                destroyParticles.playOnAwake = false;
                countForPointMultiplier = 0;
                addToMultiplier = false;

            }
            // This runs whether or not scoring happened. Unscored items are handed back through
            // Release, and the list and rare tally start fresh for the next combo.
            BreakComboMultiplier();
            foreach (ConveyorObject co in conveyorObjects)
            {
                if (co != null)
                {
                    co.Release(itemMask);
                }
            }
            conveyorObjects.Clear();
            numRares = 0;
        }
    }

    public bool IsReadyToScore()
    {
        return readyToScore;
    }

    public bool IsClear()
    {
        return conveyorObjects.Count == 0;
    }

    public void SnapCombo(Vector3 point)
    {
        // The combo object and every item move to the same point, so their offsets are not
        // preserved.
        Vector3 delta = point - transform.position;
        transform.Translate(delta, Space.World);
        foreach (ConveyorObject co in conveyorObjects)
        {
            if (co != null)
            {
                co.SnapTo(point);
            }
        }
    }

    public void ReadyToScore(bool correctBin, Rebot rebot)
    {
        //an empty combo readies nothing
        if (IsClear())
        {
            return;
        }

        //prevent scoring a combo when the bin is full
        if (correctBin == true)
        {
            // If the correct bin is full, scoring stays unarmed, so a following ClearCombo only
            // releases the items. A wrong bin is not checked for fullness.
            if (conveyorObjects[0].junkControl.IsFull())
            {
                return;
            }
        }

        readyToScore = true;
        enteringCorrectBin = correctBin;
        activeRebot = rebot;
    }

    public void EndScoring()
    {
        // This needs a rebot from an earlier ReadyToScore, because activeRebot is not null-checked
        // here.
        activeRebot.closeMouth();
        readyToScore = false;
    }

    public int GetCountForPointMultiplier()
    {
        return countForPointMultiplier;
    }
}
