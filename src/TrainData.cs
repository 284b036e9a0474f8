/*
 * Asset describing one train model: its name, speed, fuel capacity and consumption, storage and
 * passenger space, three engine-level prefabs and a wagon sprite. The fields are set in the
 * inspector and exposed only through read-only properties, so code can read them but not change
 * them at runtime.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TrainData", menuName = "Train", order = 2)]
public class TrainData : ScriptableObject
{
    [SerializeField] private string trainName;
    [SerializeField] private int speed;
    [SerializeField] private int fuelMaxQuantity;
    [SerializeField] private float fuelConsumption;
    [SerializeField] private int storageSpace;
    [SerializeField] private int passengerSpace;
    [SerializeField] private GameObject engineLvl1;
    [SerializeField] private GameObject engineLvl2;
    [SerializeField] private GameObject engineLvl3;
    [SerializeField] private Sprite wagonSprite;

    public string TrainName => trainName;
    public int Speed => speed;
    public int FuelMaxQuantity => fuelMaxQuantity;
    public float FuelConsumption => fuelConsumption;
    public int StorageSpace => storageSpace;
    public int PassengerSpace => passengerSpace;
    public GameObject EngineLvl1 => engineLvl1;
    public GameObject EngineLvl2 => engineLvl2;
    public GameObject EngineLvl3 => engineLvl3;
    public Sprite WagonSprite => wagonSprite;
}
