/*
 * Keeps a UI element at the cursor each frame, and clears the selected tool on right click or
 * Cancel.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour
{
	private RectTransform rectT;

	private void Awake()
	{
		rectT = GetComponent<RectTransform>();
	}

	private void OnEnable()
	{
		rectT.position = GameInput.CursorPos;
	}

	private void Update()
	{
		rectT.position = GameInput.CursorPos;

		if (Input.GetMouseButtonDown(1) || Input.GetButton("Cancel"))
		{
			Inventory.Instance.SelectTool(null);
		}
	}
}
