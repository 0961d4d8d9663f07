// Stand-in for NGUI's helpers NGUITools (the camera of a layer, a collider fitted to a widget) and
// NGUIMath (the bounds of widgets relative to a transform).
using System.Linq;
using UnityEngine;

public static class NGUITools
{
    /// The camera that draws a layer (its culling mask holds it), a camera with a UICamera first.
    public static Camera FindCameraForLayer(int layer)
    {
        return Camera.allCameras.Where(c => (c.cullingMask & (1 << layer)) != 0)
            .OrderBy(c => c.GetComponent<UICamera>() == null ? 1 : 0)
            .FirstOrDefault();
    }

    /// Adds a BoxCollider to the object (or reuses its own) and fits it to the object's widgets.
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        var box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        var b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform, false);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }
}

public static class NGUIMath
{
    /// The bounds of the widgets in content (itself and below; the inactive and disabled ones too
    /// when considerInactive) in the space of relativeTo. With no widget: an empty box at content's origin.
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        var widgets = content.GetComponentsInChildren<UIWidget>(considerInactive).Where(w => considerInactive || w.enabled).ToList();
        if (widgets.Count == 0) return new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
        var first = true;
        var bounds = new Bounds();
        foreach (var w in widgets)
        {
            var r = w.localRect;
            foreach (var corner in new[] { new Vector3(r.xMin, r.yMin), new Vector3(r.xMin, r.yMax), new Vector3(r.xMax, r.yMin), new Vector3(r.xMax, r.yMax) })
            {
                var p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (first) bounds = new Bounds(p, Vector3.zero); else bounds.Encapsulate(p);
                first = false;
            }
        }
        return bounds;
    }
}
