/*
 * Drives the character-creation screen end to end. Each test builds a world with three stations
 * and two train-data resources, fills the screen's fields, clicks Create, and then checks the
 * static player fields on Train, the train's station and data, the save file and the screen's
 * destruction. Screen must run before any field is set, because it activates the root and steps
 * once so start-up runs. Create clicks the button and steps again so that deferred work finishes
 * before the asserts.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NewGameTests : GameTest
{
    [Fact]
    public void CreateWritesThePlayerToTheTrainAndSaves()
    {
        var screen = Screen();
        // A second train wakes and destroys itself; the first one stays the train.
        Scene.Add<Train>(screen.transform.parent.gameObject, "Duplicate");
        // The step lets the duplicate run its start-up before the form is filled, so
        // Train.Instance below must still be the first train.
        Host.Step();
        screen.nameField.text = "Ada";
        Host.Click(screen.femaleToggle.gameObject);
        // Value 2 is the third option, which is Pinecrest when there are no preset options,
        // matching the station order given to Scene.World.
        screen.locationDropdown.value = 2;
        // Value 1 selects Diesel, the second train resource registered in Screen.
        screen.engineDropdown.value = 1;
        Create(screen);

        Assert.Equal("Ada", Train.playerName);
        Assert.Equal(Train.PlayerGender.Female, Train.playerGender);
        Assert.Equal("Pinecrest", Train.Instance.CurrentPlayerStation.StationName);
        Assert.Equal("Diesel", Train.Instance.TrainData.TrainName);
        // Reads the save file from disk, so Create must also have saved.
        Assert.Contains("\"station\": \"Pinecrest\"", File.ReadAllText(SaveLoad.Instance.SavePath));
        // Unity's overloaded equality makes a destroyed component compare equal to null, so this
        // checks that Create destroyed the screen.
        Assert.True(screen == null);
    }

    /// <summary>
    /// Preset options are added before the root is activated, so they come ahead of the station
    /// options the screen appends itself.
    /// </summary>
    static CharacterCreation Screen(params string[] preset)
    {
        Host.AddResource("Trains/Steamer", Scene.TrainData("Steamer"));
        Host.AddResource("Trains/Diesel", Scene.TrainData("Diesel"));
        var root = Scene.Root();
        Scene.World(root, "Oakridge", "Millbrook", "Pinecrest");
        Scene.Inventory(root, 4, Scene.Upgrades(4));
        var screen = Scene.NewGameScreen(root);
        screen.locationDropdown.AddOptions(new(preset));
        root.SetActive(true);
        Host.Step();
        return screen;
    }

    static void Create(CharacterCreation s)
    {
        Host.Click(s.transform.Find("Create").gameObject);
        Host.Step();
    }

    [Fact]
    public void TheGenderTogglesSwapOnlyADefaultOrEmptyName()
    {
        var s = Screen();
        Host.Click(s.femaleToggle.gameObject);
        Assert.Equal("Jane", s.nameField.text);
        Host.Click(s.maleToggle.gameObject);
        Assert.Equal("John", s.nameField.text);
        // An empty name counts as replaceable, just like a default name.
        s.nameField.text = "";
        Host.Click(s.femaleToggle.gameObject);
        Assert.Equal("Jane", s.nameField.text);
        // A custom name survives a toggle switch; only the gender changes.
        s.nameField.text = "Ada";
        Host.Click(s.maleToggle.gameObject);
        Assert.Equal("Ada", s.nameField.text);
        Create(s);
        Assert.Equal(("Ada", Train.PlayerGender.Male), (Train.playerName, Train.playerGender));
    }

    // A placeholder option comes first: the text, not the index, picks the station.
    [Theory]
    [InlineData(0, "")]
    [InlineData(3, "Pinecrest")]
    public void TheStationIsLookedUpByTheOptionText(int option, string station)
    {
        // With the placeholder at index 0, the stations follow at 1 to 3, so option 3 is Pinecrest
        // and option 0 picks no station, which is saved as an empty string.
        var s = Screen("Choose a station");
        s.locationDropdown.value = option;
        Create(s);
        // The ?? "" lets the no-station case compare as an empty name.
        Assert.Equal(station, Train.Instance.CurrentPlayerStation?.StationName ?? "");
        Assert.Contains($"\"station\": \"{station}\"", File.ReadAllText(SaveLoad.Instance.SavePath));
    }

    [Theory]
    [InlineData(GameController.GameMode.Default, true)]
    [InlineData(GameController.GameMode.Story, false)]
    [InlineData(GameController.GameMode.Sandbox, false)]
    public void OnlyTheDefaultModeGetsTheTutorial(GameController.GameMode mode, bool tutorial)
    {
        // Set before Screen so the mode is in place when the screen starts and when Create runs.
        GameController.CurrentGameMode = mode;
        var s = Screen();
        Create(s);
        // Finds an instantiated tutorial by Unity's "(Clone)" name; only the Default mode should
        // produce one.
        Assert.Equal(tutorial, Object.FindObjectsOfType<Transform>().Any(t => t.name == "Tutorial(Clone)"));
        Assert.True(s == null);
    }
}
