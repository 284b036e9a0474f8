/*
 * Asset listing upgrade levels for the engine, carts and inventory. Each level has a description,
 * an upgrade amount and the items and quantities it costs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TrainUpgradeData", menuName = "Crafting/TrainUpgradeData", order = 2)]
public class TrainUpgradeData : ScriptableObject
{
    public UpgradeLvl[] engineUpgrade;
    public UpgradeLvl[] cartUpgrade;
    public UpgradeLvl[] inventoryUpgrade;

    [System.Serializable]
    public class UpgradeLvl
    {
        public string description;
        public int upgradeAmount;
        public UpgradeItems[] upgradeItems;
    }
    [System.Serializable]
    public class UpgradeItems
    {
        public ItemSpecs item;
        public int quantity;
    }
}
