using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Singleton cooking pot. Inventory ingredients go into slots, the slot combination decides the
/// food, and cooking uses them up after a delay.
/// </summary>
public class Cooking : MonoBehaviour
{
    private static Cooking _instance;
    [SerializeField] private CookingData cookingData;
    [SerializeField] private Item[] availableIngredients;
    [SerializeField] private GameObject ingredientSlotContainer;
    [SerializeField] private GameObject ingredientButtonPrefab;
    [SerializeField] private GameObject newItemPrefab;
    [SerializeField] private float cookingTime = 1.2f;
    [SerializeField] private Transform ingredientContainer;
    [SerializeField] private Scrollbar scroll;
    [SerializeField] private Animator cookedAnim;
    [SerializeField] private Image foodImage;

    private IngredientSlot[] ingredientSlot;
    private ItemSpecs food;
    [SerializeField] ItemSpecs spoiledFood; // Item given when mixing wrong ingredients
    private List<GameObject> itemButtons = new List<GameObject>();
    private int cookAnimHash;
    private bool cooking;
    [SerializeField]
    private AudioSource sound;

    public static Cooking Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // The first instance wins. A later one destroys only this component, not its GameObject.
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(this);
        }
        // Passing true also finds inactive slots; they are hidden right after.
        ingredientSlot = ingredientSlotContainer.GetComponentsInChildren<IngredientSlot>(true);
        cookAnimHash = Animator.StringToHash("Craft");
        scroll.value = 1;
        HideIngredientSlots();
    }

    void OnEnable()
    {
        // The inventory may change while the panel is hidden, so the ingredient list is rebuilt on
        // every enable.
        UpdateIngredients();
    }

    void Update()
    {
        if (GameInput.JoystickEnabled && Input.GetButton("Submit"))
        {
            CookItem();
        }
    }

    // Update ingredient list with all available ingredients
    private void UpdateIngredients()
    {
        // Get available ingredients from inventory
        availableIngredients = Inventory.Instance.GetItemsOfType(ItemSpecs.ItemTypes.Ingredient);
        // Get the already instantiated ingredient buttons
        IngredientButton[] buttons = ingredientContainer.GetComponentsInChildren<IngredientButton>();
        itemButtons.Clear();

        // Reuse existing buttons and create new ones where there are not enough
        for (int i = 0; i < availableIngredients.Length; i++)
        {
            GameObject button;

            // Existing buttons are reused in child order. New ones are made only past the existing
            // count.
            if(i >= buttons.Length)
            {
                button = Instantiate(ingredientButtonPrefab, ingredientContainer);
            }
            else
            {
                button = buttons[i].gameObject;
            }

            button.GetComponent<IngredientButton>().Init(availableIngredients[i]);
            itemButtons.Add(button);
        }

        // Destroy possible extra buttons;
        if(buttons.Length > availableIngredients.Length)
        {
            for (int i = availableIngredients.Length; i < buttons.Length; i++)
            {
                Destroy(buttons[i].gameObject);
            }
        }
    }

    public void RemoveButton(GameObject button)
    {
        itemButtons.Remove(button);
    }

    // Creates the cooked item to the inventory and remove the given ingredients
    public void CookItem()
    {
        // Make sure there is a valid item to cook
        if (food == null || cooking)
        {
            return;
        }
        // Check if there is enough space in inventory
        if (Inventory.Instance.InventoryFull(true))
        {
            return;
        }

        StartCoroutine(Cook());
    }

    // start cooking the food
    private IEnumerator Cook()
    {
        // The flag is set before the wait so that calls made during the delay are rejected.
        cooking = true;
        cookedAnim.SetTrigger(cookAnimHash);

        // wait for animation to end before creating the item
        yield return new WaitForSeconds(cookingTime);
        
        // Create a game object and initialize it
        Item newItem = Instantiate(newItemPrefab).GetComponent<Item>();
        newItem.InitializeItem(food);

        Inventory.Instance.AddItem(newItem);
        AchievementManager.CookedItem(food.itemName);

        // Remove the ingredients
        for (int i = 0; i < ingredientSlot.Length; i++)
        {
            if (ingredientSlot[i].Item != null)
            {
                // Ingredient will clear itself from the slot
                ingredientSlot[i].Item.RemoveItem();
            }
        }
        sound.Play();
        foodImage.sprite = food.itemSprite;
        foodImage.gameObject.SetActive(true);

        // The slots are now empty, so this sets food back to null.
        CheckIngredientCombination();
        UpdateIngredientButtons();
        HideIngredientSlots();

        cooking = false;
    }

    public void CheckIngredientCombination()
    {
        int ingredients = 0;
        // Check how many ingredients in the cooking pot
        for (int i = 0; i < ingredientSlot.Length; i++)
        {
            if (ingredientSlot[i].Item != null)
            {
                ingredients++;
            }
        }

        // No food by default
        ItemSpecs newFood = null;

        // If there are 2 or more
        if (ingredients > 1)
        {
            // Wrong ingredients given as food
            newFood = spoiledFood;

            // Loop through every recipe to find if one is the correct
            for (int i = 0; i < cookingData.recipes.Length; i++)
            {
                bool found = false;
                // First check if the same number of ingredients
                if (ingredients == cookingData.recipes[i].ingredients.Length)
                {
                    // Then check every item in recipe and if they are all found they match
                    for (int j = 0; j < cookingData.recipes[i].ingredients.Length; j++)
                    {
                        // Check if an item is found in the recipe
                        found = false;
                        for (int k = 0; k < ingredientSlot.Length; k++)
                        {
                            if (ingredientSlot[k].Item != null && ingredientSlot[k].Item.ItemSpecs.ID == cookingData.recipes[i].ingredients[j].ID)
                            {
                                found = true;
                                break; // Stop looking towards other associations
                            }
                        }
                        // Break from the loop if item was not found
                        if (!found)
                        {
                            break;
                        }
                    }

                    // All ingredients were found
                    if (found)
                    {
                        // Get the food, take a random food item from a recipe and cook it
                        int foodIndex = Random.Range(0, cookingData.recipes[i].food.Length);
                        newFood = cookingData.recipes[i].food[foodIndex];
                    }
                }
            }
        }

        food = newFood;
    }

    private void UpdateIngredientButtons()
    {
        // Update ingredient buttons, backwards as a button with a used-up item leaves the list
        for (int i = itemButtons.Count - 1; i >= 0; i--)
        {
            if(itemButtons != null)
            {
                itemButtons[i].GetComponent<IngredientButton>().UpdateButton();
            }
        }
    }

    public void UpdateIngredientSlot(Item item)
    {

        // Add the ingredient to the cooking pot
        for (int i = 0; i < ingredientSlot.Length; i++)
        {
            // If slot in cooking pot is empty, put the item in it
            if (ingredientSlot[i].Item == null || i == ingredientSlot.Length - 1) // If it's the last item, just put the item in by itself
            {
                ingredientSlot[i].gameObject.SetActive(true);
                ingredientSlot[i].UpdateSlot(item);
                break;
            }
        }
        // Hide empty ingredient slots
        HideIngredientSlots();
    }

    /// <summary>
    /// A slot stays visible only while it holds an item.
    /// </summary>
    private void HideIngredientSlots()
    {
        for (int i = 0; i < ingredientSlot.Length; i++)
        {
            if (ingredientSlot[i].Item == null)
            {
                ingredientSlot[i].gameObject.SetActive(false);
            }
        }
    }
}
