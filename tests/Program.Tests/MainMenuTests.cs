// The start, the GUI shell and the main menu, run as the start runs them: the scene list
// from ReadSceneNames is what the build holds, MainScene holds InitGUIPrefab and a state machine that
// shows the main menu, a work's scene loads empty. Works are told by their labels, which a debug
// build starts with the scene's name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a fresh instance, so the constructor and Dispose put a debug build around every
/// test; in a debug build each work's label starts with its scene name and a space, and Works and
/// Work read the scene from that prefix.
/// </summary>
public class MainMenuTests : SceneTest, IDisposable
{
    /// <summary>
    /// Set before StartProgram in every test, so the menu's labels are built with the scene prefix
    /// from the start.
    /// </summary>
    public MainMenuTests()
    {
        Debug.isDebugBuild = true;
    }

    /// <summary>
    /// The class lists IDisposable itself, so the interface call made after each test reaches this
    /// method rather than the base one; it clears the flag first and then runs the base teardown.
    /// </summary>
    public new void Dispose()
    {
        // Cleared so the debug labels don't carry over into tests of other classes that share the
        // static flag.
        Debug.isDebugBuild = false;
        base.Dispose();
    }

    /// <summary>
    /// Only visible labels with text count, so hidden rows and empty placeholders drop out.
    /// GameObject.Find gives null for a path that isn't there, and the chained
    /// GetComponentsInChildren then throws.
    /// </summary>
    static IEnumerable<UILabel> Labels(string under = "GUI")
    {
        return GameObject.Find(under).GetComponentsInChildren<UILabel>().Where(l => l.isVisible && l.text != "");
    }

    /// <summary>
    /// The texts come in the order GetComponentsInChildren returns the labels, and the tests
    /// compare lists in that order.
    /// </summary>
    static string[] Shown(string under) { return Labels(under).Select(l => l.text).ToArray(); }

    // The scenes of the works listed, in order.
    static string[] Works() { return Shown("GUI/RootPanel/MainMenu/Works").Select(text => text.Split(' ')[0]).ToArray(); }

    /// <summary>
    /// The trailing space keeps a scene name that is a prefix of a longer one from matching both;
    /// Single throws when the work isn't listed, which is why hidden works must not be looked up.
    /// </summary>
    static UILabel Work(string scene) { return Labels("GUI/RootPanel/MainMenu/Works").Single(l => l.text.StartsWith(scene + " ")); }


