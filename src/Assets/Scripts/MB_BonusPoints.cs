/*
 * Adds a fixed score bonus and shows the amount that AddScore returns as floating text, placed
 * over the box by mapping its world position through the UI camera.
 */
using UnityEngine;

public class MB_BonusPoints : MonoBehaviour 
{
	public int pointsToEarn = 5000;
	public GameObject FloatingText;
	public Camera UIcam;
	Score score;
	
	// Use this for initialization
	void Start () {
		score = Camera.main.GetComponent<Score>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	public void Activate(Vector3 boxPosition)
	{
		FloatingText.GetComponent<FloatingText>().SetText("+" + score.AddScore(pointsToEarn, false));
		Instantiate(FloatingText, UIcam.ScreenPointToRay(Camera.main.WorldToScreenPoint(boxPosition)).origin + new Vector3(0,0,.2f), Quaternion.identity);
	}
}
