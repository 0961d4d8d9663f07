/*
 * Performs one chosen operation on a GraphicLine held by the shared Plot: creating it, deleting
 * it, editing its points, color or width, or fetching one from the plot by index. The line passes
 * between states through the GraphicLineStorage object variable, which Create fills and the other
 * actions read in OnEnter. Point and width edits call Invalidate after changing the line.
 */
using HutongGames.PlayMaker;
using System;
using System.Collections.Generic;
using UnityEngine;

[ActionCategory("CustomGUI")]
public class GraphicLineController : FsmStateAction
{
    public enum GraphicLineActions
    {
        Create,
        Delete,
        AddPoint,
        RemovePointByIndex,
        SetPointByIndex,
        ClearPoints,
        SetColor,
        SetWidth,
        GetLineFromPlotByIndex
    }
    public FsmObject GraphicLineStorage;
    public GraphicLineActions CurrentAction;
    public Color GraphColor;
    /// <summary>
    /// Zero-based index used by GetLineFromPlotByIndex, SetPointByIndex and RemovePointByIndex; a
    /// value outside the list throws ArgumentOutOfRangeException.
    /// </summary>
    public FsmInt Index;
    public FsmFloat X;
    public FsmFloat Y;
    public FsmFloat Width;
    public bool EveryFrame;

    private Plot plot;
    private GraphicLine line;

    public override void OnEnter()
    {
        plot = Plot.Instance;

        if (CurrentAction != GraphicLineActions.Create)
        {
            // If the variable does not hold a GraphicLine, the as cast leaves line null.
            line = GraphicLineStorage.Value as GraphicLine;
        }
        else
        {
            // Create ignores EveryFrame and finishes at once, so each entry adds exactly one empty
            // line in GraphColor.
            line = new GraphicLine(new List<Vector2>(), GraphColor);
            GraphicLineStorage.Value = line;
            plot.Lines.Add(line);
            Finish();
            return;
        }

        Exec();
        if (!EveryFrame)
            Finish();
    }

    public override void OnUpdate()
    {
        // Repeats the chosen action every frame; for example, AddPoint then appends a point at the
        // current X and Y on each frame.
        if (EveryFrame)
            Exec();
    }

    public override void OnExit()
    {

    }

    void Exec()
    {
        switch (CurrentAction)
        {
          

            case GraphicLineActions.AddPoint:
                line.Coordinates.Add(new Vector2(X.Value, Y.Value));
                line.Invalidate();
                break;
            case GraphicLineActions.ClearPoints:
                line.Coordinates.Clear();
                line.Invalidate();
                break;
            case GraphicLineActions.Delete:
                plot.Lines.Remove(line);
                UnityEngine.Object.Destroy(line);
                GraphicLineStorage.Value = null;
                break;

            case GraphicLineActions.GetLineFromPlotByIndex:

                // Only the storage variable is written; the line field keeps the value read in
                // OnEnter.
                GraphicLineStorage.Value = plot.Lines[Index.Value];

                break;

            case GraphicLineActions.SetPointByIndex:
                line.Coordinates[Index.Value] = new Vector2(X.Value,Y.Value);
                line.Invalidate();
                break;
            case GraphicLineActions.RemovePointByIndex:
                line.Coordinates.RemoveAt(Index.Value);
                line.Invalidate();
                break;
            case GraphicLineActions.SetColor:
                line.CurrentColor = GraphColor;
                break;
            case GraphicLineActions.SetWidth:
                line.LineWidth = Width.Value;
                line.Invalidate();
                break;
           
        }
    }
}
