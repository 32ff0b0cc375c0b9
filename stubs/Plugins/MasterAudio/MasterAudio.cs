// Stand-in for DarkTonic's Master Audio (an audio engine, not rebuilt): plays nothing, keeps which sounds,
// playlist and mutes are on.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
		private static readonly HashSet<string> playingSounds = new HashSet<string>();
		private static readonly HashSet<string> pausedGroups = new HashSet<string>();
		private static readonly HashSet<string> mutedBuses = new HashSet<string>();

		private static string currentPlaylist;
		private static bool playlistsMuted;

		public static void PlaySound(string sType)
		{
			playingSounds.Add(sType);
			pausedGroups.Remove(sType);
		}

		public static void StopAllOfSound(string sType)
		{
			playingSounds.Remove(sType);
			pausedGroups.Remove(sType);
		}

		public static void PauseSoundGroup(string sType)
		{
			if (playingSounds.Contains(sType))
			{
				pausedGroups.Add(sType);
			}
		}

		public static void StartPlaylist(string playlistName)
		{
			currentPlaylist = playlistName;
		}

		public static void MuteAllPlaylists() { playlistsMuted = true; }
		public static void UnmuteAllPlaylists() { playlistsMuted = false; }
		public static void MuteBus(string busName) { mutedBuses.Add(busName); }
		public static void UnmuteBus(string busName) { mutedBuses.Remove(busName); }
	}
}
