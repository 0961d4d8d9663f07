/*
 * Polls the keyboard every frame and turns key presses into calls on public Action hooks and on
 * GUIManager singletons. Shift, Ctrl and Alt are tracked in its own flags and pick the branch:
 * Shift handles mode digits, the settings toggle and Shift+Enter. Ctrl drives the zoom zone,
 * several hooks and a reset of all settings, and Alt handles Alt+Enter. With no modifier held, the
 * keys drive depth scaling and the arrow, Tab, Enter and Backspace hooks. Measure on Enter, Start
 * on Backspace, backslash, Space for pause, Escape, Android Menu and F10 are checked whatever
 * modifiers are held. The DisableHotKeys mask switches off chosen groups.
 */
using System;
using UnityEngine;

public class KeyHandler : MonoBehaviour
{
	/// <summary>
	/// Every hook starts as an empty lambda so it can be invoked without a null check; assigning
	/// null makes that key throw when pressed.
	/// </summary>
	public Action UpArrowKey = () => { };
	public Action DownArrowKey = () => { };
	public Action LeftArrowKey = () => { };
	public Action RightArrowKey = () => { };

	public Action UpArrowKeyUp = () => { };
	public Action DownArrowKeyUp = () => { };
	public Action LeftArrowKeyUp = () => { };
	public Action RightArrowKeyUp = () => { };

	public Action TabKey = () => { };
	public Action TabKeyUp = () => { };

	public Action EnterKey = () => { };
	public Action EnterKeyUp = () => { };

	public Action BackSpaceKey = () => { };
	public Action BackSpaceKeyUp = () => { };

	public Action<bool> PauseKeyUp = (bool onPause) => { };

	public Action CTRLLeftArrowKeyUp = () => { };
	public Action CTRLRightArrowKeyUp = () => { };
	public Action CTRLM = () => { };
	public Action CTRLK = () => { };
	public Action CTRLF = () => { Debug.LogWarning("CTRLF"); };
	public Action CTRLL = () => { };

	public Action OnF10KeyUp = () => { };

	public Action AltEnterUp = () => { };
	public Action CTRLEnterUp = () => { };
	public Action ShiftEnterUp = () => { };




	/// <summary>
	/// A group is skipped when (mask &amp; bit) == bit. NONE has its own bit 1, so the default mask
	/// turns off none of the checked groups. Example: SETTINGS | ZOOM_ZONE = 12 blocks Shift+S and
	/// the Ctrl zoom keys but not the mode digits.
	/// </summary>
	[Flags]
	public enum DisableHotKey : byte
	{
		NONE = 1 << 0,
		SWITCH_3D_MODE = 1 << 1,
		SETTINGS = 1 << 2,
		ZOOM_ZONE = 1 << 3,
		MEASURE_BUTTON = 1 << 4,
		ALL = NONE | SWITCH_3D_MODE | SETTINGS | ZOOM_ZONE | MEASURE_BUTTON,
	}

	/// <summary>
	/// Set on key down and cleared on key up of either left or right key, so releasing one side
	/// clears the flag even while the other side is still held.
	/// </summary>
	private bool SHIFT_DOWN = false;
	private bool CTRL_DOWN = false;
	private bool ALT_DOWN = false;

