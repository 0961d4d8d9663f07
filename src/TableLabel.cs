/*
 * Implements a read-only text cell bound to a Label model. Each frame it estimates how many lines
 * its wrapped text takes and, when that number changes, asks its parent TableRow to resize the
 * whole row.
 */
using UnityEngine;
using NewModelData;

public class TableLabel : TableComponentParent, TableComponentParent.TableCell {
    public UILabel label;

    private Label labelModel;

    private int currentRowCount = 1;

    public int CurrentRowCount {
        get {
            return currentRowCount;
        }
        set {
            currentRowCount = value;
        }
    }

    public void Initialization(Label _label) {
        labelModel = _label;
        label.text = labelModel.DefaultValue.mValue;
    }

    protected override void CustomUpdate() {
        base.CustomUpdate();
        // Uses integer division, so a height of 40 with a font size of 18 gives 2 lines.
        int rowCount = label.height / label.fontSize;
        if (rowCount != CurrentRowCount) {
            CurrentRowCount = rowCount;
            // The direct parent must carry a TableRow.
            TableRow row = transform.parent.gameObject.GetComponent<TableRow>();
            row.ResizeChildren();
        }
    }

    public void SetText(string text) {
        label.text = text;
    }

    public void SetBackgroundColor(Color color) {
        back.color = color;
    }

    /// <summary>
    /// Returns the current line count through the out parameter, and true when that count is below
    /// the size, as with 1 line at Double.
    /// </summary>
    public bool PossibleToDecreaseHeight(out int possibleHeight) {
        possibleHeight = CurrentRowCount;
        return possibleHeight < (int)size;
    }

    public ModelItemParent GetModelItemParent() {
        return labelModel;
    }

    public override string GetValue() {
        return label.text;
    }

    public override bool SetValue(string mValue) {
        SetText(mValue);
        return true;
    }
}
