/*
 * Shows and performs the engine, cart and inventory upgrades. Each UpgradeItem pairs a level table
 * from TrainUpgradeData with its requirement images, progress bar and description. OnEnable copies
 * the current levels from Train and Inventory and refreshes all three panels. An upgrade button
 * calls Upgrade, which checks and consumes the next level's items; the caller then raises the
 * stored level and sets achievements.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TrainUpgradeInterface : MonoBehaviour
{
	[SerializeField] private TrainUpgradeData trainUpgradeData;

	[Serializable]
	private class UpgradeItem
	{
		/// <summary>
		/// Filled in Awake and OnEnable rather than by the serializer. The level indexes this
		/// table, so the last index is the highest level.
		/// </summary>
		[NonSerialized] public TrainUpgradeData.UpgradeLvl[] upgradeData;
		[NonSerialized] public int level;

		[SerializeField] private Image[] reqImage;
		[SerializeField] private Image upgradeProgress;
		[SerializeField] private Text description;

		public void UpdateItemAvailability()
		{
			int nextLevel = level + 1;

			for (int i = 0; i < reqImage.Length; i++)
			{
				// At the highest level, every slot and the description are hidden.
				if (nextLevel >= upgradeData.Length)
				{
					reqImage[i].gameObject.SetActive(false);
					description.gameObject.SetActive(false);
					continue;
				}

				description.text = upgradeData[nextLevel].description;

				// A next level with no item list leaves all the slots as they were.
				if (upgradeData[nextLevel].upgradeItems == null) return;
				// Requirement slots past the next level's item count are hidden.
				reqImage[i].gameObject.SetActive(i < upgradeData[nextLevel].upgradeItems.Length);
				if (i >= upgradeData[nextLevel].upgradeItems.Length) continue;

				var upgradeItem = upgradeData[nextLevel].upgradeItems[i];

				// if there is enough items in the inventory
				bool canUpgrade = Inventory.Instance.ContainsItem(upgradeItem.item.ID) >= upgradeItem.quantity;

				reqImage[i].GetComponent<IngredientUI>().UpdateImage(upgradeItem.item.itemSprite, upgradeItem.quantity, canUpgrade);
			}
		}

		public void UpdateProgressBar()
		{
			float fill;

			// The fill is level / 10, so level 5 shows half full whatever the table's length.
			if (level <= 0) fill = 0;
			else fill = (float)level / 10;

			upgradeProgress.fillAmount = fill;
		}
	}

	[SerializeField] private UpgradeItem engine;
	[SerializeField] private UpgradeItem cart;
	[SerializeField] private UpgradeItem inventory;

	[SerializeField] private AudioSource sound;

	private void Awake()
	{
		engine.upgradeData = trainUpgradeData.engineUpgrade;
		cart.upgradeData = trainUpgradeData.cartUpgrade;
		inventory.upgradeData = trainUpgradeData.inventoryUpgrade;
	}

	private void OnEnable()
	{
		// load from Train singleton
		engine.level = Train.Instance.EngineLevel;
		cart.level = Train.Instance.CartLevel;
		inventory.level = Inventory.Instance.InventoryLevel;

		// also updates the ingredient highlighting
		engine.UpdateItemAvailability();
		engine.UpdateProgressBar();

		cart.UpdateItemAvailability();
		cart.UpdateProgressBar();

		inventory.UpdateItemAvailability();
		inventory.UpdateProgressBar();
	}

	public void UpgradeEngine()
	{
		if (Upgrade(engine))
		{
			Train.Instance.EngineLevel++;
			AchievementManager.UpgradedFuel = true;

			// The max achievement is set once the new level equals the table's last index.
			if (Train.Instance.EngineLevel == engine.upgradeData.Length - 1)
			{
				AchievementManager.MaxedFuel = true;
			}
		}
	}

	public void UpgradeCart()
	{
		if (Upgrade(cart))
		{
			Train.Instance.CartLevel++;
			AchievementManager.UpgradedSeats = true;

			if (Train.Instance.CartLevel == cart.upgradeData.Length - 1)
			{
				AchievementManager.MaxedSeats = true;
			}
		}
	}

	public void UpgradeInventory()
	{
		if (Upgrade(inventory))
		{
			Inventory.Instance.InventoryLevel++;
			AchievementManager.UpgradedInventory = true;

			if (Inventory.Instance.InventoryLevel == inventory.upgradeData.Length - 1)
			{
				AchievementManager.MaxedInventory = true;
			}
		}
	}

	private bool Upgrade(UpgradeItem item)
	{
		// Already at the last level, so there is no next entry to buy.
		if (item.level >= item.upgradeData.Length - 1) return false;

		int nextLevel = item.level + 1;
		var requiredItems = item.upgradeData[nextLevel].upgradeItems;

		if (!CheckUpgradeRequirements(requiredItems)) return false;

		// remove resources
		for (int i = 0; i < requiredItems.Length; i++)
		{
			Inventory.Instance.RemoveItem(requiredItems[i].item.ID, requiredItems[i].quantity);
		}


		sound.Play();
		// Only the panel's copy rises here; the public Upgrade method that called this raises the
		// Train or Inventory level.
		item.level++;

		// All three panels are refreshed, since the items just spent may also be required by the
		// others.
		engine.UpdateItemAvailability();
		cart.UpdateItemAvailability();
		inventory.UpdateItemAvailability();

		item.UpdateProgressBar();

		return true;
	}

	private bool CheckUpgradeRequirements(TrainUpgradeData.UpgradeItems[] upgradeItems)
	{
		// Any one shortfall rejects the upgrade; an empty list passes.
		for (int i = 0; i < upgradeItems.Length; i++)
		{
			if (Inventory.Instance.ContainsItem(upgradeItems[i].item.ID) < upgradeItems[i].quantity)
			{
				return false;
			}
		}

		return true;
	}
}
