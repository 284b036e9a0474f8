/*
 * A scene object that exposes its name, set in the inspector, read-only.
 */
using UnityEngine;

public class Station : MonoBehaviour
{
    [SerializeField] private string stationName;

    public string StationName => stationName;
}
