/*
 * Runs one item on the conveyor: it builds its model, then each frame moves it along the belt,
 * lets it fall, or pulls it into a sucking bin, and it scores or deducts points when the item
 * leaves play. Update handles bin suction first, then picks exactly one motion mode, in order:
 * grabbed, waiting to die after hitting the wall, levitating, riding a belt, or falling.
 * OnControllerColliderHit sets the belt reference and starts the wall timer that Update reads.
 * Grab/Release, SetIced/RemoveIce and SetLevitate/StopLevitating are called from outside and
 * change flags that Update reads. Kill is the single exit, used both for a recycled item and for a
 * lost one.
 */
using UnityEngine;
using System.Collections.Generic;
public class ConveyorObject : MonoBehaviour
{
    public enum CO_Type
    {
        Base,
        Rare,
        Stacked,
        Trash,
        Pickup
    }

    public CO_Type objectType;

    public BinSuction bin;

    public float gravity = 9.8f;
    public int pointValue = 100;
    public int pointMultiplier = 1;

    private bool grabbed = false;

    private float gravityTimer = 0;
    private CharacterController controller;
    private ConveyorBelt conveyorBelt;
    [System.NonSerialized]
    public bool readyToScore = false;
    private bool suctionScored = false;
    private bool beingSucked = false;
    private bool glovePowered = false;

    private Score score;
    private bool iced = false;
    private BeltItem bi;
    public JunkControl junkControl;
    public ParticleSystem destroyParticles;

    private const float timeAfterHitFloorToKill = 1.0f;
    private bool waitingToKill = false;
    private float timeToKill;
    private GameObject myModel;
    public Camera UIcam;
    public GameObject FloatingText;

    private GamePlayMilestone gameMilestones;

    public GameObject[] ModelList;

    private float timeToRemoveIce;
    private GameObject ice;

    private bool levitating = false;
    public float timeToMoveWhileLevitating;
    private float currTimeLevitating;
    private ParticleSystem levitateParticles;

    private int normalLayer;

    private float maxLevitateMoveTime = 0.75f;

    //Test to see if we've already tested this tag. Static per class
    private static List<string> trashSizeTested = new List<string>();

    public static void ClearTrashSizeTests()
    {
        trashSizeTested.Clear();
    }

    void Start()
    {
        controller = GetComponent<CharacterController>();
        score = Camera.main.GetComponent<Score>();
        gameMilestones = Camera.main.GetComponent<GamePlayMilestone>();

        if (!trashSizeTested.Contains(tag) ) {
            if (PlayerPrefs.HasKey("TrashSize")) {

                foreach ( GameObject go in ModelList)
                {
                    // The factor is the stored TrashSize doubled, so 0.5 keeps the size unchanged
                    // and 0.75 makes it 1.5 times larger.
                    go.transform.localScale *= PlayerPrefs.GetFloat("TrashSize") * 2;
                }

            }
            trashSizeTested.Add(tag);
        }


        // This check uses the spawn tag, so it must run before the tag is overwritten with the
        // belt item's category below.
        if (tag == "Glass" || tag == "Metal" || tag == "Plastic" || tag == "Paper" || tag == "Rare")
        {
            BeltItemCollection bic = GameObject.Find("BeltItemCollection").GetComponent<BeltItemCollection>();
            if (bic)
            {
                bi = bic.GetBeltItem(tag);
                if (bi)
                {             
                    pointValue = bi.pointValue;
                    tag = bi.category.ToString();
                    if(bi.isRare){
                        GetComponent<RareHelper>().SetAssignment();
                    }
                    // An item with a multiplier above 1 always uses the first model, whatever
                    // index the belt item gives.
                    myModel = Instantiate(ModelList[pointMultiplier > 1 ? 0 : bi.objectIndex],
                                                      transform.position, transform.rotation) as GameObject;
                    myModel.transform.parent = transform;
                }
            }
        }
        else
        {
            myModel = Instantiate(ModelList[Random.Range(0,ModelList.Length)],
                                                      transform.position, transform.rotation) as GameObject;

            // A MysteryBox on the same object is given the randomly chosen model.
            MysteryBox mb = this.gameObject.GetComponent<MysteryBox>();
            if (mb != null)
            {
                mb.setModel(myModel);
            }

            myModel.transform.parent = transform;
        }

        if (myModel != null)
        {
            // The model is lowered 0.6 units under the controller's origin.
            myModel.transform.localPosition += new Vector3(0,-.6f, 0);
        }        
    }

