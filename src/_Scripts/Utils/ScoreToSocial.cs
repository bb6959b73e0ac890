/*
 * Each frame, shows how many points the current score trails the saved high score. For example, a
 * high score of 500 and a current score of 320 shows "+180". Once the score catches up, the text
 * clears and socialPic is hidden.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class ScoreToSocial : MonoBehaviour {
	public GameObject socialPic;
	private int HighScore;
	private TextMesh scoreText;
	private Score scoreKeeper;
	
	// Use this for initialization
	void Start () {
		scoreText = GetComponent<TextMesh>();
		HighScore = PlayerPrefs.GetInt("HighScore");
		scoreKeeper = Camera.main.GetComponent<Score>();
	}
	
	// Update is called once per frame
	void Update () {
		if(HighScore > scoreKeeper.GetCurrentScore()){
			scoreText.text = "+" + (HighScore - scoreKeeper.GetCurrentScore());
		}else{
			scoreText.text = "";
			socialPic.SetActive(false);
		}
	}
}
