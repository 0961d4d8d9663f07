/*
 * Creates tables from a prefab, assigns each one its XML source, parents it under TablesPanel and
 * loads it. Default destroys every loaded table and detaches the notificator.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableLoader : MonoBehaviour, GUIManager.IGUIComponent
{
    private List<GameObject> allTables = new List<GameObject>();
    public UIPanel TablesPanel;

    public GameObject LoadTable(TextAsset xmlSource)
    {
        GameObject tableObject = (GameObject)Instantiate(Resources.Load("GUIPrefabs/Table"));
        Table table = tableObject.GetComponent<Table>();
        // XML is assigned before parenting and Load, so Load reads the new source.
        table.XML = xmlSource;
        Debug.Log("Table Loader");
        OtherUtils.AddObjectToParentWithNormalScale(tableObject, TablesPanel.gameObject);
        table.Load();
        allTables.Add(tableObject);
        return tableObject;
    }

    public void Default()
    {
        foreach (GameObject tableObject in allTables)
        {
            Destroy(tableObject);
        }
        // The list is cleared after destroying, so a second Default call finds nothing to destroy.
        allTables.Clear();
        TableNotificator.UnSubscribeFromTable();
    }
}
