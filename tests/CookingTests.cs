/*
 * Drives the cooking panel through a scripted scene and checks the pot, the ingredient buttons and
 * the inventory after each cook. Open builds the inventory, a three-slot pot, a button prefab
 * wired to AddIngredient and two recipes, and gives the ingredients before the panel is shown. The
 * helpers read state as short strings: Texts joins the button counts, Pot writes each slot's first
 * letter or '-', and Food lists the food items held. Put clicks buttons by letter, and Cook starts
 * cooking and then waits past the cooking time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CookingTests : GameTest
{
    Cooking c;

    // The cooking panel opened on 3 Potato, 2 Carrot, 1 Onion; Potato+Carrot make Stew, Carrot+Onion Soup.
    void Open(int slots = 8)
    {
        var (t, f) = (ItemSpecs.ItemTypes.Ingredient, ItemSpecs.ItemTypes.Food);
        var (p, k, o) = (Scene.Item(1, "Potato", true, t), Scene.Item(2, "Carrot", true, t), Scene.Item(3, "Onion", true, t));
        var data = Host.Asset<CookingData>(d => d.recipes = new[] {
            new CookingData.Recipe { ingredients = new[] { p, k }, food = new[] { Scene.Item(4, "Stew", false, f) } },
            new CookingData.Recipe { ingredients = new[] { k, o }, food = new[] { Scene.Item(5, "Soup", false, f) } } });
        var itemPrefab = Scene.ItemPrefab();
        var root = Scene.Root();
        Scene.World(root);
        Scene.Inventory(root, slots, Scene.Upgrades(slots));
        c = Scene.Add<Cooking>(root, "Cooking");
        var go = c.gameObject;
        var pot = Host.Child(go, "Pot");
        for (int i = 0; i < 3; i++) { var s = Scene.Add<IngredientSlot>(pot, "Slot"); Host.Set(s, "itemImage", s.gameObject.AddComponent<Image>()); }
        var prefab = Host.Prefab("IngredientButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(IngredientButton));
        var b = prefab.GetComponent<IngredientButton>();
        Host.Set(b, "itemImage", prefab.GetComponent<Image>());
        Host.Set(b, "quantityText", Scene.Text(prefab));
        Host.Wire(prefab.GetComponent<Button>().onClick, b, "AddIngredient");
        foreach (var (n, v) in new (string, object)[] { ("cookingData", data), ("ingredientSlotContainer", pot), ("ingredientButtonPrefab", prefab),
            ("newItemPrefab", itemPrefab), ("cookingTime", 1.2f), ("ingredientContainer", Host.Child(go, "Buttons").transform),
            ("scroll", Scene.Add<Scrollbar>(go, "Scroll")), ("cookedAnim", go.AddComponent<Animator>()), ("foodImage", Scene.Image(go, "Food")),
            ("spoiledFood", Scene.Item(6, "Spoiled", false, f)), ("sound", go.AddComponent<AudioSource>()) })
            Host.Set(c, n, v);
        // The panel stays inactive while the root wakes and the ingredients are given, so that
        // when it is activated its buttons already read 3,2,1.
        go.SetActive(false);
        root.SetActive(true);
        Scene.Give(itemPrefab, p, 3); Scene.Give(itemPrefab, k, 2); Scene.Give(itemPrefab, o, 1);
        go.SetActive(true);
        Host.Step();
    }

    IngredientButton[] Buttons => c.GetComponentsInChildren<IngredientButton>();
    string Texts => string.Join(",", Buttons.Select(b => b.GetComponentInChildren<Text>().text));
    /// <summary>
    /// Pot includes inactive slots, because a later test finds no active slot after a cook, so the
    /// string always keeps all three positions.
    /// </summary>
    string Pot => string.Concat(c.GetComponentsInChildren<IngredientSlot>(true).Select(s => s.Item ? s.Item.ItemSpecs.itemName[0] : '-'));
    string Food => string.Join(",", Inventory.Instance.GetItemsOfType(ItemSpecs.ItemTypes.Food).Select(i => i.ItemSpecs.itemName));
    /// <summary>
    /// Button order is Potato, Carrot, Onion. A letter's index is right only while every earlier
    /// ingredient still has a button, because a button goes once its ingredient runs out.
    /// </summary>
    void Put(string items) { foreach (var ch in items) Host.Click(Buttons["PCO".IndexOf(ch)].gameObject); }
    /// <summary>
    /// Waits 1.5 s, longer than the 1.2 s cookingTime set in Open, so the food exists before any
    /// check.
    /// </summary>
    void Cook() { c.CookItem(); Host.RunFor(1.5f); }

    [Fact]
    public void CookingTurnsThePotIntoFood()
    {
        Open();
        Assert.Equal("3,2,1", Texts);
        Put("PO");
        // Clicking the second slot with the right button held takes the Onion out. The Carrot then
        // lands in that gap, so the pot reads PC-.
        Host.PressMouse(1);
        Host.Click(c.GetComponentsInChildren<IngredientSlot>()[1].gameObject);
        Put("C");
        Assert.Equal("PC-", Pot);
        Cook();
        // Only the pot is used up: 3 Potato − 1 = 2 and 2 Carrot − 1 = 1, while the Onion taken
        // out stays at 1.
        Assert.Equal("Potato x2, Carrot x1, Onion x1, Stew x1", Scene.Contents());
        Assert.Equal(("---", "2,1,1"), (Pot, Texts));
        Assert.Equal("Stew", c.transform.Find("Food").GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { "Stew" }, AchievementManager.itemsCooked);
    }

    [Theory]
    [InlineData("PC", "PC-", "Stew")]
    [InlineData("OC", "OC-", "Soup")]
    [InlineData("PO", "PO-", "Spoiled")]
    [InlineData("P", "P--", "")]
    [InlineData("PCOC", "PCC", "Spoiled")] // a full pot's last slot is replaced
    public void ThePotDecidesTheFood(string put, string pot, string food)
    {
        Open();
        Put(put);
        Assert.Equal(pot, Pot);
        // Order in the pot doesn't matter, since OC gives Soup. Any other mix gives Spoiled, even
        // three items that contain a recipe's pair, and a single item gives no food.
        Cook();
        Assert.Equal(food, Food);
    }

    [Fact]
    public void CookRunsOnceAtATimeAndNotIntoAFullInventory()
    {
        Open(4);
        Put("PC");
        // With the joystick, Submit is held for 2 s, which covers more than one 1.2 s cook, yet
        // only one Stew is made.
        GameInput.JoystickEnabled = true;
        Host.Hold("Submit", true);
        Host.RunFor(2f);
        Host.Hold("Submit", false);
        Assert.Equal("Stew", Food);
        // The four slots now hold Potato, Carrot, Onion and Stew. Using the last Carrot would free
        // one, yet the second Stew is refused and the pot keeps PC-.
        Put("PC");
        Cook();
        Assert.Equal(("PC-", "Stew"), (Pot, Food));
    }

    [Fact]
    public void CookEmptiesThePotAfterAHiddenPanelAndAReplacedSlot()
    {
        Open();
        Put("CO");
        // Hiding and showing the panel keeps the Carrot and Onion in the pot.
        c.gameObject.SetActive(false);
        c.gameObject.SetActive(true);
        Host.Step();
        Cook();
        // No slot is active after cooking, while Pot, which reads inactive slots too, shows them
        // all empty.
        Assert.Equal(("---", 0, "Potato x3, Carrot x1, Soup x1"), (Pot, c.GetComponentsInChildren<IngredientSlot>().Length, Scene.Contents()));
        Put("PCPC"); // the last slot's Potato is replaced by the Carrot
        // Right-clicking every active slot returns its item, so only the next PC is cooked: 3
        // Potato − 1 = 2.
        foreach (var s in c.GetComponentsInChildren<IngredientSlot>()) { Host.PressMouse(1); Host.Click(s.gameObject); }
        Put("PC");
        Cook();
        Assert.Equal(("---", 0, "Potato x2, Stew x1, Soup x1"), (Pot, c.GetComponentsInChildren<IngredientSlot>().Length, Scene.Contents()));
    }

    [Fact]
    public void ButtonsFollowTheIngredientsHeld()
    {
        Open();
        Put("PPC");
        Cook();
        // PPC matches no recipe. It takes two Potato and one Carrot, leaving one of each.
        Assert.Equal("1,1,1", Texts);
        Put("CO");
        Cook();
        // After CO only one Potato is left, so the Carrot and Onion buttons are gone.
        Assert.Equal("1", Texts);
        c.gameObject.SetActive(false);
        // Removing the last Potato while the panel is hidden leaves no button once it is shown
        // again.
        Inventory.Instance.RemoveItem(1, 1);
        c.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal(0, c.transform.Find("Buttons").childCount);
    }
}
