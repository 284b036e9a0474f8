/*
 * Checks the crafting window, which switches between Crafting, Cooking and Upgrade panels, against
 * a scene the constructor builds fresh for every test. The scene holds stackable Wood, Scrap,
 * Cloth and Torch, an unstackable Axe, two recipes, and an upgrade table whose three levels are
 * shared by the engine, cart and inventory rows. The inventory starts with four usable slots, the
 * first level's upgradeAmount, and one inventory upgrade raises that to five. Helpers read the
 * recipe marks, the colours of the ingredient numbers and which panel is active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CraftingTests : GameTest
{
    readonly ItemSpecs wood, scrap, cloth, axe, torch;
    readonly GameObject prefab, other;
    readonly CraftingInterface window;
    readonly TrainUpgradeData.UpgradeLvl[] levels;

    public CraftingTests()
    {
        wood = Scene.Item(1, "Wood", true); scrap = Scene.Item(2, "Scrap", true); cloth = Scene.Item(3, "Cloth", true);
        axe = Scene.Item(4, "Axe", false); torch = Scene.Item(5, "Torch", true);
        prefab = Scene.ItemPrefab();
        // L builds one level: n is its upgradeAmount and each pair is an item with its quantity,
        // so L(4) costs nothing.
        TrainUpgradeData.UpgradeLvl L(int n, params (ItemSpecs i, int q)[] c) => new() { upgradeAmount = n, description = "L" + n, upgradeItems = c.Select(x => new TrainUpgradeData.UpgradeItems { item = x.i, quantity = x.q }).ToArray() };
        levels = new[] { L(4), L(5, (scrap, 2), (wood, 1)), L(6, (scrap, 3), (wood, 1)) };
        // The same array serves all three rows, so trimming a level's items in a test changes
        // every row.
        var data = Host.Asset<TrainUpgradeData>(d => d.engineUpgrade = d.cartUpgrade = d.inventoryUpgrade = levels);
        var root = Scene.Root();
        Scene.World(root, "Oakridge");
        Scene.Inventory(root, 6, data);
        other = Scene.Add<UIWindow>(root, "Other").gameObject;
        var up = Scene.Add<TrainUpgradeInterface>(root, "Upgrade", ("trainUpgradeData", data));
        Host.Set(up, "sound", up.gameObject.AddComponent<AudioSource>());
        foreach (var row in new[] { "Engine", "Cart", "Inventory" })
        {
            // Each row's object is read by its lowercased name. It gets two requirement images, a
            // bar, a text and an Up button wired to that row's Upgrade method.
            var r = Host.Get<object>(up, row.ToLower());
            var go = Host.Child(up.gameObject, row, typeof(RectTransform));
            Host.Set(r, "reqImage", new[] { 0, 1 }.Select(i => Scene.IngredientImage(go, "Req" + i).GetComponent<Image>()).ToArray());
            Host.Set(r, "upgradeProgress", Scene.Image(go, "Bar"));
            Host.Set(r, "description", Scene.Text(go, "Text"));
            Scene.Button(go, "Up", up, "Upgrade" + row);
        }
        // The Axe needs 2 Wood and 3 Scrap; the Torch needs 1 Wood and 2 Cloth.
        window = Scene.CraftingWindow(root, Scene.Recipes((axe, new[] { (wood, 2), (scrap, 3) }), (torch, new[] { (wood, 1), (cloth, 2) })), prefab, null, up.gameObject);
        window.gameObject.SetActive(false);
        root.SetActive(true);
        Host.Step();
    }

    void Give(ItemSpecs s, int n) => Scene.Give(prefab, s, n);
    int Held(ItemSpecs s) => Inventory.Instance.ContainsItem(s.ID);
    GameObject Find(string path) => window.transform.Find(path).gameObject;
    void Click(string path) { Host.Click(Find(path)); Host.Step(); }
    void Open() { window.gameObject.SetActive(true); Host.Step(); }
    CraftingItemButton Recipe(int i) => window.GetComponentsInChildren<CraftingItemButton>()[i];
    bool Mark(int i) => Recipe(i).transform.Find("Available").gameObject.activeSelf;
    /// <summary>
    /// Num reads the ingredient rows of the recipe on show, which is recipe 0 until another is
    /// clicked.
    /// </summary>
    Color Num(int i) => Find("Crafting/Ingredient" + i + "/Number").GetComponent<Text>().color;
    /// <summary>
    /// Single fails unless exactly one of the three panels is active.
    /// </summary>
    string Active() => new[] { "Crafting", "Cooking", "Upgrade" }.Single(n => Find(n).activeSelf);

    [Fact]
    public void CraftUsesTheIngredientsAndAddsTheItem()
    {
        Give(wood, 3); Give(scrap, 3);
        Open();
        Host.Click(Recipe(0).gameObject);
        Click("Crafting/Craft");
        // 3 Wood − 2 = 1 and 3 Scrap − 3 = 0, so Scrap no longer appears.
        Assert.Equal("Wood x1, Axe x1", Scene.Contents());
        Assert.Contains("Axe", AchievementManager.itemsCrafted);

        // A joystick Submit held over several frames crafts once.
        Give(wood, 2); Give(cloth, 4);
        Host.Click(Recipe(1).gameObject);
        GameInput.JoystickEnabled = true;
        Host.Hold("Submit", true);
        // 3 Wood and 4 Cloth would pay for two Torches, so Submit held over three frames must
        // yield exactly one.
        Host.Press("Submit");
        Host.Steps(3);
        Assert.Equal(1, Held(torch));
    }

    [Fact]
    public void UpgradeSpendsTheItemsAndRaisesEachLevel()
    {
        Give(scrap, 6); Give(wood, 3);
        Open();
        Click("upgradeToggle");
        // Each row spends 2 Scrap and 1 Wood, so the 6 and 3 given pay for all three first levels
        // and nothing is left.
        foreach (var row in new[] { "Engine", "Cart", "Inventory" }) Click("Upgrade/" + row + "/Up");
        Assert.Equal((1, 1, 1), (Train.Instance.EngineLevel, Train.Instance.CartLevel, Inventory.Instance.InventoryLevel));
        // Counts only active slots, and level one's upgradeAmount is 5.
        Assert.Equal(5, Inventory.Instance.GetComponentsInChildren<InventorySlot>(false).Length);
        Assert.Equal("(empty)", Scene.Contents());
        Assert.Equal(0.1f, Find("Upgrade/Cart/Bar").GetComponent<Image>().fillAmount);
        Assert.True(AchievementManager.UpgradedFuel && AchievementManager.UpgradedSeats && AchievementManager.UpgradedInventory);
    }

    [Fact]
    public void WindowOpensOnCraftingClosesOthersAndTogglesSwitchPanels()
    {
        Open();
        Assert.False(other.activeSelf);
        Assert.Equal("Crafting", Active());
        Click("cookingToggle");
        Assert.Equal("Cooking", Active());
        Click("upgradeToggle");
        Assert.Equal("Upgrade", Active());
    }

    [Theory]
    [InlineData(2, false)]
    [InlineData(3, true)]
    public void MarksAndColoursFollowTheInventory(int scraps, bool enough)
    {
        Give(wood, 2); Give(scrap, scraps);
        Open();
        Assert.Equal(enough, Mark(0));
        Assert.False(Mark(1));
        Assert.Equal(Color.white, Num(0));
        // With only 2 Scrap, the Axe's Scrap number turns red while its Wood number stays white.
        Assert.Equal(enough ? Color.white : Color.red, Num(1));
        Click("Crafting/Craft");
        // A craft that succeeds takes both Wood, which turns the Wood number red. With too little
        // Scrap the click changes nothing.
        Assert.Equal(enough ? 0 : 2, Held(wood));
        Assert.False(Mark(0));
        Assert.Equal(enough ? Color.red : Color.white, Num(0));
    }

    [Theory]
    [InlineData(0, true, false)]
    [InlineData(1, false, false)]
    [InlineData(1, true, true)]
    public void FullInventoryCraftsOnlyOntoAHeldStack(int recipe, bool torchHeld, bool crafts)
    {
        // Four stacks fill the four starting slots.
        Give(wood, 2); Give(cloth, 2); Give(scrap, 3); Give(torchHeld ? torch : axe, 1);
        Open();
        Host.Click(Recipe(recipe).gameObject);
        Click("Crafting/Craft");
        // The Axe doesn't stack, and the Torch stacks only when one is held. The Axe is refused
        // even though crafting it would use up the Wood and the Scrap and free two slots.
        Assert.Equal(crafts ? 1 : 2, Held(wood));
        var text = Host.Get<Text>(DefaultMessageInterface.Instance, "messageText");
        Assert.Equal(!crafts, text.enabled && text.text == "Inventory is full!");
    }

    [Fact]
    public void UpgradeStopsAtTheLastLevelAndHidesTheRow()
    {
        Give(scrap, 2);
        Open();
        Click("upgradeToggle");
        Click("Upgrade/Engine/Up");
        // Level one needs Wood as well, so with Scrap alone nothing changes and the 2 Scrap stay.
        Assert.Equal((0, 2), (Train.Instance.EngineLevel, Held(scrap)));
        Give(wood, 3); Give(scrap, 5);
        Click("Upgrade/Engine/Up");
        Assert.False(AchievementManager.MaxedFuel);
        Click("Upgrade/Engine/Up");
        Click("Upgrade/Engine/Up");
        // Trace: the inventory holds 7 Scrap and 3 Wood. Level one leaves 5 and 2, level two
        // leaves 2 and 1, and the fourth click, at the last level, spends nothing.
        Assert.Equal((2, 1, 2), (Train.Instance.EngineLevel, Held(wood), Held(scrap)));
        Assert.True(AchievementManager.MaxedFuel);
        // At the last level, the row's requirement images and text are hidden.
        Assert.DoesNotContain(new[] { "Req0", "Req1", "Text" }, n => Find("Upgrade/Engine/" + n).activeSelf);
    }

    [Theory]
    [InlineData(2, 1)] // the next level needs fewer items than the one before
    [InlineData(1, 2)]
    public void RowsShowOnlyTheNextLevelsNeeds(int firstItems, int secondItems)
    {
        // Take trims the costs of levels one and two to one or two items for every row. The 2
        // Scrap and 1 Wood given pay for either.
        levels[1].upgradeItems = levels[1].upgradeItems.Take(firstItems).ToArray();
        levels[2].upgradeItems = levels[2].upgradeItems.Take(secondItems).ToArray();
        Give(scrap, 2); Give(wood, 1);
        Open();
        Click("upgradeToggle");
        // The second requirement image shows only when the next level lists two items, even right
        // after a level that listed more.
        Assert.Equal(firstItems == 2, Find("Upgrade/Engine/Req1").activeSelf);
        Click("Upgrade/Engine/Up");
        Assert.Equal((1, secondItems == 2), (Train.Instance.EngineLevel, Find("Upgrade/Engine/Req1").activeSelf));
    }

    [Theory]
    [InlineData("Left Button", "Upgrade", "Cooking", "Crafting")]
    [InlineData("Right Button", "Cooking", "Upgrade", "Crafting")]
    public void JoystickButtonsWrapThroughThePanels(string button, params string[] panels)
    {
        Open();
        GameInput.JoystickEnabled = true;
        foreach (var p in panels)
        {
            // Left goes Crafting, Upgrade, Cooking and wraps; Right goes the other way.
            Host.Press(button);
            Host.Step();
            Assert.Equal(p, Active());
        }
    }
}
