/*
 * Shows a level from 0 to 1 on a progress bar and as a whole-percent label.
 */
using UnityEngine;

public class BotScreenUI : MonoBehaviour {
	public UILabel percentLabel;
	public UIProgressBar progressBar;
	public UIPanel rainbowPanel;
	public UILabel rainbowLabel;
	public UITexture rainbowTexture;

	void Start () {
	
	}

	void Update () {
	
	}

	public void SetLevel(float level)
	{
		progressBar.value = level;
		// Floored to a whole percent: 0.456 becomes 45, shown as "45%".
		level = Mathf.FloorToInt(level * 100f);
		percentLabel.text = level + "%";
	}
}