	public DisableHotKey DisableHotKeys = DisableHotKey.NONE;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		Handle();
	}

	private void SetPluginSystemDepth(KeyCode keyCode)
	{
		// Called every frame while the key is held: PageDown multiplies the scale by 1.05 and
		// PageUp by 0.95, so 10 frames of PageDown give about 1.63 times the depth.
		var depth = ARManager.DepthScale;
		if (keyCode == KeyCode.PageDown)
			depth *= 1.05f;
		if (keyCode == KeyCode.PageUp)
			depth *= 0.95f;
		ARManager.DepthScale = depth;
	}

	private void Handle()
	{
		if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
			SHIFT_DOWN = true;

		if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
			SHIFT_DOWN = false;



		if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
			CTRL_DOWN = true;

		if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl))
			CTRL_DOWN = false;



		if (Input.GetKeyDown(KeyCode.LeftAlt) || Input.GetKeyDown(KeyCode.RightAlt))
			ALT_DOWN = true;

		if (Input.GetKeyUp(KeyCode.LeftAlt) || Input.GetKeyUp(KeyCode.RightAlt))
			ALT_DOWN = false;





		if (SHIFT_DOWN)
		{
			if ((DisableHotKeys & DisableHotKey.SWITCH_3D_MODE) != DisableHotKey.SWITCH_3D_MODE)
			{
				// String names select the top-row digit keys; indices 0 to 5 go straight to the
				// mode list.
				if (Input.GetKeyDown("0"))
					GUIManager.Instance.ModeOptionList.ReceiveKeyDown(0);

				if (Input.GetKeyDown("1"))
					GUIManager.Instance.ModeOptionList.ReceiveKeyDown(1);

				if (Input.GetKeyDown("2"))
					GUIManager.Instance.ModeOptionList.ReceiveKeyDown(2);

				if (Input.GetKeyDown("3"))
					GUIManager.Instance.ModeOptionList.ReceiveKeyDown(3);

				if (Input.GetKeyDown("4"))
					GUIManager.Instance.ModeOptionList.ReceiveKeyDown(4);

				if (Input.GetKeyDown("5"))
					GUIManager.Instance.ModeOptionList.ReceiveKeyDown(5);
			}

			if ((DisableHotKeys & DisableHotKey.SETTINGS) != DisableHotKey.SETTINGS)
			{
				if (Input.GetKeyDown("s"))
				{
					GUIManager.Instance.SettingsPanel.Visible = !GUIManager.Instance.SettingsPanel.Visible;
				}
			}
			// Enter with Shift fires only ShiftEnterUp here, because the unmodified block below is
			// skipped while Shift is held.
			if (Input.GetKeyUp(KeyCode.Return))
			{
				ShiftEnterUp();
			}
		}





		if (CTRL_DOWN)
		{
			if ((DisableHotKeys & DisableHotKey.ZOOM_ZONE) != DisableHotKey.ZOOM_ZONE)
			{
				// GetKey repeats every frame while held, so zooming and moving are continuous.
				if (Input.GetKey(KeyCode.PageUp))
					GUIManager.Instance.ZoomZone.UpScale();

				if (Input.GetKey(KeyCode.PageDown))
					GUIManager.Instance.ZoomZone.DownScale();

				if (Input.GetKey(KeyCode.UpArrow))
					GUIManager.Instance.ZoomZone.MoveUp();

				if (Input.GetKey(KeyCode.DownArrow))
					GUIManager.Instance.ZoomZone.MoveDown();

				if (Input.GetKey(KeyCode.LeftArrow))
					GUIManager.Instance.ZoomZone.MoveLeft();

				if (Input.GetKey(KeyCode.RightArrow))
					GUIManager.Instance.ZoomZone.MoveRight();
			}

			// Ctrl+arrow both moves the zoom zone every frame (unless disabled) and fires these
			// hooks on release.
			if (Input.GetKeyUp(KeyCode.LeftArrow))
				CTRLLeftArrowKeyUp();

			if (Input.GetKeyUp(KeyCode.RightArrow))
				CTRLRightArrowKeyUp();

			if (Input.GetKeyUp(KeyCode.M))
				CTRLM();

			if (Input.GetKeyUp(KeyCode.R))
			{
				// Restores defaults on all six settings singletons at once.
				BaseSettings<GraphicSettings>.Instance.Default();
				BaseSettings<AudioSettings>.Instance.Default();
				BaseSettings<InterfaceSettings>.Instance.Default();
				BaseSettings<Stereo3DSettings>.Instance.Default();
				BaseSettings<VideoSettings>.Instance.Default();
				BaseSettings<ARSettings>.Instance.Default();
			}

			if (Input.GetKeyUp(KeyCode.Return))
			{
				CTRLEnterUp();
			}
			if (Input.GetKeyUp(KeyCode.K))
			{
				CTRLK();
			}
			if (Input.GetKeyUp(KeyCode.L))
			{
				CTRLL();
			}
			if (Input.GetKeyUp(KeyCode.F))
			{
				CTRLF();
			}
		}

		if (ALT_DOWN)
		{
			if (Input.GetKeyUp(KeyCode.Return))
			{
				AltEnterUp();
			}
		}

		// Runs only when no modifier flag is set, so any held modifier silences all of these
		// hooks.
		if (!CTRL_DOWN 
			&& !SHIFT_DOWN
			&& !ALT_DOWN)
		{
			if (Input.GetKey(KeyCode.PageUp))
				SetPluginSystemDepth(KeyCode.PageUp);

			if (Input.GetKey(KeyCode.PageDown))
				SetPluginSystemDepth(KeyCode.PageDown);

			if (Input.GetKey(KeyCode.UpArrow))
				UpArrowKey();

			if (Input.GetKey(KeyCode.DownArrow))
				DownArrowKey();

			if (Input.GetKey(KeyCode.LeftArrow))
				LeftArrowKey();

			if (Input.GetKey(KeyCode.RightArrow))
				RightArrowKey();


			if (Input.GetKeyUp(KeyCode.UpArrow))
				UpArrowKeyUp();

			if (Input.GetKeyUp(KeyCode.DownArrow))
				DownArrowKeyUp();

			if (Input.GetKeyUp(KeyCode.LeftArrow))
				LeftArrowKeyUp();

			if (Input.GetKeyUp(KeyCode.RightArrow))
				RightArrowKeyUp();

			if (Input.GetKey(KeyCode.Tab))
				TabKey();

			if (Input.GetKeyUp(KeyCode.Tab))
				TabKeyUp();

			if (Input.GetKey(KeyCode.Return))
				EnterKey();

			if (Input.GetKeyUp(KeyCode.Return))
				EnterKeyUp();

			if (Input.GetKey(KeyCode.Backspace))
				BackSpaceKey();

			if (Input.GetKeyUp(KeyCode.Backspace))
				BackSpaceKeyUp();
		}

		// Not tied to any modifier, so Ctrl+Enter, Shift+Enter and Alt+Enter also click the
		// measure button.
		if ((DisableHotKeys & DisableHotKey.MEASURE_BUTTON) != DisableHotKey.MEASURE_BUTTON)
		{
			if (Input.GetKeyDown(KeyCode.Return))
			{
				GUIManager.Instance.MeasureButton.ClickHandle(true);
			}
		}


		// Skipped while an NGUI text input has focus; the BackSpaceKey hooks above do not check
		// this.
		if (Input.GetKeyDown(KeyCode.Backspace) && !UICamera.inputHasFocus)
		{
			GUIManager.Instance.StartButton.ClickHandle(true);
		}


		if (Input.GetKeyUp(KeyCode.Backslash))
		{
			GUIManager.Instance.MarkerIndicator.ChangeMarkerType();
		}


		if (Input.GetKeyUp(KeyCode.Space))
		{
			// Any nonzero timeScale counts as running and becomes 0; resuming always sets 1. The
			// hook receives the new paused state.
			if (Time.timeScale == 0)
			{
				Time.timeScale = 1;
				PauseKeyUp(false);
			}
			else
			{
				Time.timeScale = 0;
				PauseKeyUp(true);
			}
		}


		// GetKey is true on every frame the key is held, so the dialog call repeats for as long as
		// Escape stays down.
		if (Input.GetKey(KeyCode.Escape))
		{
		    // Outside these two scenes Escape offers a return to the main menu; inside them it
		    // offers to leave the app.
		    if (Application.loadedLevelName != "MainScene" && Application.loadedLevelName != "SplashScreenScene")
		    {
		        OtherUtils.ShowExitToMainMenuDialog();
		    }
		    else
		    {
		        OtherUtils.ShowExitFromAppDialog();
		    }
		}

		// On Android the Menu key toggles the settings panel, except in the main and splash
		// scenes.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Menu) 
				&& Application.loadedLevelName != "MainScene" 
				&& Application.loadedLevelName != "SplashScreenScene")
			{
				GUIManager.Instance.SettingsPanel.Visible = !GUIManager.Instance.SettingsPanel.Visible;
			}
			
		}


		if (Input.GetKeyUp(KeyCode.F10))
		{
			OnF10KeyUp();
		}
	}
}
