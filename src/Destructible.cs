using UnityEngine;

/// <summary>
/// Marks a scavenged object that disappears once it has been scavenged.
/// </summary>
public class Destructible : MonoBehaviour
{
    public void DestroyObject()
    {
        Destroy(gameObject);
    }
}
