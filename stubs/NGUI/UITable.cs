// Stand-in for NGUI's UITable: Reposition lays its children out in a grid of `columns` (0: all in
// one row), each cell as big as the widgets of its child plus `padding` on every side, rows going
// down (or up). Setting `repositionNow` lays them out in the table's next LateUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public enum Direction { Down, Up }

    public int columns;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;
    public bool sorted;
    public bool hideInactive = true;
    public bool repositionNow;

    void Start() { Reposition(); }

    void LateUpdate()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// The children the table places: in sibling order (by name when sorted), without the inactive
    /// ones when hideInactive, and without those destroyed at the end of this frame.
    List<Transform> Children()
    {
        var list = new List<Transform>();
        foreach (Transform child in transform)
            if (!child.gameObject.pendingDestroy && (!hideInactive || child.gameObject.activeSelf)) list.Add(child);
        if (sorted) list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
        return list;
    }

    public void Reposition()
    {
        var children = Children();
        var bounds = children.Select(Content).ToList();
        int cols = columns > 0 ? columns : Math.Max(children.Count, 1);
        int rows = (children.Count + cols - 1) / cols;
        var columnWidth = new float[cols];
        var rowHeight = new float[rows];
        for (var i = 0; i < children.Count; i++)
        {
            columnWidth[i % cols] = Math.Max(columnWidth[i % cols], bounds[i].size.x + padding.x * 2f);
            rowHeight[i / cols] = Math.Max(rowHeight[i / cols], bounds[i].size.y + padding.y * 2f);
        }
        for (var i = 0; i < children.Count; i++)
        {
            int col = i % cols, row = i / cols;
            float left = columnWidth.Take(col).Sum() + padding.x;
            float offset = rowHeight.Take(row).Sum() + padding.y;
            var b = bounds[i];
            var position = children[i].localPosition;
            position.x = left - b.min.x;
            position.y = direction == Direction.Down ? -offset - b.max.y : offset - b.min.y;
            children[i].localPosition = position;
        }
    }

    /// The bounds of a child's widgets in the table's space, taken from the child's own position.
    Bounds Content(Transform child)
    {
        var b = NGUIMath.CalculateRelativeWidgetBounds(transform, child, false);
        b.center -= child.localPosition;
        return b;
    }
}
