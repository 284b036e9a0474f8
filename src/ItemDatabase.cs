/*
 * Asset holding all item definitions. GetItemByID scans them in order and returns the first item
 * with the given ID, or null when none has it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "Items/ItemDatabase", order = 0)]
public class ItemDatabase : ScriptableObject
{
    public ItemSpecs[] items;

    public ItemSpecs GetItemByID(int id)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].ID == id)
            {
                return items[i];
            }
        }

        return null;
    }
}
