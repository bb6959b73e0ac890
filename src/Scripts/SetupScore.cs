/*
 * Writes the last game's score and the saved high score into the attached text mesh, showing each
 * line only when its saved value is positive.
 */
using UnityEngine;


[RequireComponent(typeof(TextMesh))]
public class SetupScore : MonoBehaviour {
	private int lastScoreEarned;
	private int highScore;
	private TextMesh scoreText;
	
	// Use this for initialization
	void Start () {
		scoreText = GetComponent<TextMesh>();
		lastScoreEarned = PlayerPrefs.GetInt("LastScoreEarned");
		
		scoreText.text = "";
		
		if(lastScoreEarned > 0) {
			scoreText.text += "Last Game: " + lastScoreEarned;
		}
		
		highScore = PlayerPrefs.GetInt("HighScore");
		
		if(highScore > 0) {
			// This line starts with a newline even when no last-game line was written above it.
			scoreText.text += "\nHigh Score: " + highScore;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}	
}