    void Update()
    {
        // The countdown only runs while the plugin flag is set; if the flag turns on after icing,
        // timeToRemoveIce is still 0 by default, so the ice melts on the next frame.
        if(PP_OilBGone.destroyIce == true && iced == true)
        {
           timeToRemoveIce -= Time.deltaTime;
            if (timeToRemoveIce <= 0)
            {
                PP_OilBGone[] oilbgone = FindObjectsOfType<PP_OilBGone>();
                foreach (PP_OilBGone oil in oilbgone)
                {
                    if (oil.gameObject.activeInHierarchy)
                    {
                        oil.PlayActivationParticles();
                    }
                }
                StatTracking.AddStat("MeltIceWithPlugin");
                RemoveIce();
            }
        }

        if (bin != null)
        {
            // beingSucked latches, so an item that came into range keeps being pulled even after
            // the bin stops sucking, until it is grabbed.
            if (bin.IsSucking() || beingSucked)
            {
                Vector3 delta = bin.transform.position - transform.position;
                // Items within scoreRange plus suctionRange move toward the bin at 7 units per
                // second.
                if (delta.magnitude < (BinSuction.scoreRange + BinSuction.suctionRange))
                {
                    beingSucked = true;
                    transform.Translate(delta.normalized * 7.0f * Time.deltaTime, Space.World);
                }

                // suctionScored stops a second score in the frames left before Destroy takes
                // effect.
                if (delta.magnitude < BinSuction.scoreRange && !suctionScored)
                {
                    suctionScored = true;

                    score.AddScore(pointValue * pointMultiplier, true);
                    StatTracking.AddStat("Recycled");
                    gameMilestones.CheckForMilestone(junkControl);
                    StatTracking.AddStat(tag + "Recycle");

                    Kill();
                }
            }
            else
            {
                controller.detectCollisions = true;
            }
        }

        if (grabbed)
        {
            // Holding an item resets its fall speed, detaches it from the belt, cancels a pending
            // wall death and breaks suction.
            gravityTimer = 0;
            conveyorBelt = null;
            waitingToKill = false;
            beingSucked = false;
        }
        else if (waitingToKill)
        {
            timeToKill -= Time.deltaTime;
            if (timeToKill <= 0)
            {
                waitingToKill = false;
                // A lost item costs the same points a recycled item would earn; the value returned
                // by AddScore is the one shown as floating text.
                int scoreToShow = score.AddScore(-1 * pointValue * pointMultiplier, false);
                // The world position is projected to the screen and back through the UI camera, so
                // the text appears over the item, then it is pushed 0.2 units forward.
                Vector3 pos = UIcam.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position)).origin;
                pos += new Vector3 (0, 0, .2f);
                FloatingTextSpawner.AddScore(scoreToShow, pos);
                Kill();
            }
        }
        else if (levitating)
        {
            if (currTimeLevitating < timeToMoveWhileLevitating)
            {
                currTimeLevitating += Time.deltaTime;
                // Belt speed ramps from 0 up to full over the levitate time: with 0.75 seconds, at
                // 0.375 seconds the item moves at half belt speed. Once the time is up, no branch
                // moves the item and it hangs in place.
                float perc = currTimeLevitating / timeToMoveWhileLevitating;
                if (conveyorBelt != null)
                {
                    controller.Move(conveyorBelt.GetVelocity() * Time.deltaTime * perc);
                }
            }
        }
        else if (conveyorBelt != null && !beingSucked && !glovePowered)
        {
            gravityTimer = 0;
            if (transform.position.y > 1.5f)
            {
                // Above a height of 1.5 the item is translated directly and ignores collisions;
                // lower down it moves through the controller, with an extra 1 unit per second
                // downward that keeps it pressed onto the belt.
                transform.Translate(conveyorBelt.GetVelocity() * Time.deltaTime, Space.World);
            }
            else
            {
                controller.Move((conveyorBelt.GetVelocity() + Vector3.down) * Time.deltaTime);
            }
        }
        else if (!beingSucked && !glovePowered )
        {
            gravityTimer += Time.deltaTime;
            // The distance per frame grows with the time spent falling and is not scaled by the
            // frame time: after 0.1 seconds of falling it moves 0.98 units in that frame.
            controller.Move(new Vector3(0, -gravity * gravityTimer, 0));
        }
    }

    public void Kill()
    {
        if (bi != null && bi.isRare)
        {
            StatTracking.AddStat("Rare" + bi.category.ToString());
        }
        SendMessage("ConveyorObjectDestroyed", transform.position, SendMessageOptions.DontRequireReceiver);
        // Destroy takes effect at the end of the frame, so the lines below still run and can read
        // transform.position.
        Destroy(gameObject);

        // These flags are set on the particle prefab only while it is instantiated, so the spawned
        // copy takes them and the prefab gets its previous values back.
        destroyParticles.playOnAwake = true;
        destroyParticles.GetComponent<KillParticle>().kill = true;
        Instantiate(destroyParticles, transform.position, Quaternion.identity);
        destroyParticles.GetComponent<KillParticle>().kill = false;
        destroyParticles.playOnAwake = false;

    }

    public void SetIced(GameObject iceCube)
    {
        ice = iceCube;
        iced = true;
        if (PP_OilBGone.destroyIce == true)
        {
            // With the melt plugin active at the time of icing, the ice breaks after 0.1 seconds.
            timeToRemoveIce = .1f;
        }

    }

    public void SetLevitate(float maxTimeMoving)
    {
        maxLevitateMoveTime = maxTimeMoving;
        levitating = true;
        // The item rises 0.2 units, then levitateDown and levitateUp call each other in turn to
        // bob it by 0.12 units. The chain ends after the current tween once levitating is false.
        iTween.MoveBy(gameObject, iTween.Hash("amount", Vector3.up * 0.2f, "time", .1f, "oncompletetarget", gameObject, "oncomplete", "levitateDown"));
        timeToMoveWhileLevitating = (maxLevitateMoveTime);
        currTimeLevitating = 0;
        levitateParticles = ParticlePlayer.instance.StartPlaying("CFXM_Plugin_Lev_item", transform.position);
        levitateParticles.transform.parent = transform;
    }

    public void ActivateGlovePower()
    {
        glovePowered = true;
    }

    public void levitateDown()
    {
        if (levitating)
        {
            float time = Random.Range(.4f, .45f);
            iTween.MoveBy(gameObject, iTween.Hash("amount", Vector3.down * .12f, "time", time, "easetype", "easeInSine", "oncompletetarget", gameObject, "oncomplete", "levitateUp"));
        }
    }

    public void levitateUp()
    {
        if (levitating)
        {
            float time = Random.Range(.4f, .45f);
            iTween.MoveBy(gameObject, iTween.Hash("amount", Vector3.up * .12f, "time", time, "easetype", "easeInSine", "oncompletetarget", gameObject, "oncomplete", "levitateDown"));
        }
    }

    public void StopLevitating()
    {
        if (levitateParticles != null)
        {
            ParticlePlayer.instance.StopPlaying(levitateParticles);
        }
        levitating = false;
    }

    public bool isLevitating()
    {
        return levitating;
    }

    public bool IsGrabbed()
    {
        return grabbed;
    }

    public bool Grab(LayerMask lm)
    {
        // if the object is being sucked don't grab it
        if (beingSucked || glovePowered) { return false; }
        //if it's levitating, well now you're going to fall or get stopped by the conveyor
        if (isLevitating())
        {
            StopLevitating();
			MasterAudio.PlaySound("Levitator Object Grab");
        }

        grabbed = true;


        // The current layer is kept so that Release can restore it.
        normalLayer = gameObject.layer;
        gameObject.layer = Utilities.GetLayerNumber(lm);
        if(myModel != null)
        {
            myModel.layer = gameObject.layer;
        }
        return true;
    }

    public bool IsIced()
    {
        return iced;
    }

    public void RemoveIce()
    {
        ParticlePlayer.instance.EmitParticles("CFXM_Icecube_tap2break", transform.position);
        Destroy(ice);
        iced = false;
        StatTracking.AddStat("BrokeIce");
    }

    public void Release(LayerMask lm)
    {
        // With a model, only the model moves to the given layer and the root goes back to its
        // saved layer; without one, the root itself takes the given layer.
        grabbed = false;
        if(myModel != null)
        {
            myModel.layer = Utilities.GetLayerNumber(lm);
            gameObject.layer = normalLayer;
        }
        else
        {
            gameObject.layer = Utilities.GetLayerNumber(lm);
        }
    }

    public void MoveTo(Vector3 point)
    {
        Vector3 direction = point - transform.position;
        direction = direction.normalized;
        // Moves toward the point at up to 1 unit per second, through the controller so collisions
        // still apply.
        controller.Move(direction * Time.deltaTime);
    }

    public void SnapTo(Vector3 point)
    {
        transform.position = point;
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Belts and walls are recognised by object name; only the first wall hit starts the
        // one-second death timer.
        if (hit.transform.name == "ConveyorBelt")
        {
            conveyorBelt = hit.transform.GetComponent<ConveyorBelt>();
        }
        else if(hit.transform.name == "wall" && !waitingToKill)
        {
            conveyorBelt = null;
            waitingToKill = true;
            timeToKill = timeAfterHitFloorToKill;
        }
    }


}
