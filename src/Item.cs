using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One item, or one stack of a stackable kind, with its quantity and durability. An item held in
/// the inventory is a child of its slot.
/// </summary>
public class Item : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Image itemImage;
    [SerializeField] private Text quantityText;
    [SerializeField] private float moveTime = 0.5f;

    private ItemSpecs itemSpecs;
    private int quantity;
    private int durability;

    public delegate void ItemDestroyed();
    /// <summary>
    /// An event, not Unity's OnDestroy message. Whatever holds the item, such as a pot slot, lets
    /// it go: the first holder when a unit is used up, every holder when the item leaves the game.
    /// </summary>
    public event ItemDestroyed OnDestroy;

    // Getters
    public ItemSpecs ItemSpecs { get { return itemSpecs; } }
    public int Quantity { get { return quantity; } }
    public int Durability { get { return durability; } }
    // Getters ended

    public void InitializeItem(ItemSpecs specs)
    {
        InitializeItem(specs, 1);
    }

    public void InitializeItem(ItemSpecs specs, int quantity)
    {
        itemSpecs = specs;
        this.quantity = quantity;
        durability = specs.durability;
        itemImage.sprite = specs.itemSprite;
        UpdateQuantityText();
    }

    public void AddQuantity(int amount)
    {
        quantity += amount;
        UpdateQuantityText();
    }

    /// <summary>
    /// Uses up one unit, so a stack put in the pot twice gives two. The last unit destroys the
    /// item.
    /// </summary>
    public void RemoveItem()
    {
        quantity--;

        if (quantity <= 0)
        {
            DestroyItem();
            return;
        }

        UpdateQuantityText();

        if (OnDestroy != null)
        {
            ((ItemDestroyed)OnDestroy.GetInvocationList()[0])();
        }
    }

    /// <summary>
    /// Wears a tool with durability by one. At zero the tool breaks.
    /// </summary>
    public void DeteriorateItem()
    {
        if (!itemSpecs.hasDurability)
        {
            return;
        }

        durability--;

        if (durability <= 0)
        {
            DestroyItem();
        }
    }

    public void DestroyItem()
    {
        InventorySlot slot = GetSlot();
        if (slot != null)
        {
            slot.Clear();
        }

        // A tool that is gone can no longer be on the cursor.
        if (Inventory.SelectedTool == this)
        {
            Inventory.Instance.SelectTool(null);
        }

        if (OnDestroy != null)
        {
            OnDestroy();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Flies to the slot over moveTime, then joins the inventory. The slot is only the target:
    /// AddItem picks the slot again on arrival, as another item may have taken it meanwhile.
    /// </summary>
    public IEnumerator MoveItemToInventory(InventorySlot slot)
    {
        Vector3 start = transform.position;
        float time = 0;

        while (time < moveTime)
        {
            transform.position = Vector3.Lerp(start, slot.transform.position, time / moveTime);
            time += Time.deltaTime;
            yield return null;
        }

        // A slot taken meanwhile means the item is lost on arrival: the player is told.
        if (!Inventory.Instance.AddItem(this))
        {
            UI.Instance.ShowFadingMessage("Inventory is full!", FadingMessage.MessageType.Negative);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only a tool held in the inventory is selected, not one still on its way there.
        if (itemSpecs.IsType(ItemSpecs.ItemTypes.Tool) && GetSlot() != null)
        {
            Inventory.Instance.SelectTool(this);
        }
    }

    private InventorySlot GetSlot()
    {
        if (transform.parent == null)
        {
            return null;
        }
        return transform.parent.GetComponent<InventorySlot>();
    }

    private void UpdateQuantityText()
    {
        // Only stacks show their count.
        quantityText.text = itemSpecs.stackable ? quantity.ToString() : "";
    }
}
