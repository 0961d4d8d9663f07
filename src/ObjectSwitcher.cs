/*
 * Keeps one object from a list active at a time and raises OnAfterGameObjectActive on each switch,
 * with next and previous stepping that wraps around. Initialization runs in Awake, or earlier on
 * first access to ListOfGameObjects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ObjectSwitcher : MonoBehaviour
{
    public Action<GameObject> OnAfterGameObjectActive = (o) => { };

    [SerializeField]
    List<GameObject> list = new List<GameObject>();
    public int CurrentActive = 0;

    public bool needToInit = true;
  

    public List<GameObject> ListOfGameObjects
    {
        get
        {
            CheckInit();
            return list;
        }
    }

    void Awake()
    {
        
        
        int count = transform.childCount;

        // An empty serialized list is filled from the direct children sorted by name, so children
        // C, A, B become A, B, C. A non-empty list is used as it is.
        if (list.Count == 0)
        {
            for (int i = 0; i < count; i++)
            {
                list.Add(transform.GetChild(i).gameObject);
            }
            
          list.Sort(delegate(GameObject a, GameObject b) { return    string.Compare(a.name, b.name); });   
            
        }

        foreach (GameObject go in list)
        {
            go.SetActive(false);
        }

        // Every object is deactivated first, then the CurrentActive entry is activated and the
        // event fires.
        SetActive(list[CurrentActive]);

        CustomAwake();

        needToInit = false;
    }

    protected virtual void CustomAwake()
    {

    }
    /// <summary>
    /// Awake does not check needToInit itself. If CheckInit ran it first, the engine's later Awake
    /// call repeats the deactivate-and-activate pass and fires the event again.
    /// </summary>
    void CheckInit()
    {
        if (needToInit)
        {
            Awake();
        }
    }

    public GameObject GetActiveGameObject()
    {
        return list[CurrentActive];
    }

    public virtual void SetActive(GameObject gObject)
    {
        int index = list.IndexOf(gObject);

        // Objects not in the list are ignored and no event fires.
        if (index != -1)
        {
            list[CurrentActive].SetActive(false);
            CurrentActive = index;
            list[CurrentActive].SetActive(true);

            OnAfterGameObjectActive(list[CurrentActive]);

        }


    }

    public virtual void ActivateNext()
    {
        // With three items and CurrentActive 2, the index becomes 3 and wraps to 0. SetActive then
        // turns list[0] off and on again and fires the event.
        list[CurrentActive++].SetActive(false);
        if (CurrentActive >= list.Count)
            CurrentActive = 0;

        SetActive(list[CurrentActive]);
    }

    public virtual void ActivatePrev()
    {
        list[CurrentActive--].SetActive(false);
        if (CurrentActive < 0)
            CurrentActive = list.Count - 1;

        SetActive(list[CurrentActive]);
    }

    public void Activate()
    {
        SetActive(list[CurrentActive]);
    }



}
