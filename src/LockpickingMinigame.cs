using UnityEngine;

/// <summary>
/// A pick sweeps back and forth across the lock. Submit while it is inside the sweet spot opens
/// the lock; a miss only costs time. Cancel gives up.
/// </summary>
public class LockpickingMinigame : MonoBehaviour
{
    [SerializeField] private float sweetSpotSize = 0.2f;
    [SerializeField] private float pickSpeed = 1f;

    private Item tool;
    private Interactable target;
    private float pickTime;

    /// <summary>
    /// Where the pick is, from 0 to 1.
    /// </summary>
    public float PickPosition { get; private set; }
    public float SweetSpotStart { get; private set; }
    public float SweetSpotSize => sweetSpotSize;

    public void Initialize(Item tool, Interactable target)
    {
        this.tool = tool;
        this.target = target;
        ScavengeController.minigameEnabled = true;

        // The whole sweet spot lies inside 0 to 1.
        SweetSpotStart = Random.Range(0f, 1f - sweetSpotSize);
    }

    private void Update()
    {
        // The press is checked against the position shown since the last frame, before the pick
        // moves on.
        if (Input.GetButtonDown("Submit"))
        {
            if (PickPosition >= SweetSpotStart && PickPosition <= SweetSpotStart + sweetSpotSize)
            {
                target.GetReward();
                target.Open = true;
                tool.DeteriorateItem();
                End();
                return;
            }
        }
        else if (Input.GetButtonDown("Cancel"))
        {
            End();
            return;
        }

        pickTime += Time.deltaTime * pickSpeed;
        PickPosition = Mathf.PingPong(pickTime, 1f);
    }

    private void End()
    {
        ScavengeController.minigameEnabled = false;
        Destroy(gameObject);
    }
}
