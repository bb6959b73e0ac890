/*
 * Shows one achievement row whose fill sprite and checkmark reflect a completion percent from 0 to
 * 100.
 */
using UnityEngine;

public class AchievementRow : MonoBehaviour
{
    public bool isUnlocked;
	public UISprite background;
	public UISprite checkmark;
	public UILabel titleLabel;
	public UILabel descLabel;
    public UISprite percentCompleteSprite;
	
	// Use this for initialization
	void Start () 
	{
	}

    public void setCompletionPercent(float percentComplete)
    {
        percentCompleteSprite.fillAmount = percentComplete / 100f;

        // Example: 45 sets fill 0.45 and hides the checkmark; only exactly 100 shows it.
        if (percentComplete == 100)
        {
            NGUITools.SetActive(checkmark.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(checkmark.gameObject, false);
        }
    }
}
