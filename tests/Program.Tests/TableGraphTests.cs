// The lab table, the graph and the L0703 speed race: the table loaded by the GUI's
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
    /// <summary>
    /// The back colours of a checked cell: white when its value is right, and this pink when it is
    /// wrong.
    /// </summary>
    static readonly Color RightBack = Color.white;
    static readonly Color WrongBack = new Color32(0xFF, 0x80, 0x80, 0xFF);
    /// <summary>
    /// Clicking the object at this path is expected to fill each cell with its right value and hide
    /// the notificator.
    /// </summary>
    const string NotificatorPath = "GUI/RootPanel/TableNotificator/Notificator";

    // A body's row whose right values the XML fixes, below the L0703 table's header.
    const string FixedRow = "<Table><Row><Label /><Label /><Label /><Label DefaultValue=\"Скорость, м/с\" /></Row><Row>"
        + "<List StandartValue=\"самолёт\" InitValue=\"автомобиль\"><WrongValue>автомобиль</WrongValue><WrongValue>поезд</WrongValue></List>"
        + "<Input Type=\"Float\" StandartValue=\"1150\" DeviationValue=\"10\" />"
        + "<Input Type=\"Float\" StandartValue=\"3\" DeviationValue=\"0.1\" DeltaChangeValue=\"0.1\" /><Label Formula=\"{1,1}/{1,2}\" /></Row></Table>";

    // The program started, the L0703 scene loaded and the table loaded as the lab loads it.
    static Table LoadTable(string xml = null)
    {
        // StartProgram returns the GUI manager whose TableLoader builds the table. The lab's scene
        // is loaded and given three frames before the table is loaded into it.
        GUIManager gui = StartProgram();
        Application.LoadLevel("L0703");
        Player.Frames(3);
        // With no XML the lab's own table is loaded from Resources at L0703/Table; otherwise the
        // given XML text is wrapped as a text asset.
        TextAsset asset = xml == null ? Resources.Load<TextAsset>("L0703/Table") : new TextAsset(xml);
        Table table = gui.TableLoader.LoadTable(asset).GetComponent<Table>();
        // One frame after loading lets the table's components start before the caller reads cells
        // or the notificator.
        Player.Frame();
        return table;
    }

    static TableComponentParent Cell(Table table, int row, int column)
    {
        TableComponentParent cell;
        // The coordinate is a {row, column} pair counted from 0; a missing cell fails the test
        // here instead of handing back an unset cell.
        Assert.True(table.GetCellByCoord(new[] { row, column }, out cell));
        return cell;
    }

    // A click on the cell's field, then the typing ('\b' deletes a character).
    static void TypeInto(TableComponentParent cell, string text)
    {
        // The cell must be a TableInput, and the UI camera must take the click on its field; one
        // frame passes before typing so the field has focus.
        Assert.True(UICamera.Click(((TableInput)cell).input.gameObject));
        Player.Frame();
        Type(text);
    }

    /// <summary>
    /// The notificator object held by the TableNotificator component under the GUI's root panel.
    /// </summary>
    static GameObject Notificator { get { return GameObject.Find("GUI/RootPanel/TableNotificator").GetComponent<TableNotificator>().notificator; } }

    /// <summary>
    /// The number of wrong cells, as the text of the notificator's label.
    /// </summary>
    static string WrongCount { get { return Notificator.GetComponentInChildren<UILabel>().text; } }

    static void InCulture(string name, Action test)
    {
        // The current culture is swapped only for the test body and restored in finally, so a
        // failed assertion does not leave ru-RU for later tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(name);
        try { test(); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void ThePupilFillsATableAndTheNotificatorFillsTheRightValues()
    {
        Table table = LoadTable(FixedRow);
        // Row 0 holds only labels; the header label shows its DefaultValue.
        Assert.Equal("Скорость, м/с", Cell(table, 0, 3).GetValue());
        // The list starts at its InitValue, which is also one of its wrong values, so it is pink
        // at once. The count of 3 is the list plus the two empty inputs.
        Assert.Equal("автомобиль", Cell(table, 1, 0).GetValue());
        Assert.Equal(WrongBack, Cell(table, 1, 0).back.color);
        Assert.True(Notificator.activeInHierarchy);
        Assert.Equal("3", WrongCount);

        TypeInto(Cell(table, 1, 1), "\b1150");
        // 1150 lies within 1150 ± 10 and is right, while 4 lies outside 3 ± 0.1 and is wrong,
        // leaving 2 wrong cells. The formula {1,1}/{1,2} reads row 1, columns 1 and 2: 1150 / 4 =
        // 287.5.
        TypeInto(Cell(table, 1, 2), "\b4");
        Assert.Equal(RightBack, Cell(table, 1, 1).back.color);
        Assert.Equal(WrongBack, Cell(table, 1, 2).back.color);
        Assert.Equal("2", WrongCount);
        Assert.Equal("287.5", Cell(table, 1, 3).GetValue());

        // Clicking the notificator hides it and writes each right value: the list's standard
        // value, 1150 and 3. The formula is recomputed as 1150 / 3, shown as 383.33333.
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
            // A one-cell table built from the theory's data, so the single input sits at row 0,
            // column 0 and is the only cell counted.
            Table table = LoadTable("<Table><Row><Input Type=\"" + type + "\" StandartValue=\"" + standard + "\" DeviationValue=\""
                                    + deviation + "\" /></Row></Table>");
            // 3.05 lies within 3 ± 0.1 and 3.2 does not, and an emptied field is wrong. 9 lies
            // within 10 ± 1 and 12 does not. A string must equal the standard exactly, so "Медь"
            // fails. The notificator stays shown only while the single cell is wrong.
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
            // The type of every logged message is recorded, so the test can check that a formula
            // it cannot compute raises no exception.
            Application.RegisterLogCallback((text, trace, type) => logged.Add(type));
            try
            {
                Player.Frames(2);
                // The formula cell is expected to be empty until both inputs it divides hold
                // numbers.
                Assert.Equal("", Cell(table, 1, 3).GetValue());
                TypeInto(Cell(table, 1, 1), "\b1150");
                // Even with ru-RU current, "3.5" is read with a point, and 1150 / 3.5 = 328.57143
                // is shown with a point.
                TypeInto(Cell(table, 1, 2), "\b3.5");
                Assert.Equal("328.57143", Cell(table, 1, 3).GetValue());
                // Three backspaces erase "3.5", leaving the divisor empty, so the formula cell is
                // empty again.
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
        // Both cells start wrong, the one with AutoCheck off included.
        Assert.Equal("2", WrongCount);
        // 3.05 lies within 3 ± 0.1, so the count drops to 1. Four backspaces erase "3.05" and 7 is
        // out of range, so it goes back to 2; then 3.05 is typed once more.
        TypeInto(Cell(table, 0, 0), "\b3.05");
        Assert.Equal("1", WrongCount);
        TypeInto(Cell(table, 0, 0), "\b\b\b\b7");
        Assert.Equal("2", WrongCount);
        TypeInto(Cell(table, 0, 0), "\b3.05");

        // Filling keeps the pupil's right 3.05 instead of writing the standard 3, sets the other
        // cell to 5, and leaves no wrong value.
        Click(NotificatorPath);
        Assert.Equal("3.05", Cell(table, 0, 0).GetValue());
        Assert.Equal("5", Cell(table, 0, 1).GetValue());
        Assert.Equal(0, table.GetWrongValues(false));
        Assert.False(Notificator.activeInHierarchy);
    }

    [Fact]
    public void TheWheelTurnsAListAndTheArrowsStepAnInput()
    {
        Table table = LoadTable(FixedRow);
        TableList list = (TableList)Cell(table, 1, 0);
        // NGUI's camera for the list's layer gives the screen point over the list, where the wheel
        // has to act.
        Camera camera = NGUITools.FindCameraForLayer(list.gameObject.layer);
        Input.mousePosition = camera.WorldToScreenPoint(list.transform.position);
        HashSet<string> seen = new HashSet<string>();
        // Three wheel steps visit each of the three values once, in whatever order the list holds
        // them; only the standard "самолёт" gives a white back.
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
        // The up button adds the DeltaChangeValue 0.1, so 2.9 becomes 3 and turns right. The down
        // button goes back to 2.9, compared to 4 places because float steps of 0.1 need not land
        // exactly.
        Assert.True(UICamera.Click(time.upButton.gameObject));
        Player.Frame();
        Assert.Equal("3", time.GetValue());
        Assert.Equal(RightBack, time.back.color);
        Assert.True(UICamera.Click(time.downButton.gameObject));
        Player.Frame();
        Assert.Equal(2.9f, float.Parse(time.GetValue(), CultureInfo.InvariantCulture), 4);
    }

    /// <summary>
    /// Read afresh on each use, because the test expects the vertices to change as lines are added,
    /// edited or removed.
    /// </summary>
    static Vector3[] PlotVertices { get { return Plot.Instance.GetComponent<MeshFilter>().mesh.vertices; } }

    [Fact]
    public void StatesMakeALineOnThePlotSetItsWidthAndColourAndDeleteIt()
    {
        // storage gets the line the Create state makes and fetched gets the line looked up by
        // index, so the test can show that both are one object.
        FsmObject storage = new FsmObject("Line"), fetched = new FsmObject("Fetched");
        // The AddPoint state reads these variables; changing them between frames gives the second
        // point.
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
        // The line exists before any event is sent, so running the machine is expected to enter
        // Create at once.
        GraphicLine line = (GraphicLine)storage.Value;
        Assert.Same(line, Plot.Instance.Lines.Single());

        // AddPoint runs every frame: entering Add adds (2, 10), and the frame after x and y change
        // adds (4, 30).
        fsm.SendEvent("ADD");
        x.Value = 4; y.Value = 30;
        Player.Frame();
        fsm.SendEvent("WIDTH");
        Player.Frame();
        Assert.Equal(new[] { new Vector2(2, 10), new Vector2(4, 30) }, line.Coordinates);
        Vector3[] vertices = PlotVertices;
        // Two points make four vertices, one pair per point, 0.1 apart for the width. The second
        // pair's middle is at (1, 1), the last point scaled into 0..1.
        Assert.Equal(4, vertices.Length);
        Assert.Equal(0.1f, (vertices[1] - vertices[0]).magnitude, 4);
        Parts.Near(new Vector3(1, 1, 0), (vertices[2] + vertices[3]) / 2);
        Assert.All(Plot.Instance.GetComponent<MeshFilter>().mesh.colors, c => Assert.Equal(Color.blue, c));
        // Fetching index 0 returns the same line, and FINISHED leads to the Colour state, which
        // recolours every vertex red.
        fsm.SendEvent("FETCH");
        Player.Frame();
        Assert.Same(line, fetched.Value);
        Assert.All(Plot.Instance.GetComponent<MeshFilter>().mesh.colors, c => Assert.Equal(Color.red, c));

        // Deleting removes the line from the plot, leaves the mesh without vertices, and clears
        // the storage variable.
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
        // A flat line: y is 5 at both points, so the y axis has no spread.
        GraphicLine flat = new GraphicLine(new List<Vector2> { new Vector2(1, 5), new Vector2(3, 5) });
        Plot.Instance.Lines.Add(flat);
        Plot.Instance.InvalidateLines();
        Vector3[] vertices = PlotVertices;
        // An axis with no spread must not produce NaN or infinite coordinates.
        Assert.All(vertices, v => Assert.True(float.IsFinite(v.x) && float.IsFinite(v.y), "vertex " + v));
        // x spans 1..3, so the last point maps to x = 1, and the flat y is drawn at 0.
        Parts.Near(new Vector3(1, 0, 0), (vertices[2] + vertices[3]) / 2);

        // The shared range widens to x 1..5 and y 0..10. The flat line's (1, 5) maps to (0, 0.5)
        // and (3, 5) to (0.5, 0.5), and the new line's (5, 10), vertices 6 and 7, maps to (1, 1).
        Plot.Instance.Lines.Add(new GraphicLine(new List<Vector2> { new Vector2(1, 0), new Vector2(5, 10) }));
        Plot.Instance.InvalidateLines();
        vertices = PlotVertices;
        Parts.Near(new Vector3(0, 0.5f, 0), (vertices[0] + vertices[1]) / 2);
        Parts.Near(new Vector3(0.5f, 0.5f, 0), (vertices[2] + vertices[3]) / 2);
        Parts.Near(new Vector3(1, 1, 0), (vertices[6] + vertices[7]) / 2);

        GameObject board = new GameObject("Board");
        board.AddComponent<CallDeleteOnPlotOnDestroy>();
        // Destroy takes effect at the end of the frame, so the plot is checked after one frame
        // runs.
        UnityEngine.Object.Destroy(board);
        Player.Frame();
        Assert.Empty(Plot.Instance.Lines);
        Assert.Empty(PlotVertices);
    }

    // The L0703 bodies under their switcher with L0703_Main, as the lab's scene holds them, its table loaded.
    static L0703_ObjController[] Bodies()
    {
        // Loading the table also starts the program and loads L0703, so the bodies are built in
        // that scene.
        LoadTable();
        GameObject root = new GameObject("Bodies");
        // The root stays inactive while the bodies get their fields, so their components and
        // L0703_Main start only once all is set.
        root.SetActive(false);
        L0703_ObjController[] bodies = new[] { "1_Plane", "2_Car" }.Select(name =>
        {
            GameObject go = Parts.Child(name, root.transform);
            L0703_ObjController body = go.AddComponent<L0703_ObjController>();
            // Speeds in metres per second: 300 for the plane and 20 for the car, as the later
            // assertions read them.
            body.speed = name == "1_Plane" ? 300f : 20f;
            body.IsReady = Parts.Child("IsReady", go.transform);
            body.MovingBackground = Parts.Child("Background", go.transform);
            body.HightLightPlane = Parts.Child("HighLight", go.transform);
            body.Left = new[] { Parts.Child("L", go.transform).AddComponent<ParticleSystem>() };
            body.Right = new[] { Parts.Child("R", go.transform).AddComponent<ParticleSystem>() };
            body.fire = new[] { Parts.Child("Fire", go.transform).AddComponent<ParticleEmitter>() };
            // turn_up lasts 0.5 s and fly loops; the race test expects turn_up at the start and
            // fly a second later.
            Parts.Clip(go, "turn_up", 0.5f);
            Parts.Clip(go, "fly")["fly"].wrapMode = WrapMode.Loop;
            return body;
        }).ToArray();
        root.AddComponent<L0703_Main>();
        root.SetActive(true);
        return bodies;
    }

    static List<L0703_Main.Measure> Results(int body)
    {
        // measurements is private, so reflection reads L0703_Main.instance's list of per-body
        // lists, and the index picks one body's measures.
        FieldInfo field = typeof(L0703_Main).GetField("measurements", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((List<List<L0703_Main.Measure>>)field.GetValue(L0703_Main.instance))[body];
    }

    static PlayMakerFSM RaceLogic()
    {
        // Wait takes START, UP or CLEAR. Start and Measure return to Running, while Up and Clear
        // return to Wait, so MEASURE is heard only while Running.
        return RunFsm("Logic", f =>
        {
            f.AddState("Wait").AddTransition("START", "Start").AddTransition("UP", "Up").AddTransition("CLEAR", "Clear");
            f.AddState("Start", new L0703_Actions { action = L0703_Actions.ActionList.StartMeasure }).AddTransition("FINISHED", "Running");
            f.AddState("Running").AddTransition("MEASURE", "Measure").AddTransition("UP", "Up");
            f.AddState("Measure", new L0703_Actions { action = L0703_Actions.ActionList.CreateMeasure }).AddTransition("FINISHED", "Running");
            f.AddState("Up", new L0703_Actions { action = L0703_Actions.ActionList.TimeIsUp }).AddTransition("FINISHED", "Wait");
            f.AddState("Clear", new L0703_Actions { action = L0703_Actions.ActionList.ClearCurrentMeasure }).AddTransition("FINISHED", "Wait");
        });
    }

    [Fact]
    public void TheBodyRacesDrawsItsLineAndStopsAfterThreeResults()
    {
        L0703_ObjController plane = Bodies()[0];
        PlayMakerFSM logic = RaceLogic();
        // The first body is highlighted before any start.
        Assert.True(plane.HightLightPlane.activeSelf);
        logic.SendEvent("START");
        Player.Frame();
        Assert.True(plane.MovingBackground.activeSelf);
        Assert.True(plane.fire[0].emit);
        Assert.True(plane.animation.IsPlaying("turn_up"));
        Parts.Seconds(1f);
        Assert.True(plane.animation.IsPlaying("fly"));
        // After one more second the line's second point has x ≈ 1.02, and its slope y/x is the
        // plane's 300 m/s. As the line's last point it maps to (1, 1).
        Vector2 end = Plot.Instance.Lines.Single().Coordinates[1];
        Assert.Equal(1.02f, end.x, 3);
        Assert.Equal(300f, end.y / end.x, 2);
        Parts.Near(new Vector3(1, 1, 0), (PlotVertices[2] + PlotVertices[3]) / 2);

        // Four measures half a second apart: the first three are kept at 1.52, 2.02 and 2.52 s and
        // the fourth is not, because three results complete the body.
        for (int i = 0; i < 4; i++)
        {
            Parts.Seconds(0.5f);
            logic.SendEvent("MEASURE");
        }
        Assert.Equal(new[] { 1.52f, 2.02f, 2.52f }, Results(0).Select(m => m.Time), new FloatNear());
        Assert.All(Results(0), m => Assert.Equal("1_Plane", m.Name));
        Assert.True(plane.Completed);
        Assert.False(plane.MovingBackground.activeSelf);
        Assert.False(plane.fire[0].emit);
        // A second after completion the ready mark shows and the animation has stopped.
        Parts.Seconds(1f);
        Assert.True(plane.IsReady.activeSelf);
        Assert.False(plane.animation.isPlaying);
    }

    // Time's up tops the results up to three: 10, 20 and 50 s for none, random times after one.
    [Fact]
    public void TimeIsUpTopsTheResultsUpToThreeAndClearingEmptiesThem()
    {
        L0703_ObjController plane = Bodies()[0];
        PlayMakerFSM logic = RaceLogic();
        logic.SendEvent("START");
        Parts.Seconds(0.5f);
        // One measure at 0.5 s; time's up then adds two random times between 5 and 50 s, making
        // three, and completes the body.
        logic.SendEvent("MEASURE");
        logic.SendEvent("UP");
        Assert.Equal(3, Results(0).Count);
        Assert.Equal(0.5f, Results(0)[0].Time, 2);
        Assert.All(Results(0).Skip(1), m => Assert.InRange(m.Time, 5f, 50f));
        Assert.True(plane.Completed);

        // Clearing empties the results and resets the completed flag, so the next time's up starts
        // again from no results.
        logic.SendEvent("CLEAR");
        Assert.Empty(Results(0));
        Assert.False(plane.Completed);
        logic.SendEvent("UP");
        Assert.Equal(new[] { 10f, 20f, 50f }, Results(0).Select(m => m.Time));
    }

    // The results of the bodies in the order they were raced are the right values of three rows a body
    // (the car's 10, 20 and 50 s at 20 m/s, then the plane's 1.2 s at 300 m/s and two random times);
    // a cleared body's rows are empty again. The bodies are named as the table's list names them.
    [Fact]
    public void TheRaceResultsAreWhatTheL0703TableChecksAndTheBadgeLeavesWithTheLab()
    {
        L0703_ObjController[] bodies = Bodies();
        // Naming the bodies after the list's values lets each body's rows show its name.
        bodies[0].name = "самолёт";
        bodies[1].name = "автомобиль";
        ObjectSwitcher switcher = bodies[0].transform.parent.GetComponent<ObjectSwitcher>();
        Table table = TableNotificator.Table;
        PlayMakerFSM logic = RaceLogic();
        Assert.False(Notificator.activeInHierarchy);
        // The first switch moves from the plane to the car, whose time's up with no measures gives
        // 10, 20 and 50 s. The second brings the plane back; it is measured once at 1.2 s before
        // time's up.
        switcher.ActivateNext();
        logic.SendEvent("UP");
        switcher.ActivateNext();
        logic.SendEvent("START");
        Parts.Seconds(1.2f);
        logic.SendEvent("MEASURE");
        logic.SendEvent("UP");
        Assert.Equal("18", WrongCount); // six rows of three cells

        // Row 4 is the plane's first row: 360 = 300 × 1.2 is right and 1.4 is wrong, so the count
        // drops by one to 17.
        TypeInto(Cell(table, 4, 1), "\b360");
        TypeInto(Cell(table, 4, 2), "\b1.4");
        Assert.Equal(RightBack, Cell(table, 4, 1).back.color);
        Assert.Equal(WrongBack, Cell(table, 4, 2).back.color);
        Assert.Equal("17", WrongCount);
        Click(NotificatorPath);
        // Cells 4..17 in row-major order with four columns (c / 4 is the row, c % 4 the column).
        // Rows 1 to 3 are the car's distances 200, 400 and 1000 m, that is 20 m/s × 10, 20 and 50
        // s, each row ending with the speed 20; row 4 starts with the plane.
        Assert.Equal(new[] { "автомобиль", "200", "10", "20", "автомобиль", "400", "20", "20", "автомобиль", "1000", "50", "20", "самолёт", "360" },
            Enumerable.Range(4, 14).Select(c => Cell(table, c / 4, c % 4).GetValue()));
        // Filling replaces the wrong 1.4 with the measured 1.2, compared as a float.
        Assert.Equal(1.2f, float.Parse(Cell(table, 4, 2).GetValue(), CultureInfo.InvariantCulture), 3);

        // Clearing the current body, the plane, empties its three rows, leaving the 9 wrong cells
        // counted there.
        logic.SendEvent("CLEAR");
        Assert.Equal("9", WrongCount);
        // Escape asks whether to leave the lab; answering "Да" returns to MainScene, where the
        // notificator is expected hidden.
        Parts.Key(KeyCode.Escape);
        Click("Да");
        WaitForLevel("MainScene");
        Assert.False(Notificator.activeInHierarchy);
    }

    /// <summary>
    /// Compares floats within 0.001 for the measured times.
    /// </summary>
    class FloatNear : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-3f; }
        /// <summary>
        /// The same hash for every value, so near values are never kept apart by their hashes.
        /// </summary>
        public int GetHashCode(float f) { return 0; }
    }
}
