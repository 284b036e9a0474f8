using System.IO;
using UnityEngine;
using Xunit;

public class NewGameTests : GameTest
{
    [Fact]
    public void CreateWritesThePlayerToTheTrainAndSaves()
    {
        Host.AddResource("Trains/Steamer", Scene.TrainData("Steamer"));
        Host.AddResource("Trains/Diesel", Scene.TrainData("Diesel"));
        var root = Scene.Root();
        Scene.World(root, "Oakridge", "Millbrook", "Pinecrest");
        Scene.Inventory(root, 4, Scene.Upgrades(4));
        var screen = Scene.NewGameScreen(root);
        root.SetActive(true);
        Host.Step();

        screen.nameField.text = "Ada";
        Host.Click(screen.femaleToggle.gameObject);
        screen.locationDropdown.value = 2;
        screen.engineDropdown.value = 1;
        Host.Click(screen.transform.Find("Create").gameObject);
        Host.Step();

        Assert.Equal("Ada", Train.playerName);
        Assert.Equal(Train.PlayerGender.Female, Train.playerGender);
        Assert.Equal("Pinecrest", Train.Instance.CurrentPlayerStation.StationName);
        Assert.Equal("Diesel", Train.Instance.TrainData.TrainName);
        Assert.Contains("\"station\": \"Pinecrest\"", File.ReadAllText(SaveLoad.Instance.SavePath));
        Assert.True(screen == null);
    }
}
