using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

///<type>Action</type> 
///<description>Позволяет добавить событие на клик по одному игровому объекту или по массиву игровых объектов.
/// Внимание: требуется компонент ClickOnObject на искомом объекте</description>
[ActionCategory("CustomGUI")]
public class ClickOnObjectPMController : FsmStateAction
{
    public enum Action {Single,List}

    //Параметры для одного вызываемого события
    public FsmGameObject singleTarget;
    public FsmEvent singleEvent;

    //Параметры для выбора события из списка.
    //Внимание: listGameObjectTarget и listTarget по идее одно и тоже, но listGameObjectTarget используется только в инспекторе
    public FsmGameObject listGameObjectTarget;
    public FsmGameObject[] listTarget;
    public FsmEvent[] listEvent;

    public FsmGameObject storeClickedObject;

    public Action action;

    // Removals of the handlers this state added.
    private List<System.Action> removals = new List<System.Action>();

    public override void OnEnter()
    {
        switch (action)
        {
            case Action.List:
                List();
                break;
            case Action.Single:
                Single();
                break;
        }
    }

    private void Single()
    {
        if (singleTarget.Value != null)
        {
            ClickOnObject clickComponent = singleTarget.Value.GetComponent<ClickOnObject>();
            if (clickComponent != null)
            {
                AddEventToClickObject(clickComponent, singleEvent);
            }
        }
    }

    private void List()
    {
        for (int i = 0; i < listTarget.Length; i++)
        {
            var target = listTarget[i].Value;
            var evt = listEvent[i];
            ClickOnObject clickComponent = target.GetComponent<ClickOnObject>();
            if (clickComponent != null)
            {
                AddEventToClickObject(clickComponent, evt);
            }
        }
    }

    private void AddEventToClickObject(ClickOnObject clickComponent, FsmEvent evt)
    {
        System.Action del = null;
        del = () =>
        {
            storeClickedObject.Value = clickComponent.gameObject;
            Fsm.Event(evt);
            clickComponent.action -= del;
        };
        clickComponent.action += del;
        removals.Add(() => clickComponent.action -= del);
    }

    public override void OnExit()
    {
        foreach (System.Action remove in removals)
            remove();
        removals.Clear();
    }

}
