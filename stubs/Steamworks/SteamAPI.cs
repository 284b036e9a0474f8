// Stand-in for the Steamworks.NET client library: SteamAPI, SteamUtils, SteamUser and the
// SteamUserStats calls that SteamAchievements.cs and SteamManager.cs make, answered by an in-memory
// Steam (SteamState). Before SteamAPI.Init, or after Shutdown, every call fails.
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamAPI
    {
        /// <summary>
        /// Fails when the host says the Steam client is not running.
        /// </summary>
        public static bool Init()
        {
            SteamState.Initialized = SteamState.ClientRunning;
            return SteamState.Initialized;
        }

        public static void RunCallbacks()
        {
            if (SteamState.Initialized)
            {
                SteamState.RunCallbacks();
            }
        }

        public static void Shutdown()
        {
            SteamState.Shutdown();
        }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            return SteamState.Initialized ? new AppId_t(SteamState.AppId) : AppId_t.Invalid;
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return SteamState.Initialized ? SteamState.User : CSteamID.Nil;
        }
    }

    public static class SteamUserStats
    {
        private static ulong GameId
        {
            get { return SteamState.AppId; }
        }

        /// <summary>
        /// The answer comes as UserStatsReceived_t on the next RunCallbacks.
        /// </summary>
        public static bool RequestCurrentStats()
        {
            if (!SteamState.Initialized)
            {
                return false;
            }
            SteamState.Broadcast(new UserStatsReceived_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        /// <summary>
        /// Queues UserStatsStored_t, then one UserAchievementStored_t per achievement unlocked
        /// since the last store.
        /// </summary>
        public static bool StoreStats()
        {
            if (!SteamState.Initialized)
            {
                return false;
            }
            SteamState.Broadcast(new UserStatsStored_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            foreach (string name in SteamState.UnstoredUnlocks)
            {
                SteamState.Broadcast(new UserAchievementStored_t { m_nGameID = GameId, m_rgchAchievementName = name });
            }
            SteamState.UnstoredUnlocks.Clear();
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!SteamState.Initialized || string.IsNullOrEmpty(pchName))
            {
                return false;
            }
            // Here any non-empty name is stored as a new stat. Steam accepts only stats defined
            // for the app and returns false for other names.
            SteamState.Stats[pchName] = nData;
            return true;
        }

        /// <summary>
        /// False, with 0, for a stat that was never set.
        /// </summary>
        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            // Here a name is known only after SetStat. Steam answers from the stats defined for
            // the app instead, and returns false for undefined names.
            return SteamState.Initialized && pchName != null && SteamState.Stats.TryGetValue(pchName, out pData);
        }

        public static bool SetAchievement(string pchName)
        {
            if (!DefineAchievement(pchName))
            {
                return false;
            }
            if (!SteamState.Achievements[pchName])
            {
                SteamState.Achievements[pchName] = true;
                SteamState.UnstoredUnlocks.Add(pchName);
            }
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            if (!DefineAchievement(pchName))
            {
                pbAchieved = false;
                return false;
            }
            pbAchieved = SteamState.Achievements[pchName];
            return true;
        }

        /// <summary>
        /// No display texts are registered here: "name" is the API name, any other key "".
        /// </summary>
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            // Steam returns the achievement's configured display name for "name", and also answers
            // the "desc" and "hidden" keys.
            return DefineAchievement(pchName) && pchKey == "name" ? pchName : string.Empty;
        }

        /// <summary>
        /// Achievements exist from the first time they are set or asked about, locked.
        /// </summary>
        private static bool DefineAchievement(string pchName)
        {
            if (!SteamState.Initialized || string.IsNullOrEmpty(pchName))
            {
                return false;
            }
            // Here any non-empty name becomes an achievement. Steam returns false from
            // SetAchievement and GetAchievement for names not defined for the app.
            if (!SteamState.Achievements.ContainsKey(pchName))
            {
                SteamState.Achievements[pchName] = false;
            }
            return true;
        }

        /// <summary>
        /// LeaderboardFindResult_t: found only if a board of that name exists.
        /// </summary>
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            if (!SteamState.Initialized)
            {
                return SteamAPICall_t.Invalid;
            }
            return FindResult(SteamState.FindBoard(pchLeaderboardName));
        }

        /// <summary>
        /// LeaderboardFindResult_t: an existing board keeps its own sort and display; a new one
        /// needs both set.
        /// </summary>
        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            if (!SteamState.Initialized)
            {
                return SteamAPICall_t.Invalid;
            }
            SteamState.Board board = SteamState.FindBoard(pchLeaderboardName);
            if (board == null && !string.IsNullOrEmpty(pchLeaderboardName)
                && eLeaderboardSortMethod != ELeaderboardSortMethod.k_ELeaderboardSortMethodNone
                && eLeaderboardDisplayType != ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNone)
            {
                board = SteamState.AddBoard(pchLeaderboardName, eLeaderboardSortMethod, eLeaderboardDisplayType);
            }
            return FindResult(board);
        }

        private static SteamAPICall_t FindResult(SteamState.Board board)
        {
            return SteamState.Answer(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = board != null ? SteamState.HandleOf(board) : new SteamLeaderboard_t(0),
                m_bLeaderboardFound = (byte)(board != null ? 1 : 0)
            });
        }

        public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamState.Board board = Board(hSteamLeaderboard);
            return board != null ? board.Name : string.Empty;
        }

        public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamState.Board board = Board(hSteamLeaderboard);
            return board != null ? board.Scores.Count : 0;
        }

        public static ELeaderboardSortMethod GetLeaderboardSortMethod(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamState.Board board = Board(hSteamLeaderboard);
            return board != null ? board.Sort : ELeaderboardSortMethod.k_ELeaderboardSortMethodNone;
        }

        public static ELeaderboardDisplayType GetLeaderboardDisplayType(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamState.Board board = Board(hSteamLeaderboard);
            return board != null ? board.Display : ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNone;
        }

        /// <summary>
        /// LeaderboardScoresDownloaded_t. Global: ranks nRangeStart to nRangeEnd (from 1).
        /// GlobalAroundUser: offsets from the user's rank (nothing if the user has no score).
        /// Friends: the user only. An unknown board gives an invalid call.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            SteamState.Board board = Board(hSteamLeaderboard);
            if (board == null)
            {
                return SteamAPICall_t.Invalid;
            }
            List<SteamState.Score> ranked = board.Ranked();
            int userRank = board.RankOf(SteamState.User);
            IEnumerable<SteamState.Score> rows;
            switch (eLeaderboardDataRequest)
            {
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                    rows = Range(ranked, nRangeStart, nRangeEnd);
                    break;
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                    rows = userRank > 0 ? Range(ranked, userRank + nRangeStart, userRank + nRangeEnd) : Enumerable.Empty<SteamState.Score>();
                    break;
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
                    // Steam includes the entries of the user's friends as well as the user's own.
                    // Here at most the user's single row comes back.
                    rows = ranked.Where(s => s.User == SteamState.User);
                    break;
                default:
                    rows = Enumerable.Empty<SteamState.Score>();
                    break;
            }
            return Downloaded(board, rows.ToList());
        }

        /// <summary>
        /// LeaderboardScoresDownloaded_t with the entries of the first cUsers users that have one.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
        {
            SteamState.Board board = Board(hSteamLeaderboard);
            if (board == null || prgUsers == null)
            {
                return SteamAPICall_t.Invalid;
            }
            List<CSteamID> users = prgUsers.Take(cUsers).ToList();
            return Downloaded(board, board.Ranked().Where(s => users.Contains(s.User)).ToList());
        }

        private static IEnumerable<SteamState.Score> Range(List<SteamState.Score> ranked, int first, int last)
        {
            first = System.Math.Max(first, 1);
            last = System.Math.Min(last, ranked.Count);
            return last >= first ? ranked.GetRange(first - 1, last - first + 1) : new List<SteamState.Score>();
        }

        private static SteamAPICall_t Downloaded(SteamState.Board board, List<SteamState.Score> rows)
        {
            return SteamState.Answer(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = SteamState.HandleOf(board),
                m_hSteamLeaderboardEntries = SteamState.AddDownload(rows, board),
                m_cEntryCount = rows.Count
            });
        }

        /// <summary>
        /// Reads row index of a download. Up to cDetailsMax details are copied into pDetails.
        /// </summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = new LeaderboardEntry_t();
            ulong set = hSteamLeaderboardEntries.m_SteamLeaderboardEntries;
            if (!SteamState.Initialized || set < 1 || set > (ulong)SteamState.Downloads.Count)
            {
                return false;
            }
            KeyValuePair<LeaderboardEntry_t, int[]>[] rows = SteamState.Downloads[(int)set - 1];
            if (index < 0 || index >= rows.Length)
            {
                return false;
            }
            pLeaderboardEntry = rows[index].Key;
            if (pDetails != null)
            {
                System.Array.Copy(rows[index].Value, pDetails, System.Math.Min(rows[index].Value.Length, System.Math.Min(cDetailsMax, pDetails.Length)));
            }
            return true;
        }

        /// <summary>
        /// LeaderboardScoreUploaded_t. KeepBest keeps the user's better score, ForceUpdate
        /// replaces it. An unknown board gives an invalid call.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            SteamState.Board board = Board(hSteamLeaderboard);
            if (board == null)
            {
                return SteamAPICall_t.Invalid;
            }
            int previousRank = board.RankOf(SteamState.User);
            SteamState.Score score = board.Scores.Find(s => s.User == SteamState.User);
            bool changed = score == null
                || eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
                || SteamState.IsBetter(board, nScore, score.Value);
            if (changed)
            {
                if (score == null)
                {
                    score = new SteamState.Score { User = SteamState.User };
                    board.Scores.Add(score);
                }
                score.Value = nScore;
                score.Details = pScoreDetails != null
                    ? pScoreDetails.Take(System.Math.Max(0, cScoreDetailsCount)).ToArray()
                    : new int[0];
            }
            return SteamState.Answer(new LeaderboardScoreUploaded_t
            {
                m_bSuccess = 1,
                m_hSteamLeaderboard = hSteamLeaderboard,
                m_nScore = nScore,
                m_bScoreChanged = (byte)(changed ? 1 : 0),
                m_nGlobalRankNew = board.RankOf(SteamState.User),
                m_nGlobalRankPrevious = previousRank
            });
        }

        /// <summary>
        /// LeaderboardUGCSet_t: sets the UGC of the user's entry, k_EResultFail if there is none.
        /// </summary>
        public static SteamAPICall_t AttachLeaderboardUGC(SteamLeaderboard_t hSteamLeaderboard, UGCHandle_t hUGC)
        {
            SteamState.Board board = Board(hSteamLeaderboard);
            if (board == null)
            {
                return SteamAPICall_t.Invalid;
            }
            SteamState.Score score = board.Scores.Find(s => s.User == SteamState.User);
            if (score != null)
            {
                score.Ugc = hUGC;
            }
            return SteamState.Answer(new LeaderboardUGCSet_t
            {
                m_eResult = score != null ? EResult.k_EResultOK : EResult.k_EResultFail,
                m_hSteamLeaderboard = hSteamLeaderboard
            });
        }

        /// <summary>
        /// The board of a handle, or null when there is none or Steam is not initialized.
        /// </summary>
        private static SteamState.Board Board(SteamLeaderboard_t hSteamLeaderboard)
        {
            return SteamState.Initialized ? SteamState.FindBoard(hSteamLeaderboard) : null;
        }
    }
}
