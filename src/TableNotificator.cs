/*
 * Drives a single badge that counts the wrong values in the current table and is reached through
 * static members. Setting Table subscribes to that table's changeValuesEvent and refreshes at
 * once. Each event recounts with GetWrongValues(true), then shows the count when it is above zero
 * and hides the badge otherwise. Clicking the badge fills in all the right values.
 */
using UnityEngine;

public class TableNotificator : MonoBehaviour
{
    public UILabel label;

    public UnityEngine.GameObject notificator;

    private Table table;

    private static TableNotificator instance;

    public static Table Table
    {
        get
        {
            return Instance.table;
        }
        set
        {
            // Assigning again without UnSubscribeFromTable leaves the previous table still
            // subscribed.
            Instance.SubscribeToTable(value);
        }
    }

    private static TableNotificator Instance
    {
        get
        {
            // Looks up the object named "GUI" once and takes the first TableNotificator under it,
            // including inactive ones, so the lookup works while the badge is hidden.
            if (instance == null)
            {
                GameObject gui = GameObject.Find("GUI");
                instance = gui.GetComponentsInChildren<TableNotificator>(true)[0];
            }
            return instance;
        }
    }

    private void SubscribeToTable(Table tbl)
    {
        table = tbl;
        table.changeValuesEvent += ChangeValueInTable;
        ChangeValueInTable();
    }

    private void ChangeValueInTable()
    {
        int wrongValues = table.GetWrongValues(true);
        if (wrongValues > 0)
        {
            if (!notificator.active)
            {
                notificator.SetActive(true);
            }
            label.text = wrongValues.ToString();
        }
        else
        {
            notificator.SetActive(false);
        }
    }

    public static void UnSubscribeFromTable()
    {
        if (Instance.table != null)
        {
            Instance.table.changeValuesEvent -= Instance.ChangeValueInTable;
        }
        // Clearing the table makes ClickOnNotificator do nothing until a new table is set.
        Instance.table = null;
        Instance.notificator.SetActive(false);
    }

    public void ClickOnNotificator()
    {
        if (table != null)
        {
            table.FillAllRightValues(true);
        }
    }
}
