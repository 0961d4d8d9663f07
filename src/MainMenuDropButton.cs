/*
 * Entry in the class drop-down that shows buttonValue as its text and reports hover and click to
 * MainMenuClassChoicer. It swaps its label and shadow colours when the choicer highlights it or
 * releases it.
 */
using UnityEngine;

public class MainMenuDropButton : MonoBehaviour
{
    public UIImageButton imageButton;
    public UILabel label;
    public string buttonValue;

    public Color DEFAULT_COLOR;
    public Color HOVER_COLOR;
    public Color DEFAULT_SHADOW_COLOR;
    public Color HOVER_SHADOW_COLOR;

    private bool isHovered;

    #region MonoBehaviour implementation

    private void Start()
    {
        label.text = buttonValue;
    }

    private void Update()
    {
    }
    #endregion

    #region button listener

    public void OnClick()
    {
        // WasClick copies buttonValue into the choicer's label and notifies the menu if the value
        // changed.
        MainMenuClassChoicer.WasClick(this);
    }

    public void OnHover(bool isOver)
    {
        isHovered = isOver;
        if (isOver)
        {
            // Hover-out always clears the choicer's current button, whichever button it holds.
            MainMenuClassChoicer.SetButton(this);
        }
        else
        {
            MainMenuClassChoicer.Clear();
        }
    }
    #endregion

    public void ReceiveHover()
    {
        label.color = HOVER_COLOR;
        label.effectColor = HOVER_SHADOW_COLOR;
    }

    public void ReturnHover()
    {
        label.color = DEFAULT_COLOR;
        label.effectColor = DEFAULT_SHADOW_COLOR;
    }
}
