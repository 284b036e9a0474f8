using Steamworks;
using UnityEngine;

/// <summary>
/// Starts Steam when it wakes, pumps Steam's callbacks every frame while it is up, and shuts Steam
/// down when destroyed. It survives scene loads.
/// </summary>
public class SteamManager : MonoBehaviour
{
    /// <summary>
    /// True once SteamAPI.Init has succeeded, false again after OnDestroy. Every Steam call of the
    /// game is behind this check.
    /// </summary>
    public static bool Initialized { get; private set; }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        Initialized = SteamAPI.Init();
        if (!Initialized)
        {
            Debug.LogWarning("SteamAPI.Init failed: is Steam running?");
        }
    }

    void Update()
    {
        if (!Initialized)
        {
            return;
        }

        SteamAPI.RunCallbacks();
    }

    void OnDestroy()
    {
        if (!Initialized)
        {
            return;
        }

        SteamAPI.Shutdown();
        Initialized = false;
    }
}
