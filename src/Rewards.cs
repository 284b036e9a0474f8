/*
 * Reward tiers and the item rolls made from them. Each Reward tier has item pools for foods, fuels
 * and others, plus a quantity range. Rewards.RandomizeReward spends a random quantity budget
 * across the three pools in that order, making one item stack per pool until the budget runs out.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Reward
{
    public string name;
    public int minQuantity;
    public int maxQuantity;
    public GameObject itemPrefab;
    int quantity;
    public ItemSpecs[] foods;
    public ItemSpecs[] fuels;
    public ItemSpecs[] others;
}

[System.Serializable]
[CreateAssetMenu(fileName = "Rewards", menuName = "", order = 3)]
public class Rewards : ScriptableObject
{
    /// <summary>
    /// Highest tier number; PassengerData clamps reward tiers to the range 0 through this value.
    /// </summary>
    public static int maxTier = 2;

    public Reward[] reward;
    [SerializeField] GameObject itemPrefab;

    /// <summary>
    /// A tier outside the rewards held is replaced with a random one.
    /// </summary>
    public Reward GetReward(int tier)
    {
        // For example, with three tiers, a tier of 5 or -1 becomes a random index of 0, 1 or 2.
        if (tier < 0 || tier >= reward.Length)
        {
            tier = Random.Range(0, reward.Length);
        }
        
        return reward[tier];
    }

    public List<Item> RandomizeReward(int tier, Transform parent)
    {
        List<Item> itemList = new List<Item>();

        // Integer Random.Range excludes the maximum, so min 2 and max 5 give a budget of 2, 3 or
        // 4.
        int maxQuantity = Random.Range(reward[tier].minQuantity, reward[tier].maxQuantity);
        CreateRandomItem(itemList, reward[tier].foods, ref maxQuantity, parent);
        CreateRandomItem(itemList, reward[tier].fuels, ref maxQuantity, parent);
        CreateRandomItem(itemList, reward[tier].others, ref maxQuantity, parent);
        return itemList;
    }

    void CreateRandomItem(List<Item> itemList, ItemSpecs[] itemPool, ref int maxQuantity, Transform parent)
    {
        if (maxQuantity < 1)
        {
            return;
        }
        int i = Random.Range(0, itemPool.Length);
        ItemSpecs itemSpecs = itemPool[i];
        Item item = Instantiate(itemPrefab, parent).GetComponent<Item>();
        // Each pool gets one stack of 1 to budget-1 items, or exactly 1 when the budget is 1, and
        // that amount comes off the budget. A budget of 4 might give food 3, then fuel 1, leaving
        // 0, so others is skipped.
        int quantity = Random.Range(1, maxQuantity);

        maxQuantity = maxQuantity - quantity;

        item.InitializeItem(itemSpecs, quantity);
        itemList.Add(item);
    }
}
