// Stand-in for NGUI's UICamera: it keeps the selected and the hovered object, and the host's part
// stands for the mouse: Click, Hover, Drag and Scroll send an object the messages (OnHover,
// OnPress, OnSelect, OnClick, OnDrag, OnScroll) that NGUI sends when the mouse does that on it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static GameObject selected;

    /// The object under the mouse.
    public static GameObject hoveredObject;

    /// The object that has the focus; changing it sends OnSelect(false) to the old one and OnSelect(true) to the new.
    public static GameObject selectedObject
    {
        get { return selected; }
        set
        {
            if (selected == value) return;
            var old = selected;
            selected = value;
            Notify(old, "OnSelect", false);
            Notify(selected, "OnSelect", true);
        }
    }

    /// Whether the selected object is a text field, which takes the typed keys.
    public static bool inputHasFocus { get { return selected != null && selected.GetComponent<UIInput>() != null; } }

    static void Notify(GameObject go, string message, object argument)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
    }

    // The mouse reaches an active object, and not through a disabled collider.
    static bool Reachable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        var box = go.GetComponent<Collider>();
        return box == null || box.enabled;
    }

    /// The host's click on an object: the mouse moves onto it, presses (it becomes the selected
    /// object) and releases. Returns false when the object can't be reached.
    public static bool Click(GameObject target)
    {
        if (!Reachable(target)) return false;
        Hover(target, true);
        Notify(target, "OnPress", true);
        selectedObject = target;
        Notify(target, "OnPress", false);
        Notify(target, "OnClick", null);
        return true;
    }

    /// The host's mouse moving onto (isOver) or off an object.
    public static void Hover(GameObject target, bool isOver)
    {
        if (isOver)
        {
            if (hoveredObject == target || !Reachable(target)) return;
            var old = hoveredObject;
            hoveredObject = target;
            Notify(old, "OnHover", false);
            Notify(target, "OnHover", true);
        }
        else if (hoveredObject == target)
        {
            hoveredObject = null;
            Notify(target, "OnHover", false);
        }
    }

    /// The host's drag on an object by delta pixels.
    public static void Drag(GameObject target, Vector2 delta)
    {
        if (Reachable(target)) Notify(target, "OnDrag", delta);
    }

    /// The host's mouse wheel over an object.
    public static void Scroll(GameObject target, float delta)
    {
        if (Reachable(target)) Notify(target, "OnScroll", delta);
    }
}
