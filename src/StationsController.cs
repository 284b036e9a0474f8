using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that knows every station of the map.
/// </summary>
public class StationsController : SingletonMonoBehavior<StationsController>
{
    [SerializeField] private List<Station> allStations;

    public List<Station> AllStations => allStations;

    /// <summary>
    /// Looks a station up by its StationName. An empty or unknown name gives null, which passenger
    /// data uses for "any station".
    /// </summary>
    public Station GetStation(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        for (int i = 0; i < allStations.Count; i++)
        {
            if (allStations[i].StationName == name)
            {
                return allStations[i];
            }
        }
        return null;
    }
}
