/*
 * Keeps one focused IFocusable. Focus tells the previous holder it lost focus before the new one
 * receives it. It ignores null and a repeat of the current holder. On each left mouse release,
 * Update raycasts from uiCamera. A hit on a collider in the NGUI layer leaves focus alone.
 * Anything else, including no hit, passes focus to the shared no-op Dummy, which takes focus away
 * from real components.
 */
using UnityEngine;

public class FocusController : MonoBehaviour, GUIManager.IGUIComponent
{
    /// <summary>
    /// One shared no-op target that stands for "nothing focused".
    /// </summary>
    public static IFocusableDummy Dummy = new IFocusableDummy();

    private IFocusable currentFocus;

    public Camera uiCamera;

    public void Focus(IFocusable applicant)
    {
        if (applicant == null)
            return;

        if (currentFocus != null && currentFocus == applicant)
            return;

        if (currentFocus != null)
        {
            currentFocus.OnLostFocus();
        }

        currentFocus = applicant;
        currentFocus.OnReceiveFocus();
    }

    public bool IsCurrentFocus(IFocusable checkable)
    {
        return currentFocus == checkable;
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("NGUILayer"))
                {
                    return;
                }
            }

            Focus(Dummy);
        }
    }

    public interface IFocusable
    {
        void OnReceiveFocus();
        void OnLostFocus();
    }

    public class IFocusableDummy : IFocusable
    {
        public void OnReceiveFocus()
        {
            
        }

        public void OnLostFocus()
        {
            
        }
    }

    public void Default()
    {
        Focus(Dummy);
    }
}
