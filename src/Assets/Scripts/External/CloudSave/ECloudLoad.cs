public enum ECloudLoad
{
	SyncSuccess,
	SyncFailTimedOut
}
