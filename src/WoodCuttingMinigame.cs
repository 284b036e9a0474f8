using UnityEngine;

/// <summary>
/// Each Submit is a swing of the axe; after requiredHits swings the tree is cut. Cancel gives up.
/// </summary>
public class WoodCuttingMinigame : MonoBehaviour
{
    [SerializeField] private int requiredHits = 5;

    private Item tool;
    private Interactable target;
    private int hits;

    public void Initialize(Item tool, Interactable target)
    {
        this.tool = tool;
        this.target = target;
        ScavengeController.minigameEnabled = true;
    }

    private void Update()
    {
        if (Input.GetButtonDown("Submit"))
        {
            hits++;

            if (hits >= requiredHits)
            {
                target.GetReward();
                target.Open = true;
                tool.DeteriorateItem();
                End();
            }
        }
        else if (Input.GetButtonDown("Cancel"))
        {
            End();
        }
    }

    private void End()
    {
        ScavengeController.minigameEnabled = false;
        Destroy(gameObject);
    }
}
