/*
 * A lab's results table (the prefab GUIPrefabs/Table). Load reads the table XML and builds a row
 * under rowTable for each <Row> and in it a cell for each element: the cell's model, then a cell
 * object from its prefab. Cells are found by their coordinates {row, column}, which formulas use;
 * every change of a cell's value raises changeValuesEvent; the checked cells (inputs, lists) give
 * the count of wrong values and can be filled with the right ones. The loaded table reports to
 * the GUI's TableNotificator. The prefab holds rowTable (a UITable) below a panel of its own, and
 * the row prefab (TableRow with its UITable) holds the cells, so a cell is four levels below the
 * table, as TableComponentParent looks for it.
 *
 * The table XML. Rows and cells are counted from 0 in the order they come; a cell's row and
 * column are its coordinates. Attributes are named as the members of the cell models
 * (NewModelData); those left out keep the defaults in brackets.
 *
 * <Table>
 *   <Row>
 *     <Label DefaultValue="Путь, м" />
 *     <Input Type="Float" StandartValue="2.5" DeviationValue="0.1" InitValue="0" DeltaChangeValue="0.1"
 *            AutoCheck="true" AutoCheckBackgroundChange="true" BackgroundColor="#FFFFFF" ErrorBackgroundColor="#FF8080" />
 *     <List StandartValue="медь" InitValue="сталь" AutoCheck="true">
 *       <WrongValue>сталь</WrongValue>
 *       <WrongValue>алюминий</WrongValue>
 *     </List>
 *     <Label Formula="{0,1}*2" />
 *   </Row>
 * </Table>
 *
 * Label: DefaultValue, its text (""). Input: Type, Integer, Float or String (required);
 * StandartValue, the right value (0, ""); DeviationValue, how far from it a number is still right
 * (0; a string must match); InitValue, the value shown first (0, ""); DeltaChangeValue, the step of
 * the up and down buttons (1). Numbers are written with a point. List: StandartValue, the right
 * text; WrongValue elements, the wrong ones; InitValue, the one shown first (the right one).
 * Inputs and lists: AutoCheck, checked as they change (true); AutoCheckBackgroundChange, the check
 * colours the background (true); BackgroundColor and ErrorBackgroundColor, for right and wrong
 * ("#FFFFFF", "#FF8080"; "#RRGGBB[AA]" or "r,g,b[,a]"). Any cell: Formula, arithmetic over other
 * cells written {row,column}, whose result the cell shows and keeps up to date ("").
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using NewModelData;

public class Table : MonoBehaviour
{
    public TextAsset XML;

    public UITable rowTable;
    public GameObject rowPrefab;
    public GameObject inputPrefab;
    public GameObject listPrefab;
    public GameObject labelPrefab;

    public Action changeValuesEvent = () => { };

    private List<TableRow> rows = new List<TableRow>();

    public void Load()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(XML.text);
        foreach (XmlElement rowElement in document.DocumentElement.SelectNodes("Row"))
        {
            TableRow row = AddObject(rowPrefab, rowTable.gameObject).GetComponent<TableRow>();
            row.id = rows.Count;
            row.rowContainer = rowTable;
            int column = 0;
            foreach (XmlElement cellElement in rowElement.SelectNodes("*"))
            {
                AddCell(cellElement, row, column++);
            }
            row.Init();
            rows.Add(row);
        }
        rowTable.repositionNow = true;
        TableNotificator.Table = this;
    }

    private void AddCell(XmlElement element, TableRow row, int column)
    {
        TableComponentParent cell;
        if (element.Name == "Label")
        {
            Label label = new Label();
            label.DefaultValue = new Value<string>(element.GetAttribute("DefaultValue"));
            SetCoord(label, row, column);
            TableLabel tableLabel = AddObject(labelPrefab, row.gameObject).GetComponent<TableLabel>();
            tableLabel.Initialization(label);
            cell = tableLabel;
        }
        else if (element.Name == "List")
        {
            List list = new List();
            ReadChecking(list, element);
            list.StandartValue = new Value<string>(element.GetAttribute("StandartValue"));
            List<Value<string>> wrongValues = new List<Value<string>>();
            foreach (XmlElement wrong in element.SelectNodes("WrongValue"))
            {
                wrongValues.Add(new Value<string>(wrong.InnerText));
            }
            list.WrongValues = wrongValues.ToArray();
            list.InitValue = element.HasAttribute("InitValue") ? new Value<string>(element.GetAttribute("InitValue")) : list.StandartValue;
            SetCoord(list, row, column);
            TableList tableList = AddObject(listPrefab, row.gameObject).GetComponent<TableList>();
            tableList.Initialization(list);
            cell = tableList;
        }
        else
        {
            ModelItemParent input;
            InputType type = (InputType)Enum.Parse(typeof(InputType), element.GetAttribute("Type"));
            if (type == InputType.Integer)
            {
                input = ReadInput<int>(element, 0, 1);
            }
            else if (type == InputType.Float)
            {
                input = ReadInput<float>(element, 0f, 1f);
            }
            else
            {
                input = ReadInput<string>(element, string.Empty, string.Empty);
            }
            SetCoord(input, row, column);
            TableInput tableInput = AddObject(inputPrefab, row.gameObject).GetComponent<TableInput>();
            tableInput.Initialization(input);
            cell = tableInput;
        }
        cell.formula = element.GetAttribute("Formula");
        cell.valueChange += () => changeValuesEvent();
    }

    private static Input<T> ReadInput<T>(XmlElement element, T zero, T step)
    {
        Input<T> input = new Input<T>();
        ReadChecking(input, element);
        input.StandartValue = ReadValue(element, "StandartValue", zero);
        input.DeviationValue = ReadValue(element, "DeviationValue", zero);
        input.InitValue = ReadValue(element, "InitValue", zero);
        input.DeltaChangeValue = ReadValue(element, "DeltaChangeValue", step);
        return input;
    }

    private static Value<T> ReadValue<T>(XmlElement element, string name, T byDefault)
    {
        if (!element.HasAttribute(name))
        {
            return new Value<T>(byDefault);
        }
        return new Value<T>((T)Convert.ChangeType(element.GetAttribute(name), typeof(T), CultureInfo.InvariantCulture));
    }

    private static void ReadChecking(CheckedItem item, XmlElement element)
    {
        if (element.HasAttribute("AutoCheck"))
        {
            item.AutoCheck = bool.Parse(element.GetAttribute("AutoCheck"));
        }
        if (element.HasAttribute("AutoCheckBackgroundChange"))
        {
            item.AutoCheckBackgroundChange = bool.Parse(element.GetAttribute("AutoCheckBackgroundChange"));
        }
        if (element.HasAttribute("BackgroundColor"))
        {
            item.BackgroundColor = element.GetAttribute("BackgroundColor");
        }
        if (element.HasAttribute("ErrorBackgroundColor"))
        {
            item.ErrorBackgroundColor = element.GetAttribute("ErrorBackgroundColor");
        }
    }

    private static void SetCoord(ModelItemParent item, TableRow row, int column)
    {
        item.I = row.id;
        item.J = column;
    }

    private static GameObject AddObject(GameObject prefab, GameObject parent)
    {
        GameObject obj = (GameObject)Instantiate(prefab);
        OtherUtils.AddObjectToParentWithNormalScale(obj, parent);
        return obj;
    }

    public bool GetCellByCoord(int[] coord, out TableComponentParent cell)
    {
        cell = null;
        return coord[0] >= 0 && coord[0] < rows.Count && rows[coord[0]].GetCellById(coord[1], out cell);
    }

    public string GetValueFromCellByCoord(int[] coord)
    {
        TableComponentParent cell;
        return GetCellByCoord(coord, out cell) ? cell.GetValue() : string.Empty;
    }

    private List<TableComponentParent.Checkable> GetCheckableCells()
    {
        List<TableComponentParent.Checkable> cells = new List<TableComponentParent.Checkable>();
        foreach (TableRow row in rows)
        {
            foreach (TableComponentParent cell in row.Cells.Values)
            {
                if (cell is TableComponentParent.Checkable)
                {
                    cells.Add((TableComponentParent.Checkable)cell);
                }
            }
        }
        return cells;
    }

    public int GetWrongValues(bool withColorChange)
    {
        int wrongValues = 0;
        foreach (TableComponentParent.Checkable cell in GetCheckableCells())
        {
            if (!cell.Check(withColorChange))
            {
                wrongValues++;
            }
        }
        return wrongValues;
    }

    // Each wrong cell gets its right value; the right ones keep what the pupil gave.
    public void FillAllRightValues(bool withColorChange)
    {
        foreach (TableComponentParent.Checkable cell in GetCheckableCells())
        {
            if (!cell.Check(false))
            {
                cell.RevertToRightValue();
                cell.Check(withColorChange);
            }
        }
        changeValuesEvent();
    }
}
