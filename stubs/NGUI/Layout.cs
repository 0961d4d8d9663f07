// Stand-in for NGUI's layout and scrolling parts: UIAnchor and UIStretch keep their settings (the
// stand-in has no screen to fit to), UIScrollBar keeps its value, UIDraggablePanel and
// UIDragPanelContents keep which panel the contents drag.
using System.Collections.Generic;
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Side side = Side.Center;
    public Vector2 pixelOffset = Vector2.zero;
}

public class UIStretch : MonoBehaviour
{
    public Vector2 borderPadding = Vector2.zero;
}

public class UIScrollBar : MonoBehaviour
{
    [SerializeField] float mValue;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// The scroll position, 0 to 1; a change raises onChange.
    public float value
    {
        get { return mValue; }
        set
        {
            value = Mathf.Clamp01(value);
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    public float scrollValue { get { return value; } set { this.value = value; } }
}

public class UIDraggablePanel : MonoBehaviour { }

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
}
