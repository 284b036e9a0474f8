using UnityEngine;

/// <summary>
/// One inventory slot. It holds one Item, which may be a whole stack. An inactive slot is not
/// usable.
/// </summary>
public class InventorySlot : MonoBehaviour
{
    private Item item;

    // Getter
    public Item Item { get { return item; } }
    // Getter ended

    public void SetItem(Item item)
    {
        this.item = item;
        item.transform.SetParent(transform);
        item.transform.position = transform.position;
    }

    public void Clear()
    {
        item = null;
    }
}
