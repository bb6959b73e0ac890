/*
 * Touch target for a robot bin. A touch that ends or is cancelled while its ray hits the Bins
 * layer sends the junk control's bin away, but only if suction is idle, the combo is clear, the
 * bin is not empty and the rainbow panel is hidden. openMouth, closeMouth and wrongBinEmote drive
 * the animator's OpenMouth and WrongBin flags and the active-bin particles. Update closes the
 * mouth on every frame once the game is over.
 */
using UnityEngine;

public class Rebot : Touchable {

    public Combo combo;
    public ParticleSystem activeBinParticles;
    public BinSuction binSuction;
    public JunkControl junkControl;
    public Animator animator;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (Lives.isGameOver)
        {
            closeMouth();
        }

    }

    //For a touch to count, it has to be on top of the robot...
    public override void UpdateFromInput(UpdateInfo input)
    {

        RaycastHit cameraRay;

        // Casts up to the far clip plane against the Bins layer only, using a one-bit mask built
        // from that layer's index.
        if (Physics.Raycast(input.ray, out cameraRay,
            Camera.main.farClipPlane,
            1 << LayerMask.NameToLayer("Bins")))
        {


            // With no braces, this null check guards the entire switch that follows.
            if (binSuction != null)

            switch (input.tp)
            {

                // Began, Moved and Stationary do nothing; only a released or cancelled touch acts.
                case (TouchPhase.Began):
                    break;

                case (TouchPhase.Moved):
                case (TouchPhase.Stationary):
                    break;

                case (TouchPhase.Ended):
                case (TouchPhase.Canceled):

                    // Every condition must hold; junkControl is null-checked before its members
                    // are read.
                    if (!binSuction.tryingToSuck && junkControl != null && combo.IsClear() && !junkControl.IsEmpty() && !junkControl.myBotScreenUI.rainbowPanel.gameObject.activeSelf)
                    {
                        junkControl.SendBinAway();


                    }


                    break;
            }

        }
    }

    public void openMouth()
    {

        activeBinParticles.Play();
        animator.SetBool("OpenMouth", true);


        // Clears WrongBin so that opening the mouth overrides an earlier wrong-bin emote.
        animator.SetBool("WrongBin", false);
    }

    public void closeMouth()
    {


        activeBinParticles.Stop();


        animator.SetBool("OpenMouth", false);

    }

    public void wrongBinEmote()
    {
        activeBinParticles.Stop();


        // The reverse of openMouth: WrongBin is set and OpenMouth is cleared.
        animator.SetBool("WrongBin", true);


        animator.SetBool("OpenMouth", false);

    }







}
