/*
 * Runs the new-game form: Start fills the station and engine dropdowns and wires the name field
 * and gender toggles to local state. CreateCharacter pushes the choices into Train, initializes
 * train and travel, saves, spawns the tutorial in the default mode and removes the form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterCreation : MonoBehaviour
{
    private string characterName;
    private Train.PlayerGender gender;
    private string startingStation;

    public InputField nameField;
    public Toggle maleToggle;
    public Toggle femaleToggle;
    public Dropdown locationDropdown;
    public Dropdown engineDropdown;

    private TrainData[] trains;

    [SerializeField]
    private GameObject tutorialPrefab;

    const string maleDefault = "John", femaleDefault = "Jane";

    void Start()
    {
        characterName = maleDefault;
        nameField.text = characterName;

        // Add location options
        List<string> stationNames = new List<string>();
        for (int i = 0; i < StationsController.Instance.AllStations.Count; i++)
            stationNames.Add(StationsController.Instance.AllStations[i].StationName);

        locationDropdown.AddOptions(stationNames);

        // Add train options
        trains = TrainDataFinder.GetTrainData();
        List<string> trainNames = new List<string>();
        for (int i = 0; i < trains.Length; i++)
            trainNames.Add(trains[i].TrainName);

        engineDropdown.AddOptions(trainNames);

        maleToggle.onValueChanged.AddListener(delegate {
            SetGenderMale(maleToggle.isOn);
        });
        // Both toggles drive the same setter; the female toggle passes its inverted state.
        femaleToggle.onValueChanged.AddListener(delegate {
            SetGenderMale(!femaleToggle.isOn);
        });
        nameField.onValueChanged.AddListener(delegate {
            SetName(nameField.text);
		});
    }

    void SetName (string name)
    {
        characterName = name;
    }

    public void SetGenderMale(bool male)
    {
        gender = male ? Train.PlayerGender.Male : Train.PlayerGender.Female;
        Debug.Log("Changed gender " + characterName);

        // If the name is default one, change to correct gender
        if ((characterName == string.Empty) || (characterName == maleDefault) || (characterName == femaleDefault))
        {
            characterName = male ? maleDefault : femaleDefault;
            nameField.text = characterName;
        }
    }

    public void CreateCharacter()
    {

        Train.playerName = characterName;
        Train.playerGender = gender;
        // The station is found by its displayed name, which Start copied from AllStations.
        Station station = StationsController.Instance.GetStation(locationDropdown.options[locationDropdown.value].text);
        // The dropdown index is used directly as an index into trains, so it relies on the options
        // having been added in the same order as the trains array.
        Train.Instance.TrainData = trains[engineDropdown.value];
        Train.Instance.CurrentPlayerStation = station;

        // The train is initialized before travel, and the save comes after both so it holds the
        // initialized state.
        Train.Instance.InitizalizeTrain();
        TravelController.Instance.InitializeTravel();

        Debug.Log(string.Format("{0}, a {1} is at {2}.)", Train.playerName, Train.playerGender, Train.Instance.CurrentPlayerStation));

        SaveLoad.Instance.Save();

        // Instantiate tutorials if random game
        if (GameController.CurrentGameMode == GameController.GameMode.Default)
        {
            Instantiate(tutorialPrefab);
        }

        // Removes the whole form object once the game has been set up.
        Destroy(gameObject);
    }
}
