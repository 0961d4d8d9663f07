/*
 * Holds one table row and maps its cells by column number. The map is built lazily from each
 * cell's model J value. Each frame the row re-lays out its UITable. When label line counts change,
 * ResizeChildren sets every cell's size to the largest line count and flags both UITables to
 * reposition.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableRow : MonoBehaviour {

	public UITable table;
    public UITable rowContainer;

    public int id;
    private Dictionary<int, TableComponentParent> cells;

    public Dictionary<int, TableComponentParent> Cells {
        get {
            InitCells();
            return cells;
        }
    }

    public void Init() {
        InitCells();
    }

    /// <summary>
    /// The map is built only once, so cells added later are missing. Every component must implement
    /// TableCell, or the cast throws, and a duplicate J makes Add throw.
    /// </summary>
    private void InitCells() {
        if (cells == null) {
            cells = new Dictionary<int, TableComponentParent>();
            TableComponentParent[] components = table.GetComponentsInChildren<TableComponentParent>();
            foreach (TableComponentParent component in components) {
                TableComponentParent.TableCell cell = (TableComponentParent.TableCell)component;
                int column = cell.GetModelItemParent().J;
                cells.Add(column, component);
            }
        }
    }

    public static GameObject[] GetAllTableRows() {
        return GameObject.FindGameObjectsWithTag("TableRow");
    }

    /// <summary>
    /// The count is cast to SIZE with no range check, so 4 lines give a size with no named member,
    /// and SizeChange then leaves the back height unchanged.
    /// </summary>
    private void Reposition(int size) {
        TableComponentParent[] components = table.GetComponentsInChildren<TableComponentParent>();
        foreach (TableComponentParent component in components) {
            component.size = (TableComponentParent.SIZE)size;
        }
        table.repositionNow = true;
        rowContainer.repositionNow = true;
    }

    private void Update() {
        table.Reposition();
    }

    private TableComponentParent.SIZE GetMaxSizeInRow() {
        TableComponentParent[] components = table.GetComponentsInChildren<TableComponentParent>();
        int maxSize = 0;
        foreach (TableComponentParent component in components) {
            if ((int)component.size > maxSize) {
                maxSize = (int)component.size;
            }
        }
        // With no components the count stays 0, and parsing "0" gives a SIZE with no named member.
        return (TableComponentParent.SIZE)System.Enum.Parse(typeof(TableComponentParent.SIZE), maxSize.ToString());
    }

    public void ResizeChildren() {
        // Starts at 1, so a row never shrinks below Single. Labels with 1 and 3 lines make every
        // cell Triple.
        int maxRowCount = 1;
        TableComponentParent[] components = table.GetComponentsInChildren<TableComponentParent>();
        foreach (TableComponentParent component in components) {
            // Uses an exact type match, so subclasses of TableLabel are not counted.
            if (component.GetType() == typeof(TableLabel)) {
                TableLabel tableLabel = (TableLabel)component;
                if (tableLabel.CurrentRowCount > maxRowCount) {
                    maxRowCount = tableLabel.CurrentRowCount;
                }
            }
        }
        Reposition(maxRowCount);
    }

    /// <summary>
    /// Width is the sum of all cell widths, while GetCurrentHeight takes the tallest cell.
    /// </summary>
    public int GetCurrentWidth() {
        int width = 0;
        TableComponentParent[] components = table.GetComponentsInChildren<TableComponentParent>();
        foreach (TableComponentParent component in components) {
            width += component.GetWidth();
        }
        return width;
    }

    public int GetCurrentHeight() {
        int height = 0;
        TableComponentParent[] components = table.GetComponentsInChildren<TableComponentParent>();
        foreach (TableComponentParent component in components) {
            if (component.GetHeight() > height) {
                height = component.GetHeight();
            }
        }
        return height;
    }

    public bool GetCellById(int id, out TableComponentParent cell) {
        return Cells.TryGetValue(id, out cell);
    }
}
