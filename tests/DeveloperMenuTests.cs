/*
 * Tests the developer menu, which lists one button per item in its database and adds the chosen
 * item to the inventory. Menu builds an inventory with the given slot count, the four-item
 * database, a button prefab wired to AddItem and an AdvanceDays button. It then sets how many of a
 * stackable item each click adds. Label reads a button as its sprite name, its item name and, when
 * the count text is enabled, the count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeveloperMenuTests : GameTest
{
    ItemSpecs wood = Scene.Item(1, "Wood", true), scrap = Scene.Item(2, "Scrap", true);
    ItemSpecs axe = Scene.Item(3, "Axe", false, ItemSpecs.ItemTypes.Tool), pick = Scene.Item(4, "Pick", false, ItemSpecs.ItemTypes.Tool);

    DeveloperMenu menu;

    DeveloperItem[] Menu(int slots, int count)
    {
        var root = Scene.Root();
        Scene.World(root);
        Scene.Inventory(root, slots, Scene.Upgrades(slots));
        menu = Scene.Add<DeveloperMenu>(root, "Menu", ("itemDatabase", Host.Asset<ItemDatabase>(d => d.items = new[] { wood, scrap, axe, pick })));
        var prefab = Host.Prefab("DevButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(DeveloperItem));
        var item = prefab.GetComponent<DeveloperItem>();
        Host.Set(item, "itemPrefab", Scene.ItemPrefab());
        Host.Set(item, "itemImage", prefab.GetComponent<Image>());
        Host.Set(item, "itemText", Scene.Text(prefab, "Name"));
        Host.Set(item, "numberText", Scene.Text(prefab, "Number"));
        Host.Wire(prefab.GetComponent<Button>().onClick, item, "AddItem");
        Host.Set(menu, "developerButtonPrefab", prefab);
        Host.Set(menu, "itemContainer", Host.Child(menu.gameObject, "Items").transform);
        Scene.Button(menu.gameObject, "AdvanceDays", menu, "AdvanceDays");
        root.SetActive(true);
        Host.Step();
        // The count is set after the first step, once the buttons exist, and it shows only on
        // stackable buttons.
        menu.UpdateNumberOfItems(count);
        return menu.GetComponentsInChildren<DeveloperItem>();
    }

    static void Add(DeveloperItem b)
    {
        Host.Click(b.gameObject);
        Host.Step();
    }

    static string Label(DeveloperItem b)
    {
        var t = b.GetComponentsInChildren<Text>();
        return b.GetComponent<Image>().sprite.name + " " + t[0].text + (t[1].enabled ? " " + t[1].text : "");
    }

    [Fact]
    public void TheMenuAddsItemsAndAdvancesDays()
    {
        var b = Menu(4, 5);
        Assert.Equal(new[] { "Wood Wood (x5)", "Scrap Scrap (x5)", "Axe Axe", "Pick Pick" }, b.Select(Label));
        Add(b[0]);
        Add(b[2]);
        Assert.Equal("Wood x5, Axe x1", Scene.Contents());
        var days = menu.transform.Find("AdvanceDays").gameObject;
        Host.Click(days);
        Host.Click(days);
        // Two clicks give 48 hours travelled, 24 for each.
        Assert.Equal(48, TravelController.Instance.HoursTravelled);
    }

    [Fact]
    public void AStackableAddsTheCountAndAnUnstackableOne()
    {
        var b = Menu(4, 2);
        Add(b[0]);
        // Changing the count relabels the existing buttons. Wood then grows 2 + 3 = 5 in one
        // stack.
        menu.UpdateNumberOfItems(3);
        Assert.Equal(new[] { "Wood Wood (x3)", "Axe Axe" }, new[] { Label(b[0]), Label(b[2]) });
        Add(b[0]);
        Add(b[1]);
        Add(b[3]);
        Assert.Equal("Wood x5, Scrap x3, Pick x1", Scene.Contents());
        // Both Wood adds share one Item, so three objects cover the three stacks.
        Assert.Equal(3, Object.FindObjectsOfType<Item>().Length);
    }

    [Fact]
    public void AFullInventoryTakesOnlyAStackableAlreadyHeld()
    {
        var b = Menu(3, 2);
        Add(b[0]);
        Add(b[2]);
        Add(b[3]);
        // The second Pick and then the Scrap find all three slots full and are dropped.
        Add(b[3]);
        Add(b[1]);
        Assert.Equal("Wood x2, Axe x1, Pick x1", Scene.Contents());
        Add(b[0]);
        Assert.Equal("Wood x4, Axe x1, Pick x1", Scene.Contents());
        // A refused add shows no fading message.
        Assert.Empty(Object.FindObjectsOfType<FadingMessage>());
    }

    [Fact]
    public void GetItemByIDFindsTheFirstWithTheIDOrNull()
    {
        var db = Host.Asset<ItemDatabase>(d => d.items = new[] { wood, axe, Scene.Item(3, "Axe2", false) });
        // Of the two items with ID 3, the first in the list wins.
        Assert.Same(axe, db.GetItemByID(3));
        Assert.Null(db.GetItemByID(9));
    }
}
