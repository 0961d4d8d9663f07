/*
 * A dialog panel with content text, hint text, a close button and up to three generated buttons.
 * SetParams applies a Param field by field and skips null fields; in restore mode it first fills
 * nulls with defaults. Each setter records what it applied in currentParam. SaveSettings snapshots
 * currentParam and LoadSettings reapplies that snapshot in restore mode. Update runs an optional
 * timeout that hides the dialog. Hiding a visible dialog fires closeDialogEvent. Clicks on the
 * close button or the generated buttons pass focus to this dialog through FocusController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Dialog : MonoBehaviour, FocusController.IFocusable, GUIManager.IGUIComponent
{
    public UILabel contentLabel;
    public UILabel hintLabel;

    public GameObject closeButton;
    public GameObject buttonsContainer;

    #region LifeTime

    /// <summary>
    /// Timeout in seconds; 0 turns the auto-hide off.
    /// </summary>
    private float LifeTime;
    private float currentLifeTime = 0;

    public System.Action closeDialogEvent;
    /// <summary>
    /// Wraps the same delegate as the public field. Assigning through either one replaces any
    /// handler already set.
    /// </summary>
    public System.Action CloseDialogEvent
    {
        set
        {
            closeDialogEvent = value;
        }
        get
        {
            return closeDialogEvent;
        }
    }

    #endregion LifeTime

    /// <summary>
    /// currentParam holds the last applied value of each field. storeParam holds the snapshot that
    /// LoadSettings reapplies.
    /// </summary>
    private Param storeParam       = new Param();
    private Param currentParam     = new Param();

    //Для сохранения свойств кнопок (нужна для того, чтобы можно было менять имена и т.д.)
    private List<GameObject> buttonObjects  = new List<GameObject>();

    void Start()
    {
        // The close button only moves focus here. Any hiding on that click is left to other
        // handlers on the same ClickOnObject.
        ClickOnObject clickOnObject = closeButton.GetComponent<ClickOnObject>();
        clickOnObject.action += () => { ClickOnBody(); };
    }

    void Update()
    {
        LifeTimeHandle();
    }

    /// <summary>
    /// Adds frame time until the timeout is reached, then hides. For example, a lifetime of 3 at 60
    /// frames per second hides the dialog after about 180 frames. Update does not run on an
    /// inactive object, so the count pauses while the dialog is hidden.
    /// </summary>
    void LifeTimeHandle()
    {
        if (LifeTime == 0)
            return;

        if (currentLifeTime < LifeTime)
        {
            currentLifeTime += Time.deltaTime;
        }
        else
        {
            // SetVisible(false) also resets LifeTime to 0, so this branch runs only once per
            // timeout.
            SetVisible(false);
        }
    }

    void ClearLifeTimeLogic()
    {
        LifeTime = 0;
        currentLifeTime = 0;
    }

    public void Hide()
    {
        SetVisible(false);
    }

    public void SetVisible(bool visible)
    {
        // This is read before SetActive so the close event fires only on a visible-to-hidden
        // change. Hiding an already hidden dialog stays silent.
        bool wasVisible = IsVisible();
        currentParam.visible = visible;

        gameObject.SetActive(visible);

        if (visible == false)
        {
            // Because the timeout is cleared here, showing the dialog again without a new lifeTime
            // keeps it open until it is hidden explicitly.
            ClearLifeTimeLogic();    

            //Registering event (only a shown dialog is closed)
            if (closeDialogEvent != null && wasVisible)
            {
                closeDialogEvent();
            }
        }
    }

    public bool IsVisible()
    {
        return gameObject.active;
    }  
    
    /// <summary>
    /// Param is a struct passed by value, so the defaults written in restore mode change only this
    /// local copy. Visibility is applied before lifetime. That order matters: hiding clears the
    /// timeout, and a lifetime in the same Param is set after that, so it survives.
    /// </summary>
    public void SetParams(Param param, bool restore = false)
    {
        if (restore)
        {
            if (param.visible == null)
            {
                param.visible = false;
            }

            if (param.lifeTime == null)
            {
                param.lifeTime = 0;
            }

            if (param.content == null)
            {
                param.content = string.Empty;
            }

            if (param.hint == null)
            {
                param.hint = string.Empty;
            }

            if (param.closeButtonVisible == null)
            {
                param.closeButtonVisible = true;
            }

            // A null button list means the restored state has no buttons. A non-null list is
            // rebuilt below instead.
            if (param.buttons == null)
            {
                ClearButtonList();
            }
        }

        if (param.visible != null)
        {
            SetVisible(param.visible.Value);
        }

        if (param.lifeTime != null)
        {
            SetLifeTime(param.lifeTime.Value);
        } 
        
        if (param.content != null)
        {
            SetContent(param.content);
        }

        if (param.hint != null)
        {
            SetHint(param.hint);
        }

        if (param.closeButtonVisible != null)
        {
            SetCloseButtonVisible(param.closeButtonVisible.Value);
        }

        if (param.buttons != null)
        {
            SetButtons(param.buttons);
        }
    }

    void SetContent(string content)
    {
        currentParam.content = content;
        contentLabel.text = content;
    }

    void SetHint(string hint)
    {
        currentParam.hint = hint;
        hintLabel.text = hint;
    }

    void SetCloseButtonVisible(bool visible)
    {
        currentParam.closeButtonVisible = visible;
        closeButton.SetActive(visible);
    }

    public bool CloseButtonIsVisible()
    {
        return closeButton.active;
    }

    void SetLifeTime(float lifeTime)
    {
        currentParam.lifeTime = lifeTime;
        LifeTime = lifeTime;
        currentLifeTime = 0;
    }

    /// <summary>
    /// Only lists of one to three entries rebuild the buttons. An empty or longer list is still
    /// recorded in currentParam, but the existing buttons stay on screen.
    /// </summary>
    void SetButtons(List<Button> buttons)
    {
        currentParam.buttons = buttons;

        if (buttons.Count > 0 && buttons.Count <= 3)
        {
            ClearButtonList();
            for (int i = 0; i < buttons.Count; i++)
            {
                Button button = buttons[i];

                GameObject buttonObject = (GameObject) Instantiate(Resources.Load("GUIPrefabs/DialogButton"));
                ClickOnObject clickOnObject = buttonObject.GetComponent<ClickOnObject>();

                // Delegates run in the order they were added, so focus moves to the dialog before
                // the button's own click handler runs.
                clickOnObject.action += ()  => { ClickOnBody(); } ;
                clickOnObject.action += button.click;

                UILabel label = buttonObject.GetComponentInChildren<UILabel>();
                label.text = button.name;

                // The scale is reset after reparenting so each button keeps a unit local scale
                // inside the container. Setting repositionNow asks the UITable to lay the buttons
                // out again.
                buttonObject.transform.parent = buttonsContainer.transform;
                buttonObject.transform.localScale = new Vector3(1, 1, 1);

                UITable table = buttonsContainer.GetComponent<UITable>();
                table.repositionNow = true;

                buttonObjects.Add(buttonObject);
            }
        }
    }

    void ClearButtonList()
    {
        // Takes the last element each time until the list is empty. Destroy is deferred to the end
        // of the frame, but each object leaves the list immediately.
        while (buttonObjects.Count > 0)
        {
            int index = buttonObjects.Count;
            var buttonObject = buttonObjects[index - 1];
            buttonObjects.Remove(buttonObject);
            Destroy(buttonObject);
        }
    }

    public void SaveSettings()
    {
        // Param is a struct, so this copies the field values. Later setter calls replace fields in
        // currentParam without touching the snapshot. The buttons field still refers to the same
        // List object.
        storeParam = currentParam;
    }

    public void LoadSettings()
    {
        SetParams(storeParam, true);
    }

    void Resize()
    {

    }

    public void ClickOnBody()
    {
        GUIManager.Instance.FocusController.Focus(this);
    }

    public void OnReceiveFocus()
    {
        
        Debug.Log("DIALOG OnReceiveFocus");

    }

    public void OnLostFocus()
    {
        Debug.Log("DIALOG OnLostFocus");
    }

    public struct Param
    {
        public string content;
        public string hint;
        public float? lifeTime;

        public bool? visible;
        public bool? closeButtonVisible;

        public List<Button> buttons;
    }

    public struct Button
    {
        public string name;
        public Action click;

    }

    public void Default()
    {
        // An all-null Param in restore mode hides the dialog, turns off the timeout, empties both
        // labels, shows the close button and clears the buttons.
        SetParams(new Dialog.Param(), true);
        ClearButtonList();        
    }
}
