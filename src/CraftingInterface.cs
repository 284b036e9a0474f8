/*
 * Hosts three panels (crafting, cooking, upgrade) and keeps exactly one of them active. With a
 * joystick enabled, the left and right buttons cycle through the panels by switching on the
 * matching toggle. The panels are cycled in the order crafting, cooking, upgrade, wrapping around
 * at both ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftingInterface : UIWindow {

    [SerializeField] private GameObject craftingInterface;
    [SerializeField] private GameObject cookingInterface;
    [SerializeField] private GameObject upgradeInterface;

    [SerializeField] private Toggle craftingToggle, cookingToggle, upgradeToggle;

    void Awake()
    {
        // The crafting panel is the starting panel.
        SelectInterface(craftingInterface);
        // Fills the animator field that the class inherits from UIWindow.
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        CloseAllWindows();
    }

	void Update () {
        if (GameInput.JoystickEnabled)
        {
            if (Input.GetButtonDown("Left Button"))
            {
                ActivateNextInterface(false);
            }
            if (Input.GetButtonDown("Right Button"))
            {
                ActivateNextInterface(true);
            }
        }
	}

    /// <summary>
    /// This only turns toggles on. Which panel then appears depends on what each toggle is wired
    /// to. For example, going forward from cooking turns upgradeToggle on, and going backward from
    /// crafting wraps to upgrade.
    /// </summary>
    private void ActivateNextInterface(bool forward)
    {
        GameObject activeInterface = GetActiveInterface();

        // If current interface is Crafting
        if (activeInterface == craftingInterface)
        {
            if (forward)
            {
                cookingToggle.isOn = true;
            }
            else
            {
                upgradeToggle.isOn = true;
            }
        }
        // If the current interface is Cooking
        else if (activeInterface == cookingInterface)
        {
            if (forward)
            {
                upgradeToggle.isOn = true;
            }
            else
            {
                craftingToggle.isOn = true;
            }
        }
        // The last option, the current interface is upgrade
        else
        {
            if (forward)
            {
                craftingToggle.isOn = true;
            }
            else
            {
                cookingToggle.isOn = true;
            }
        }
    }

    /// <summary>
    /// Upgrade is returned whenever neither of the other two panels is active, including when no
    /// panel is active at all.
    /// </summary>
    private GameObject GetActiveInterface()
    {
        if (craftingInterface.activeSelf)
        {
            return craftingInterface;
        }
        else if (cookingInterface.activeSelf)
        {
            return cookingInterface;
        }
        return upgradeInterface;
    }

    /// <summary>
    /// All three panels are hidden first. An argument that matches none of the three leaves every
    /// panel hidden.
    /// </summary>
    public void SelectInterface(GameObject selectInterface)
    {
        craftingInterface.SetActive(false);
        cookingInterface.SetActive(false);
        upgradeInterface.SetActive(false);

        if (selectInterface == craftingInterface)
        {
            craftingInterface.SetActive(true);
        }
        else if (selectInterface == cookingInterface)
        {
            cookingInterface.SetActive(true);
        }
        else if (selectInterface == upgradeInterface)
        {
            upgradeInterface.SetActive(true);
        }
    }
}
