using UnityEngine;

public static class TrainDataFinder
{
    /// <summary>
    /// Every TrainData asset in a Resources folder.
    /// </summary>
    public static TrainData[] GetTrainData()
    {
        return Resources.LoadAll<TrainData>("");
    }
}
