using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Developer menu button that adds copies of one item to the inventory.
/// </summary>
public class DeveloperItem : MonoBehaviour
{
	[SerializeField] private GameObject itemPrefab;
	[SerializeField] private Image itemImage;
	[SerializeField] private Text itemText;
	[SerializeField] private Text numberText;

	private ItemSpecs item;

	public void UpdateButton(ItemSpecs item, int number)
	{
		this.item = item;
		itemImage.sprite = item.itemSprite;
		itemText.text = item.itemName;

		if (item.stackable)
		{
			numberText.text = string.Format("(x{0})", number);
		}
		else
		{
			// Unstackable items hide the count. The count-only overload leaves it hidden.
			numberText.enabled = false;
		}
	}

	public void UpdateButton(int number)
	{
		if (item.stackable)
		{
			numberText.text = string.Format("(x{0})", number);
		}
	}

	public void AddItem()
	{
		// When the inventory is full, only a stackable item that is already held can be added,
		// onto its existing stack.
		if (Inventory.Instance.InventoryFull(false))
		{
			// if the item is unstackable do nothing
			if (!item.stackable)
			{
				return;
			}
			// if the item is not in the inventory yet there is no stack to add to
			if (!Inventory.Instance.ContainsItem(item))
			{
				return;
			}
		}

		int numberToAdd;

		// Stackable items use the menu's shared count. Unstackable items always add exactly one.
		if (item.stackable)
			numberToAdd = DeveloperMenu.NumberOfItems;
		else
			numberToAdd = 1;

		for (int i = 0; i < numberToAdd; i++)
		{
			var instItem = Instantiate(itemPrefab).GetComponent<Item>();
			instItem.InitializeItem(item);

			// adding item
			Inventory.Instance.AddItem(instItem);
		}
	}
}
