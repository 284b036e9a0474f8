using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Input module that drives the UI from GameInput.CursorPos instead of the mouse. Submit acts
	/// as the click, and the horizontal axis moves sliders and scrollbars.
	/// </summary>
	[AddComponentMenu("Event/Extensions/GamePad Input Module")]
	public class GamepadInputModule : BaseInputModule
	{
		public bool useSmoothAxis = true;
		/// <summary>
		/// Fraction of a slider's range moved per frame at full axis. For example, axis 1 on a
		/// 0–100 slider adds 1 per frame.
		/// </summary>
		public float smoothAxisMultiplier = 0.010f;

		/// <summary>
		/// Stepped mode sends at most this many move events per second: 10 gives one every 0.1 s.
		/// </summary>
		public float steppedAxisStepsPerSecond = 10;

		public bool useLookDrag = true;
		public bool useLookDragSlider = true;
		/// <summary>
		/// When false, pressing a scrollbar fires begin-drag and end-drag back to back, so it never
		/// stays dragged.
		/// </summary>
		public bool useLookDragScrollbar;

		private string scrollAxisName = "Horizontal";

		private string m_HorizontalAxis = "Horizontal";

		private string m_VerticalAxis = "Vertical";

		private string m_SubmitButton = "Submit";

		private string m_CancelButton = "Cancel";

		private float m_InputActionsPerSecond = 10;

		/// <summary>
		/// Wait before the first repeat of a held direction.
		/// </summary>
		[SerializeField] private float m_RepeatDelay = 0.1f;

		public override bool ShouldActivateModule()
		{
			if (!base.ShouldActivateModule())
				return false;

			// Active whenever the joystick is enabled, or when any submit, cancel or axis input
			// occurs this frame.
			var shouldActivate = GameInput.JoystickEnabled;
			shouldActivate |= Input.GetButtonDown(m_SubmitButton);
			shouldActivate |= Input.GetButtonDown(m_CancelButton);
			shouldActivate |= !Mathf.Approximately(Input.GetAxisRaw(m_HorizontalAxis), 0.0f);
			shouldActivate |= !Mathf.Approximately(Input.GetAxisRaw(m_VerticalAxis), 0.0f);
			return shouldActivate;
		}

		public override void ActivateModule()
		{
			base.ActivateModule();

			// Restores the last selection, or falls back to the first selected object, so the
			// gamepad always starts with a focus.
			var toSelect = eventSystem.currentSelectedGameObject;
			if (toSelect == null)
				toSelect = eventSystem.firstSelectedGameObject;
			
			eventSystem.SetSelectedGameObject(toSelect, GetBaseEventData());
		}

		public override void DeactivateModule()
		{
			base.DeactivateModule();
			ClearSelection();
		}

		private bool _controlAxisUsed = false;

		public override void Process()
		{
			// Submit and cancel go to the selection only if it did not consume the update event.
			bool usedEvent = SendUpdateEventToSelectedObject();

			if (eventSystem.sendNavigationEvents)
			{
				if (!usedEvent)
					SendSubmitEventToSelectedObject();
			}

			// Pointer handling runs every frame, whatever the navigation events did.
			ProcessPointer();
		}

		private PointerEventData pointerData;

		private PointerEventData GetPointerEventData()
		{
			if (pointerData == null)
				pointerData = new PointerEventData(eventSystem);

			// The same PointerEventData is reused. Reset clears its used flag each frame.
			pointerData.Reset();

			pointerData.delta = Vector2.zero;
			pointerData.position = GameInput.CursorPos;
			pointerData.scrollDelta = Vector2.zero;

			eventSystem.RaycastAll(pointerData, m_RaycastResultCache);
			pointerData.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);
			// The raycast cache is shared, so it is emptied after each use.
			m_RaycastResultCache.Clear();

			return pointerData;
		}

		private Color currentSelectedNormalColor;
		private bool currentSelectedNormalColorValid;

		private Color currentSelectedHighlightedColor;

		private float nextAxisActionTime = 0;

		private GameObject currentObject = null;
		private GameObject currentPressed;
		private GameObject currentDragging;

		/// <summary>
		///   Process the current mouse press.
		/// </summary>
		private void ProcessPointer()
		{
			var pointerEvent = GetPointerEventData();
			currentObject = pointerEvent.pointerCurrentRaycast.gameObject;

			// Now process button presses

			// Handle hover-exit/enter and button down/up events
			HandlePointerExitAndEnter(pointerEvent, currentObject);

			if (currentObject != null)
			{
				// check if this is a hoverable widget, set accordingly
				if (currentObject.layer == 8 || currentObject.GetComponent<Selectable>())
				{
					GameInput.hover = true;
				}
				else
				{
					GameInput.hover = false;
				}

				// Process button press
				if (Input.GetButtonDown(m_SubmitButton))
				{
					// The previous selection is dropped before the press, so only the pressed
					// object ends up selected. It already took this Submit as a submit event.
					var submitted = eventSystem.currentSelectedGameObject;
					ClearSelection();

					// Begin drag
					pointerEvent.pressPosition = pointerEvent.position;
					pointerEvent.pointerPressRaycast = pointerEvent.pointerCurrentRaycast;

					// Search for the control that will receive the press
					// If we can't find a press handler set the press
					// handler to be what would receive a click.
					pointerEvent.pointerPress = null;
					if (currentObject != null)
					{
						currentPressed = currentObject;
						// The press goes to the nearest pointer-down handler up the hierarchy. If
						// none exists, the click handler becomes the press target. When a down
						// handler is found, the click is sent in the same frame, so one Submit is
						// a complete click, unless the target is the selection that took the submit.
						var newPressed = ExecuteEvents.ExecuteHierarchy(currentPressed, pointerEvent, ExecuteEvents.pointerDownHandler);

						if (newPressed == null)
						{
							// see if we have a pointer click set
							newPressed = ExecuteEvents.ExecuteHierarchy(currentPressed, pointerEvent, ExecuteEvents.pointerClickHandler);
							if (newPressed != null)
								currentPressed = newPressed;
						}
						else
						{
							currentPressed = newPressed;
							if (newPressed != submitted)
								ExecuteEvents.Execute(newPressed, pointerEvent, ExecuteEvents.pointerClickHandler);
						}

						if (newPressed != null)
						{
							pointerEvent.pointerPress = newPressed;
							currentPressed = newPressed;
							Select(currentPressed);
						}

						// With look drag, a drag begins at the press and continues on every later
						// frame until Submit is released. Sliders are skipped when useLookDragSlider
						// is off.
						if (useLookDrag)
						{
							bool beginDrag = true;
							if (!useLookDragSlider && currentPressed.GetComponent<Slider>())
								beginDrag = false;

							else if (!useLookDragScrollbar && currentPressed.GetComponent<Scrollbar>())
							{
								beginDrag = false;
								if (ExecuteEvents.Execute(currentPressed, pointerEvent, ExecuteEvents.beginDragHandler))
									ExecuteEvents.Execute(currentPressed, pointerEvent, ExecuteEvents.endDragHandler);
							}

							if (beginDrag)
							{
								if (ExecuteEvents.Execute(currentPressed, pointerEvent, ExecuteEvents.beginDragHandler))
								{
									pointerEvent.pointerDrag = currentPressed;
									currentDragging = currentPressed;
								}
							}
						}
						else if (ExecuteEvents.Execute(currentPressed, pointerEvent, ExecuteEvents.beginDragHandler))
						{
							ExecuteEvents.Execute(currentPressed, pointerEvent, ExecuteEvents.endDragHandler);
						}
					}
				}
			}
			else //just reset hover state to false
			{
				GameInput.hover = false;
			}

			// Releasing Submit ends the press and its drag.
			if (currentPressed != null && !Input.GetButton(m_SubmitButton))
			{
				ExecuteEvents.Execute(currentPressed, pointerEvent, ExecuteEvents.pointerUpHandler);
				if (currentDragging != null)
					ExecuteEvents.Execute(currentDragging, pointerEvent, ExecuteEvents.endDragHandler);
				currentPressed = currentDragging = null;
			}

			// drag handling
			if (currentDragging != null)
				ExecuteEvents.Execute(currentDragging, pointerEvent, ExecuteEvents.dragHandler);

			//scroll handling
			if (currentObject != null)
			{
				_controlAxisUsed = false;

				if (eventSystem.currentSelectedGameObject && scrollAxisName != null && scrollAxisName != string.Empty)
				{
					var axis = Input.GetAxis(scrollAxisName);

					// Dead zone of 0.01 on the scroll axis.
					if (axis > 0.01f || axis < -0.01f)
					{
						if (useSmoothAxis)
						{
							var sliderCS = eventSystem.currentSelectedGameObject.GetComponent<Slider>();

							if (sliderCS != null)
							{
								// Slider steps scale with the slider's range. Scrollbars run from
								// 0 to 1, so they take the raw step.
								float range = sliderCS.maxValue - sliderCS.minValue;
								sliderCS.value += (axis * smoothAxisMultiplier * range);

								_controlAxisUsed = true;
							}
							else
							{
								var scrollbar = eventSystem.currentSelectedGameObject.GetComponent<Scrollbar>();

								if (scrollbar != null)
								{
									scrollbar.value += (axis * smoothAxisMultiplier);
									_controlAxisUsed = true;
								}
							}
						}
						else//stepped
						{
							float actionTime = Time.unscaledTime;
							if (actionTime > nextAxisActionTime)
							{
								// Throttles stepped moves using unscaled time, so they still work
								// while the game is paused.
								nextAxisActionTime = actionTime + 1f / steppedAxisStepsPerSecond;
								AxisEventData eventData = GetAxisEventData(axis, 0, 0);

								if (!ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, eventData, ExecuteEvents.moveHandler))
									_controlAxisUsed = false;
							}
						}
					}
				}
			}

			// selection handling
			if (currentObject == null)
			{
				// Pointing at nothing clears the selection.
				ClearSelection();
			}
		}

		private int m_ConsecutiveMoveCount = 0;
		private Vector2 m_LastMoveVector;
		private float m_PrevActionTime;

		/// <summary>
		/// A fresh press always moves. A held direction waits m_RepeatDelay for the first repeat,
		/// then repeats every 1 / m_InputActionsPerSecond seconds (0.1 s). A positive dot product
		/// means the direction changed by less than 90 degrees.
		/// </summary>
		protected bool SendMoveEventToSelectedObject()
		{
			float time = Time.unscaledTime;

			Vector2 movement = GetRawMoveVector();
			if (Mathf.Approximately(movement.x, 0f) && Mathf.Approximately(movement.y, 0f))
			{
				m_ConsecutiveMoveCount = 0;
				return false;
			}

			// If user pressed key again, always allow event
			bool allow = false;

			if (input.GetButtonDown(m_HorizontalAxis))
				allow = true;

			if (input.GetButtonDown(m_VerticalAxis))
				allow = true;

			bool similarDir = (Vector2.Dot(movement, m_LastMoveVector) > 0);

			if (!allow)
			{
				// Otherwise, user held down key or axis.
				// If direction didn't change at least 90 degrees, wait for delay before allowing consequtive event.
				if (similarDir && m_ConsecutiveMoveCount == 1)
					allow = (time > m_PrevActionTime + m_RepeatDelay);
				// If direction changed at least 90 degree, or we already had the delay, repeat at repeat rate.
				else
					allow = (time > m_PrevActionTime + 1f / m_InputActionsPerSecond);
			}
			if (!allow)
				return false;

			// Axis values below 0.6 give no move direction.
			var axisEventData = GetAxisEventData(movement.x, movement.y, 0.6f);

			if (axisEventData.moveDir != MoveDirection.None)
			{
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
				// A direction change restarts the count, so the next held repeat waits the full
				// delay again.
				if (!similarDir)
					m_ConsecutiveMoveCount = 0;
				m_ConsecutiveMoveCount++;
				m_PrevActionTime = time;
				m_LastMoveVector = movement;
			}
			else
			{
				m_ConsecutiveMoveCount = 0;
			}

			return axisEventData.used;
		}

		private void ClearSelection()
		{
			if (eventSystem && eventSystem.currentSelectedGameObject)
			{
				eventSystem.SetSelectedGameObject(null);
			}
		}

		private void Select(GameObject go)
		{
			ClearSelection();

			// Only objects that handle selection get selected.
			if (ExecuteEvents.GetEventHandler<ISelectHandler>(go))
				eventSystem.SetSelectedGameObject(go);
		}

		private bool SendUpdateEventToSelectedObject()
		{
			if (eventSystem.currentSelectedGameObject == null)
				return false;

			var data = GetBaseEventData();
			ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.updateSelectedHandler);
			return data.used;
		}

		protected bool SendSubmitEventToSelectedObject()
		{
			if (eventSystem.currentSelectedGameObject == null)
				return false;

			var data = GetBaseEventData();
			if (Input.GetButtonDown(m_SubmitButton))
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.submitHandler);

			if (Input.GetButtonDown(m_CancelButton))
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.cancelHandler);
			return data.used;
		}

		private Vector2 GetRawMoveVector()
		{
			Vector2 move = Vector2.zero;
			move.x = Input.GetAxisRaw(m_HorizontalAxis);
			move.y = Input.GetAxisRaw(m_VerticalAxis);

			// A fresh press snaps to ±1, so a light tap still clears the 0.6 move dead zone.
			if (Input.GetButtonDown(m_HorizontalAxis))
			{
				if (move.x < 0)
					move.x = -1f;
				if (move.x > 0)
					move.x = 1f;
			}
			if (Input.GetButtonDown(m_VerticalAxis))
			{
				if (move.y < 0)
					move.y = -1f;
				if (move.y > 0)
					move.y = 1f;
			}
			return move;
		}
	}
}
