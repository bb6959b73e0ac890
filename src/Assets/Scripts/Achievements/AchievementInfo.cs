/*
 * Holds one achievement's settings: localization keys, an internal ID, the stat keys and target
 * used for incremental progress, and a separate ID per social platform.
 * GetPlatformAchievementIDForNetwork maps a network type to the matching platform ID, which is how
 * platform reports are matched back to a definition.
 */
using UnityEngine;


// NOTE: This allows us to show hierarchy properties for Google Play properties as a nested item.

[System.Serializable]
public class GooglePlayAchievementProps
{
    /// <summary>
    /// Step count for the Google Play entry, held between 1 and 10000 in the inspector.
    /// </summary>
    [Range(1, 10000)]
    public int NumSteps = 1;
}

public class AchievementInfo : MonoBehaviour
{
	public string nameLocalizationKey;
	public string descriptionLocalizationKey;
	public string achievementID; // internal ID
	
	// used to track progress across all social platforms
	
	public bool bIncrementalStatAchievement;
	public string statTrackerKey;
	/// <summary>
	/// Stat key holding the amount last sent, used as the baseline for the next increment.
	/// </summary>
	public string statTrackerKeyLastUpdate;
	/// <summary>
	/// Amount at which progress reaches 100 percent; it is the divisor in the percentage math.
	/// </summary>
	public int targetValue;
	
	
	// ID used by social platforms
	
    [SerializeField]
	protected string GameCenterAchivementID;
	
	[SerializeField]
	protected string GooglePlayAchievementID;

    [SerializeField]
    protected string AmazonGameCircleAchievementID;

    public GooglePlayAchievementProps GooglePlayExtras = new GooglePlayAchievementProps();

    //--------------------------------------------------------------------------
    // Public Methods
    //--------------------------------------------------------------------------
    public string GetGameCenterAchievementID()
    {
        return GameCenterAchivementID;
    }

    public string GetGooglePlayAchievementID()
    {
        return GooglePlayAchievementID;
    }

    public string GetAmazonGameCircleAchievementID()
    {
        return AmazonGameCircleAchievementID;
    }

    public string GetPlatformAchievementIDForNetwork( ESocialNetworkType socialNetworkType )
    {
		switch( socialNetworkType )
        {
            case ESocialNetworkType.GameCenter:
                return GetGameCenterAchievementID();
            case ESocialNetworkType.GooglePlay:
                return GetGooglePlayAchievementID();
            case ESocialNetworkType.AmazonGameCircle:
                return GetAmazonGameCircleAchievementID();
            // Any other network type logs a warning and falls through to the empty-string return.
            default:
                Debug.LogWarning( "GetPlatformAchievementIDForNetwork doesn't support socialNetworkType:" + socialNetworkType );
                break;
        }

        return string.Empty;
    }

    public string GetInternalAchievementID()
	{
		return achievementID;
	}
}
