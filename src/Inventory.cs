using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton that holds the player's items in slots and the tool selected on the cursor. Only the
/// active slots are usable; their number follows the inventory level.
/// </summary>
public class Inventory : SingletonMonoBehavior<Inventory>
{
    [SerializeField] private InventorySlot[] slots;
    [SerializeField] private TrainUpgradeData upgradeData;
    [SerializeField] private GameObject toolCursor;
    [SerializeField] private Image toolCursorImage;

    private static Item selectedTool;
    private int inventoryLevel;

    public static Item SelectedTool
    {
        get
        {
            return selectedTool;
        }
    }

    /// <summary>
    /// Setting the level shows the first upgradeAmount slots of that level and hides the rest.
    /// </summary>
    public int InventoryLevel
    {
        get
        {
            return inventoryLevel;
        }
        set
        {
            inventoryLevel = value;
            int usableSlots = upgradeData.inventoryUpgrade[inventoryLevel].upgradeAmount;

            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(i < usableSlots);
            }
        }
    }

    // All held items in slot order
    public Item[] Items
    {
        get
        {
            List<Item> items = new List<Item>();

            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i].Item != null)
                {
                    items.Add(slots[i].Item);
                }
            }
            return items.ToArray();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        InventoryLevel = 0;
        SelectTool(null);
    }

    /// <summary>
    /// A stackable item joins the held stack of its kind and the added Item object is destroyed.
    /// With no slot for it the item is destroyed too and false is returned.
    /// </summary>
    public bool AddItem(Item item)
    {
        InventorySlot slot = FindSlot(item);

        if (slot == null)
        {
            item.DestroyItem();
            return false;
        }

        if (slot.Item != null)
        {
            slot.Item.AddQuantity(item.Quantity);
            item.DestroyItem();
        }
        else
        {
            slot.SetItem(item);
        }
        return true;
    }

    public Item[] GetItemsOfType(ItemSpecs.ItemTypes type)
    {
        List<Item> items = new List<Item>();

        foreach (Item item in Items)
        {
            if (item.ItemSpecs.IsType(type))
            {
                items.Add(item);
            }
        }
        return items.ToArray();
    }

    // Returns the held item of that kind, or null
    public Item ContainsItem(ItemSpecs specs)
    {
        foreach (Item item in Items)
        {
            if (item.ItemSpecs == specs)
            {
                return item;
            }
        }
        return null;
    }

    public bool ContainsItem(ItemSpecs specs, int number)
    {
        return ContainsItem(specs.ID) >= number;
    }

    // Returns how many of the ID are held, over all stacks
    public int ContainsItem(int id)
    {
        int count = 0;

        foreach (Item item in Items)
        {
            if (item.ItemSpecs.ID == id)
            {
                count += item.Quantity;
            }
        }
        return count;
    }

    /// <summary>
    /// Uses up the units one by one, so emptied stacks leave their slots and pot slots holding
    /// them clear.
    /// </summary>
    public void RemoveItem(int id, int number)
    {
        for (int i = 0; i < slots.Length && number > 0; i++)
        {
            while (number > 0 && slots[i].Item != null && slots[i].Item.ItemSpecs.ID == id)
            {
                slots[i].Item.RemoveItem();
                number--;
            }
        }
    }

    public bool InventoryFull(bool showMessage)
    {
        bool full = FreeSlot() == null;

        if (full && showMessage)
        {
            UI.Instance.ShowFadingMessage("Inventory is full!", FadingMessage.MessageType.Negative);
        }
        return full;
    }

    /// <summary>
    /// The slot the item would go to: the stack of its kind for a stackable item, else the first
    /// free usable slot, else null.
    /// </summary>
    public InventorySlot FindSlot(Item item)
    {
        if (item.ItemSpecs.stackable)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i].Item != null && slots[i].Item.ItemSpecs == item.ItemSpecs)
                {
                    return slots[i];
                }
            }
        }
        return FreeSlot();
    }

    // Shows the tool on the cursor; null hides the cursor
    public void SelectTool(Item tool)
    {
        selectedTool = tool;

        if (tool != null)
        {
            toolCursorImage.sprite = tool.ItemSpecs.itemSprite;
        }
        toolCursor.SetActive(tool != null);
    }

    private InventorySlot FreeSlot()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].gameObject.activeSelf && slots[i].Item == null)
            {
                return slots[i];
            }
        }
        return null;
    }
}
