// The lab table (J10), the graph (J11) and the L0703 speed race (J17): the table loaded by the GUI's
// TableLoader in the lab's scene and filled by typing, the wheel and clicks; GraphicLineController
// and L0703_Actions in PlayMaker states, with the lab's bodies made as its scene holds them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class TableGraphTests : SceneTest
{
    static readonly Color RightBack = Color.white;
    static readonly Color WrongBack = new Color32(0xFF, 0x80, 0x80, 0xFF);
    const string NotificatorPath = "GUI/RootPanel/TableNotificator/Notificator";

    // The program started, the L0703 scene loaded and the table loaded as the lab loads it.
    static Table LoadTable(string xml = null)
    {
        GUIManager gui = StartProgram();
        Application.LoadLevel("L0703");
        Player.Frames(3);
        TextAsset asset = xml == null ? Resources.Load<TextAsset>("L0703/Table") : new TextAsset(xml);
        Table table = gui.TableLoader.LoadTable(asset).GetComponent<Table>();
        Player.Frame();
        return table;
    }

    static TableComponentParent Cell(Table table, int row, int column)
    {
        TableComponentParent cell;
        Assert.True(table.GetCellByCoord(new[] { row, column }, out cell));
        return cell;
    }

    // A click on the cell's field, then the typing ('\b' deletes a character).
    static void TypeInto(TableComponentParent cell, string text)
    {
        Assert.True(UICamera.Click(((TableInput)cell).input.gameObject));
        Player.Frame();
        Type(text);
    }

    static GameObject Notificator { get { return GameObject.Find("GUI/RootPanel/TableNotificator").GetComponent<TableNotificator>().notificator; } }

    static string WrongCount { get { return Notificator.GetComponentInChildren<UILabel>().text; } }

    static void InCulture(string name, Action test)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(name);
        try { test(); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void ThePupilFillsTheL0703TableAndTheNotificatorFillsTheRightValues()
    {
        Table table = LoadTable();
        Assert.Equal("Скорость, м/с", Cell(table, 0, 3).GetValue());
        Assert.Equal("автомобиль", Cell(table, 1, 0).GetValue());
        Assert.Equal(WrongBack, Cell(table, 1, 0).back.color);
        Assert.True(Notificator.activeInHierarchy);
        Assert.Equal("3", WrongCount);

        TypeInto(Cell(table, 1, 1), "\b1150");
        TypeInto(Cell(table, 1, 2), "\b4");
        Assert.Equal(RightBack, Cell(table, 1, 1).back.color);
        Assert.Equal(WrongBack, Cell(table, 1, 2).back.color);
        Assert.Equal("2", WrongCount);
        Assert.Equal("287.5", Cell(table, 1, 3).GetValue());

        Click(NotificatorPath);
        Assert.False(Notificator.activeInHierarchy);
        Assert.Equal(new[] { "самолёт", "1150", "3", "383.33333" }, Enumerable.Range(0, 4).Select(j => Cell(table, 1, j).GetValue()));
        Assert.Equal(RightBack, Cell(table, 1, 2).back.color);
    }

    // A value is right within the deviation around the standard one; a string must match as typed.
    // In a Russian culture too, where the number the field takes is written with a point.
    [Theory]
    [InlineData("Float", "3", "0.1", "\b3.05", true)]
    [InlineData("Float", "3", "0.1", "\b3.2", false)]
    [InlineData("Float", "3", "0.1", "\b", false)]
    [InlineData("Integer", "10", "1", "\b9", true)]
    [InlineData("Integer", "10", "1", "\b12", false)]
    [InlineData("String", "медь", "0", "медь", true)]
    [InlineData("String", "медь", "0", "Медь", false)]
    public void ATypedValueIsCheckedAgainstTheStandardAndItsDeviation(string type, string standard, string deviation, string typed, bool right)
    {
        InCulture("ru-RU", () =>
        {
            Table table = LoadTable("<Table><Row><Input Type=\"" + type + "\" StandartValue=\"" + standard + "\" DeviationValue=\""
                                    + deviation + "\" /></Row></Table>");
            TypeInto(Cell(table, 0, 0), typed);
            Assert.Equal(right ? RightBack : WrongBack, Cell(table, 0, 0).back.color);
            Assert.Equal(!right, Notificator.activeInHierarchy);
        });
    }

    [Fact]
    public void AFormulaShowsItsResultWithAPointAndNothingWhileItCannotBeComputed()
    {
        InCulture("ru-RU", () =>
        {
            Table table = LoadTable();
            List<LogType> logged = new List<LogType>();
            Application.RegisterLogCallback((text, trace, type) => logged.Add(type));
            try
            {
                Player.Frames(2);
                Assert.Equal("", Cell(table, 1, 3).GetValue());
                TypeInto(Cell(table, 1, 1), "\b1150");
                TypeInto(Cell(table, 1, 2), "\b3.5");
                Assert.Equal("328.57143", Cell(table, 1, 3).GetValue());
                TypeInto(Cell(table, 1, 2), "\b\b\b");
                Assert.Equal("", Cell(table, 1, 3).GetValue());
            }
            finally { Application.RegisterLogCallback(null); }
            Assert.DoesNotContain(LogType.Exception, logged);
        });
    }

    // Every input and list counts, those not checked as they change too; filling the right values
    // keeps a right value the pupil gave.
    [Fact]
    public void TheWrongCountTakesUncheckedCellsAndFillingKeepsTheRightOnes()
    {
        Table table = LoadTable("<Table><Row><Input Type=\"Float\" StandartValue=\"3\" DeviationValue=\"0.1\" AutoCheck=\"false\" />"
                                + "<Input Type=\"Float\" StandartValue=\"5\" DeviationValue=\"0.1\" /></Row></Table>");
        Assert.Equal("2", WrongCount);
        TypeInto(Cell(table, 0, 0), "\b3.05");
        Assert.Equal("1", WrongCount);
        TypeInto(Cell(table, 0, 0), "\b\b\b\b7");
        Assert.Equal("2", WrongCount);
        TypeInto(Cell(table, 0, 0), "\b3.05");

        Click(NotificatorPath);
        Assert.Equal("3.05", Cell(table, 0, 0).GetValue());
        Assert.Equal("5", Cell(table, 0, 1).GetValue());
        Assert.Equal(0, table.GetWrongValues(false));
        Assert.False(Notificator.activeInHierarchy);
    }

    [Fact]
    public void TheWheelTurnsAListAndTheArrowsStepAnInput()
    {
        Table table = LoadTable();
        TableList list = (TableList)Cell(table, 1, 0);
        Camera camera = NGUITools.FindCameraForLayer(list.gameObject.layer);
        Input.mousePosition = camera.WorldToScreenPoint(list.transform.position);
        HashSet<string> seen = new HashSet<string>();
        for (int i = 0; i < 3; i++)
        {
            Input.SetAxis("Mouse ScrollWheel", -0.1f);
            Player.Frame();
            seen.Add(list.GetValue());
            Assert.Equal(list.GetValue() == "самолёт" ? RightBack : WrongBack, list.back.color);
        }
        Assert.Equal(new[] { "автомобиль", "поезд", "самолёт" }, seen.OrderBy(v => v));

        TableInput time = (TableInput)Cell(table, 1, 2);
        TypeInto(time, "\b2.9");
        Assert.True(UICamera.Click(time.upButton.gameObject));
        Player.Frame();
        Assert.Equal("3", time.GetValue());
        Assert.Equal(RightBack, time.back.color);
        Assert.True(UICamera.Click(time.downButton.gameObject));
        Player.Frame();
        Assert.Equal(2.9f, float.Parse(time.GetValue(), CultureInfo.InvariantCulture), 4);
    }

    static Vector3[] PlotVertices { get { return Plot.Instance.GetComponent<MeshFilter>().mesh.vertices; } }

    [Fact]
    public void StatesMakeALineOnThePlotSetItsWidthAndColourAndDeleteIt()
    {
        FsmObject storage = new FsmObject("Line"), fetched = new FsmObject("Fetched");
        FsmFloat x = new FsmFloat { Value = 2 }, y = new FsmFloat { Value = 10 };
        PlayMakerFSM fsm = RunFsm("Graph", f =>
        {
            f.AddState("Create", new GraphicLineController { CurrentAction = GraphicLineController.GraphicLineActions.Create,
                GraphicLineStorage = storage, GraphColor = Color.blue }).AddTransition("ADD", "Add");
            f.AddState("Add", new GraphicLineController { CurrentAction = GraphicLineController.GraphicLineActions.AddPoint,
                GraphicLineStorage = storage, X = x, Y = y, EveryFrame = true }).AddTransition("WIDTH", "Width");
            f.AddState("Width", new GraphicLineController { CurrentAction = GraphicLineController.GraphicLineActions.SetWidth,
                GraphicLineStorage = storage, Width = new FsmFloat { Value = 0.1f } }).AddTransition("FETCH", "Fetch");
            f.AddState("Fetch", new GraphicLineController { CurrentAction = GraphicLineController.GraphicLineActions.GetLineFromPlotByIndex,
                GraphicLineStorage = fetched, Index = new FsmInt { Value = 0 } }).AddTransition("FINISHED", "Colour");
            f.AddState("Colour", new GraphicLineController { CurrentAction = GraphicLineController.GraphicLineActions.SetColor,
                GraphicLineStorage = fetched, GraphColor = Color.red }).AddTransition("DELETE", "Delete");
            f.AddState("Delete", new GraphicLineController { CurrentAction = GraphicLineController.GraphicLineActions.Delete,
                GraphicLineStorage = storage });
        });
        GraphicLine line = (GraphicLine)storage.Value;
        Assert.Same(line, Plot.Instance.Lines.Single());

        fsm.SendEvent("ADD");
        x.Value = 4; y.Value = 30;
        Player.Frame();
        fsm.SendEvent("WIDTH");
        Player.Frame();
        Assert.Equal(new[] { new Vector2(2, 10), new Vector2(4, 30) }, line.Coordinates);
        Vector3[] vertices = PlotVertices;
        Assert.Equal(4, vertices.Length);
        Assert.Equal(0.1f, (vertices[1] - vertices[0]).magnitude, 4);
        Parts.Near(new Vector3(1, 1, 0), (vertices[2] + vertices[3]) / 2);
        Assert.All(Plot.Instance.GetComponent<MeshFilter>().mesh.colors, c => Assert.Equal(Color.blue, c));
        fsm.SendEvent("FETCH");
        Player.Frame();
        Assert.Same(line, fetched.Value);
        Assert.All(Plot.Instance.GetComponent<MeshFilter>().mesh.colors, c => Assert.Equal(Color.red, c));

        fsm.SendEvent("DELETE");
        Player.Frame();
        Assert.Empty(Plot.Instance.Lines);
        Assert.Empty(PlotVertices);
        Assert.Null(storage.Value);
    }

    // All lines share one scale that fits their points into 0..1; an axis on which all points
    // agree is drawn at 0.
    [Fact]
    public void ThePlotScalesAllLinesTogether()
    {
        GraphicLine flat = new GraphicLine(new List<Vector2> { new Vector2(1, 5), new Vector2(3, 5) });
        Plot.Instance.Lines.Add(flat);
        Plot.Instance.InvalidateLines();
        Vector3[] vertices = PlotVertices;
        Assert.All(vertices, v => Assert.True(float.IsFinite(v.x) && float.IsFinite(v.y), "vertex " + v));
        Parts.Near(new Vector3(1, 0, 0), (vertices[2] + vertices[3]) / 2);

        Plot.Instance.Lines.Add(new GraphicLine(new List<Vector2> { new Vector2(1, 0), new Vector2(5, 10) }));
        Plot.Instance.InvalidateLines();
        vertices = PlotVertices;
        Parts.Near(new Vector3(0, 0.5f, 0), (vertices[0] + vertices[1]) / 2);
        Parts.Near(new Vector3(0.5f, 0.5f, 0), (vertices[2] + vertices[3]) / 2);
        Parts.Near(new Vector3(1, 1, 0), (vertices[6] + vertices[7]) / 2);

        GameObject board = new GameObject("Board");
        board.AddComponent<CallDeleteOnPlotOnDestroy>();
        UnityEngine.Object.Destroy(board);
        Player.Frame();
        Assert.Empty(Plot.Instance.Lines);
        Assert.Empty(PlotVertices);
    }
}
