/*
 * Implements a choice cell that cycles through the model's standard value and its wrong values in
 * shuffled order. Up, down and the mouse wheel move through the linked list and wrap at either
 * end. Each move sets CurrentValue, which raises ValueChange to notify formula subscribers,
 * updates the label and optionally checks the choice. A choice is correct when the current node
 * holds the model's StandartValue object, and clicking the cell restores that value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NewModelData;

public class TableList : TableComponentParent, TableComponentParent.Checkable, TableComponentParent.TableCell {
	public UILabel label;

	private List listModel;
    private LinkedList<Value<string>> valuesList;

    private LinkedListNode<Value<string>> currentValue;
    
    private int position = 0;
    private bool autoCheck = true;
    private bool autoChangeColor = true;

    public UnityEngine.Camera mCamera;

    public LinkedListNode<Value<string>> CurrentValue {
        get {
            return currentValue;
        }
        set {
            // Setting the property always notifies, even when the same node is assigned again.
            currentValue = value;
            ValueChange();
        }
    }

    public void Initialization(List _list) {
        listModel = _list;
        autoCheck = listModel.AutoCheck;
        autoChangeColor = listModel.AutoCheckBackgroundChange;
        CreateValuesList();
    }

    /// <summary>
    /// The shuffle places the correct value at a varying position. If no value's text equals
    /// InitValue, CurrentValue stays null: stepping then does nothing, and GetValue dereferences
    /// null.
    /// </summary>
    private void CreateValuesList() {
        valuesList = new LinkedList<Value<string>>();
        valuesList.AddLast(listModel.StandartValue);
        foreach (Value<string> wrongValue in listModel.WrongValues) {
            valuesList.AddLast(wrongValue);
        }
        OtherUtils.Shuffle<Value<string>>(valuesList);
        foreach (Value<string> value in valuesList) {
            if (value.mValue == listModel.InitValue.mValue) {
                CurrentValue = valuesList.Find(value);
                return;
            }
        }
    }

    public void UpButtonClick() {
        if (CurrentValue != null) {
            if (CurrentValue.Next != null) {
                CurrentValue = CurrentValue.Next;
            } else {
                CurrentValue = valuesList.First;
            }
        }
    }

    public void DownButtonClick() {
        if (CurrentValue != null) {
            if (CurrentValue.Previous != null) {
                CurrentValue = CurrentValue.Previous;
            } else {
                CurrentValue = valuesList.Last;
            }
        }
    }

    protected override void ValueChange() {
        base.ValueChange();
        // Runs after the base notification, so subscribers recalculate before the label text is
        // updated.
        label.text = CurrentValue.Value.mValue;
        if (autoCheck) {
            Check(autoChangeColor);
        }
    }

    protected override void CustomUpdate() {
        base.CustomUpdate();
        if (Input.GetAxis("Mouse ScrollWheel") < 0f && MouseScrollOverWidget()) {
            DownButtonClick();
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0f && MouseScrollOverWidget()) {
            UpButtonClick();
        }
    }

    protected override void CustomStart() {
        base.CustomStart();
        mCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }

    private bool MouseScrollOverWidget() {
        Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Compares the hit against this cell's own collider, not the label's.
        if (Physics.Raycast(ray, out hit) && hit.collider == collider) {
            return true;
        }
        return false;
    }

    private bool Check() {
        // Compares the Value objects with ==, not their text.
        return currentValue.Value == listModel.StandartValue;
    }

    public void RevertToRightValue() {
        // Find returns null if StandartValue is not an object in the list.
        CurrentValue = valuesList.Find(listModel.StandartValue);
    }

    public bool Check(bool withBackgroundChange) {
        bool isRight = Check();
        if (withBackgroundChange) {
            Color color;
            string colorText = isRight ? listModel.BackgroundColor : listModel.ErrorBackgroundColor;
            if (OtherUtils.StringToColor(colorText, out color)) {
                back.color = color;
            }
        }
        return isRight;
    }

    public void OnClick() {
        RevertToRightValue();
    }

    public ModelItemParent GetModelItemParent() {
        return listModel;
    }

    public override string GetValue() {
        return CurrentValue.Value.mValue;
    }

    /// <summary>
    /// The argument is read as a zero-based position in the shuffled order, not as the text. "0"
    /// picks whatever came first after shuffling, and non-numbers or out-of-range numbers return
    /// false.
    /// </summary>
    public override bool SetValue(string mValue) {
        int index;
        if (int.TryParse(mValue, out index)) {
            if (index < 0 || index >= valuesList.Count) {
                return false;
            }
            List<Value<string>> values = new List<Value<string>>(valuesList);
            Value<string> value = values[index];
            LinkedListNode<Value<string>> node = valuesList.Find(value);
            if (node != null) {
                CurrentValue = node;
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Matches by text but stores the list's own Value object as the new standard, so Check
    /// compares against a node that is actually in the list.
    /// </summary>
    public bool SetRightValue(string mValue) {
        foreach (Value<string> value in valuesList) {
            if (value.mValue == mValue) {
                listModel.StandartValue = value;
                return true;
            }
        }
        return false;
    }
}
