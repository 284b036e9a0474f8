/*
 * Holds one recipe for the crafting list: Init labels the button with the recipe's result name,
 * Select forwards the recipe to the Crafting singleton, and SetAvailable shows or hides the marker
 * that Crafting sets from inventory contents.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftingItemButton : MonoBehaviour {

    private CraftingData.CraftingItem craftingItem;
    [SerializeField]
    private Text buttonText;
    [SerializeField]
    private GameObject availabilityIndicator;

    //getter
    public CraftingData.CraftingItem CraftingItem { get { return craftingItem; } }
    // getter ends

    public void Init(CraftingData.CraftingItem item)
    {
        craftingItem = item;
        buttonText.text = craftingItem.item.itemName;
    }

    public void Select()
    {
        Crafting.Instance.SelectItem(craftingItem);
    }

    public void SetAvailable(bool available)
    {
        if (available)
        {
            availabilityIndicator.SetActive(true);
        }
        else
        {
            availabilityIndicator.SetActive(false);
        }
    }
}
