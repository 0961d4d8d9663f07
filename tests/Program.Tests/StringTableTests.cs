/*
 * Checks the localized string table through its users: LoadStringsFromXML fills the FSM strings
 * whose names are string ids, LocalizationTest logs each value, and the radiation demo shows the
 * material name for each stage's id. The last test points Resources at a temporary folder, saves a
 * new table over the loaded one, reloads it and checks ids by lookup, then resets the root and
 * deletes the folder in a finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class StringTableTests : SceneTest
{
    [Fact]
    public void LoadStringsFromXmlFillsTheFsmStringsNamedByKeysAndLocalizationTestLogsThem()
    {
        var logged = new List<string>();
        // Logs are caught only around the FSM's first frame, in which LocalizationTest also runs.
        Application.RegisterLogCallback((text, trace, type) => logged.Add(text));
        new GameObject("Test").AddComponent<LocalizationTest>();
        PlayMakerFSM fsm = RunFsm("logic", f =>
        {
            f.Variables.AddVariable(new FsmString("HINT_FILL_TABLE"));
            // This name is not a string id, so the load must leave its value alone.
            f.Variables.AddVariable(new FsmString("caption") { Value = "keep" });
            f.AddState("Load", new LoadStringsFromXML()).AddTransition("FINISHED", "Done");
            f.AddState("Done");
        });
        Application.RegisterLogCallback(null);

        Assert.Equal("Done", fsm.ActiveStateName);
        Assert.Equal("Заполните таблицу", fsm.FsmVariables.GetFsmString("HINT_FILL_TABLE").Value);
        Assert.Equal("keep", fsm.FsmVariables.GetFsmString("caption").Value);
        Assert.Contains("String value = Свинец", logged);
        // LocalizationTest logs one line per id in the table.
        Assert.Equal(StringInitializator.instance.GetStringsKeys().Length, logged.Count(l => l.StartsWith("String value = ")));
    }

    [Fact]
    public void TheRadiationDemoShowsTheMaterialNamesOfItsIds()
    {
        // Four materials, one for each material field of the demo.
        Material[] mats = Enumerable.Range(0, 4).Select(i => new Material(Shader.Find("Diffuse"))).ToArray();
        Demo_09_17_logic demo = new GameObject("D0917").AddComponent<Demo_09_17_logic>();
        demo.materialInBoxID = Enumerable.Range(0, 4).Select(i => "DEMO_09_17_MATERIAL_" + i).ToArray();
        demo.output = new GameObject("Output").AddComponent<TextMesh>();
        demo.inDemoTexture = Enumerable.Range(0, 4).Select(i => new Texture2D(1, 1)).ToArray();
        (demo.lighting, demo.deskLight, demo.lightMaterial, demo.lightInMtl) = (mats[0], mats[1], mats[2], mats[3]);
        Player.Frame();
        // The first frame shows the first id's name, StartScene moves to the next, and two
        // NextStage calls reach the fourth.
        Assert.Equal("Воздух", demo.output.text);
        demo.StartScene();
        Assert.Equal("Бумага", demo.output.text);
        demo.NextStage();
        demo.NextStage();
        Assert.Equal("Свинец", demo.output.text);
    }

    [Fact]
    public void SavedStringsAreWhatReloadReadsAndAnUnknownIdGivesNull()
    {
        string root = Path.Combine(Path.GetTempPath(), "ProgramStrings-" + Guid.NewGuid().ToString("N"));
        string folder = Path.Combine(root, "XML/Localization/RUSSIAN");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "STRINGS.xml"), "<Strings><String><Id>A</Id><Value>1</Value></String></Strings>");
        // The table is first read from this folder's RUSSIAN STRINGS.xml, which holds only id A.
        Resources.Root = root;
        try
        {
            StringInitializator table = StringInitializator.instance;
            Assert.Equal(new[] { "A" }, table.GetStringsKeys());
            table.SaveToXml(new List<LabInitializatorData.String>
            {
                new LabInitializatorData.String { Id = "B", Value = "два" },
                new LabInitializatorData.String { Id = "C", Value = "три" }
            }, Path.Combine(folder, "STRINGS.xml"));
            Resources.Root = root;
            table.Reload();
            Assert.Equal(new[] { "B", "C" }, table.GetStringsKeys());
            Assert.Equal("три", table.GetStringById("C").Value);
            // After the reload the file holds only B and C, so asking for A gives null.
            Assert.Null(table.GetStringById("A"));
        }
        finally
        {
            // The root is reset before the folder is deleted, whatever the asserts did.
            Resources.Root = null;
            Directory.Delete(root, true);
        }
    }
}
