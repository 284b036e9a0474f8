using UnityEngine;

/// <summary>
/// Singleton for the journey: how long the train has travelled and whether it is on the move.
/// </summary>
public class TravelController : SingletonMonoBehavior<TravelController>
{
    public int HoursTravelled { get; set; }
    public bool Travelling { get; private set; }

    /// <summary>
    /// A new game starts with no hours travelled and the train standing at its station.
    /// </summary>
    public void InitializeTravel()
    {
        HoursTravelled = 0;
        Travelling = false;
    }
}
