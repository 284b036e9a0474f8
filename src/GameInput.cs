using UnityEngine;

/// <summary>
/// Switches between mouse and joystick. Moving the joystick axes drives a cursor of its own;
/// moving the mouse takes over again.
/// </summary>
public class GameInput : MonoBehaviour
{
    public static bool JoystickEnabled;
    /// <summary>
    /// True while the joystick cursor is over a UI object (written by GamepadInputModule).
    /// </summary>
    public static bool hover;

    private static Vector3 joystickCursor;

    /// <summary>
    /// Screen position of the cursor in use: the joystick cursor or the mouse.
    /// </summary>
    public static Vector3 CursorPos => JoystickEnabled ? joystickCursor : Input.mousePosition;

    [SerializeField] private float cursorSpeed = 1000f;

    private Vector3 lastMousePosition;

    private void Awake()
    {
        lastMousePosition = Input.mousePosition;
        joystickCursor = lastMousePosition;
    }

    private void Update()
    {
        Vector3 mousePosition = Input.mousePosition;

        // The joystick cursor jumps to the mouse, so a later joystick move starts where the
        // player was pointing.
        if (mousePosition.x != lastMousePosition.x || mousePosition.y != lastMousePosition.y)
        {
            JoystickEnabled = false;
            joystickCursor = mousePosition;
        }
        lastMousePosition = mousePosition;

        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");

        if (horizontal != 0 || vertical != 0)
        {
            JoystickEnabled = true;
            joystickCursor.x = Mathf.Clamp(joystickCursor.x + horizontal * cursorSpeed * Time.deltaTime, 0, Screen.width);
            joystickCursor.y = Mathf.Clamp(joystickCursor.y + vertical * cursorSpeed * Time.deltaTime, 0, Screen.height);
        }
    }
}
