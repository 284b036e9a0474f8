/*
 * Each builder takes a parent, usually the inactive root from Root. It adds named children and
 * components through Host.Child, Prefab and Asset, and fills private serialized fields by name
 * with Host.Set. Listeners on buttons and toggles are attached with Host.Wire, the way the Button
 * summary says the inspector would attach them. Because the root stays inactive until Program
 * activates it, every field is set before any game component wakes. Give and Contents work
 * differently: they run after the scene is live and go through the Inventory singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects that the game's scenes and prefabs hold, with their serialized fields set
/// as the Unity editor would have them. The host's part only: no game logic lives here.
/// </summary>
public static class Scene
{
    /// <summary>A scene's root, inactive while it is built; activating it wakes the scene.</summary>
    public static GameObject Root(string name = "Scene")
    {
        var root = new GameObject(name);
        // Children added later are inactive in the hierarchy too, so no component under this root
        // gets Awake or OnEnable until root.SetActive(true) runs.
        root.SetActive(false);
        return root;
    }

    public static T Add<T>(GameObject parent, string name, params (string field, object value)[] fields) where T : Component
    {
        // T always sits on its own new child that carries a RectTransform, even for components
        // that draw nothing, such as Train or SaveLoad. Each (field, value) pair then goes to
        // Host.Set in the order given, after AddComponent.
        var component = Host.Child(parent, name, typeof(RectTransform)).AddComponent<T>();
        foreach (var (field, value) in fields) Host.Set(component, field, value);
        return component;
    }

    public static Text Text(GameObject parent, string name = "Text") => Host.Child(parent, name, typeof(RectTransform), typeof(Text)).GetComponent<Text>();

    public static Image Image(GameObject parent, string name = "Image") => Host.Child(parent, name, typeof(RectTransform), typeof(Image)).GetComponent<Image>();

    /// <summary>A button whose click calls the method on the target, as wired in the inspector.</summary>
    public static Button Button(GameObject parent, string name, UnityEngine.Object target, string method, UnityEngine.Object argument = null)
    {
        var button = Host.Child(parent, name, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        Host.Wire(button.onClick, target, method, argument);
        return button;
    }

    /// <summary>
    /// The types default to Resource when none are given, so in Program only the axe is a Tool. The
    /// sprite is a bare Sprite that carries only the item's name.
    /// </summary>
    public static ItemSpecs Item(int id, string name, bool stackable, params ItemSpecs.ItemTypes[] types) => Host.Asset<ItemSpecs>(item =>
    {
        item.ID = id;
        item.itemName = name;
        item.stackable = stackable;
        item.itemSprite = new Sprite { name = name };
        item.itemType = types.Length > 0 ? types : new[] { ItemSpecs.ItemTypes.Resource };
    });

    /// <summary>The item prefab: an image with a quantity text.</summary>
    public static GameObject ItemPrefab()
    {
        // The Item's image field points at the prefab's own Image. The quantity text lives on a
        // separate child named Quantity.
        var prefab = Host.Prefab("Item", typeof(RectTransform), typeof(Image), typeof(Item));
        var item = prefab.GetComponent<Item>();
        Host.Set(item, "itemImage", prefab.GetComponent<Image>());
        Host.Set(item, "quantityText", Text(prefab, "Quantity"));
        return prefab;
    }

    /// <summary>Usable slots per inventory level.</summary>
    public static TrainUpgradeData Upgrades(params int[] inventorySlots) => Host.Asset<TrainUpgradeData>(data =>
    {
        // Makes one UpgradeLvl per number, in the order given, each with an empty upgradeItems
        // array. For example, Program's Upgrades(4, 6) gives two levels with upgradeAmount 4 and
        // 6.
        data.inventoryUpgrade = Array.ConvertAll(inventorySlots, n => new TrainUpgradeData.UpgradeLvl { upgradeAmount = n, upgradeItems = new TrainUpgradeData.UpgradeItems[0] });
    });

    /// <summary>The inventory with its slots and the tool cursor that follows the mouse.</summary>
    public static Inventory Inventory(GameObject root, int slotCount, TrainUpgradeData upgrades)
    {
        var inventory = Add<Inventory>(root, "Inventory");
        var slots = new InventorySlot[slotCount];
        // slotCount fixes how many slot objects exist; Program passes 6, the highest level in its
        // upgrade data, while the per-level usable counts come from upgradeData.
        for (int i = 0; i < slotCount; i++) slots[i] = Add<InventorySlot>(inventory.gameObject, "Slot" + i);
        // The tool cursor is a sibling of the inventory under the root, not one of its children.
        var cursor = Host.Child(root, "ToolCursor", typeof(RectTransform), typeof(Image), typeof(FollowMouse));
        Host.Set(inventory, "slots", slots);
        Host.Set(inventory, "upgradeData", upgrades);
        Host.Set(inventory, "toolCursor", cursor);
        Host.Set(inventory, "toolCursorImage", cursor.GetComponent<Image>());
        return inventory;
    }

    /// <summary>Gives the player items, as a pick-up would.</summary>
    public static void Give(GameObject itemPrefab, ItemSpecs specs, int count)
    {
        // Each unit is a separate copy of the prefab, initialized and passed to AddItem one at a
        // time. Whether three wood end up in one stack is decided by Inventory, and Contents shows
        // the result.
        for (int i = 0; i < count; i++)
        {
            var item = UnityEngine.Object.Instantiate(itemPrefab).GetComponent<Item>();
            item.InitializeItem(specs);
            global::Inventory.Instance.AddItem(item);
        }
    }

    /// <summary>
    /// Prints each entry of Inventory.Instance.Items as name and quantity, joined by commas; a wood
    /// entry of quantity 3 prints as Wood x3. An empty list prints (empty).
    /// </summary>
    public static string Contents()
    {
        var parts = new List<string>();
        foreach (var item in global::Inventory.Instance.Items) parts.Add(item.ItemSpecs.itemName + " x" + item.Quantity);
        return parts.Count > 0 ? string.Join(", ", parts) : "(empty)";
    }

    /// <summary>
    /// The engine prefab holds only a SpriteRenderer, and the wagon sprite is a bare Sprite named
    /// after the train. Program registers two of these assets under Trains/ resource paths.
    /// </summary>
    public static TrainData TrainData(string name) => Host.Asset<TrainData>(data =>
    {
        Host.Set(data, "trainName", name);
        Host.Set(data, "engineLvl1", Host.Prefab(name + " engine", typeof(SpriteRenderer)));
        Host.Set(data, "wagonSprite", new Sprite { name = name + " wagon" });
    });

    /// <summary>The game's singletons: train, stations, travel, saving, game flow, UI and messages.</summary>
    public static void World(GameObject root, params string[] stationNames)
    {
        // The train gets an empty Engine child to parent its engine, and exactly one wagon
        // renderer.
        var train = Add<Train>(root, "Train");
        Host.Set(train, "engineParent", Host.Child(train.gameObject, "Engine").transform);
        Host.Set(train, "wagons", new[] { Host.Child(train.gameObject, "Wagon", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>() });
        var stations = new List<Station>();
        // Each station's stationName is set to the given name, which is what Station.StationName
        // returns. The list keeps the order of stationNames, so Oakridge is first and Millbrook
        // second.
        foreach (var name in stationNames) stations.Add(Add<Station>(root, name, ("stationName", name)));
        Add<StationsController>(root, "Stations", ("allStations", stations));
        Add<TravelController>(root, "Travel");
        Add<SaveLoad>(root, "SaveLoad");
        Add<GameController>(root, "GameController");
        // The fading message is a prefab, not a scene object. Its text field points at its own
        // Text, the one that FadingMessage.Init writes and Update fades.
        var fadingMessage = Host.Prefab("FadingMessage", typeof(RectTransform), typeof(Text), typeof(FadingMessage));
        Host.Set(fadingMessage.GetComponent<FadingMessage>(), "text", fadingMessage.GetComponent<Text>());
        var ui = Add<UI>(root, "UI", ("fadingMessagePrefab", fadingMessage));
        Host.Set(ui, "messageContainer", ui.transform);
        Add<DefaultMessageInterface>(root, "Messages", ("messageText", Text(root, "MessageText")));
    }

    /// <summary>The new-game screen with its name field, gender toggles and dropdowns.</summary>
    public static CharacterCreation NewGameScreen(GameObject root)
    {
        var screen = Add<CharacterCreation>(root, "CharacterCreation");
        var go = screen.gameObject;
        var genders = Add<ToggleGroup>(go, "Gender");
        screen.nameField = Add<InputField>(go, "Name");
        // Both toggles share one ToggleGroup and only Male starts on, so exactly one gender is
        // chosen at the start. Program switches to Female by clicking it.
        screen.maleToggle = Add<Toggle>(go, "Male", ("m_IsOn", true), ("m_Group", genders));
        screen.femaleToggle = Add<Toggle>(go, "Female", ("m_Group", genders));
        screen.locationDropdown = Add<Dropdown>(go, "Location");
        screen.engineDropdown = Add<Dropdown>(go, "Engine");
        Host.Set(screen, "tutorialPrefab", Host.Prefab("Tutorial"));
        // Program finds this button by the child name Create, so this name and the lookup must
        // stay the same.
        Button(go, "Create", screen, "CreateCharacter");
        return screen;
    }

    /// <summary>An image with its count, as the crafting and upgrade panels show requirements.</summary>
    public static GameObject IngredientImage(GameObject parent, string name)
    {
        // The Image and the IngredientUI share one object, which already has the RectTransform
        // that Add created. The count text sits on a Number child.
        var ui = Add<IngredientUI>(parent, name);
        Host.Set(ui, "ingredientImage", ui.gameObject.AddComponent<Image>());
        Host.Set(ui, "ingredientNumber", Text(ui.gameObject, "Number"));
        return ui.gameObject;
    }

    /// <summary>The crafting window: its three panels and their toggles, with the crafting panel
    /// built; the other two panels are empty unless given.</summary>
    public static CraftingInterface CraftingWindow(GameObject root, CraftingData recipes, GameObject itemPrefab, GameObject cookingPanel = null, GameObject upgradePanel = null)
    {
        var window = Add<CraftingInterface>(root, "CraftingWindow");
        var go = window.gameObject;
        go.AddComponent<Animator>();
        var crafting = Add<Crafting>(go, "Crafting");
        var panel = crafting.gameObject;
        // Program later takes the first CraftingItemButton under the window and clicks it, and the
        // click reaches Select through the Wire call below.
        var buttonPrefab = Host.Prefab("RecipeButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(CraftingItemButton));
        var recipeButton = buttonPrefab.GetComponent<CraftingItemButton>();
        Host.Set(recipeButton, "buttonText", Text(buttonPrefab));
        Host.Set(recipeButton, "availabilityIndicator", Host.Child(buttonPrefab, "Available"));
        Host.Wire(buttonPrefab.GetComponent<Button>().onClick, recipeButton, "Select");
        Host.Set(crafting, "craftingData", recipes);
        Host.Set(crafting, "craftingItemContainer", Host.Child(panel, "Recipes").transform);
        Host.Set(crafting, "craftingItemButtonPrefab", buttonPrefab);
        Host.Set(crafting, "newItemPrefab", itemPrefab);
        Host.Set(crafting, "itemImage", Image(panel, "CraftedItem"));
        // There are exactly three ingredient slots; Program's only recipe fills two of them, wood
        // and scrap.
        Host.Set(crafting, "ingredientImages", new[] { IngredientImage(panel, "Ingredient0"), IngredientImage(panel, "Ingredient1"), IngredientImage(panel, "Ingredient2") });
        Host.Set(crafting, "scroll", Add<Scrollbar>(panel, "Scroll"));
        Host.Set(crafting, "craftedAnim", panel.AddComponent<Animator>());
        Host.Set(crafting, "sound", panel.AddComponent<AudioSource>());
        // Program clicks this button by the path Crafting/Craft, which depends on both the panel
        // name and the button name set here.
        Button(panel, "Craft", crafting, "CraftItem");

        cookingPanel = cookingPanel ?? Host.Child(go, "Cooking", typeof(RectTransform));
        upgradePanel = upgradePanel ?? Host.Child(go, "Upgrade", typeof(RectTransform));
        // A panel passed in is moved under the window with worldPositionStays false. It keeps its
        // local position, rotation and scale rather than its world ones.
        cookingPanel.transform.SetParent(go.transform, false);
        upgradePanel.transform.SetParent(go.transform, false);
        Host.Set(window, "craftingInterface", panel);
        Host.Set(window, "cookingInterface", cookingPanel);
        Host.Set(window, "upgradeInterface", upgradePanel);
        var tabs = Add<ToggleGroup>(go, "Tabs");
        // All three tab toggles share the Tabs group, and only the crafting tab starts on. Each
        // calls SelectInterface with its own panel whenever its value changes, and each toggle's
        // name is also the window field it fills.
        foreach (var (field, target) in new[] { ("craftingToggle", panel), ("cookingToggle", cookingPanel), ("upgradeToggle", upgradePanel) })
        {
            var toggle = Add<Toggle>(go, field, ("m_Group", tabs), ("m_IsOn", target == panel));
            Host.Wire(toggle.onValueChanged, window, "SelectInterface", target);
            Host.Set(window, field, toggle);
        }
        return window;
    }

    public static CraftingData Recipes(params (ItemSpecs item, (ItemSpecs item, int number)[] ingredients)[] recipes) => Host.Asset<CraftingData>(data =>
    {
        // Each (item, ingredients) tuple becomes one CraftingItem, in order. For example, (axe,
        // [(wood, 2), (scrap, 3)]) gives an axe that needs 2 wood and 3 scrap metal.
        foreach (var (item, ingredients) in recipes)
        {
            data.items.Add(new CraftingData.CraftingItem
            {
                item = item,
                ingredients = Array.ConvertAll(ingredients, i => new CraftingData.CraftingIngredient { item = i.item, number = i.number }),
            });
        }
    });
}
