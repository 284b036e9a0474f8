/*
 * Checks how SteamAchievements unlocks achievements, uploads to and downloads from the "Levels
 * Completed" board, and draws its debug GUI. SteamworksHost holds the achievements, board scores
 * and pending callbacks that the tests read back. Steam adds a SteamManager first only when
 * started is true; without it the component must send nothing. Tests step twice after activation
 * so start-up settles before the game mode and rescue list are set.
 */
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using Xunit;
using static GameController.GameMode;

public class SteamTests : GameTest
{
    /// <summary>
    /// The exact label of the debug GUI button that downloads global entries 1 to 5; ClickGuiButton
    /// finds the button by this text.
    /// </summary>
    const string Download = "DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 5)";

    static SteamAchievements Steam(GameObject root, bool started = true)
    {
        if (started) Scene.Add<SteamManager>(root, "SteamManager");
        return Scene.Add<SteamAchievements>(root, "SteamAchievements");
    }

    /// <summary>
    /// The comma-joined names of all unlocked achievements.
    /// </summary>
    static string Unlocked() => string.Join(",", SteamworksHost.Achievements.Where(a => a.Value).Select(a => a.Key));

    [Fact]
    public void CraftAndRescuesUnlockAndTheScoreReachesTheBoard()
    {
        // Seeds two other entries, 7 and 20, so the uploaded score lands between them.
        SteamworksHost.SetLeaderboardScore("Levels Completed", 1, 7);
        SteamworksHost.SetLeaderboardScore("Levels Completed", 2, 20);
        var wood = Scene.Item(1, "Wood", true);
        var prefab = Scene.ItemPrefab();
        var root = Scene.Root();
        var steam = Steam(root);
        Scene.World(root, "Oakridge");
        Scene.Inventory(root, 4, Scene.Upgrades(4));
        var window = Scene.CraftingWindow(root, Scene.Recipes((Scene.Item(3, "Axe", false), new[] { (wood, 2) })), prefab);
        root.SetActive(true);
        Host.Steps(2);

        GameController.CurrentGameMode = Story;
        // Twelve rescues in Story mode; the score uploaded below appears on the board as 12.
        Train.Instance.savedPassengers.AddRange(Enumerable.Range(0, 12));
        Scene.Give(prefab, wood, 2);
        // Crafting the axe from two wood is what unlocks TopCraftsman.
        Host.Click(window.GetComponentInChildren<CraftingItemButton>().gameObject);
        Host.Click(window.transform.Find("Crafting/Craft").gameObject);
        steam.UploadScoreToLeaderboard();
        // The download is started through the debug GUI button, and Render runs again after the
        // steps so the labels show the result.
        Host.ClickGuiButton(Download);
        steam.Render();
        Host.Steps(2);
        // Dropping the earlier labels means the asserts see only the second Render.
        Host.ClearGui();
        steam.Render();
        steam.GetLeaderboard();
        Host.Step();
        var entries = Host.Get<SteamLeaderboardEntries_t>(steam, "m_SteamLeaderboardEntries");
        // Reads three entries around the user, turning a failed read into -1.
        var aroundUser = Enumerable.Range(0, 3).Select(i => SteamUserStats.GetDownloadedLeaderboardEntry(entries, i, out var entry, null, 0) ? entry.m_nScore : -1);

        Assert.Equal("SelflessIndividual,LiberatorOfThePeople,TopCraftsman", Unlocked());
        Assert.Equal(new[] { 20, 12, 7 }, SteamworksHost.LeaderboardEntries("Levels Completed").Select(e => e.m_nScore));
        Assert.Contains("m_SteamLeaderboardEntries: 1", Host.GuiLabels);
        Assert.Contains("GetLeaderboardEntryCount(m_SteamLeaderboard) : 3", Host.GuiLabels);
        Assert.Equal(new[] { 12, 7, -1 }, aroundUser); // the user's rank and the ranks after it
    }

    [Theory]
    [InlineData(Story, 10, "SelflessIndividual,LiberatorOfThePeople")]
    [InlineData(Story, 30, "SelflessIndividual,LiberatorOfThePeople,GoodSamaritan,Rescuer,SaviourOfThePeople,TheRealMVP")]
    [InlineData(Sandbox, 4, "")]
    [InlineData(Sandbox, 50, "RescueAid,LifeSaver,CommunityHelper,RescueSpecialist")]
    [InlineData(Default, 75, "")]
    public void RescuesUnlockOnlyTheSetOfTheGameMode(GameController.GameMode mode, int rescued, string unlocked)
    {
        var root = Scene.Root();
        var steam = Steam(root);
        Scene.Add<Train>(root, "Train");
        root.SetActive(true);
        Host.Steps(2);
        GameController.CurrentGameMode = mode;
        // Per the cases, Story and Sandbox each unlock their own set as rescue counts rise, while
        // Default unlocks none even at 75.
        Train.Instance.savedPassengers.AddRange(Enumerable.Range(0, rescued));
        steam.CheckAchievements();
        Assert.Equal(unlocked, Unlocked());
    }

    [Fact]
    public void StoreWaitsForThisGamesStats()
    {
        SteamworksHost.Achievements["Collector"] = true;
        var root = Scene.Root();
        var steam = Steam(root);
        root.SetActive(true);
        AchievementManager.CraftedItem("Axe");
        // Delivers a stats-received callback for game id 7 by reflection, because the handler is
        // private.
        typeof(SteamAchievements).GetMethod("OnUserStatsReceived", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(steam, new object[] { new UserStatsReceived_t { m_nGameID = 7, m_eResult = EResult.k_EResultOK } });
        Host.Step();
        steam.Render();
        Assert.Equal(1, SteamworksHost.PendingCallbacks);
        // The label two after "Collector" in the GUI output holds its achieved state.
        Assert.Equal("Achieved: False", Host.GuiLabels.SkipWhile(l => l != "Collector").ElementAt(2));

        Host.Step();
        // After another step one callback is still pending, yet Collector now reads as achieved.
        Assert.Equal(1, SteamworksHost.PendingCallbacks);
        Host.ClearGui();
        steam.Render();
        Assert.Equal("Achieved: True", Host.GuiLabels.SkipWhile(l => l != "Collector").ElementAt(2));
    }

    [Fact]
    public void WithoutSteamNothingIsSent()
    {
        var root = Scene.Root();
        var steam = Steam(root, false);
        root.SetActive(true);
        Host.Steps(2);
        // Chapter 5 must survive every call below unchanged, with no achievements or callbacks
        // produced.
        AchievementManager.CompletedChapter = 5;
        steam.UploadScoreToLeaderboard();
        steam.GetLeaderboard();
        steam.LoadStats();
        steam.CheckAchievements();
        Assert.Equal(5, AchievementManager.CompletedChapter);
        steam.Render();
        Assert.Equal(new[] { "Steamworks not Initialized" }, Host.GuiLabels);
        Assert.Empty(SteamworksHost.Achievements);
        Assert.Equal(0, SteamworksHost.PendingCallbacks);
    }
}
