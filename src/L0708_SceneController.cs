/*
 * Singleton that runs the aquarium measurement. StartMeasure takes the object currently active in
 * ObjectSwitcher, makes it dynamic, places it at startPos inside the aquarium, and hands it to the
 * marker controller. It then hides this selection object and shows the aquarium and the gold
 * children. StopMeasure undoes all of this using the same currentFloater, so it must follow a
 * StartMeasure.
 */
using UnityEngine;
using System.Collections.Generic;
[RequireComponent(typeof(ObjectSwitcher))]
public class L0708_SceneController : MonoSingleton<L0708_SceneController>
{
    public Transform startPos;
    public List<L0708_Floater> objectsOfMeasure = new List<L0708_Floater>();
    public GameObject aquarium; 
    public L0708_MarkerObjController mObjController;
    /// <summary>
    /// Set only by StartMeasure and read by StopMeasure.
    /// </summary>
    private L0708_Floater currentFloater;
    public List<List<Measure>> measures;
    public bool complete;
    public Transform GoldGameObj;
    public class Measure
    {
        public float mass;
        public float value;
        public float dinsityOfLiquid;//жидкости
    }
    void Start()
    {
        complete = false;
        // Entries are null for switcher objects that have no L0708_Floater.
        foreach (GameObject obj in gameObject.GetComponent<ObjectSwitcher>().ListOfGameObjects)
        {
            objectsOfMeasure.Add(obj.GetComponent<L0708_Floater>());
        }
        Debug.Log(GoldGameObj); 
    }
    public bool IsComplete()
    {
        return complete;
    }
    public bool IsRightResults()
    {
        return false;
    }
    public void StartMeasure()
    {
        Debug.Log("StartMeasure");
        currentFloater = gameObject.GetComponent<ObjectSwitcher>().GetActiveGameObject().GetComponent<L0708_Floater>();
        currentFloater.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        currentFloater.transform.position = startPos.transform.position;
        currentFloater.transform.rotation = startPos.transform.rotation;
        // Reparenting must come before SetActive(false) below. The floater sits under this
        // transform after StopMeasure and would otherwise be deactivated with it. Parenting to the
        // aquarium also gives L0708_Floater its local water-level space and the parent up axis for
        // its torque.
        currentFloater.transform.parent = aquarium.transform;
        mObjController.obj = currentFloater.gameObject.GetComponent<L0708_ObjectController>();
        mObjController.enabled = true;
        gameObject.GetComponent<MarkerObject>().enabled = false;
        gameObject.SetActive(false);
        aquarium.SetActive(true);
        Debug.Log(GoldGameObj); 
        // Turns every child of GoldGameObj back on, restoring any that were hidden during an
        // earlier run.
        for (int i = 0; i < GoldGameObj.transform.childCount; i++)
        {
            GoldGameObj.transform.GetChild(i).gameObject.SetActive(true);
        }
	}
	public void StopMeasure()
    {
		currentFloater.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        currentFloater.transform.position = transform.position;
        currentFloater.transform.rotation = transform.rotation;
		// Moving the floater back under this object means it is shown and hidden together with the
		// selection object.
		currentFloater.transform.parent = transform;
        mObjController.enabled = false;
		gameObject.GetComponent<MarkerObject>().enabled = true;
        gameObject.SetActive(true);
        aquarium.SetActive(false);
    }
    public void AddMeasure()
    {
    }
    public void ClearCurrentMeasures()
    {
        FindObjectOfType<L0708_Table>().ClearResults();
    }
}
