/*
 * Loads the named target datasets into the image tracker, first looking in the app package and
 * then in absolute search roots, and activates those that also appear in the activate list. Start
 * first lets subclasses add platform roots through the virtual hook. It loads only if a QCAR
 * behaviour exists and is already initialized; otherwise nothing is loaded here and LoadDatasets
 * must be called later. The loaded flag then keeps Start from loading a second time.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class DataSetLoadAbstractBehaviour : MonoBehaviour {
    
    [HideInInspector][SerializeField] public List<string> mDataSetsToLoad = new List<string>();
    [HideInInspector][SerializeField] public List<string> mDataSetsToActivate = new List<string>();
    [HideInInspector][SerializeField] public List<string> mExternalDatasetRoots = new List<string>();
    /// <summary>
    /// Set after any full pass with QCAR enabled, even if some individual loads failed.
    /// </summary>
    bool mDatasetsLoaded = false;

    /// <summary>
    /// Add a root directory when searching datasets.
    /// If specified, this root directory is used to find datasets which are not provided in the application package.
    /// 
    /// A dataset named dataset1 will map to "myRootDir/dataset1.xml"
    /// 
    /// Stores a string in the "mExternalDatasetRoots" List
    /// </summary>
    public void AddExternalDatasetSearchDir(string searchDir) {
        if (null != searchDir && !searchDir.Equals(string.Empty)) {
            // Roots are joined directly to the dataset name, so a trailing slash is forced: root
            // "data" and name "cars" give "data/cars.xml".
            if (!searchDir.EndsWith("/")) searchDir += "/";
            mExternalDatasetRoots.Add(searchDir);
        }
    }
    
    /// <summary>
    /// Must be overidden on platforms that can load datasets other than just in mExternalDatasetRoots.
    ///
    /// Intended for platform specific dataset paths that are nearly constant for that platform but
    /// are not covered by AddExternalDatasetSearchDir()
    /// </summary>
    public virtual void AddOSSpecificExternalDatasetSearchDirs() {
        
    }

    /// <summary>
    /// Loads the datasets in "mDataSetsToLoad" and activates those listed in "mDataSetsToActivate"
    /// </summary>
    public void LoadDatasets() {
        
        if (QCARRuntimeUtilities.IsQCAREnabled()) {
            ImageTracker imageTracker = TrackerManager.Instance.GetTracker<ImageTracker>();
            DataSet dataset = null;
            // Loading dataset(s):
            foreach (string dataSetPath in mDataSetsToLoad) {
                // Reset for each name so a dataset created for the previous name is never
                // activated under this one.
                dataset = null;
                // First check if the dataset exists in the application package.  If so, load it.
                if (DataSet.Exists(dataSetPath)) {
                    dataset = imageTracker.CreateDataSet();
                    if (dataset.Load(dataSetPath) == false) {
                        Debug.LogError("Failed to load data set " + dataSetPath + ".");
                        // Skips activation for this name only; the loop goes on to the next name.
                        continue;
                    }
                }
                
                // Now check if the dataset exists in any of the extended path locations, load it if so.
                else if (mExternalDatasetRoots.Count > 0) {
                    Debug.Log ("Data set " + dataSetPath + " not present in application package, checking extended root locations");
                    
                    // We can load datasets from multiple differing locations
                    foreach (string datasetRoot in mExternalDatasetRoots) {
                        // Package names are passed unchanged, while external lookups append ".xml"
                        // to the name.
                        string datasetPath = datasetRoot + dataSetPath + ".xml";
                        if (DataSet.Exists(datasetPath, QCARUnity.StorageType.STORAGE_ABSOLUTE)) {
                            dataset = imageTracker.CreateDataSet();
                            if (dataset.Load(datasetPath, QCARUnity.StorageType.STORAGE_ABSOLUTE) == false)
                            {
                                Debug.LogError("Failed to load data set " + datasetPath + ".");
                                // This continue only moves on to the next root.
                                continue;
                            }
                            else
                            {
                                // Every root that holds the file creates and loads its own
                                // dataset. The variable keeps the last one created, and that is
                                // the one activation checks.
                                Debug.Log ("Loaded dataset at " + datasetPath);
                            }
                        }
                    }
                    
                    // Still null only when no root held the file.
                    if (dataset == null) {
                        Debug.LogError("Unable to find " + dataSetPath + " in extended root locations");
                    }
                }
                
                // If we loaded any datasets, activate any that have been marked as such
                if (dataset != null && mDataSetsToActivate.Contains(dataSetPath))
                {
                    imageTracker.ActivateDataSet(dataset);
                }
            }
            
            mDatasetsLoaded = true;
        }
    }

    // Use this for initialization
    void Start () {
        // Skips everything if LoadDatasets already ran, for example when it was called before
        // Start.
        if (!mDatasetsLoaded) {
            AddOSSpecificExternalDatasetSearchDirs ();
            
            // Returns the first active instance found, or null when the scene has none, in which
            // case nothing loads.
            QCARAbstractBehaviour qcarBehaviour = (QCARAbstractBehaviour)FindObjectOfType (typeof(QCARAbstractBehaviour));
            
            // if we have a QCARBehaviour then we need to wait until QCAR has been initialized
            // to load datasets.  Otherwise the Image Tracker won't have been initialized.
            if (qcarBehaviour != null && qcarBehaviour.IsInitialized) {
                LoadDatasets ();
            }
        }
    }
}
