// Stand-in for the Steamworks.NET client library. This class is NOT part of Steamworks: it is the
// host's (example program, tests) window on the in-memory Steam of the stand-in.
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamworksHost
    {
        /// <summary>
        /// Whether a Steam client is running (true by default). When false, SteamAPI.Init fails.
        /// </summary>
        public static bool ClientRunning
        {
            get { return SteamState.ClientRunning; }
            set { SteamState.ClientRunning = value; }
        }

        /// <summary>
        /// The user's stats by name. The host may read, seed or change them.
        /// </summary>
        public static IDictionary<string, int> Stats
        {
            get { return SteamState.Stats; }
        }

        /// <summary>
        /// Every achievement defined so far, by API name, with whether it is unlocked. The host may
        /// seed or change them (no callback is sent for that).
        /// </summary>
        public static IDictionary<string, bool> Achievements
        {
            get { return SteamState.Achievements; }
        }

        /// <summary>
        /// Callbacks and call results queued for the next SteamAPI.RunCallbacks.
        /// </summary>
        public static int PendingCallbacks
        {
            get { return SteamState.PendingCount; }
        }

        /// <summary>
        /// The board's entries, ranked best first, or null when no board has that name.
        /// </summary>
        public static IReadOnlyList<LeaderboardEntry_t> LeaderboardEntries(string board)
        {
            SteamState.Board found = SteamState.FindBoard(board);
            return found == null ? null : found.Ranked().Select((s, i) => SteamState.ToEntry(s, i + 1)).ToList();
        }

        /// <summary>
        /// Sets the score of any user (another player, or the signed-in one) on a board, creating
        /// the board (numeric, with the given sort) when it does not exist.
        /// </summary>
        public static void SetLeaderboardScore(string board, ulong steamId, int score,
            ELeaderboardSortMethod sortIfNew = ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending)
        {
            SteamState.Board found = SteamState.FindBoard(board)
                ?? SteamState.AddBoard(board, sortIfNew, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
            CSteamID user = new CSteamID(steamId);
            SteamState.Score entry = found.Scores.Find(s => s.User == user);
            if (entry == null)
            {
                entry = new SteamState.Score { User = user };
                found.Scores.Add(entry);
            }
            entry.Value = score;
        }

        /// <summary>
        /// Forgets everything: stats, achievements, boards, downloads, queued results, registered
        /// callbacks. The client is running again and Steam is not initialized.
        /// </summary>
        public static void Reset()
        {
            SteamState.Reset();
        }
    }
}
