/*
 * Shows one recipe ingredient's icon and required count, with the count in red when the inventory
 * lacks enough and in white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientUI : MonoBehaviour
{
    [SerializeField]
    private Image ingredientImage;
    [SerializeField]
    private Text ingredientNumber;

    public void UpdateImage(Sprite sprite, int number, bool available)
    {
        ingredientImage.sprite = sprite;
        ingredientNumber.text = number.ToString();
        if (available)
        {
            ingredientNumber.color = Color.white;
        }
        else
        {
            ingredientNumber.color = Color.red;
        }
    }
}
