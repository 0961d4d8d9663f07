/*
 * A timed popup message with an icon, a label and an optional button that fades out and hides
 * itself. While the object is active, Update adds frame time until lifeTime is reached, then
 * starts the Disappear coroutine, which lowers alpha over half a second and deactivates the
 * object. Any setter called while the message is visible restarts the timer and, if a fade is
 * running, sets an interrupt flag. The coroutine then stops fading, restores full alpha and leaves
 * the message shown. OnDisable restores alpha when the object is switched off during a fade.
 */
using System;
using System.Collections;
using UnityEngine;

public class InfoMessage : MonoBehaviour, GUIManager.IGUIComponent
{
	public const string INFO_ICON = "info_message_info_icon";
	public const string WARNING_ICON = "info_message_warning_icon";
	public const string ERROR_ICON = "info_message_error_icon";
	/// <summary>
	/// Substituted in Update whenever lifeTime is zero.
	/// </summary>
	public const float DEFAUL_LIFE_TIME = 1f;

	public UISprite icon;
	public UILabel label;
	public GameObject button;

	public UIStretch stretch;

	public float lifeTime = 0f;
	private float currentTime = 0;

	/// <summary>
	/// Last seen active state of the button; a change triggers InitHeight once.
	/// </summary>
	private bool currentButtonState = default(bool);

	private bool isDisappearing = false;
	private bool disappearingNeedInterrupt;


	private Action clickOnButton = () => {Debug.Log("Click on Button");};

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (button.gameObject.active != currentButtonState)
		{
			//BUG IN UI: UIPanel is not update widgets layout if gameobject is hide or show
			InitHeight();
			currentButtonState = button.gameObject.active;
		}

		if (IsVisible())
		{
			// Zero means unset and becomes one second, so SetLifeTime(0) still gives a one-second
			// message.
			if (lifeTime == 0f)
			{
				lifeTime = DEFAUL_LIFE_TIME;
			}
			// Time.deltaTime is scaled time, so while KeyHandler's pause sets timeScale to 0 the
			// timer and the fade's WaitForSeconds both stand still.
			if (currentTime < lifeTime)
				currentTime += Time.deltaTime;
			else if (!isDisappearing)
			{
				StartCoroutine(Disappear(0.5f));
			}
		}
	}

	private void ResetCurrentTime()
	{
		if (IsVisible())
		{
			currentTime = 0;
			// The interrupt flag only matters while a fade is running; otherwise resetting the
			// counter is enough.
			if (isDisappearing
				&& !disappearingNeedInterrupt)
			{
				disappearingNeedInterrupt = true;
			}
			Debug.Log("ResetCurrentTime : isDisappearing = " + isDisappearing + " ; disappearingNeedInterrupt = " + disappearingNeedInterrupt);
		}
	}


	public void SetVisible(bool visible)
	{
		gameObject.SetActive(visible);
		// SetVisible(true) restarts the countdown from zero. After SetVisible(false) IsVisible is
		// false, so nothing is reset.
		ResetCurrentTime();
	}

	//Выключенный объект останавливает корутину Disappear до её конца: возвращаем флаги и прозрачность сами
	void OnDisable()
	{
		if (isDisappearing)
		{
			isDisappearing = false;
			disappearingNeedInterrupt = false;
			foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
			{
				widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, 1);
			}
		}
	}


	public bool IsVisible()
	{
		// Reads the object's own active flag, as kept by SetActive.
		return gameObject.active;
	}

	
	public void SetText(string _text)
	{
		label.text = _text;
		ResetCurrentTime();
	}

	public void SetIcon(string iconName)
	{
		icon.spriteName = iconName;
		ResetCurrentTime();
	}

	public void SetLifeTime(float _lifeTime)
	{
		lifeTime = _lifeTime;
		ResetCurrentTime();
	}



	public void SetButtonVisible(bool visible)
	{
		button.SetActive(visible);
		ResetCurrentTime();
	}

	public void SetButtonText(string _text)
	{
		button.GetComponentInChildren<UILabel>().text = _text;
		ResetCurrentTime();
	}

	public void SetClickOnButtonAction(Action _action)
	{
		clickOnButton = _action;
		ResetCurrentTime();
	}

	public void ClickOnButton()
	{
		// Defaults to an action that only logs, until SetClickOnButtonAction replaces it.
		if (clickOnButton != null)
			clickOnButton();
	}



	private void InitHeight()
	{
		// The stretch border is made larger when the button is shown, so the background grows to
		// fit it.
		if (button.gameObject.active)
		{
			stretch.borderPadding = new Vector2(stretch.borderPadding.x, -62);
		}
		else
		{
			stretch.borderPadding = new Vector2(stretch.borderPadding.x, -32);
		}
	}
	

	/// <summary>
	/// Each step lowers alpha by period/timeToShowing and waits period seconds: at 0.25 of 0.5
	/// alpha is 0.5, and there are about 50 steps. The counter grows by a fixed 0.01 per step, not
	/// by real elapsed time.
	/// </summary>
	private IEnumerator Disappear(float timeToShowing)
	{
		isDisappearing = true;
		const float period = 0.01f;
		float _currentTime = 0f;
		var back = GetComponent<UISprite>();
		// Sprite and label are taken as the first found under the button; the button label is only
		// touched when a sprite was found.
		var buttonBack = button.GetComponentInChildren<UISprite>();
		var buttonLabel = button.GetComponentInChildren<UILabel>();

		while (_currentTime < timeToShowing
			&& !disappearingNeedInterrupt)
		{
			float alpha = 1f - _currentTime/timeToShowing;
			label.color = new Color(label.color.r, label.color.g, label.color.b, alpha);
			back.color = new Color(back.color.r, back.color.g, back.color.b, alpha);
			icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, alpha);

			if (buttonBack != null)
			{
				buttonBack.color = new Color(buttonBack.color.r, buttonBack.color.g, buttonBack.color.b, alpha);
				buttonLabel.color = new Color(buttonLabel.color.r, buttonLabel.color.g, buttonLabel.color.b, alpha);
			}

			_currentTime += period;
			yield return new WaitForSeconds(period);
		}

		// An interrupted fade clears the flag and keeps the message visible.
		if (disappearingNeedInterrupt)
		{
			disappearingNeedInterrupt = false;
		}
		else
		{
			// Deactivating runs OnDisable at once, which resets the flags and alpha; the rest of
			// this step still runs before the coroutine ends.
			SetVisible(false);
		}

		Debug.Log("Here");
		// Full alpha is restored in both outcomes, so the next time the message is shown it starts
		// opaque.
		label.color = new Color(label.color.r, label.color.g, label.color.b, 1);
		back.color = new Color(back.color.r, back.color.g, back.color.b, 1);
		icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, 1);
		if (buttonBack != null)
		{
			buttonBack.color = new Color(buttonBack.color.r, buttonBack.color.g, buttonBack.color.b, 1);
			buttonLabel.color = new Color(buttonLabel.color.r, buttonLabel.color.g, buttonLabel.color.b, 1);
		}
		isDisappearing = false;


		yield return new WaitForSeconds(0.1f);
	}



	public void Default()
	{
	}
}
