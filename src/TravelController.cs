using UnityEngine;

/// <summary>
/// Singleton for the journey: how long the train has travelled.
/// </summary>
public class TravelController : SingletonMonoBehavior<TravelController>
{
    public int HoursTravelled { get; set; }

    /// <summary>
    /// A new game starts with no hours travelled.
    /// </summary>
    public void InitializeTravel()
    {
        HoursTravelled = 0;
    }
}
