// Stand-in for Master Audio (Dark Tonic's audio plug-in for Unity). It plays nothing: it keeps what was
// played, the playlist and whether it is paused, and the muted buses, for settings to read back.
// The game's files call it both with and without `using DarkTonic.MasterAudio;`.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	// the namespace the newer files import; the class itself stays global for the older ones
	public enum PlaylistState { Playing, Paused }
}

public class MasterAudio : MonoBehaviour
{
	public static readonly List<string> Played = new List<string>();
	public static readonly HashSet<string> MutedBuses = new HashSet<string>();
	public static string PlaylistName = "";
	public static bool PlaylistPaused;

	static MasterAudio()
	{
		EngineHost.Resetting += () => { Played.Clear(); MutedBuses.Clear(); PlaylistName = ""; PlaylistPaused = false; };
	}

	public static void PlaySound(string sound, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
	{
		Played.Add(sound);
	}
	public static bool PlaySoundAndForget(string sound, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
	{
		Played.Add(sound);
		return true;
	}
	public static void StopAllOfSound(string sound) { }
	public static void ChangePlaylistByName(string playlistName, bool playFirstClip)
	{
		PlaylistName = playlistName;
		if (playFirstClip) PlaylistPaused = false;
	}
	public static void PausePlaylist() { PlaylistPaused = true; }
	public static void ResumePlaylist() { PlaylistPaused = false; }
	public static void MuteBus(string bus) { MutedBuses.Add(bus); }
	public static void UnmuteBus(string bus) { MutedBuses.Remove(bus); }
}
