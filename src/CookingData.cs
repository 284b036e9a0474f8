/*
 * Asset holding cooking recipes, each pairing a set of ItemSpecs ingredients with the ItemSpecs
 * food they make; it starts with no recipes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CookingData", menuName = "Crafting/CookingData", order = 1)]
public class CookingData : ScriptableObject
{
    public Recipe[] recipes = new Recipe[0];

    [System.Serializable]
    public class Recipe
    {
        public ItemSpecs[] ingredients;
        public ItemSpecs[] food;
    }
}
