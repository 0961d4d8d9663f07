/*
 * The dataset loader that ARManager enables on the AR camera. Besides the datasets of the app
 * package it looks for those kept in the persistent data folder.
 */
using UnityEngine;

public class DataSetLoadBehaviour : DataSetLoadAbstractBehaviour
{
    public override void AddOSSpecificExternalDatasetSearchDirs()
    {
        AddExternalDatasetSearchDir(Application.persistentDataPath);
    }
}
