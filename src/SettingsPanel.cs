/*
 * Tabbed settings window: each ClickOn method highlights one tab button and shows its content
 * object. The ParentSettingsPanel components on those content objects are gathered lazily into one
 * list that the window drives together. Showing the window reloads every panel from settings.
 * Cancel and Apply act only on panels whose IsChanged is true, and Apply folds their ApplyType
 * results into one value passed to ShowDialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class SettingsPanel : MonoBehaviour, GUIManager.IGUIComponent {
    /// <summary>
    /// Sprite names for an unselected tab and for the selected, pressed-looking tab.
    /// </summary>
    const string TAB_BUTTON_BACK = "settings_tab_button_back";
    const string TAB_BUTTON_BACK_PRESSED = "settings_tab_button_back_down";

    public UITable tabButtons;

    public UITable contentTable;
    public GameObject commonSettingsContent;
    public GameObject graphicSettingsContent;
    public GameObject videoSettingsContent;
    public GameObject soundSettingsContent;
    public GameObject managmentSettingsContent;
    public GameObject modeSettingsContent;
    public GameObject augmentedRealitySettingsContent;

    /// <summary>
    /// The selected tab button and its shown content; both are null until the first ClickOn call,
    /// which Start makes.
    /// </summary>
    UIImageButton currentButton = null;
    GameObject currentWidget = null;

    #region PanelsOperations
    List<ParentSettingsPanel> panels = null;

    /// <summary>
    /// Start selects the first tab before loading, so a content object is active when its panel
    /// builds controls.
    /// </summary>
    void Start() {
        ClickOnGeneralSetting();
        foreach(ParentSettingsPanel panel in GetAllPanels()) {
            panel.LoadSettings();
        }
    }
    void Update() {
    }

    public bool Visible {
        get { return gameObject.active; }

        // Panels are reloaded before the object is activated, so the window opens showing current
        // settings; hiding does not reload.
        set {
            if(value) {
                foreach(ParentSettingsPanel panel in GetAllPanels()) {
                    panel.LoadSettings();
                }
            }
            gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Only panels marked changed are reverted; unchanged panels keep their controls as they are.
    /// </summary>
    public void Cancel() {
        foreach(ParentSettingsPanel panel in GetAllPanels().FindAll(
                new System.Predicate<ParentSettingsPanel>(
                    (ParentSettingsPanel x) => {
                        return x.IsChanged();
                    }
                ))) {
            panel.Cancel();
        }
        Visible = false;
    }
    /// <summary>
    /// Applies the changed panels and then hides the window.
    /// </summary>
    public void MakeDefault() {
        Apply();
        Visible = false;
    }
    /// <summary>
    /// FindAll keeps the changed panels, and Select calls Apply on each one lazily; ToList forces
    /// those calls in list order.
    /// </summary>
    public void Apply() {
        List<ApplyType> applyTypes = GetAllPanels().FindAll(
                new System.Predicate<ParentSettingsPanel>(
                    (ParentSettingsPanel x) => {
                        return x.IsChanged();
                    }
                )).Select(
                    new System.Func<ParentSettingsPanel, ApplyType>(
                        (ParentSettingsPanel x) => {return x.Apply();})
                ).ToList();
        
        // The results are combined as the member with the largest underlying int. For example,
        // results with ints 0, 2 and 1 give the member with 2. If no panel changed, the list is
        // empty and ShowDialog is not called.
        if(applyTypes.Count > 0) {
            ApplyType totalType = (ApplyType)Mathf.Max(
                    applyTypes.Select(
                        new System.Func<ApplyType, int>(
                            (ApplyType x) => {
                                return (int)x;
                            }
                        )
                    ).ToArray()
            );
            ShowDialog(totalType);
        }
    }

    //main panels
    public void ClickOnGeneralSetting() {
        // Tab buttons are looked up by scene GameObject name, and the leading digit matches the
        // tab order.
        UIImageButton button = GetButtonFromObject("0_CommonSettingsButton");
        SetCurrentButton(button);
        SetCurrentContentObject(commonSettingsContent);
    }
    public void ClickOnGraphicSetting() {
        UIImageButton button = GetButtonFromObject("1_GraphicSettingsButton");
        SetCurrentButton(button);
        SetCurrentContentObject(graphicSettingsContent);
    }
    public void ClickOnVideoSetting() {
        UIImageButton button = GetButtonFromObject("2_VideoButton");
        SetCurrentButton(button);
        SetCurrentContentObject(videoSettingsContent);
    }
    public void ClickOnSoundSetting() {
        UIImageButton button = GetButtonFromObject("3_SoundButton");
        SetCurrentButton(button);
        SetCurrentContentObject(soundSettingsContent);
    }
    public void ClickOnManagmentSetting() {
        UIImageButton button = GetButtonFromObject("4_ManagmentButton");
        SetCurrentButton(button);
        SetCurrentContentObject(managmentSettingsContent);
    }
    public void ClickOn3DModeSetting() {
        UIImageButton button = GetButtonFromObject("5_3DModeButton");
        SetCurrentButton(button);
        SetCurrentContentObject(modeSettingsContent);
    }
    public void ClickOnAugmentedRealitySetting() {
        UIImageButton button = GetButtonFromObject("6_AugmentedRealityButton");
        SetCurrentButton(button);
        SetCurrentContentObject(augmentedRealitySettingsContent);
    }
    /// <summary>
    /// GameObject.Find only finds active objects, so the button must be active in the scene when it
    /// is clicked.
    /// </summary>
    UIImageButton GetButtonFromObject(string _name) {
        GameObject _object = GameObject.Find (_name);
        return _object.GetComponent<UIImageButton> ();
    }
    /// <summary>
    /// A null button is ignored and the previous selection stays. Otherwise the old tab gets its
    /// collider back and the normal sprite. The new tab loses its collider, so clicking it again
    /// does nothing, and gets the pressed sprite.
    /// </summary>
    void SetCurrentButton(UIImageButton button) {
        if(button != null) {
            if (currentButton != null) {   
                currentButton.collider.enabled = true;
                currentButton.hoverSprite = TAB_BUTTON_BACK;
                currentButton.normalSprite = TAB_BUTTON_BACK;

                //Refresh state button
                currentButton.gameObject.active = false;
                currentButton.gameObject.active = true;
            }
            currentButton = button;
            currentButton.collider.enabled = false;
            currentButton.hoverSprite = TAB_BUTTON_BACK_PRESSED;
            currentButton.normalSprite = TAB_BUTTON_BACK_PRESSED;

            currentButton.gameObject.active = false;
            currentButton.gameObject.active = true;
        }
    }
    /// <summary>
    /// Passing null hides the current content but leaves currentWidget pointing at it. The table is
    /// repositioned in every case so the layout follows the shown content.
    /// </summary>
    void SetCurrentContentObject(GameObject contentObject) {
        if (currentWidget != null) {
            currentWidget.SetActive (false);
        }
        if (contentObject != null) {
            currentWidget = contentObject;
            currentWidget.SetActive (true);
        }
        contentTable.Reposition ();
    }

    /// <summary>
    /// The list is built once on first use and cached, in the order of the seven content fields.
    /// </summary>
    List<ParentSettingsPanel> GetAllPanels() {
        if(panels == null) {
            panels = new List<ParentSettingsPanel>() {
                commonSettingsContent.GetComponent<ParentSettingsPanel>(),
                graphicSettingsContent.GetComponent<ParentSettingsPanel>(),
                videoSettingsContent.GetComponent<ParentSettingsPanel>(),
                soundSettingsContent.GetComponent<ParentSettingsPanel>(),
                managmentSettingsContent.GetComponent<ParentSettingsPanel>(),
                modeSettingsContent.GetComponent<ParentSettingsPanel>(),
                augmentedRealitySettingsContent.GetComponent<ParentSettingsPanel>(),
            };
        }
        return panels;
    }
    #endregion PanelsOperations

    /// <summary>
    /// Reports whether any panel has unapplied edits.
    /// </summary>
    public bool PanelsIsChanged() {
        return GetAllPanels().FindAll(
            new System.Predicate<ParentSettingsPanel>(
                    (ParentSettingsPanel x) => {
                    return x.IsChanged();
                    }
                )).Count > 0;
    }
    void ShowDialog(ApplyType totalType) {
        switch(totalType) {
        case ApplyType.Nothing:
            break;
        case ApplyType.RestartScene:
            break;
        case ApplyType.RestartApplication:
            break;
        }
    }

    /// <summary>
    /// Reverts the changed panels and hides the window, the same as Cancel.
    /// </summary>
    public void Default() {
        Cancel();
    }
}
