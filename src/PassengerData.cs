/*
 * Passenger records and their per-language texts. PassengerData holds one passenger's name,
 * stations, reward tier, portraits and three display texts, and its full constructor hands out
 * sequential IDs from a shared counter. PassengerDataTranslations finds a language block by code
 * and overwrites a passenger's description, thanks and last-resort text from it. It matches the
 * passenger first by index, then by name.
 */
using UnityEngine;

[System.Serializable]
public class PassengerData
{
    public int ID;
    public string FullName;
    public string Gender;
    public string Description;
    public string DestinationStation;
    public string StartStation;
    public int RewardTier;
    public Sprite Portrait;
    public Sprite PortraitWink;
    public string LastResortDescription;
    public string Thanks;
    /// <summary>
    /// Static counter shared by every PassengerData built with the full constructor. The first one
    /// gets 0, the next 1, and so on for as long as the process runs.
    /// </summary>
    static int _currentID = 0;

    /// <summary>
    /// Used for serialization and plain construction; it leaves ID at its default and does not
    /// advance the counter.
    /// </summary>
    public PassengerData() { }

    public PassengerData(string fullName, string gender, string description, string destinationStation, string startStation, int rewardTier, Sprite portrait, Sprite closedPortrait, string lastResort, string thanks)
    {
        this.ID = _currentID;
        _currentID++;
        this.FullName = fullName;
        this.Gender = gender;
        this.Description = description;
        this.DestinationStation = destinationStation;
        this.StartStation = startStation;
        // The tier is clamped to 0 through Rewards.maxTier, so with a maximum of 2 an input of 5
        // becomes 2 and -1 becomes 0.
        this.RewardTier = Mathf.Clamp(rewardTier, 0, Rewards.maxTier);
        this.Portrait = portrait;
        // The closed portrait passed in is stored as PortraitWink.
        this.PortraitWink = closedPortrait;
        this.LastResortDescription = lastResort;
        this.Thanks = thanks;
    }

   
}

[System.Serializable]
[CreateAssetMenu(fileName = "PassengerDataTranslations", menuName = "", order = 2)]
public class PassengerDataTranslations : ScriptableObject
{
    public PassengerTranslations[] translations;

    public void GetTranslation(string languageCode, int passengerIndex, PassengerData passenger)
    {
        PassengerTranslations translation = null;
        // The loop has no break, so when several blocks share the code, the last one wins.
        for (int i = 0; i < translations.Length; i++)
        {
            if (translations[i].language == languageCode)
            {
                translation = translations[i];
            }
        }

        // An unknown language code logs a warning and leaves the passenger's texts untouched.
        if (translation == null)
        {
            Debug.LogWarning("Language code " + languageCode + " does not exist!");
            return;
        }

        PassengerTranslations.PassengerTranslation passengerTranslation = FindPassengerTranslation(translation, passengerIndex, passenger.FullName);
        
        // Only these three texts are replaced; the name, stations and portraits stay as they are.
        passenger.Description = passengerTranslation.description;
        passenger.Thanks = passengerTranslation.thanks;
        passenger.LastResortDescription = passengerTranslation.last;
    }

    PassengerTranslations.PassengerTranslation FindPassengerTranslation(PassengerTranslations translation, int passengerIndex, string passengerName)
    {
        // Fast path: the entry at the passenger's index is used only when its name also matches.
        // Otherwise every entry is searched by name, and the first match wins.
        if (passengerIndex < translation.passengers.Length && translation.passengers[passengerIndex].name == passengerName)
        {
            return translation.passengers[passengerIndex];
        }
        else
        {
            //Look through all the passengers for a match
            for (int j = 0; j < translation.passengers.Length; j++)
            {
                if (translation.passengers[j].name == passengerName)
                {
                    return translation.passengers[j];
                }
            }
        }
        // With no match, a default struct is returned whose strings are null, so the caller writes
        // null into all three texts.
        Debug.LogWarning(string.Format("Translation for passenger #{0} {1} not found!", passengerIndex, passengerName));
        return new PassengerTranslations.PassengerTranslation();
    }

    [System.Serializable]
    public class PassengerTranslations
    {
        public string language;
        public PassengerTranslation[] passengers;

        [System.Serializable]
        public struct PassengerTranslation
        {
            public string name;
            public string description;
            public string last;
            public string thanks;
        }
    }
}
