using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton for the game as a whole: the game mode, the Escape key and going back to the menu.
/// </summary>
public class GameController : SingletonMonoBehavior<GameController>
{
    public enum GameMode
    {
        Default,
        Story,
        Sandbox
    }

    public static GameMode CurrentGameMode;

    public delegate bool EscapeHandler();
    /// <summary>
    /// Raised when Cancel is pressed. Handlers are asked newest first, and the first one that
    /// returns true takes the press, so the screen opened last is the one that closes.
    /// </summary>
    public static event EscapeHandler OnEscape;

    [SerializeField] private string menuScene = "MainMenu";

    private void Update()
    {
        if (Input.GetButtonDown("Cancel") && OnEscape != null)
        {
            // The list is a copy, so a handler that subscribes (a screen it opens) waits for the
            // next press.
            Delegate[] handlers = OnEscape.GetInvocationList();

            for (int i = handlers.Length - 1; i >= 0; i--)
            {
                if (((EscapeHandler)handlers[i])())
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame, so the caller finishes first, then loads the main menu scene.
    /// </summary>
    public IEnumerator LoadMenu()
    {
        yield return null;
        SceneManager.LoadScene(menuScene);
    }
}
