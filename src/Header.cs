/*
 * A two-line header whose height follows its labels. Every text or visibility change recomputes
 * the widget height as the sum of both label heights plus 30. Focus callbacks are no-ops. Default
 * empties both lines and hides the header.
 */
using UnityEngine;

public class Header : MonoBehaviour, FocusController.IFocusable, GUIManager.IGUIComponent
{
    public enum Label { TOP, BOTTOM}

    public UILabel UpLabel;
    public UILabel DownLabel;

    void Start()
    {
        Resize();
    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
        Resize();
    }

    public void SetText(Label label, string text)
    {
        if (label == Label.TOP)
        {
            UpLabel.text = text;
        }
        else if (label == Label.BOTTOM)
        {
            DownLabel.text = text;
        }

        Resize();
    }

    public bool IsVisible()
    {
        return gameObject.active;
    }

    void Resize()
    {
        int upHeight = UpLabel.height;
        int downHeight = DownLabel.height;

        // For example, labels of 20 and 18 give a height of 68.
        GetComponent<UIWidget>().height = upHeight + downHeight + 30;
    }

    public void ClickOnBody()
    {
        GUIManager.Instance.FocusController.Focus(this);
    }

    public void OnReceiveFocus()
    {
        
    }

    public void OnLostFocus()
    {
        
    }

    public void Default()
    {
        SetText(Label.BOTTOM, string.Empty);
        SetText(Label.TOP, string.Empty);

        SetVisible(false);
    }
}
