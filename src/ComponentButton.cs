using System;

using UnityEngine;

/// <summary>
/// Кнопки, которые отвечат за открытие соответствующих компонентов
/// </summary>
public class ComponentButton : MonoBehaviour, FocusController.IFocusable, GUIManager.IGUIComponent
{
	public enum TargetActivity {
		Graph,
		Handbook,
		Table,
		Help
	};

	public TargetActivity Target;

    /// <summary>
    /// Событие изменения видимости компонента (побочные события)
    /// </summary>
	public Action<bool> onVisibleChange;

	/// <summary>
	/// Событие, которое необходимо назначить при нажатии
	/// </summary>
	private Action clickOn = delegate { };

	// Use this for initialization
	void Awake ()
	{
		if (Target == TargetActivity.Help) {
			ClickOn += delegate {
				GUIManager.Instance.HelpDialog.Visible = !GUIManager.Instance.HelpDialog.Visible;
			};
		}
	}

	/// <summary>
	/// Свойство видимости
	/// </summary>
	/// <value>Если <c>true</c>, то видимый.</value>
	public bool Visible
	{
		get { return gameObject.active; }
		set {
			if (Visible != value) {
				gameObject.SetActive (value);
				if (onVisibleChange != null) {
					onVisibleChange (value);
				}
			}
		}
	}

	/// <summary>
	/// По кнопке - открываем или закрываем
	/// </summary>
	public void ClickOnButton ()
	{
		clickOn ();
		GUIManager.Instance.FocusController.Focus (this);
	}

	/// <summary>
	/// Событие клика
	/// </summary>
	public Action ClickOn {
		get { return clickOn; }
		set { clickOn = value; }
	}

	#region IFocusable implementation

	public void OnReceiveFocus ()
	{
		// заглушка IFocusable
	}

	public void OnLostFocus ()
	{
		// заглушка IFocusable
	}

	#endregion

	#region IGUIComponent implementation

	/// <summary>
	/// Default this instance.
	/// </summary>
	public void Default ()
	{
		ClickOn = delegate {};
		gameObject.SetActive (false);
	}

	#endregion
}
