/*
 * Switches an input cell between a compact label look and an editing look with a background and up
 * and down buttons, driven by polling NGUI's selected object each frame. Selecting the field
 * enters the Input state. Selecting a step button applies one step and hands the selection back to
 * the field. Selecting anything else returns the cell to the Label state. When nothing is
 * selected, the cell returns to Label only after more than 0.2 seconds have passed and the left
 * mouse button is released.
 */
using UnityEngine;

	public class TableInputParentAddingState : TableComponentParent
	{
        public UIInput input;
        public UIImageButton upButton;
        public UIImageButton downButton;

		private UILabel inputLabel;
		private UISprite inputBack;

		public State state;
		/// <summary>
		/// oldState defaults to Input, while CustomStart sets state to Label, so the first update
		/// applies the label look.
		/// </summary>
		private State oldState;

		private bool currentInputState = false;

		private float waitingTimeBeforeClose;

		protected override void CustomUpdate()
		{
			base.CustomUpdate();
			if (oldState != state)
			{
				oldState = state;
				StateChange();
			}
			// Assumes every instance is a TableInput. Any other subclass makes this cast throw.
			TableInput tableInput = (TableInput)this;
			if (UICamera.selectedObject == input.gameObject)
			{
				if (state != State.Input)
				{
					state = State.Input;
				}
				waitingTimeBeforeClose = 0f;
			}
			else if (UICamera.selectedObject == upButton.gameObject)
			{
				tableInput.UpButtonClick();
				// Moving the selection back to the field keeps a held selection on the button from
				// stepping again on every frame.
				UICamera.selectedObject = input.gameObject;
				waitingTimeBeforeClose = 0f;
			}
			else if (UICamera.selectedObject == downButton.gameObject)
			{
				tableInput.DownButtonClick();
				UICamera.selectedObject = input.gameObject;
				waitingTimeBeforeClose = 0f;
			}
			else if (UICamera.selectedObject == null)
			{
				waitingTimeBeforeClose += Time.deltaTime;
				// The delay accumulates from Time.deltaTime across frames and resets whenever
				// something is selected.
				if (waitingTimeBeforeClose > 0.2f && Input.GetMouseButtonUp(0))
				{
					if (state != State.Label)
					{
						state = State.Label;
					}
					waitingTimeBeforeClose = 0f;
				}
			}
			else
			{
				if (state != State.Label)
				{
					state = State.Label;
				}
				waitingTimeBeforeClose = 0f;
			}
		}

		private bool ThisClickIsOnWidget()
		{
			Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				if (hit.collider == upButton.gameObject.collider || hit.collider == downButton.gameObject.collider || hit.collider == gameObject.collider)
				{
					return true;
				}
			}
			return false;
		}

		protected override void CustomStart()
		{
			base.CustomStart();
			// Takes the first UILabel and the first UISprite under the input, which SetInputState
			// and SetLabelState then show, hide or re-pivot.
			inputLabel = input.GetComponentInChildren<UILabel>();
			inputBack = input.GetComponentInChildren<UISprite>();
			currentInputState = input.isSelected;
			state = State.Label;
		}

		private void StateChange()
		{
			if (state == State.Input)
			{
				SetInputState();
			}
			else if (state == State.Label)
			{
				SetLabelState();
			}
		}

		private void SetInputState()
		{
			upButton.gameObject.SetActive(true);
			downButton.gameObject.SetActive(true);
			inputBack.gameObject.SetActive(true);
			inputLabel.pivot = UIWidget.Pivot.Left;
		}

		private void SetLabelState()
		{
			upButton.gameObject.SetActive(false);
			downButton.gameObject.SetActive(false);
			inputBack.gameObject.SetActive(false);
			inputLabel.pivot = UIWidget.Pivot.Center;
		}

		private void StartInput()
		{
			state = State.Input;
		}

		private void EndInput()
		{
			state = State.Label;
		}

		private void SelectChange()
		{
			if (input.isSelected)
			{
				StartInput();
			}
			else
			{
				EndInput();
			}
		}

		public enum State
		{
			Input = 0,
			Label = 1,
		}
	}
