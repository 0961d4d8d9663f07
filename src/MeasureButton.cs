/*
 * A measure button whose look and collider follow whether a real click handler is set. Assigning
 * Click replaces the handler and enables the button only if the invocation list has more than one
 * entry. This makes the empty default delegate count as no handler. Default restores the empty
 * handler and the text remembered at Start, then hides the button.
 */
using System;
using UnityEngine;
using Color = UnityEngine.Color;
using Debug = UnityEngine.Debug;


public class MeasureButton : MonoBehaviour, FocusController.IFocusable, GUIManager.IGUIComponent
{
    private const string NAME = "MEASURE_BUTTON";

    public UILabel textLabel;
    private Action click = () => { };
    public Action onButtonEnable = () => { };
    private string defaultText = "ИЗМЕРИТЬ";


    public Action Click
    {
        get
        {
            return click;
        }
        set
        {
            click = value;
            CheckClickAction();
        }
    }

    private static Color DISABLE_COLOR = Color.grey;
    /// <summary>
    /// An orange-red: 208, 56, 0 out of 255.
    /// </summary>
    private static Color ENABLE_COLOR = new Color(208.0f / 255, 56.0f / 255, 0);

    void Start()
    {
        CheckClickAction();
        // The label text at Start becomes the text that Default restores.
        defaultText = GetText(); 
    }

    public void ClickHandle()
    {
        click();
    }
    /// <summary>
    /// Unlike the parameterless overload, this one also gives focus to the button through the
    /// FocusController.
    /// </summary>
    public void ClickHandle(bool fromEnter = false)
    {
        click();

        GUIManager.Instance.FocusController.Focus(this);
    }
    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    public bool IsVisible()
    {
        return gameObject.active;
    }

    public void SetEnable(bool enable)
    {
        // A disabled collider stops clicks from arriving; onButtonEnable fires on every enable,
        // even if the button was already enabled.
        collider.enabled = enable;
        if (enable)
        {
           textLabel.color = ENABLE_COLOR;
           onButtonEnable();

        }
        else
        {
            textLabel.color = DISABLE_COLOR;
        }
        
    }

    public void SetText(string text)
    {
        textLabel.text = text.ToUpper();
    }

    public string GetText()
    {
       return textLabel.text;
    }
    private void CheckClickAction()
    {
        // A handler counts only when combined with the default. Click += h yields two entries and
        // enables the button; assigning a single delegate yields one entry and leaves it disabled.
        if (click != null)
        {
            //если в списке только дефолтный метод для компонента
            SetEnable(click.GetInvocationList().Length > 1);
            
        }
    }

    public void OnReceiveFocus()
    {
    }

    public void OnLostFocus()
    {
    }

    public void Default()
    {
        click = () => { };
        // SetText uppercases, so the restored text is uppercase too.
        SetText(defaultText);
        CheckClickAction();
        SetVisible(false);
    }
}
