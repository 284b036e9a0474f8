using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One inventory ingredient in the cooking list. A click puts the ingredient in the pot.
/// </summary>
public class IngredientButton : MonoBehaviour
{
    [SerializeField] private Image itemImage;
    [SerializeField] private Text quantityText;

    private Item item;

    public void Init(Item item)
    {
        this.item = item;
        itemImage.sprite = item.ItemSpecs.itemSprite;
        quantityText.text = item.Quantity.ToString();
    }

    // The Button's onClick target
    public void AddIngredient()
    {
        Cooking.Instance.UpdateIngredientSlot(item);
    }

    public void UpdateButton()
    {
        // A used-up item may still exist until its destruction ends the frame.
        if (item == null || item.Quantity <= 0)
        {
            Cooking.Instance.RemoveButton(gameObject);
            Destroy(gameObject);
            return;
        }

        quantityText.text = item.Quantity.ToString();
    }
}
