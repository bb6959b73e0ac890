using UnityEngine;
using System;

// Counts what the player does, once for each time span of Mission.TimeOptions:
// AddStat("MetalRecycle") counts GameMetalRecycle, DailyMetalRecycle, ... MissionMetalRecycle.
public class StatTracking
{
    public enum WhenToClear
    {
        Game,
        Daily,
        Week,
        Month,
        Never,
        Mission
    }

    // every stat counted so far, so that a time span can be cleared
    private const string statKeysKey = "StatTrackingKeys";
    private const string lastClearedKey = "StatTrackingLastCleared";

    public static void AddStat(string key) {
        AddStat(key, 1);
    }

    public static void AddStat(string key, int amount) {
        RememberKey(key);
        foreach (string span in Mission.TimeOptions) {
            CloudAccess.SetInt(span + key, PlayerPrefs.GetInt(span + key) + amount);
        }
        if (SwrveMachine.singleton != null) {
            SwrveMachine.singleton.BuildGameplayEvents(key);
        }
        CheckMissions();
    }

    public static void SetStat(string key, int value) {
        SetStat(key, value, false);
    }

    public static void SetStat(string key, int value, bool onlyIfHigher) {
        RememberKey(key);
        foreach (string span in Mission.TimeOptions) {
            if (!onlyIfHigher || value > PlayerPrefs.GetInt(span + key)) {
                CloudAccess.SetInt(span + key, value);
            }
        }
        CheckMissions();
    }

    // a changed stat may complete the current mission, in the menu or during a round
    private static void CheckMissions() {
        MissionCollection missions = UnityEngine.Object.FindObjectOfType<MissionCollection>();
        if (missions != null) {
            missions.CheckForCompletion();
        }
    }

    // the key names its time span: GetStat("LifetimeAnyFill")
    public static int GetStat(string key) {
        return PlayerPrefs.GetInt(key);
    }

    public static void JustClearGameStats() {
        ClearStats("Game");
    }

    public static void JustClearMissionStats() {
        ClearStats("Mission");
    }

    // days, weeks and months end with the calendar (the missions clear a round's stats as it loads)
    public static void CheckToClearStats(int level) {
        DateTime lastCleared = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(lastClearedKey, "0")));
        DateTime today = DateTime.Today;
        if (lastCleared.Date != today) {
            ClearStats("Daily");
        }
        if (WeekOf(lastCleared) != WeekOf(today)) {
            ClearStats("Week");
        }
        if (lastCleared.Month != today.Month || lastCleared.Year != today.Year) {
            ClearStats("Month");
        }
        CloudAccess.SetString(lastClearedKey, today.ToBinary().ToString());
    }

    // weeks start on Sunday; day 0 was a Monday
    private static long WeekOf(DateTime day) {
        return (day.Date.Ticks / TimeSpan.TicksPerDay + 1) / 7;
    }

    private static void ClearStats(string span) {
        foreach (string key in PlayerPrefs.GetString(statKeysKey).Split(',')) {
            if (key != string.Empty) {
                CloudAccess.SetInt(span + key, 0);
            }
        }
    }

    private static void RememberKey(string key) {
        string keys = PlayerPrefs.GetString(statKeysKey);
        if (Array.IndexOf(keys.Split(','), key) < 0) {
            CloudAccess.SetString(statKeysKey, keys == string.Empty ? key : keys + "," + key);
        }
    }
}
