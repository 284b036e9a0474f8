/*
 * Asset listing craftable items, each with the ingredients it needs. An ingredient pairs an item
 * with a count that the inspector limits to 1 through 10.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CraftingData", menuName = "Crafting/CraftingData", order = 0)]
public class CraftingData : ScriptableObject
{
    /// <summary>
    /// Starts as an empty list, so a new asset has a list ready to fill.
    /// </summary>
    public List<CraftingItem> items = new List<CraftingItem>();

    [System.Serializable]
    public class CraftingItem
    {
        public ItemSpecs item;
        public CraftingIngredient[] ingredients;
    }

    [System.Serializable]
    public class CraftingIngredient
    {
        public ItemSpecs item;
        [Range(1, 10)]
        public int  number = 1;
    }
}
