/*
 * Keeps one persistent list of achievement definitions and pushes stat-based progress to the
 * social layer. Awake keeps the first instance across scene loads, destroys later copies and
 * exposes the survivor through Instance. UpdateAndSendProgress reads each incremental
 * achievement's current and last-sent stat, sends either a one-time completion or an increment,
 * then stores the current stat as the next baseline.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementCollection : MonoBehaviour 
{
	public List<AchievementInfo> achievements;
	
	private static AchievementCollection _instance;
	public static AchievementCollection Instance
    {
		get
        {
			return _instance;
		}
	}
	
	/// <summary>
	/// Static, so the flag outlives scene loads; every copy that wakes after the first is
	/// destroyed.
	/// </summary>
	private static bool created = false;
	void Awake()
	{
	    if (!created)
	    {
	        DontDestroyOnLoad(this.gameObject);
	        created = true;
			_instance = this;
	    }
	    else
	    { 
	        Destroy(this.gameObject);
	    }
	}
	
	public void UpdateAndSendProgress()
	{
		foreach(AchievementInfo achievement in achievements)
		{
			if(achievement.bIncrementalStatAchievement)
			{
				int amount  = StatTracking.GetStat(achievement.statTrackerKey);
				int lastSentAmount = StatTracking.GetStat(achievement.statTrackerKeyLastUpdate);
				// Example: stat 30, last sent 20 and target 50 give amountChanged 10,
				// reportingPercentage 60 and deltaProgress 20.
				int amountChanged = amount - lastSentAmount;
				float reportingPercentage = ((float) amount / (float) achievement.targetValue ) * 100;
				float deltaProgress = ((float) amountChanged / (float) achievement.targetValue ) * 100; // delta for reporting
				string thisAchevementHasBeenCompleted = ( achievement.GetInternalAchievementID() + "Completed");
				
				// The flag key is the internal ID plus "Completed"; while it reads 0 and progress
				// is at least 100, a full 100 percent report is sent instead of an increment.
				bool bHasBeenCompleted = ( PlayerPrefs.GetInt( thisAchevementHasBeenCompleted, 0 ) != 0);
				
				if( ( bHasBeenCompleted == false) && reportingPercentage >=100f )
				{
					SocialHelper.singleton.ReportAchievement( achievement, 100f );
					CloudAccess.SetInt( thisAchevementHasBeenCompleted, 1 );	
				}
				else
				{
					SocialHelper.singleton.IncrementAchievement( achievement, amountChanged, deltaProgress, reportingPercentage );
				}
				// The baseline is saved after either branch, so the next call only sends the
				// change since this one.
				PlayerPrefs.SetInt( achievement.statTrackerKeyLastUpdate, amount );
			}
		}
	}

	public AchievementInfo FindAchievementInfoByInternalID(string internalID)
	{
	    AchievementInfo info = achievements.Find(a => a.GetInternalAchievementID() == internalID);
		
		if(info == null)
			Debug.LogError("Couldn't find an achievement object for internalAchievementID:(" + internalID + ")");
		return info;
	}
}
