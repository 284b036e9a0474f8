/*
 * Asset defining one item: its ID, name, sprite and one or more type tags, plus flags for
 * stacking, use and durability, an effect name and value, and a sound.
 */
using UnityEngine;
using InfinityEngine.Localization;

[CreateAssetMenu(fileName = "Item", menuName = "Items/Item", order = 1)]
public class ItemSpecs : ScriptableObject
{
    public int ID;
    public string itemName;
    public Sprite itemSprite;
    /// <summary>
    /// An item may carry several types. The array starts with one slot, which holds the first enum
    /// value, Tool.
    /// </summary>
    public ItemTypes[] itemType = new ItemTypes[1];
    public bool stackable;
    public bool usable;
    public bool hasDurability;
    public string itemEffectName = "Food";
    public int itemEffectValue = 10;
    public int durability;
    public AudioClip sfx;

    public enum ItemTypes
    {
        Tool,
        Fuel,
        Food,
        Resource,
        Ingredient
    }

    /// <summary>
    /// Returns true when any entry equals the given type; an empty array matches nothing.
    /// </summary>
    public bool IsType(ItemTypes type)
    {
        for (int i = 0; i < itemType.Length; i++)
        {
            if (type == itemType[i])
                return true;
        }
        return false;
    }
}
