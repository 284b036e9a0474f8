/*
 * Builds one DeveloperItem button per database item at Start and keeps their shown stack counts in
 * step with one shared quantity. AdvanceDays adds a day of travel.
 */
using UnityEngine;

public class DeveloperMenu : UIWindow
{
	[SerializeField] private ItemDatabase itemDatabase;
	[SerializeField] private GameObject developerButtonPrefab;
	[SerializeField] private Transform itemContainer;

	private ItemSpecs[] items;
	private GameObject[] buttons;
	/// <summary>
	/// Static, so the chosen quantity outlives this menu, and DeveloperItem reads it through
	/// NumberOfItems when adding items.
	/// </summary>
	private static int numberOfItems = 1;

	public static int NumberOfItems { get { return numberOfItems; } }

	private void Start()
	{
		items = itemDatabase.items;
		buttons = new GameObject[items.Length];

		for (int i = 0; i < items.Length; i++)
		{
			var button = Instantiate(developerButtonPrefab, itemContainer);
			button.GetComponent<DeveloperItem>().UpdateButton(items[i], numberOfItems);

			buttons[i] = button;
		}
	}

	public void UpdateNumberOfItems(int number)
	{
		numberOfItems = number;
		UpdateButtonNumbers();
	}

	/// <summary>
	/// Needs Start to have run, since buttons stays null until then.
	/// </summary>
	private void UpdateButtonNumbers()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].GetComponent<DeveloperItem>().UpdateButton(numberOfItems);
		}
	}

	public void AdvanceDays()
	{
		TravelController.Instance.HoursTravelled += 24;
	}
}
