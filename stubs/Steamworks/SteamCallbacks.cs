// Stand-in for the Steamworks.NET client library: Callback<T> (every registered one receives each
// broadcast of its type) and CallResult<T> (receives the result of the one API call it was Set
// to). Both are delivered by SteamAPI.RunCallbacks.
namespace Steamworks
{
    internal interface ISteamDispatch
    {
        void Dispatch(object payload);
    }

    public sealed class Callback<T> : ISteamDispatch where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate m_Func;

        private Callback(DispatchDelegate func)
        {
            m_Func = func;
        }

        /// <summary>
        /// Registers a handler for every later broadcast of T. It stays registered until the
        /// host resets Steam.
        /// </summary>
        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>(func);
            SteamState.Register(typeof(T), callback);
            return callback;
        }

        void ISteamDispatch.Dispatch(object payload)
        {
            if (m_Func != null)
            {
                m_Func((T)payload);
            }
        }
    }

    public sealed class CallResult<T> : ISteamDispatch where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private readonly APIDispatchDelegate m_Func;
        private SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

        private CallResult(APIDispatchDelegate func)
        {
            m_Func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func)
        {
            return new CallResult<T>(func);
        }

        /// <summary>
        /// Waits for the result of this call. A call still pending from an earlier Set is dropped;
        /// an invalid handle leaves nothing pending.
        /// </summary>
        public void Set(SteamAPICall_t hAPICall)
        {
            if (m_hAPICall != SteamAPICall_t.Invalid)
            {
                SteamState.Unbind(m_hAPICall, this);
            }
            m_hAPICall = hAPICall;
            if (hAPICall != SteamAPICall_t.Invalid)
            {
                SteamState.Bind(hAPICall, this);
            }
        }

        void ISteamDispatch.Dispatch(object payload)
        {
            // Cleared first, so the handler may Set a new call.
            m_hAPICall = SteamAPICall_t.Invalid;
            if (payload is T && m_Func != null)
            {
                m_Func((T)payload, false);
            }
        }
    }
}
