/*
 * Drives the crafting panel as a single shared instance. Start builds one button per recipe in
 * craftingData and selects the first. SelectItem shows the chosen recipe's result and ingredient
 * icons, colouring each icon by whether the inventory holds enough. CraftItem checks for room and
 * materials, swaps the ingredients for the new item, and refreshes both the selection view and the
 * availability markers that MarkCraftableItems sets on every button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Crafting : MonoBehaviour
{
    private static Crafting _instance;
    [SerializeField] private CraftingData craftingData;
    [SerializeField] private Transform craftingItemContainer;
    [SerializeField] private GameObject craftingItemButtonPrefab;
    [SerializeField] private GameObject newItemPrefab;
    [SerializeField] private Image itemImage;
    [SerializeField] private GameObject[] ingredientImages;
    [SerializeField] private Scrollbar scroll;
    [SerializeField] private Animator craftedAnim;
    [SerializeField] private AudioSource sound;

    private CraftingData.CraftingItem selectedItem;
    private List<GameObject> itemButtons = new List<GameObject>();
    private int craftAnimHash;

    public static Crafting Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// The instance is registered in Start rather than Awake, so other objects can only reach it
    /// once this has run.
    /// </summary>
    void Start()
    {
        craftAnimHash = Animator.StringToHash("Craft");

        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            // Removes only this component, not its GameObject.
            Destroy(this);
        }

        // Buttons are built only while the list is empty, so recipes are not listed twice.
        if (itemButtons.Count > 0)
        {
            return;
        }

        foreach (CraftingData.CraftingItem item in craftingData.items)
        {
            GameObject itemButton = Instantiate(craftingItemButtonPrefab, craftingItemContainer);
            itemButton.GetComponent<CraftingItemButton>().Init(item);
            itemButtons.Add(itemButton);

            // If first Item, select and focus on it
            if (selectedItem == null)
            {
                Button btn = itemButton.GetComponent<Button>();
                btn.Select();
                SelectItem(item);
            }
        }

        MarkCraftableItems();

        scroll.value = 1;
    }

    /// <summary>
    /// On the first enable this runs before Start: selectedItem is still null, so SelectItem
    /// returns at once, and the marker loop finds no buttons. Later enables refresh the panel
    /// against the current inventory.
    /// </summary>
    void OnEnable()
    {
        SelectItem(selectedItem);
        MarkCraftableItems();
    }

    void Update()
    {
        // GetButtonDown is true only in the frame of the press, so one press crafts once.
        if (GameInput.JoystickEnabled && Input.GetButtonDown("Submit"))
        {
            CraftItem();
        }
    }

    public void SelectItem(CraftingData.CraftingItem item)
    {
        if (item == null)
        {
            return;
        }
        selectedItem = item;

        itemImage.sprite = selectedItem.item.itemSprite;
        // The number of icon slots is fixed. A recipe with 2 ingredients on 4 icons shows icons 0
        // and 1 and hides 2 and 3. Ingredients beyond the last icon are not shown.
        for (int i = 0; i < ingredientImages.Length; i++)
        {
            if (i < selectedItem.ingredients.Length)
            {
                ingredientImages[i].SetActive(true);
                bool available = (Inventory.Instance.ContainsItem(selectedItem.ingredients[i].item, selectedItem.ingredients[i].number));
                ingredientImages[i].GetComponent<IngredientUI>().UpdateImage(selectedItem.ingredients[i].item.itemSprite, selectedItem.ingredients[i].number, available);
            }
            else
            {
                ingredientImages[i].gameObject.SetActive(false);
            }
        }
    }

    public void CraftItem()
    {
        // Check if there is room
        if (Inventory.Instance.InventoryFull(true))
        {
            // A full inventory blocks crafting unless the result is stackable and already present,
            // because then it can join an existing stack.
            if (!selectedItem.item.stackable || (selectedItem.item.stackable && Inventory.Instance.ContainsItem(selectedItem.item) == null))
            {
                MessageInterface<DefaultMessageInterface>.Instance.QueueMessage("Inventory is full!");
                return;
            }
        }

        // Check if there is enough materials
        for (int i = 0; i < selectedItem.ingredients.Length; i++)
        {
            // Every ingredient is checked before any is removed, so a shortfall leaves the
            // inventory untouched.
            if (!Inventory.Instance.ContainsItem(selectedItem.ingredients[i].item, selectedItem.ingredients[i].number))
            {
                return;
            }
        }

        // Remove the items from inventory
        for (int i = 0; i < selectedItem.ingredients.Length; i++)
        {
           Inventory.Instance.RemoveItem(selectedItem.ingredients[i].item.ID, selectedItem.ingredients[i].number);
        }
        sound.Play();

        // Create an item and add it to inventory
        Item newItem = Instantiate(newItemPrefab).GetComponent<Item>();
        newItem.InitializeItem(selectedItem.item);
        Inventory.Instance.AddItem(newItem);

        // Update Interface
        craftedAnim.SetTrigger(craftAnimHash);
        // Selecting the same recipe again refreshes the ingredient counts and colours after the
        // removal.
        SelectItem(selectedItem);
        MarkCraftableItems();

        AchievementManager.CraftedItem(selectedItem.item.itemName);
    }

    private void MarkCraftableItems()
    {
        for (int i = 0; i < itemButtons.Count; i++)
        {
            CraftingItemButton button = itemButtons[i].GetComponent<CraftingItemButton>();
            // A recipe with no ingredients stays marked as available.
            bool available = true;

            for (int j = 0; j < button.CraftingItem.ingredients.Length; j++)
            {
                CraftingData.CraftingIngredient ingredient = button.CraftingItem.ingredients[j];

                // The overload that takes an ID is compared against the required number as a
                // count.
                available = (Inventory.Instance.ContainsItem(ingredient.item.ID) >= ingredient.number);

                if (!available)
                {
                    break; // If item is missing a required ingredient, cancel check
                }
            }
            button.SetAvailable(available);
        }
    }
}