    [Fact]
    public void TheStartBringsUpOneGuiWithTheSavedSettingsTheMainMenuAndTheVersion()
    {
        // False is saved and true is then set only in memory, so the later assert of false proves
        // the start reloads the saved settings instead of keeping the in-memory value.
        BaseSettings<InterfaceSettings>.Instance.ShowDemoControls.Value = false;
        BaseSettings<InterfaceSettings>.Instance.Save();
        BaseSettings<InterfaceSettings>.Instance.ShowDemoControls.Value = true;

        GUIManager gui = StartProgram();

        // Exactly one GUIManager exists once the start has run, and it is the one StartProgram
        // returned.
        Assert.Same(gui, UnityEngine.Object.FindObjectsOfType<GUIManager>().Single());
        Assert.NotNull(GameObject.Find("SceneCamera"));
        Assert.False(gui.HelpDialog.Visible);
        Assert.False(BaseSettings<InterfaceSettings>.Instance.ShowDemoControls.Value);
        Assert.True(gui.MainMenu.IsVisible());
        Assert.Equal(new[] { "Механические явления", "Тепловые явления", "Электромагнитные явления", "Световые явления", "Строение атома и атомного ядра" },
            Shown("GUI/RootPanel/MainMenu/Sections"));
        Assert.Equal("Увлекательная реальность. ver: 0.2.234 © ООО \"Примертех\". 2013-2014 г.",
            GameObject.Find("GUI/RootPanel/MainMenu/Revision").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ASecondGuiIsDestroyedAndTheFirstStaysTheInstance()
    {
        GUIManager gui = StartProgram();

        // A second GUI prefab is made after start; one frame lets its start-up run, after which it
        // is gone and the first keeps the Instance.
        UnityEngine.Object.Instantiate(Resources.Load("GUI"));
        Player.Frame();

        Assert.Same(gui, GUIManager.Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GUIManager>());
    }

    [Fact]
    public void TheMenuOpensOnTheFirstSectionWithItsWorksByNumber()
    {
        StartProgram();

        Assert.Equal("Механические явления", Shown("GUI/RootPanel/MainMenu/SectionName").Single());
        // Labs (L…) come before the demonstrations, each group in scene-number order.
        Assert.Equal(new[] { "L0703", "L0705", "L0706", "L07_07", "L07_08", "L0708", "L0710", "L0711", "L0712", "L0714", "L0912",
            "D0717", "D0903", "Demo_09_07", "Demo_09_09" }, Works());
    }

    [Theory]
    [InlineData("Электромагнитные явления", "L0805 L0809 L0905")]
    [InlineData("Тепловые явления|Демонстрации|GUI/RootPanel/MainMenu/NewClassChoicer|7 класс", "Demo_07_19 Demo_07_AC")]
    [InlineData("GUI/RootPanel/MainMenu/NewClassChoicer|9 класс|Лабораторные", "L0912")]
    [InlineData("Строение атома и атомного ядра|Лабораторные|Демонстрации", "Demo_07_Rezerf Demo_09_17 Demo_09_18")]
    [InlineData("GUI/RootPanel/MainMenu/NewClassChoicer|8 класс|GUI/RootPanel/MainMenu/NewClassChoicer|Все классы|Демонстрации|Все", "L0703 L0705 L0706 L07_07 L07_08 L0708 L0710 L0711 L0712 L0714 L0912 D0717 D0903 Demo_09_07 Demo_09_09")]
    public void SectionTypeAndClassFilterTheWorks(string clicks, string works)
    {
        StartProgram();

        // Each '|'-separated piece is either a label's text or a GUI object path, clicked in turn;
        // in the second row the section, the type and then the class chooser and "7 класс" narrow
        // the list to two demos.
        foreach (string click in clicks.Split('|')) Click(click);

        Assert.Equal(works.Split(' '), Works());
    }

    [Fact]
    public void SearchOfThreeLettersListsMatchingWorksOfEverySectionUntilItIsCleared()
    {
        GUIManager gui = StartProgram();
        Click("Тепловые явления");
        Click("Демонстрации");
        // The search field is clicked first so the typed characters go into it.
        Click("GUI/RootPanel/MainMenu/Search");

        string[] demos = Works();
        // Two letters leave the section's list untouched; only the third character starts the
        // search.
        Type("РЫ");
        Assert.Equal(demos, Works());
        Type("ч");
        // The search results take the first place among the sections, match works from every
        // section, and the Labs type button is disabled while they show.
        Assert.Equal("Результаты поиска", Shown("GUI/RootPanel/MainMenu/Sections").First());
        Assert.Equal(new[] { "L0711", "L0712" }, Works());
        Assert.False(GameObject.Find("GUI/RootPanel/MainMenu/TypeChoicer/Labs").GetComponent<BoxCollider>().enabled);

        // A backspace leaves two letters, which drops the search and brings back the section, its
        // list and the Labs button as they were.
        Type("\b");
        Assert.DoesNotContain("Результаты поиска", Shown("GUI/RootPanel/MainMenu/Sections"));
        Assert.Equal("Тепловые явления", Shown("GUI/RootPanel/MainMenu/SectionName").Single());
        Assert.Equal(demos, Works());
        Assert.True(GameObject.Find("GUI/RootPanel/MainMenu/TypeChoicer/Labs").GetComponent<BoxCollider>().enabled);
    }

    [Theory]
    [InlineData(true, "L0805 L0905 L0809")]
    [InlineData(false, "L0805 L0905")]
    public void WorksWhoseSceneIsNotBuiltAreGreyedLastOrHidden(bool showNotBuilt, string works)
    {
        // The flag is set on the prefab asset so the GUI that StartProgram makes from it reads it;
        // it is set back to true in the finally block.
        GUIManager prefab = Resources.Load<GameObject>("GUI").GetComponent<GUIManager>();
        prefab.ShowScenesAreNotInBuild = showNotBuilt;
        // A scene list of the test's own, without L0809.
        Dictionary<string, int> scenes = ReadSceneNames.Instance.Scenes;
        // The index is kept so L0809 can be put back into the shared scene dictionary afterwards.
        int l0809 = scenes["L0809"];
        scenes.Remove("L0809");
        try
        {
            StartProgram();
            // Removed from the built scenes only after the start, so the menu has already listed
            // L0809 and a click on it cannot load it.
            Application.scenesInBuild.Remove("L0809");
        }
        finally
        {
            prefab.ShowScenesAreNotInBuild = true;
            // Restored before the asserts, even if StartProgram throws; the started GUI has
            // already read the list without L0809.
            scenes.Add("L0809", l0809);
        }

        Click("Электромагнитные явления");

        Assert.Equal(works.Split(' '), Works());
        // Built works are black; an unbuilt one is grey and moves to the end (normally L0805 L0809
        // L0905).
        Assert.Equal(Color.black, Work("L0905").color);
        // With the flag off, L0809 isn't listed at all, so Work would throw on it.
        if (!showNotBuilt) return;
        Assert.Equal(Color.grey, Work("L0809").color);
        // Clicking the grey work loads nothing: after six frames MainScene is still loaded and the
        // loader is idle.
        Click(Work("L0809").text);
        Player.Frames(6);
        Assert.Equal("MainScene", Application.loadedLevelName);
        Assert.False(GUIManager.Instance.SceneLoaderGui.IsLoading);
    }

    [Fact]
    public void TheOerstedAndOpticsWorksOpenFromTheMenu()
    {
        StartProgram();
        Click("Электромагнитные явления");
        Click(Work("L0809").text);
        WaitForLevel("L0809");

        Click("GUI/RootPanel/Menu");
        Click("Главное меню");
        WaitForLevel("MainScene");
        Click("Световые явления");
        Click(Work("L0811").text);
        WaitForLevel("L0811");
    }

    // The settings window opens from the message's button.
    [Fact]
    public void WithoutACameraTheMenuGivesWayToAMessageWithTheSettingsButton()
    {
        // Set after the start so the menu has already opened; the missing camera takes effect when
        // the menu is closed.
        GUIManager gui = StartProgram();
        ARManager.IsCameraReadeable = false;

        Click("GUI/RootPanel/MainMenu/CloseButton");

        Assert.False(gui.MainMenu.IsVisible());
        Assert.Equal(new[] { "Камера не обнаружена", "Настройки" }, Shown("GUI/RootPanel/InfoMessage"));
        // The settings button hides the message and opens the settings panel.
        Click("Настройки");
        Assert.True(gui.SettingsPanel.Visible);
        Assert.False(gui.InfoMessage.IsVisible());
    }

    [Fact]
    public void AClickOnAWorkShowsTheLoadingScreenThenLoadsItsSceneForAResetGui()
    {
        GUIManager gui = StartProgram();
        var loaded = new List<string>();
        gui.onLevelWasLoaded += name => loaded.Add(name);

        // The loading screen shows 0% right after the click and 25% one frame later; once the
        // scene is in, onLevelWasLoaded has fired once with its name and the loader label is
        // empty.
        Click(Work("L0710").text);

        Assert.Equal("Загрузка... 0%", Shown("GUI/RootPanel/SceneLoader").Single());
        Player.Frame();
        Assert.Equal("Загрузка... 25%", Shown("GUI/RootPanel/SceneLoader").Single());
        WaitForLevel("L0710");
        Assert.Equal(new[] { "L0710" }, loaded);
        Assert.False(gui.MainMenu.IsVisible());
        Assert.Empty(Shown("GUI/RootPanel/SceneLoader"));
    }

    [Fact]
    public void ALevelLoadedByLoaderActionsPutsEveryWidgetBackForTheNewScene()
    {
        GUIManager gui = StartProgram();
        // Every widget is made visible and the header given text so the test can check that
        // loading the scene puts them all back.
        gui.Header.SetVisible(true);
        gui.Header.SetText(Header.Label.TOP, "Опыт");
        gui.MeasureButton.SetVisible(true);
        gui.Timer.SetVisible(true);
        gui.StartButton.SetVisible(true);
        gui.DemoButtons.Visible = true;

        // RunFsm builds a "Logic" state machine whose one state runs LoaderActions, choosing its
        // LoadScene option for L0703.
        RunFsm("Logic", f => f.AddState("Load", new LoaderActions { choicedOptions = new[] { "LoadScene" }, SceneToLoad = new FsmString { Value = "L0703" } }));
        WaitForLevel("L0703");

        // After the load only the "Меню" label is visible under the GUI, the widgets are inactive
        // and the header text is empty.
        Assert.Equal(new[] { "Меню" }, Shown("GUI"));
        Assert.All(new MonoBehaviour[] { gui.MainMenu, gui.Header, gui.MeasureButton, gui.Timer, gui.StartButton, gui.DemoButtons },
            widget => Assert.False(widget.gameObject.activeSelf));
        Assert.Equal("", gui.Header.UpLabel.text);
    }

    [Fact]
    public void ALoaderActionsStateNamingAnUnknownSceneLeavesTheCurrentOneLoaded()
    {
        GUIManager gui = StartProgram();

        // An unknown scene name leaves MainScene (index 0) loaded, the loader idle and the main
        // menu showing after six frames.
        RunFsm("Logic", f => f.AddState("Load", new LoaderActions { choicedOptions = new[] { "LoadScene" }, SceneToLoad = new FsmString { Value = "Nowhere" } }));
        Player.Frames(6);

        Assert.Equal(("MainScene", 0), (Application.loadedLevelName, Application.loadedLevel));
        Assert.False(gui.SceneLoaderGui.IsLoading);
        Assert.True(gui.MainMenu.IsVisible());
    }

    [Fact]
    public void TheInSceneMenuGoesBackToTheMainSceneAndQuits()
    {
        GUIManager gui = StartProgram();
        gui.SceneLoaderGui.LoadLevel("L0706");
        WaitForLevel("L0706");

        Click("GUI/RootPanel/Menu");
        Assert.Equal(new[] { "Главное меню", "Задания", "Настройки", "Выход" }, Shown("GUI/RootPanel/Menu/ButtonsList"));
        Click("Главное меню");
        WaitForLevel("MainScene");
        Assert.True(gui.MainMenu.IsVisible());
        // Back in MainScene the in-scene menu's list has closed.
        Assert.Null(GameObject.Find("GUI/RootPanel/Menu/ButtonsList"));

        Click("GUI/RootPanel/Menu");
        // Opened again in MainScene, the menu disables its first button's collider, since the main
        // menu is already showing.
        Assert.False(GameObject.Find("GUI/RootPanel/Menu/ButtonsList/0_back").GetComponent<BoxCollider>().enabled);
        Click("Выход");
        Assert.True(Application.isQuitting);
    }

    /// <summary>
    /// After the last demo of a section the next button wraps to that section's first: Demo_09_09
    /// goes to D0717, Demo_09_18 to Demo_07_Rezerf.
    /// </summary>
    [Theory]
    [InlineData("D0717", "D0903")]
    [InlineData("Demo_09_09", "D0717")]
    [InlineData("Demo_09_18", "Demo_07_Rezerf")]
    public void TheDemoBarsNextButtonLoadsTheNextDemoOfTheSectionAfterTheLastTheFirst(string scene, string next)
    {
        GUIManager gui = StartProgram();
        gui.SceneLoaderGui.LoadLevel(scene);
        WaitForLevel(scene);

        // The bar is shown and given one frame to lay out its buttons before "Следующий" is
        // clicked.
        gui.DemoButtons.Visible = true;
        Player.Frame();
        Click("Следующий");

        WaitForLevel(next);
    }

    [Fact]
    public void TheDemoBarShowsReplayAndNextWhichReloadAndShowsNoNextOutsideTheMenusWorks()
    {
        GUIManager gui = StartProgram();
        gui.DemoButtons.Visible = true;
        Player.Frame();
        // In MainScene, which isn't a menu work, the bar has only the replay button.
        Assert.Equal(new[] { "Перезагрузить" }, Shown("GUI/RootPanel/DemoButtons"));

        gui.SceneLoaderGui.LoadLevel("D0717");
        WaitForLevel("D0717");
        gui.DemoButtons.Visible = true;
        Player.Frame();
        Assert.Equal(new[] { "Перезагрузить", "Следующий" }, Shown("GUI/RootPanel/DemoButtons"));

        var loaded = new List<string>();
        gui.onLevelWasLoaded += name => loaded.Add(name);
        // Replay reloads the same scene, fires onLevelWasLoaded once with its name and leaves the
        // bar hidden.
        Click("Перезагрузить");
        WaitForLevel("D0717");
        Assert.Equal(new[] { "D0717" }, loaded);
        Assert.False(gui.DemoButtons.Visible);
    }
}
