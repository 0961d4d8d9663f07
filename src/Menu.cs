/*
 * A pop-up menu built on ParentMenu. Each press change shows or hides buttonsList to match
 * IsPressed and takes focus. Each button handler runs its action, then closes the menu through
 * UnPressButton, and losing focus closes it too. CustomBackAction and CustomStageAction replace
 * the back and stage actions when set.
 */
using System;
using UnityEngine;

/// <summary>
/// Всплывающее меню
/// </summary>
public class Menu : ParentMenu,FocusController.IFocusable
{
  public GameObject buttonsList;

    /// <summary>
    /// Пользовательское действие при нажатии кнопки назад
    /// </summary>
    public Action CustomBackAction;

    /// <summary>
    /// Пользовательское действие при нажатии кнопки выбора заданий
    /// </summary>
    public Action CustomStageAction;

    protected override void CustomStart()
    {
        base.CustomStart();
        // Subscribed after the base start, so the list follows IsPressed every time it changes.
        onPressChange += () => { OnPress(); } ;
    }

    private void OnPress()
    {
        if (buttonsList != null)
        {
            buttonsList.SetActive(IsPressed);
        }
        GUIManager.Instance.FocusController.Focus(this);

    }

    /// <summary>
    /// После нажатия кнопки назад загружается главная сцена или показывается главное меню,
    /// затем меню закрывается
    /// </summary>
    public void BackButtonPress()
    {
        // Without a custom action, back loads MainScene from any other scene; inside MainScene it
        // only opens the main menu, and only if it is hidden.
        if (CustomBackAction == null)
        {
            if (Application.loadedLevelName != "MainScene")
            {
                GUIManager.Instance.SceneLoaderGui.LoadLevel("MainScene");
            }
            else
            {
                if (!GUIManager.Instance.MainMenu.IsVisible())
                {
                    GUIManager.Instance.MainMenu.SetVisible(true);
                    
                }
            }
           

        }
        else
        {
            CustomBackAction();
        }

        UnPressButton();
    }

    public void StageButtonPress()
    {
        if (CustomStageAction != null)
        {
            CustomStageAction();

        }


        // With no custom stage action, the button just closes the menu.
        UnPressButton();
    }


    public void SettingButtonPress()
    {
        GUIManager.Instance.SettingsPanel.Visible = true;
        UnPressButton();
    }
	public void QuitButtonPress()
	{
		// The menu is closed before the application quits.
		UnPressButton();
		Application.Quit();
	}

	private void UnPressButton()
    {
        OnClick();
        buttonsList.SetActive(false);
    }

    public void OnReceiveFocus()
    {
    }

    public void OnLostFocus()
    {
        // Only a pressed menu is clicked again on focus loss, so a menu that is already closed is
        // left alone.
        if (IsPressed)
        {
            OnClick();
        }
    }
}
