/*
 * Shows a tutorial banner with one picture and can change the game's time scale while it is up. A
 * new request is ignored while a banner is showing. Update counts down and then hides the banner
 * and picture and restores time scale 1. dismissTutorial does the same at once.
 */
using UnityEngine;

public class TutorialUI : MonoBehaviour {
	public UILabel tutorialText;
	public GameObject banner;
	public GameObject[] tutorialPics;
	
	private float secondsVisible;
	private bool bannerActive;
	private int currentPic;
	private bool overrideTimer;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (bannerActive && !overrideTimer) {
			// Time.deltaTime is scaled by Time.timeScale.
			secondsVisible -= Time.deltaTime;
			if (secondsVisible <= 0) {
				bannerActive = false;
				NGUITools.SetActive(banner, false);
				NGUITools.SetActive(tutorialPics[currentPic], false);
				Time.timeScale = 1.0f;
			}
		}
	}
	
	public void displayTutorial(string text, float seconds, int pic, float scaleTime = 1.0f) {
		if (bannerActive) {
			return;
		}
		bannerActive = true;
		tutorialText.text = text;
		// A duration of 0 disables the countdown, so the banner stays until dismissTutorial is
		// called.
		if (seconds == 0) {
			overrideTimer = true;
		} else {
			overrideTimer = false;
		}
		
		// Scaling the duration keeps it in real time. For example, 4 seconds at scale 0.5 stores
		// 2, and 2 scaled seconds pass in 4 real seconds.
		secondsVisible = seconds * scaleTime;
		
		Time.timeScale = scaleTime;
		NGUITools.SetActive(banner, true);
		currentPic = pic;
		// pic must be a valid index into tutorialPics. The index is kept so that the same picture
		// can be hidden later.
		NGUITools.SetActive(tutorialPics[currentPic], true);
		
	}
	
	public void dismissTutorial() {
		NGUITools.SetActive(banner, false);
		bannerActive = false;
		Time.timeScale = 1.0f;
		NGUITools.SetActive(tutorialPics[currentPic], false);
	}
	
	public void testMethod() {
		displayTutorial("Test string for tutorial", 5f, 0, 1.0f);
	}
}
