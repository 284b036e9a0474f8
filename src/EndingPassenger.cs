/*
 * Holds the portrait Image that EndingSequence fills for each saved passenger.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingPassenger : MonoBehaviour
{
	public Image image;
}
