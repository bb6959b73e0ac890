/*
 * Offers a lazily created shared instance, built and initialized on the first read of Instance,
 * whose achievement and leaderboard methods branch on its own static AndroidNetwork setting.
 */
using UnityEngine;

public class PlatformSocial
{
		/// <summary>
		/// Separate from SocialHelper.AndroidNetwork; changing one leaves the other as it is.
		/// </summary>
		public static ESocialNetworkType AndroidNetwork  = ESocialNetworkType.GooglePlay;

		private static PlatformSocial _instance;

		public static PlatformSocial Instance 
		{
				get 
				{
						if( _instance == null ) 
						{
								_instance = new PlatformSocial();
								_instance.Initialize();
						}
						return _instance;
				}
		}

		protected void Initialize()
		{

		}

		public void ShowAchievementsUI()
		{
				if( AndroidNetwork == ESocialNetworkType.GooglePlay )
				{
				}
				else if( AndroidNetwork == ESocialNetworkType.AmazonGameCircle )
				{
						Debug.LogWarning( "TODO - ShowAchievementsUI for Amazon Game Circle" );
				}
		}

		public void ReportAchievement( string internalAchievementId, float progress )
		{
		}

		public void ReportAchievement( AchievementInfo achievementInfo, float progress )
		{
		}

		public void RefreshFriendHighScores()
		{
		}
}
