/// <summary>
/// Scavenging state shared by the interactables and the minigames.
/// </summary>
public static class ScavengeController
{
    /// <summary>
    /// True while a minigame runs. Interactables ignore hover and clicks meanwhile.
    /// </summary>
    public static bool minigameEnabled;
}
