/*
 * Extends ObjectSwitcher so that after awake and after each next or previous switch, Execute is
 * called on every component of the newly active object that implements IExecutableObject.
 * SetActive only defers to the base and runs nothing.
 */
using UnityEngine;

public class ExecutableObjectSwitcher : ObjectSwitcher {

    public interface IExecutableObject {
        void Execute();
    }

    protected override void CustomAwake() {
        base.CustomAwake();
        Exec();
    }

    public override void SetActive(GameObject gObject) {
        base.SetActive(gObject);        
    }

    public override void ActivateNext() {        
        base.ActivateNext();
        Exec();
    }

    public override void ActivatePrev() {
        base.ActivatePrev();
        Exec();
    }

    void Exec() {
        GameObject gObject = GetActiveGameObject();
        // Unity accepts interface types here and returns each component on the object that
        // implements the interface.
        Component[] components = gObject.GetComponents(typeof(IExecutableObject));
        
        for (int i = 0; i < components.Length; i++) {
            if (components[i] is IExecutableObject) {
                (components[i] as IExecutableObject).Execute();
            }
        }
    }    
}
