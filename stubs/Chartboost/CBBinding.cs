// Stand-in for the Chartboost ads SDK: no ads are shown. It keeps whether it was started and paused;
// the back button is never taken by an ad.
namespace Chartboost
{
	public static class CBBinding
	{
		public static bool initialized, paused;

		static CBBinding() { UnityEngine.EngineHost.Resetting += () => { initialized = paused = false; }; }

		public static void init(string appId, string appSignature) { initialized = true; }
		public static void pause(bool pause) { paused = pause; }
		public static void destroy() { initialized = false; }
		public static bool onBackPressed() { return false; }
		public static void showInterstitial(string location) { }
	}
}
