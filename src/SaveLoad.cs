using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Singleton that writes the game state (player, station, train, levels, hours travelled, rescued
/// passengers and inventory) to a JSON save file.
/// </summary>
public class SaveLoad : SingletonMonoBehavior<SaveLoad>
{
    [System.Serializable]
    public class SavedItem
    {
        public int id;
        public int quantity;
        public int durability;
    }

    [System.Serializable]
    public class SaveData
    {
        public string playerName;
        public string playerGender;
        public string station;
        public string train;
        public int engineLevel;
        public int cartLevel;
        public int inventoryLevel;
        public int hoursTravelled;
        public List<int> savedPassengers = new List<int>();
        public List<SavedItem> items = new List<SavedItem>();
    }

    [SerializeField] private string saveFileName = "save.json";

    public string SavePath => Path.Combine(Application.persistentDataPath, saveFileName);

    public void Save()
    {
        Train train = Train.Instance;
        SaveData data = new SaveData();

        data.playerName = Train.playerName;
        data.playerGender = Train.playerGender.ToString();
        // No station saves an empty name, which GetStation reads back as no station.
        data.station = train.CurrentPlayerStation != null ? train.CurrentPlayerStation.StationName : "";
        data.train = train.TrainData.TrainName;
        data.engineLevel = train.EngineLevel;
        data.cartLevel = train.CartLevel;
        data.inventoryLevel = Inventory.Instance.InventoryLevel;
        data.hoursTravelled = TravelController.Instance.HoursTravelled;
        data.savedPassengers.AddRange(train.savedPassengers);

        // Items are kept by ID, so they can be rebuilt from the item database.
        foreach (Item item in Inventory.Instance.Items)
        {
            SavedItem savedItem = new SavedItem();
            savedItem.id = item.ItemSpecs.ID;
            savedItem.quantity = item.Quantity;
            savedItem.durability = item.Durability;
            data.items.Add(savedItem);
        }

        File.WriteAllText(SavePath, JsonUtility.ToJson(data, true));
    }
}
