// Stand-in for the Google Play Game Services plug-in for Unity (PlayGameServices, GPGManager, GPGScore,
// GPGAchievementMetadata, GPGLeaderboardTimeScope), kept in memory. The player, the achievements and the
// friends' leaderboard scores come from the JSON file that the GOOGLE_PLAY_GAMES_FILE setting names
// (none: nobody can sign in), and the account's cloud slots are kept there, where the next device finds them:
//   { "player": { "id": "g1", "name": "Ada" },
//     "achievements": [ { "id": "CgkI...", "steps": 5 }, ... ],
//     "scores": [ { "leaderboard": "main", "player": "g2", "name": "Bob", "value": 500 }, ... ],
//     "cloud": { "0": "what the player saved in slot 0" } }
// Events are raised at once, during the call that causes them.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum GPGLeaderboardTimeScope { Unknown, Today, ThisWeek, AllTime }

public class GPGScore
{
	public string leaderboardId;
	public string playerId;
	public string displayName;
	public long value;
}

public class GPGAchievementMetadata
{
	public string achievementId;
	public int numberOfSteps;
	public int completedSteps;
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<int, string> loadCloudDataForKeySucceededEvent;
	public static event Action<string> loadCloudDataForKeyFailedEvent;

	static GPGManager()
	{
		EngineHost.Resetting += () =>
		{
			authenticationSucceededEvent = null; loadScoresSucceededEvent = null;
			loadCloudDataForKeySucceededEvent = null; loadCloudDataForKeyFailedEvent = null;
		};
	}

	internal static void SignedIn(string id) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(id); }
	internal static void ScoresLoaded(List<GPGScore> scores) { if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }
	internal static void CloudLoaded(int key, string data) { if (loadCloudDataForKeySucceededEvent != null) loadCloudDataForKeySucceededEvent(key, data); }
	internal static void CloudLoadFailed(string error) { if (loadCloudDataForKeyFailedEvent != null) loadCloudDataForKeyFailedEvent(error); }
}

public static class PlayGameServices
{
	static bool loaded, signedIn;
	static string playerId, playerName;
	static List<GPGAchievementMetadata> achievements = new List<GPGAchievementMetadata>();
	static List<GPGScore> scores = new List<GPGScore>();
	static Dictionary<int, string> cloud = new Dictionary<int, string>();

	/// <summary>Achievements unlocked (in full) so far, by id.</summary>
	public static readonly HashSet<string> Unlocked = new HashSet<string>();

	static PlayGameServices() { EngineHost.Resetting += () => { loaded = signedIn = false; Unlocked.Clear(); }; }

	static void Load()
	{
		if (loaded) return;
		loaded = true;
		playerId = playerName = null;
		achievements.Clear(); scores.Clear(); cloud.Clear();
		string file = Environment.GetEnvironmentVariable("GOOGLE_PLAY_GAMES_FILE");
		if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
		Dictionary<string, object> data = (Dictionary<string, object>)MiniJson.Deserialize(File.ReadAllText(file));
		if (data.ContainsKey("player"))
		{
			Dictionary<string, object> p = (Dictionary<string, object>)data["player"];
			playerId = (string)p["id"];
			playerName = (string)p["name"];
		}
		if (data.ContainsKey("achievements"))
			foreach (object o in (List<object>)data["achievements"])
			{
				Dictionary<string, object> a = (Dictionary<string, object>)o;
				achievements.Add(new GPGAchievementMetadata { achievementId = (string)a["id"], numberOfSteps = a.ContainsKey("steps") ? Convert.ToInt32(a["steps"]) : 1 });
			}
		if (data.ContainsKey("cloud"))
			foreach (KeyValuePair<string, object> slot in (Dictionary<string, object>)data["cloud"])
				cloud[int.Parse(slot.Key)] = (string)slot.Value;
		if (data.ContainsKey("scores"))
			foreach (object o in (List<object>)data["scores"])
			{
				Dictionary<string, object> s = (Dictionary<string, object>)o;
				scores.Add(new GPGScore { leaderboardId = (string)s["leaderboard"], playerId = (string)s["player"], displayName = (string)s["name"], value = Convert.ToInt64(s["value"]) });
			}
	}

	public static void authenticate() { attemptSilentAuthentication(); }
	public static void attemptSilentAuthentication()
	{
		Load();
		signedIn = playerId != null;
		if (signedIn) GPGManager.SignedIn(playerId);
	}
	public static bool isSignedIn() { return signedIn; }
	public static void showAchievements() { }

	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		Load();
		return achievements.ConvertAll(a => new GPGAchievementMetadata { achievementId = a.achievementId, numberOfSteps = a.numberOfSteps, completedSteps = a.completedSteps });
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		GPGAchievementMetadata a = Find(achievementId);
		if (a == null) return;
		a.completedSteps = a.numberOfSteps;
		Unlocked.Add(achievementId);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		GPGAchievementMetadata a = Find(achievementId);
		if (a == null) return;
		a.completedSteps = Math.Min(a.numberOfSteps, a.completedSteps + numSteps);
		if (a.completedSteps == a.numberOfSteps) Unlocked.Add(achievementId);
	}

	static GPGAchievementMetadata Find(string id)
	{
		if (!signedIn) return null;
		GPGAchievementMetadata a = achievements.Find(x => x.achievementId == id);
		if (a == null) Debug.LogWarning("Google Play Games: no achievement " + id);
		return a;
	}

	// the player's best score stays on the leaderboard
	public static void submitScore(string leaderboardId, long score)
	{
		if (!signedIn) return;
		GPGScore mine = scores.Find(s => s.leaderboardId == leaderboardId && s.playerId == playerId);
		if (mine == null) scores.Add(new GPGScore { leaderboardId = leaderboardId, playerId = playerId, displayName = playerName, value = score });
		else mine.value = Math.Max(mine.value, score);
	}

	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		if (!signedIn) return;
		List<GPGScore> board = scores.FindAll(s => s.leaderboardId == leaderboardId);
		board.Sort((a, b) => b.value.CompareTo(a.value));
		GPGManager.ScoresLoaded(board);
	}

	public static void setStateData(string data, int key)
	{
		if (!signedIn) return;
		cloud[key] = data;
		string file = Environment.GetEnvironmentVariable("GOOGLE_PLAY_GAMES_FILE");
		Dictionary<string, object> account = (Dictionary<string, object>)MiniJson.Deserialize(File.ReadAllText(file));
		Dictionary<string, object> slots = new Dictionary<string, object>();
		foreach (KeyValuePair<int, string> slot in cloud) slots[slot.Key.ToString()] = slot.Value;
		account["cloud"] = slots;
		File.WriteAllText(file, MiniJson.Serialize(account));
	}

	public static void loadCloudDataForKey(int key, bool useRemoteDataForConflictResolution)
	{
		string data;
		if (signedIn && cloud.TryGetValue(key, out data)) GPGManager.CloudLoaded(key, data);
		else GPGManager.CloudLoadFailed(signedIn ? "no data in slot " + key : "not signed in");
	}
}
