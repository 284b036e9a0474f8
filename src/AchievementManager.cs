/*
 * Keeps the player's progress as static flags, a chapter number and three name sets, and after a
 * change asks SteamAchievements.Instance to check achievements again. The check is skipped when
 * there is no instance. The setters always call Check, even when the value is unchanged, while the
 * three set methods call it only for a new name. PassengersRescued is not stored here: it reads
 * Train.Instance's savedPassengers count, or 0 when there is no train.
 */
using System.Collections.Generic;

/// <summary>
/// The player's progress that achievements are unlocked from. Each change asks SteamAchievements,
/// where there is one, to check the achievements.
/// </summary>
public static class AchievementManager
{
    private static bool upgradedFuel, maxedFuel;
    private static bool upgradedSeats, maxedSeats;
    private static bool upgradedInventory, maxedInventory;
    private static int completedChapter;

    // Each name counts once
    public static readonly HashSet<string> citiesScavenged = new HashSet<string>();
    public static readonly HashSet<string> itemsCrafted = new HashSet<string>();
    public static readonly HashSet<string> itemsCooked = new HashSet<string>();

    public static bool UpgradedFuel
    {
        get { return upgradedFuel; }
        set { upgradedFuel = value; Check(); }
    }

    public static bool MaxedFuel
    {
        get { return maxedFuel; }
        set { maxedFuel = value; Check(); }
    }

    public static bool UpgradedSeats
    {
        get { return upgradedSeats; }
        set { upgradedSeats = value; Check(); }
    }

    public static bool MaxedSeats
    {
        get { return maxedSeats; }
        set { maxedSeats = value; Check(); }
    }

    public static bool UpgradedInventory
    {
        get { return upgradedInventory; }
        set { upgradedInventory = value; Check(); }
    }

    public static bool MaxedInventory
    {
        get { return maxedInventory; }
        set { maxedInventory = value; Check(); }
    }

    public static int CompletedChapter
    {
        get { return completedChapter; }
        set { completedChapter = value; Check(); }
    }

    public static int PassengersRescued
    {
        get { return Train.Instance != null ? Train.Instance.savedPassengers.Count : 0; }
    }

    public static void ScavengedCity(string city)
    {
        // HashSet.Add returns false for a name already present, so scavenging the same city twice
        // triggers only one check.
        if (citiesScavenged.Add(city))
        {
            Check();
        }
    }

    public static void CraftedItem(string item)
    {
        if (itemsCrafted.Add(item))
        {
            Check();
        }
    }

    public static void CookedItem(string item)
    {
        if (itemsCooked.Add(item))
        {
            Check();
        }
    }

    private static void Check()
    {
        if (SteamAchievements.Instance != null)
        {
            SteamAchievements.Instance.CheckAchievements();
        }
    }
}
