/*
 * Builds the on-screen achievement list and, on Google Play, fills it with progress fetched from
 * the platform. Awake fetches progress at once if signed in, or subscribes to the sign-in event,
 * whose handler fetches, rebuilds the rows and unsubscribes. Start builds the rows, then refreshes
 * and rebuilds again when signed in. Each rebuild destroys the existing rows and creates one per
 * definition in the shared collection, setting each row's fill from the cached platform progress.
 */
using UnityEngine;
using System.Collections.Generic;


public class AchievementUI : MonoBehaviour
{

    public UITable table;
	public AchievementRow achievementRowPrefab;
	public AchievementCollection achievementCollection;
	/// <summary>
	/// Last progress fetched from the platform; cleared and refilled on each refresh and read when
	/// rows are built.
	/// </summary>
	private List<ReportedAchievementCompletion> LastAchievementCompletionData = new List<ReportedAchievementCompletion>();
	
	public class ReportedAchievementCompletion
	{
		public string PlatformAchievementId;
		public ESocialNetworkType SocialNetworkType;
		public float CompletionProgress;
		public bool IsCompleted;
		
		public ReportedAchievementCompletion( string platformId, ESocialNetworkType socialNetworkType, float completionProgress, bool completed )
		{
			PlatformAchievementId = platformId;
			SocialNetworkType = socialNetworkType;
			CompletionProgress = completionProgress;
			IsCompleted = completed;
		}
	}


	void Awake()
	{
		if( SocialHelper.AndroidNetwork == ESocialNetworkType.GooglePlay )
		{
			// We first need to be authenticated.
		    if( PlayGameServices.isSignedIn() )
			{
				RefreshGooglePlayGameAchievements();
			}
			else
			{
                GPGManager.authenticationSucceededEvent += OnGooglePlaySignedIn;
			}
		}
	}

	void RefreshGooglePlayGameAchievements()
	{
	    List<GPGAchievementMetadata> allAchievementsMetadata = PlayGameServices.getAllAchievementMetadata();
		LastAchievementCompletionData.Clear();
		foreach(GPGAchievementMetadata metadata in allAchievementsMetadata){
	        // Example: 3 of 4 steps gives 0.75, stored as 75 percent and not completed; 1.0 or
	        // more counts as completed.
	        float completionProgress = (float) metadata.completedSteps / (float) metadata.numberOfSteps;
	        ReportedAchievementCompletion completion = new ReportedAchievementCompletion( metadata.achievementId, ESocialNetworkType.GooglePlay, completionProgress * 100f, completionProgress >= 1.0 ? true : false );
			LastAchievementCompletionData.Add(completion);
		}
    }

    void OnGooglePlaySignedIn(string userId)
    {
        RefreshGooglePlayGameAchievements();
        GenerateAchievementRows();
        GPGManager.authenticationSucceededEvent -= OnGooglePlaySignedIn;
    }

	// Use this for initialization
	void Start () 
	{
		GenerateAchievementRows();
		initAchievements();
	}

	void OnDestroy()
	{
		// Removes the sign-in handler so the event does not call into this object after it is
		// gone.
		GPGManager.authenticationSucceededEvent -= OnGooglePlaySignedIn;
	}
	
	public void RefreshAchievementData()
	{
		Debug.Log("AchievementUI::RefreshAchievementData");
	    if( SocialHelper.AndroidNetwork == ESocialNetworkType.GooglePlay )
		{
			if( PlayGameServices.isSignedIn() )
			{
				RefreshGooglePlayGameAchievements();
				GenerateAchievementRows();
			}
		}
	}
	
	public void initAchievements()
	{
	    RefreshAchievementData();
	}
	
	public void ShowAchievements()
	{
		if( SocialHelper.AndroidNetwork == ESocialNetworkType.GooglePlay )
		{
			PlayGameServices.showAchievements();
		}
	}

	public void GenerateAchievementRows()
	{
		// Existing rows are gathered from the table's children first and destroyed before new ones
		// are added.
		List<GameObject> list = new List<GameObject>();


		// Clear out old AchievementRows
		foreach (Transform t in table.transform) 
		{
			list.Add(t.gameObject);
		}
		list.ForEach((GameObject child) => {Destroy(child);});
		
		List<AchievementInfo> achievements = achievementCollection.achievements;
		if(achievements != null)
		{
		    foreach(AchievementInfo ach in achievements)
		    {
		        AchievementRow row = NGUITools.AddChild(table.gameObject, achievementRowPrefab.gameObject).GetComponent<AchievementRow>();
				
				row.titleLabel.text = Language.Get( ach.nameLocalizationKey, "Achievements" );
				row.descLabel.text = Language.Get( ach.descriptionLocalizationKey, "Achievements" );
				
				// A cached record matches when its platform ID equals this achievement's ID for
				// the record's own network; with no match the row shows 0 percent.
				ReportedAchievementCompletion reportedCompletion = LastAchievementCompletionData.Find( a => a.PlatformAchievementId == ach.GetPlatformAchievementIDForNetwork( a.SocialNetworkType ) );
				float reportedProgress = reportedCompletion != null ? reportedCompletion.CompletionProgress : 0f;
				Debug.Log("ACHIEVEMENT PROGRESS:"+ach.GetInternalAchievementID()+" progress:"+reportedProgress + " found:("+(reportedCompletion != null)+")");
				row.setCompletionPercent(reportedProgress);
		    }
		}else{
		    Debug.Log("GameCenter Achievements are null.");
		}
		// Re-lays out the table after its rows are replaced.
		table.Reposition();
	}

    public void ResetAllAchievements()
    {
        Debug.Log("RESETTING ACHIEVEMENTS");
    }
}
