/*
 * Runs the game headless: Main points Host at a fresh temporary data folder, builds the item,
 * train and upgrade assets, then builds the scene objects through Scene under one inactive root
 * and activates it. Two scripted sessions follow. The first fills the character screen, clicks
 * Create and prints Train's static player fields, the chosen station and engine, and the file at
 * SaveLoad's save path. The second gives the inventory wood and scrap, opens the crafting window,
 * selects its one recipe and clicks Craft. Host.Step runs after each batch of clicks or
 * activations, and results are printed only after that step.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the host's part for a new game and a craft. It builds the objects a scene
/// would hold, presses the screen's controls and prints what the game did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.LogToConsole = false;
        // Directory.CreateTempSubdirectory makes a new folder with a unique name on every run, so
        // the data path starts empty.
        Host.PersistentDataPath = Directory.CreateTempSubdirectory("train-game-").FullName;

        var wood = Scene.Item(1, "Wood", true);
        var scrap = Scene.Item(2, "Scrap Metal", true);
        var axe = Scene.Item(3, "Axe", false, ItemSpecs.ItemTypes.Tool);
        var itemPrefab = Scene.ItemPrefab();
        Host.AddResource("Trains/Steamer", Scene.TrainData("Steamer"));
        Host.AddResource("Trains/Diesel", Scene.TrainData("Diesel"));

        var root = Scene.Root();
        Scene.World(root, "Oakridge", "Millbrook");
        Scene.Inventory(root, 6, Scene.Upgrades(4, 6));
        var screen = Scene.NewGameScreen(root);
        var window = Scene.CraftingWindow(root, Scene.Recipes((axe, new[] { (wood, 2), (scrap, 3) })), itemPrefab);
        // The window is built under the still inactive root and switched off before the root
        // wakes. It is turned on only for the crafting session.
        window.gameObject.SetActive(false);
        root.SetActive(true);
        Host.Step();

        Console.WriteLine("== New game ==");
        screen.nameField.text = "Ada";
        Host.Click(screen.femaleToggle.gameObject);
        screen.locationDropdown.value = 1;
        screen.engineDropdown.value = 1;
        Host.Click(screen.transform.Find("Create").gameObject);
        Host.Step();
        Console.WriteLine("Player:  " + Train.playerName + " (" + Train.playerGender + ")");
        Console.WriteLine("Station: " + Train.Instance.CurrentPlayerStation.StationName);
        Console.WriteLine("Engine:  " + Train.Instance.TrainData.TrainName);
        Console.WriteLine("Screen gone: " + (screen == null));
        Console.WriteLine("Save file " + SaveLoad.Instance.SavePath + ":");
        Console.WriteLine(File.ReadAllText(SaveLoad.Instance.SavePath));

        Console.WriteLine("== Crafting ==");
        Scene.Give(itemPrefab, wood, 3);
        Scene.Give(itemPrefab, scrap, 3);
        window.gameObject.SetActive(true);
        Host.Step();
        Console.WriteLine("Inventory before: " + Scene.Contents());
        var recipe = window.GetComponentInChildren<CraftingItemButton>();
        Host.Click(recipe.gameObject);
        Console.WriteLine("Recipe selected: " + recipe.CraftingItem.item.itemName);
        Host.Click(window.transform.Find("Crafting/Craft").gameObject);
        Host.Step();
        Console.WriteLine("Inventory after:  " + Scene.Contents());
    }
}
