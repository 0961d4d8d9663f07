/*
 * Holds a polyline of 2D points and, when enumerated, yields it as a list of Vector3 built segment
 * by segment through Plot.AddLineWithScale. The list is rebuilt lazily: the constructor,
 * Invalidate, LineWidth and a change of Normalized set a flag, and the next enumeration
 * recalculates once and clears it. Changing Coordinates, the Min/Max bounds or the colour does not
 * set the flag, so call Invalidate afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GraphicLine : UnityEngine.Object, IEnumerable, IEnumerable<Vector3>
{
    private readonly List<Vector3> calculatedArray = new List<Vector3>();
    public List<Vector2> Coordinates;
    private Color color = Color.red;
    private bool needToRecalculate = true;
    private bool normalized;
    private float lineWidth = 0.01f;

    public GraphicLine(List<Vector2> coordinates) : this(coordinates, new Color(0f, 0f, 0f, 1f))
    {
    }

    public GraphicLine(List<Vector2> coordinates, Color clr)
    {
        this.Coordinates = coordinates;
        CurrentColor = clr;
        needToRecalculate = true;
    }

    public GraphicLine()
        : this(new List<Vector2>(), new Color(0f, 0f, 0f, 1f))
    {
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        this.CheckRecalculate();
        return calculatedArray.GetEnumerator();
    }

    /// <summary>
    /// The bounds are write-only from outside; Recalculate uses them to map the coordinates onto
    /// 0..1.
    /// </summary>
    public float MaxX { private get; set; }

    public float MinX { private get; set; }

    public float MaxY { private get; set; }

    public float MinY { private get; set; }

    public bool Normalized
    {
        get
        {
            return normalized;
        }
        set
        {
            // Setting the same value keeps the cached result.
            if (normalized == value)
            {
                return;
            }
            needToRecalculate = true;
            normalized = value;
        }
    }

    public float LineWidth
    {
        get
        {
            return lineWidth;
        }
        set
        {
            needToRecalculate = true;
            lineWidth = value;
        }
    }

    public Color CurrentColor
    {
        get
        {
            return color;
        }

        set
        {
            color = value;
        }
    }

    public float ScaleX
    {
        get;
        set;
    }

    public float ScaleY
    {
        get;
        set;
    }

    public string Name
    {
        get;
        set;
    }

    public void Invalidate()
    {
        needToRecalculate = true;
    }

    public IEnumerator<Vector3> GetEnumerator()
    {
        this.CheckRecalculate();
        return calculatedArray.GetEnumerator();
    }

    private void CheckRecalculate()
    {
        if (needToRecalculate)
        {
            this.Recalculate();
        }
    }

    private void Recalculate()
    {
        calculatedArray.Clear();
        
        
            // With MinX 2 and MaxX 6, xScale is 0.25 and xOffset 0.5, so x 4 maps to 0.5; equal or
            // reversed bounds keep scale 1 and just subtract MinX.
            float xScale = MaxX > MinX ? 1 / (MaxX - MinX) : 1f;
            float xOffset = MinX * xScale;
            float yScale = MaxY > MinY ? 1 / (MaxY - MinY) : 1f;
            float yOffset = MinY * yScale;

            Func<Vector2, Vector2> scaleFunction = (vec => new Vector2(vec.x * xScale - xOffset, vec.y * yScale - yOffset));
          
            // Starts at 1 to pair each point with the previous one; fewer than two points leave
            // the result empty.
            for (int i = 1; i < Coordinates.Count; i++)
            {
                Plot.AddLineWithScale(calculatedArray, scaleFunction(Coordinates[i - 1]), scaleFunction(Coordinates[i]), lineWidth);
            }
        
        
        needToRecalculate = false;
    }
}
