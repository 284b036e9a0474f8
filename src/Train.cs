using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton for the player's train: who drives it, where it stands, its levels and the passengers
/// it has rescued.
/// </summary>
public class Train : SingletonMonoBehavior<Train>
{
    public enum PlayerGender
    {
        Male,
        Female
    }

    public static string playerName;
    public static PlayerGender playerGender;

    [SerializeField] private Transform engineParent;
    [SerializeField] private SpriteRenderer[] wagons;

    /// <summary>
    /// Passenger IDs, in the order they were rescued.
    /// </summary>
    public List<int> savedPassengers = new List<int>();

    public TrainData TrainData { get; set; }
    public Station CurrentPlayerStation { get; set; }
    public int EngineLevel { get; set; }
    public int CartLevel { get; set; }

    /// <summary>
    /// Sets the train up for a new game from TrainData: levels back to 0, no passengers, the
    /// level 1 engine model and the wagon sprite.
    /// </summary>
    public void InitizalizeTrain()
    {
        EngineLevel = 0;
        CartLevel = 0;
        savedPassengers.Clear();

        // engineParent holds only the engine model, so whatever is there is the previous one.
        for (int i = engineParent.childCount - 1; i >= 0; i--)
        {
            Destroy(engineParent.GetChild(i).gameObject);
        }
        Instantiate(TrainData.EngineLvl1, engineParent);

        for (int i = 0; i < wagons.Length; i++)
        {
            wagons[i].sprite = TrainData.WagonSprite;
        }
    }
}
