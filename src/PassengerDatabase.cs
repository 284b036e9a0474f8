/*
 * Asset that owns the passenger list and the order in which passengers are offered. When loaded,
 * it shuffles an index order and applies the current language's texts. GetRandomPassengerData
 * walks that order for a passenger that fits the train's current station, then moves the chosen
 * one to the back so others come up first next time. GetPassengerData looks a passenger up by ID
 * and falls back to that random choice.
 */
using UnityEngine;
using InfinityEngine.UI;
using InfinityEngine.Localization;

[System.Serializable]
[CreateAssetMenu(fileName = "PassengerDatabase", menuName = "", order = 1)]
public class PassengerDatabase : ScriptableObject
{
    [SerializeField]
    private GameObject passengerPrefab;

    public PassengerData[] passenger;
    /// <summary>
    /// Holds indices into passenger, not IDs. The shuffle and the rotation both keep it a
    /// permutation of 0 through Length-1.
    /// </summary>
    int[] passengerOrder;
    public TranslationsCollection[] descriptionTranslations;
    public TranslationsCollection[] dropTranslations;
    public TranslationsCollection[] thanksTranslations;

    /// <summary>
    /// A ScriptableObject's Awake runs when the asset is loaded or created, so the order exists
    /// before the first request.
    /// </summary>
    private void Awake()
    {
        RandomizePassengerLoadOrder();
        ChangeLanguage();
    }

    public void RandomizePassengerLoadOrder()
    {
        passengerOrder = new int[passenger.Length];

        for (int i = 0; i < passengerOrder.Length; i++)
        {
            passengerOrder[i] = i;
        }

        // Swaps each position with a random position anywhere in the array; each swap keeps the
        // array a permutation.
        for (int i = 0; i < passengerOrder.Length; i++)
        {
            int randomIndex = Random.Range(0, passengerOrder.Length);
            int firstIndex = passengerOrder[i];
            passengerOrder[i] = passengerOrder[randomIndex];
            passengerOrder[randomIndex] = firstIndex;
        }
    }

    /// <summary>
    /// Takes the first passenger in shuffled order whose start station is unknown or current and
    /// whose destination is not the current station. Logs an error and returns null when none fits.
    /// </summary>
    public PassengerData GetRandomPassengerData()
    {
        int currentIndex = 0;

        while (true)
        {
            // A station name that StationsController cannot resolve places no restriction on that
            // end of the trip.
            Station startStation = StationsController.Instance.GetStation(passenger[passengerOrder[currentIndex]].StartStation);
            Station endStation = StationsController.Instance.GetStation(passenger[passengerOrder[currentIndex]].DestinationStation);

            if ((startStation != null && startStation != Train.Instance.CurrentPlayerStation) || (endStation != null && endStation == Train.Instance.CurrentPlayerStation))
            {
                currentIndex++;

                if (currentIndex >= passengerOrder.Length)
                {
                    Debug.LogError("No passengers available to spawn");
                    return null;
                }

                continue;
            }

            break;
        }

        int id = passengerOrder[currentIndex];
        
        // Removes the chosen index and appends it at the end, shifting the later ones left. The
        // order [3, 0, 2, 1] with position 1 chosen becomes [3, 2, 1, 0].
        for (int i = currentIndex; i < passengerOrder.Length; i++)
        {
            if (i + 1 < passengerOrder.Length)
            {
                passengerOrder[i] = passengerOrder[i + 1];
            }
            else
            {
                passengerOrder[i] = id;
            }
        }

        return passenger[id];
    }

    public PassengerData GetPassengerData(int id)
    {
        PassengerData tmpPassenger = null;

        // The loop has no break, so with duplicate IDs the last match is returned.
        for (int i = 0; i < passenger.Length; i++)
        {
            if (passenger[i].ID == id)
            {
                tmpPassenger = passenger[i];
            }
        }

        // An unknown ID falls back to a random fitting passenger, which is itself null when no
        // passenger fits.
        if (tmpPassenger == null)
        {
            tmpPassenger = GetRandomPassengerData();
            Debug.LogWarning(string.Format("Passenger {0} not found", id));
        }

        return tmpPassenger;
    }

    /// <summary>
    /// Translation collections are matched to passengers by array position, not by ID. Passengers
    /// past the end of a collection keep their current text.
    /// </summary>
    public void ChangeLanguage()
    {
        for (int i = 0; i < passenger.Length; i++)
        {
            if (i < descriptionTranslations.Length)
                passenger[i].Description = descriptionTranslations[i].GetTranslation(ISILocalization.CurrentLanguage);
            if (i < dropTranslations.Length)
                passenger[i].LastResortDescription = dropTranslations[i].GetTranslation(ISILocalization.CurrentLanguage);
            if (i < thanksTranslations.Length)
                passenger[i].Thanks = thanksTranslations[i].GetTranslation(ISILocalization.CurrentLanguage);
        }
    }
}
