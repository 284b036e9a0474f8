using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One pot slot. It holds an Item and clears itself when that item raises OnDestroy.
/// </summary>
public class IngredientSlot : MonoBehaviour, IPointerDownHandler {

    [SerializeField] private Image itemImage;
    private Item item;

    // Getter
    public Item Item { get { return item; } }
    // Getter ended

    void OnEnable()
    {
        if (item != null)
        {
            // The pair of OnDisable: the held item's subscription comes back with the slot.
            item.OnDestroy += ClearSlot;
        }
    }

    void OnDisable()
    {
        if (item != null)
        {
            // The subscription is dropped while the slot is inactive. The item reference is kept.
            item.OnDestroy -= ClearSlot;
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        // Right mouse or a held Cancel empties the slot.
        if (Input.GetMouseButtonDown(1) || Input.GetButton("Cancel"))
        {
            UpdateSlot(null);
        }
    }

    // Update the contents of the slot
    public void UpdateSlot(Item item)
    {
        if(item == null)
        {
            ClearSlot();
        }
        else
        {
            // The replaced item no longer clears this slot.
            if (this.item != null)
            {
                this.item.OnDestroy -= ClearSlot;
            }
            this.item = item;
            itemImage.sprite = this.item.ItemSpecs.itemSprite;
            item.OnDestroy += ClearSlot;
            gameObject.SetActive(true);
        }

        // Every change, including clearing, re-evaluates the pot's combination.
        Cooking.Instance.CheckIngredientCombination();
    }

    public void ClearSlot()
    {
        if(item != null)
        {
            item.OnDestroy -= ClearSlot;
            item = null;
        }
        gameObject.SetActive(false);
    }
}
