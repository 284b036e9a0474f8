// Stand-in for the Steamworks.NET client library: the in-memory Steam behind it (not part of
// Steamworks). One signed-in user and one app; stats, achievements and leaderboards live here, and
// so do the results waiting for SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    internal static class SteamState
    {
        internal const uint AppId = 480;
        internal const ulong UserId = 76561197960265729;

        internal sealed class Score
        {
            public CSteamID User;
            public int Value;
            public int[] Details = new int[0];
            public UGCHandle_t Ugc = UGCHandle_t.Invalid;
        }

        internal sealed class Board
        {
            public string Name;
            public ELeaderboardSortMethod Sort;
            public ELeaderboardDisplayType Display;
            public readonly List<Score> Scores = new List<Score>();

            /// <summary>
            /// Best first by the sort method; equal scores keep the order they were first posted.
            /// </summary>
            public List<Score> Ranked()
            {
                if (Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending)
                {
                    return Scores.OrderBy(s => s.Value).ToList();
                }
                return Scores.OrderByDescending(s => s.Value).ToList();
            }

            public int RankOf(CSteamID user)
            {
                return Ranked().FindIndex(s => s.User == user) + 1;
            }
        }

        private struct Pending
        {
            public ulong Call;
            public object Payload;
        }

        internal static bool ClientRunning = true;
        internal static bool Initialized;
        internal static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
        internal static readonly Dictionary<string, bool> Achievements = new Dictionary<string, bool>();
        internal static readonly List<string> UnstoredUnlocks = new List<string>();
        internal static readonly List<Board> Boards = new List<Board>();
        internal static readonly List<KeyValuePair<LeaderboardEntry_t, int[]>[]> Downloads = new List<KeyValuePair<LeaderboardEntry_t, int[]>[]>();

        private static readonly List<Pending> queue = new List<Pending>();
        private static readonly Dictionary<Type, List<ISteamDispatch>> callbacks = new Dictionary<Type, List<ISteamDispatch>>();
        private static readonly Dictionary<ulong, ISteamDispatch> boundCalls = new Dictionary<ulong, ISteamDispatch>();
        private static ulong lastCall;

        internal static CSteamID User
        {
            get { return new CSteamID(UserId); }
        }

        internal static int PendingCount
        {
            get { return queue.Count; }
        }

        internal static void Reset()
        {
            ClientRunning = true;
            Initialized = false;
            Stats.Clear();
            Achievements.Clear();
            UnstoredUnlocks.Clear();
            Boards.Clear();
            Downloads.Clear();
            queue.Clear();
            callbacks.Clear();
            boundCalls.Clear();
            lastCall = 0;
        }

        /// <summary>
        /// Drops what was waiting to be delivered. Registrations and stored data stay.
        /// </summary>
        internal static void Shutdown()
        {
            Initialized = false;
            UnstoredUnlocks.Clear();
            queue.Clear();
            boundCalls.Clear();
        }

        internal static void Register(Type type, ISteamDispatch callback)
        {
            List<ISteamDispatch> list;
            if (!callbacks.TryGetValue(type, out list))
            {
                list = new List<ISteamDispatch>();
                callbacks[type] = list;
            }
            list.Add(callback);
        }

        internal static void Bind(SteamAPICall_t call, ISteamDispatch callResult)
        {
            boundCalls[call.m_SteamAPICall] = callResult;
        }

        internal static void Unbind(SteamAPICall_t call, ISteamDispatch callResult)
        {
            ISteamDispatch bound;
            if (boundCalls.TryGetValue(call.m_SteamAPICall, out bound) && bound == callResult)
            {
                boundCalls.Remove(call.m_SteamAPICall);
            }
        }

        /// <summary>
        /// Queues a broadcast for every Callback of its type.
        /// </summary>
        internal static void Broadcast(object payload)
        {
            queue.Add(new Pending { Call = 0, Payload = payload });
        }

        /// <summary>
        /// Issues a new API call whose result waits for the CallResult that Sets it.
        /// </summary>
        internal static SteamAPICall_t Answer(object payload)
        {
            lastCall++;
            queue.Add(new Pending { Call = lastCall, Payload = payload });
            return new SteamAPICall_t(lastCall);
        }

        /// <summary>
        /// Delivers what was queued before this call, in order. Anything queued by the handlers
        /// waits for the next run.
        /// </summary>
        internal static void RunCallbacks()
        {
            Pending[] due = queue.ToArray();
            queue.Clear();
            foreach (Pending item in due)
            {
                if (!Initialized)
                {
                    return;
                }
                if (item.Call == 0)
                {
                    List<ISteamDispatch> list;
                    if (callbacks.TryGetValue(item.Payload.GetType(), out list))
                    {
                        foreach (ISteamDispatch callback in list.ToArray())
                        {
                            callback.Dispatch(item.Payload);
                        }
                    }
                }
                else
                {
                    ISteamDispatch callResult;
                    if (boundCalls.TryGetValue(item.Call, out callResult))
                    {
                        boundCalls.Remove(item.Call);
                        callResult.Dispatch(item.Payload);
                    }
                }
            }
        }

        internal static Board FindBoard(SteamLeaderboard_t handle)
        {
            ulong index = handle.m_SteamLeaderboard;
            return index >= 1 && index <= (ulong)Boards.Count ? Boards[(int)index - 1] : null;
        }

        internal static Board FindBoard(string name)
        {
            return Boards.Find(b => b.Name == name);
        }

        internal static SteamLeaderboard_t HandleOf(Board board)
        {
            return new SteamLeaderboard_t((ulong)(Boards.IndexOf(board) + 1));
        }

        internal static Board AddBoard(string name, ELeaderboardSortMethod sort, ELeaderboardDisplayType display)
        {
            Board board = new Board { Name = name, Sort = sort, Display = display };
            Boards.Add(board);
            return board;
        }

        /// <summary>
        /// Keeps a snapshot of the rows and returns its handle (they start at 1).
        /// </summary>
        internal static SteamLeaderboardEntries_t AddDownload(IEnumerable<Score> rows, Board board)
        {
            List<Score> ranked = board.Ranked();
            KeyValuePair<LeaderboardEntry_t, int[]>[] snapshot = rows.Select(s => new KeyValuePair<LeaderboardEntry_t, int[]>(
                ToEntry(s, ranked.IndexOf(s) + 1), (int[])s.Details.Clone())).ToArray();
            Downloads.Add(snapshot);
            return new SteamLeaderboardEntries_t((ulong)Downloads.Count);
        }

        internal static LeaderboardEntry_t ToEntry(Score score, int rank)
        {
            return new LeaderboardEntry_t
            {
                m_steamIDUser = score.User,
                m_nGlobalRank = rank,
                m_nScore = score.Value,
                m_cDetails = score.Details.Length,
                m_hUGC = score.Ugc
            };
        }

        internal static bool IsBetter(Board board, int score, int than)
        {
            return board.Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? score < than : score > than;
        }
    }
}
