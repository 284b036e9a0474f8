using System;
using System.IO;
using InfinityEngine.Localization;
using Steamworks;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, a fresh Steam and the game's statics at their
/// start-up values.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        Host.LogToConsole = false;
        Host.PersistentDataPath = Directory.CreateTempSubdirectory("train-game-test-").FullName;
        SteamworksHost.Reset();
        ISILocalization.CurrentLanguage = Language.English;
        GameController.CurrentGameMode = GameController.GameMode.Default;
        GameInput.JoystickEnabled = false;
        GameInput.hover = false;
        ScavengeController.minigameEnabled = false;
        Interactable.OnScavenge = null;
        AchievementManager.citiesScavenged.Clear();
        AchievementManager.itemsCrafted.Clear();
        AchievementManager.itemsCooked.Clear();
        AchievementManager.UpgradedFuel = AchievementManager.MaxedFuel = false;
        AchievementManager.UpgradedSeats = AchievementManager.MaxedSeats = false;
        AchievementManager.UpgradedInventory = AchievementManager.MaxedInventory = false;
        AchievementManager.CompletedChapter = 0;
        UnityEngine.Random.InitState(1);
    }

    public void Dispose() => Host.Reset();
}
