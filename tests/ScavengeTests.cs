/*
 * Tests scavenging with a held tool on an Interactable: the rewards, popups, tool wear, minigames,
 * a window behind a door, and the full-inventory case. The constructor builds one world around
 * Oakridge with six inventory slots and puts the train there. Obj then adds an Interactable, or a
 * Window when it is named "Window", wired to the shared item and popup prefabs, with every reward
 * at weight 1 and quantity 1 unless a test changes that. Give puts one item into the inventory and
 * returns the live Item, which the tests click to select as the tool.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScavengeTests : GameTest
{
    GameObject root, items, info;
    /// <summary>
    /// Tool sets ID to the name's length (Axe 3, Crowbar 7, Lockpick 8), which stays clear of
    /// Wood's 1 and Gem's 2; every tool starts with durability 3.
    /// </summary>
    ItemSpecs wood = Scene.Item(1, "Wood", true), gem = Scene.Item(2, "Gem", false), axe = Tool("Axe"), pick = Tool("Lockpick"), bar = Tool("Crowbar");

    public ScavengeTests()
    {
        (root, items) = (Scene.Root(), Scene.ItemPrefab());
        info = Host.Prefab("Info", typeof(RectTransform), typeof(ScavengeInfo));
        var si = info.GetComponent<ScavengeInfo>();
        Host.Set(si, "itemText", Scene.Text(info));
        Host.Set(si, "itemImage", Scene.Image(info));
        Scene.World(root, "Oakridge");
        Scene.Inventory(root, 6, Scene.Upgrades(6));
        root.SetActive(true);
        // Scavenging records the train's station, which is checked later through
        // AchievementManager.citiesScavenged.
        Train.Instance.CurrentPlayerStation = StationsController.Instance.GetStation("Oakridge");
    }

    static ItemSpecs Tool(string name) => Host.Asset<ItemSpecs>(t => { t.itemName = name; t.ID = name.Length; t.hasDurability = true; t.durability = 3; });

    Interactable Obj(string name, ItemSpecs[] tools, params ItemSpecs[] rewards)
    {
        // Only an object named "Window" gets the Window subclass.
        var it = (Interactable)Host.Child(root, name, typeof(SpriteRenderer), typeof(BoxCollider2D)).AddComponent(name == "Window" ? typeof(Window) : typeof(Interactable));
        Host.Set(it, "itemPrefab", items);
        Host.Set(it, "scavengeInfoPrefab", info);
        it.success = new AudioClip[1];
        it.fail = new AudioClip();
        it.tools = tools;
        // With dropChance 1 for every reward the weighted pick is uniform until a test raises one.
        it.rewards = rewards.Select(r => new Interactable.ScavangeReward { item = r, dropChance = 1 }).ToArray();
        it.minRewardQuantity = it.maxRewardQuantity = 1;
        (it.lockpick, it.axe) = (pick, axe);
        it.lockpickMinigame = Host.Prefab("Lock", typeof(LockpickingMinigame));
        it.axeMinigame = Host.Prefab("Cut", typeof(WoodCuttingMinigame));
        return it;
    }

    Item Give(ItemSpecs specs)
    {
        Scene.Give(items, specs, 1);
        return Inventory.Instance.ContainsItem(specs);
    }

    /// <summary>
    /// Collects the Text of every live T, so popups and messages can be compared as strings.
    /// </summary>
    static string[] Texts<T>() where T : Component => Object.FindObjectsOfType<T>().Select(c => c.GetComponentInChildren<Text>().text).ToArray();

    [Fact]
    public void ScavengingGivesRewardsWithPopupsAndWearsTheTool()
    {
        var tool = Give(bar);
        var crate = Obj("Crate", new[] { bar }, wood);
        crate.minRewardQuantity = crate.maxRewardQuantity = 3;
        Host.Click(tool.gameObject);
        Host.Click(crate.gameObject);
        // Lets the popups and the reward transfer finish before the asserts.
        Host.RunFor(1);

        // The int overload of ContainsItem returns the count held for id 1, Wood.
        Assert.Equal(3, Inventory.Instance.ContainsItem(1));
        Assert.Equal(new[] { "+ Wood", "+ Wood", "+ Wood" }, Texts<ScavengeInfo>());
        // One use wears the crowbar from 3 to 2.
        Assert.Equal(2, tool.Durability);
        Assert.True(crate.Open);
        // An opened object turns off its outline and collider.
        Assert.False(crate.GetComponent<cakeslice.Outline>().enabled || crate.GetComponent<Collider2D>().enabled);
        Assert.Contains("Oakridge", AchievementManager.citiesScavenged);
    }

    [Fact]
    public void ToolCursorFollowsUntilRightClickOrCancel()
    {
        var tool = Give(axe);
        var cursor = root.transform.Find("ToolCursor").gameObject;
        // Right mouse and Cancel must each drop the tool; the loop repeats the same pick-up for
        // both.
        foreach (var drop in new System.Action[] { () => Host.PressMouse(1), () => Host.Press("Cancel") })
        {
            Host.Click(tool.gameObject);
            Host.MousePosition = new Vector3(300, 200);
            Host.Step();
            Assert.True(cursor.activeSelf && Inventory.SelectedTool == tool);
            // The cursor follows the mouse position set above.
            Assert.Equal(300, cursor.transform.position.x);
            drop();
            Host.Step();
            Assert.False(cursor.activeSelf || Inventory.SelectedTool);
        }
    }

    [Theory]
    [InlineData("", false, true)]
    [InlineData("-", true, true)]
    [InlineData("C-", false, true)]
    [InlineData("C", false, false)]
    [InlineData("C", true, false)]
    [InlineData("A", true, true)]
    public void ToolMatch(string tools, bool holdAxe, bool accepted)
    {
        // A: axe, C: crowbar, -: null entry
        var it = Obj("Shed", tools.Select(c => c == 'A' ? axe : c == 'C' ? bar : null).ToArray(), wood);
        // Per the cases, an empty tool list or a null entry accepts anything, even an empty hand;
        // a crowbar-only list rejects both the axe and an empty hand; an axe entry accepts the
        // axe.
        var tool = holdAxe ? Give(axe) : null;

        Assert.Equal(accepted, it.Interact(tool));
        // A rejected tool shows "WrongTool!" and keeps durability 3, while an accepted one drops
        // to 2.
        Assert.Equal(accepted ? 0 : 1, Texts<FadingMessage>().Count(m => m == "WrongTool!"));
        if (tool) Assert.Equal(accepted ? 2 : 3, tool.Durability);
    }

    [Fact]
    public void WeightedPickAndNothingFound()
    {
        var box = Obj("Box", new ItemSpecs[0], wood, gem);
        // Gem now has weight 3 against Wood's 1, so about a quarter of 400 draws, near 100, should
        // be Wood; 70 to 130 allows for chance.
        box.rewards[1].dropChance = 3;
        for (int i = 0; i < 400; i++) box.GetReward();
        Assert.InRange(Texts<ScavengeInfo>().Count(t => t == "+ Wood"), 70, 130);

        // An object with no rewards still shows a "Nothing found..." popup.
        Obj("Empty", new ItemSpecs[0]).GetReward();
        Assert.Contains("Nothing found...", Texts<ScavengeInfo>());
    }

    [Theory]
    [InlineData("Door", typeof(LockpickingMinigame), "Submit")]
    [InlineData("Door", typeof(LockpickingMinigame), "Cancel")]
    [InlineData("Big Tree", typeof(WoodCuttingMinigame), "Submit")]
    public void Minigames(string name, System.Type game, string button)
    {
        var specs = name == "Door" ? pick : axe;
        var tool = Give(specs);
        var it = Obj(name, new[] { specs }, wood);
        Host.Click(tool.gameObject);
        Host.Click(it.gameObject);
        Host.Click(it.gameObject);
        // Exactly one minigame of the expected type must be running, with no wrong-tool message.
        Assert.Single(Object.FindObjectsOfType<MonoBehaviour>(), game.IsInstanceOfType);
        Assert.Empty(Texts<FadingMessage>());
        // Presses the button each frame until the minigame ends, capped at 600 frames so a stuck
        // game fails instead of hanging.
        for (int i = 0; i < 600 && ScavengeController.minigameEnabled; i++) { Host.Press(button); Host.Step(); }
        Host.RunFor(1);

        // Submit wins and Cancel quits. Only a win opens the object, gives the wood and wears the
        // tool, and the minigame is gone either way.
        bool won = button == "Submit";
        Assert.Equal(won, it.Open);
        Assert.Equal(won ? 1 : 0, Inventory.Instance.ContainsItem(1));
        Assert.Equal(won ? 2 : 3, tool.Durability);
        Assert.DoesNotContain(Object.FindObjectsOfType<MonoBehaviour>(), game.IsInstanceOfType);
    }

    [Fact]
    public void WindowBehindLockedDoor()
    {
        var door = Obj("Door", new[] { pick }, wood);
        // The null tool entry lets the window accept an empty hand, so only the door gates it.
        var window = Obj("Window", new ItemSpecs[] { null }, wood);
        Host.Set(window, "door", door);
        Host.Set(window, "windowShardsPrefab", Host.Prefab("Shards", typeof(ParticleSystem)));
        Host.Click(window.gameObject);
        Assert.False(window.Open);
        Assert.Equal(new[] { "No access, door locked!" }, Texts<FadingMessage>());

        door.Open = true;
        Host.Click(window.gameObject);
        Assert.True(window.Open);
        // Opening the window plays the shards particle effect.
        Assert.True(Object.FindObjectsOfType<ParticleSystem>().Single().isPlaying);

        // Cleared so the next asserts can show that acting on an already open window returns false
        // and records no city.
        AchievementManager.citiesScavenged.Clear();
        Assert.False(window.Interact(null));
        Assert.Empty(AchievementManager.citiesScavenged);
    }

    [Theory]
    [InlineData(6, 1)]
    [InlineData(5, 2)] // both fly to the last free slot, and the second is lost on arrival
    public void FullInventoryLosesTheReward(int held, int rewards)
    {
        Scene.Give(items, gem, held);
        var crate = Obj("Crate", new ItemSpecs[0], gem);
        crate.minRewardQuantity = crate.maxRewardQuantity = rewards;
        crate.gameObject.AddComponent<Destructible>();
        Host.Click(crate.gameObject);
        Host.RunFor(1);

        // Six is the slot limit here, so the held count caps at 6 in both cases while every reward
        // still gets its popup.
        Assert.Equal(6, Inventory.Instance.ContainsItem(2));
        Assert.Equal(Enumerable.Repeat("+ Gem", rewards), Texts<ScavengeInfo>());
        Assert.Contains("Inventory is full!", Texts<FadingMessage>());
        // With Destructible added, the crate is destroyed after scavenging.
        Assert.True(crate == null);
    }
}
