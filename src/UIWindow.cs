using UnityEngine;

/// <summary>
/// Base of the game's windows. Only one window is open at a time.
/// </summary>
public class UIWindow : MonoBehaviour
{
    protected Animator anim;

    public void CloseAllWindows()
    {
        foreach (UIWindow window in FindObjectsOfType<UIWindow>())
        {
            if (window != this)
            {
                window.CloseWindow();
            }
        }
    }

    public void CloseWindow()
    {
        gameObject.SetActive(false);
    }
}
