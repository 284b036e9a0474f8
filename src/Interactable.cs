/*
 * Scavengeable scene object that the player hovers over and clicks, using the tool currently
 * selected in the inventory. A click goes through Interact, which checks the tool against the
 * accepted list. A lockpick, or an axe on a tree, hands the work to a minigame; otherwise the tool
 * wears down, rewards are granted and the object shuts itself down. Rewards come from the static
 * OnScavenge hook when one is set, or else from weighted random rolls, and each one shows a popup
 * and moves to a free inventory slot. Once open, the object refuses further interaction and loses
 * its outline and collider.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(cakeslice.Outline))]
public class Interactable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// Signature for the shared hook: a handler returns the single item to grant in place of the
    /// random rolls.
    /// </summary>
    public delegate ItemSpecs ScavengeInteractable();
    [System.Serializable]
    public class ScavangeReward
    {
        public ItemSpecs item;
        /// <summary>
        /// Relative weight, not a percentage: RandomizeReward adds up all weights and picks each
        /// reward in proportion to its own.
        /// </summary>
        [Range(1,10)]
        public int dropChance;
    }
    [Range(1, 3)]
    public int minRewardQuantity;
    [Range(1, 3)]
    public int maxRewardQuantity;
    public ItemSpecs lockpick;
    public ItemSpecs axe;
    public GameObject lockpickMinigame;
    public GameObject axeMinigame;
    public ItemSpecs[] tools;
    public ScavangeReward[] rewards;

    /// <summary>
    /// Becomes true once the object is scavenged, and Interact refuses any tool while it is set.
    /// </summary>
    private bool open;
    public bool Open
    {
        get 
        {
            return open;
        }
        set
        {
            // Only a change from false to true disables the object. Setting it back to false just
            // clears the flag and does not turn the outline or collider back on.
            if (open != value)
            {
                if (!open)
                {
                    SetInactive();
                }
            }

            open = value;
        }
    }

    [SerializeField] GameObject itemPrefab;
    [SerializeField] GameObject scavengeInfoPrefab;
    [SerializeField] Sprite brokenSprite;

    private AudioSource sound;
    public AudioClip[] success;
    public AudioClip fail;

    /// <summary>
    /// Static, so a single handler set anywhere applies to every Interactable.
    /// </summary>
    public static ScavengeInteractable OnScavenge;

    private void Awake()
    {
        sound = GetComponent<AudioSource>();
        // Clamps the range so GetReward always rolls at least one reward and the upper bound never
        // falls below the lower one.
        if (minRewardQuantity < 1) { minRewardQuantity = 1; }
        if (maxRewardQuantity < minRewardQuantity) { maxRewardQuantity = minRewardQuantity; }
    }
    public virtual bool Interact(Item tool)
    {
        if (open) 
        {
            return false;
        }

        // A tool is accepted when it matches an entry, or when a null entry comes before any
        // match, which lets any tool or an empty hand through. An empty tools array skips the loop
        // and also accepts anything. The tool is rejected only when the last entry is reached
        // without a match.
        for (int i = 0; i < tools.Length; i++)
        {
            if (tools[i] == null)
            {
                break;
            }

            // With no tool selected this test never matches, so a list without null entries
            // rejects an empty hand.
            if (tool != null && tools[i] == tool.ItemSpecs)
            {
                break;
            }

            if (i == tools.Length-1)
            {
                PlaySound(fail);
                UI.Instance.ShowFadingMessage("WrongTool!", FadingMessage.MessageType.Negative);
                return false;
            }
        }

       
        // Lockpicking is handed to a minigame and the tool is deselected. Returning false means no
        // reward is given and nothing is disabled in this call.
        if (tool != null && tool.ItemSpecs == lockpick)
        {
            LockpickingMinigame lockMiniGame = Instantiate(lockpickMinigame).GetComponent<LockpickingMinigame>();
            lockMiniGame.Initialize(tool, this);
            Inventory.Instance.SelectTool(null);
            return false;
        }

        // The axe starts the woodcutting minigame only on objects whose name contains "Tree",
        // spawned one unit to the right. On any other object the axe falls through and is used for
        // a direct scavenge.
        if (tool != null && tool.ItemSpecs == axe && name.Contains("Tree"))
        {
            WoodCuttingMinigame woodMiniGame = Instantiate(axeMinigame, transform.position + new Vector3(1, 0, 0), Quaternion.identity).GetComponent<WoodCuttingMinigame>();
            woodMiniGame.Initialize(tool, this);
            Inventory.Instance.SelectTool(null);
            return false;
        }

        // Only a direct scavenge wears down the tool; an empty hand is allowed here when the tool
        // list accepted it.
        if (tool != null)
        {
            tool.DeteriorateItem();
        }

        GetReward();
        DisableInteractable();
        return true;
    }

    public void GetReward()
    {
        // Records the scavenge against the station where the train currently is.
        AchievementManager.ScavengedCity(Train.Instance.CurrentPlayerStation.StationName);
        // When an OnScavenge handler is set, it replaces the random rolls with exactly one reward
        // taken from it.
        if(OnScavenge != null)
        {
            ItemSpecs rewardSpecs = OnScavenge();
            CreateReward(rewardSpecs);
            Debug.Log(rewardSpecs.itemName);
        }
        else
        {
            // Integer Random.Range excludes its upper bound, hence the +1: min 1 and max 3 give 1,
            // 2 or 3 rewards.
            int numberOfRewards = Random.Range(minRewardQuantity, maxRewardQuantity+1);

            while (numberOfRewards > 0)
            {
                ItemSpecs rewardSpecs = RandomizeReward();
                numberOfRewards--;
                CreateReward(rewardSpecs);
            }
        }



    }

    /// <summary>
    /// Sets the field directly instead of going through Open, then disables the object. If a
    /// Destructible is attached, it also destroys the object through it.
    /// </summary>
    public virtual void DisableInteractable()
    {
        PlaySound(success);
        open = true;
        SetInactive();

        Destructible destructible = GetComponent<Destructible>();

        if (destructible != null)
        {
            destructible.DestroyObject();
        }
    }

    /// <summary>
    /// Turns off the outline and collider so the object can no longer be hovered or clicked. When a
    /// broken sprite is assigned, it also swaps in that sprite and disables this component.
    /// </summary>
    protected void SetInactive()
    {
        GetComponent<cakeslice.Outline>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        if (brokenSprite != null)
        {
            GetComponent<SpriteRenderer>().sprite = brokenSprite;
            enabled = false;
        }
    }

    /// <summary>
    /// Weighted pick: adds up all dropChance values, rolls a float between 0 and that sum, and
    /// returns the first reward whose running total reaches the roll. With weights 2, 5 and 3 the
    /// sum is 10; a roll of 6.5 passes 2, then reaches 7, so the second reward is chosen. An empty
    /// rewards array returns null, which CreateReward shows as nothing found.
    /// </summary>
    private ItemSpecs RandomizeReward()
    {
        ItemSpecs rewardSpecs = null;
        float chanceSum = 0;

        for (int i = 0; i < rewards.Length; i++)
        {
            chanceSum += rewards[i].dropChance;
        }

        var randomNumber = Random.Range(0f, chanceSum);

        float tempChance = 0;

        for (int i = 0; i < rewards.Length; i++)
        {
            tempChance += rewards[i].dropChance;

            if(randomNumber <= tempChance)
            {
                rewardSpecs = rewards[i].item;
                break;
            }
        }

        return rewardSpecs;
    }

    public void CreateReward(ItemSpecs rewardSpecs)
    {
        // Every roll shows its popup at the object; a null reward shows "Nothing found..." and
        // gives no item.
        Instantiate(scavengeInfoPrefab, transform.position, Quaternion.identity, UI.Instance.transform).GetComponent<ScavengeInfo>().Init(rewardSpecs);
        if (rewardSpecs == null) { return; }
        var itemObject = Instantiate(itemPrefab, transform.position, Quaternion.identity, Inventory.Instance.transform);
        var item = itemObject.GetComponent<Item>();
        item.InitializeItem(rewardSpecs);

        // FindSlot returns null when the inventory has no room for this item; the spawned item is
        // then destroyed and a message is shown.
        var slot = Inventory.Instance.FindSlot(item);

        if (slot == null)
        {
            Debug.Log("No free slot found!");
            UI.Instance.ShowFadingMessage("Inventory is full!", FadingMessage.MessageType.Negative);
            item.DestroyItem();
            return;
        }

        // The move runs as a coroutine on the item itself, so it lives and ends with the item
        // object.
        item.StartCoroutine(item.MoveItemToInventory(slot));
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The hover highlight is suppressed while a minigame runs, while leaving the object always
        // clears it.
        if (ScavengeController.minigameEnabled) { return; }
        GetComponent<cakeslice.Outline>().enabled = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GetComponent<cakeslice.Outline>().enabled = false;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (ScavengeController.minigameEnabled) { return; }
        // Passes whatever tool is selected in the inventory, which may be null.
        Interact(Inventory.SelectedTool);
    }

    private void PlaySound(params AudioClip[] clips)
    {
        // Picks one of the passed clips at random; if the picked clip is null, nothing plays.
        var id = Random.Range(0, clips.Length);
        var audioClip = clips[id];

        if (audioClip == null)
        {
            return;
        }

        sound.clip = audioClip;
        sound.Play();
    }
}
