// The start: does the Unity player's part and no more. It points the stand-in at the Resources,
// creates the object the first scene holds, runs frames, and reads the user's input as lines:
//   key <Key>[+<Key>...]   press the keys together for a frame, then release them (e.g. key LeftShift+S)
//   click <path>           click the visible object at that path (e.g. click GUI/RootPanel/Menu), or
//                          the button that shows that text (e.g. click 7 класс)
//   type <text>            type the text into the selected input
//   frames <n>             run n frames
//   quit
// A key, a click or the typing takes two frames: the one it comes in and the one after it, in which
// what it made (the buttons of a new list) becomes clickable.
// After each line it prints what the screen shows: the visible labels and text meshes, in order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

static class Start
{
    static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Resources.Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        // The scenes the build holds, in build order: those of the scene list the menu reads.
        Application.scenesInBuild = Resources.Load<GameObject>("ReadSceneNames").GetComponent<ReadSceneNames>().debugInfo
            .OrderBy(scene => scene.Num).Select(scene => scene.Name).ToList();
        // The first scene, MainScene, holds the object that brings up the GUI, and its state machine
        // shows the main menu (again when a work goes back to MainScene). Scenes are not written, so
        // the start makes these objects when the scene loads; a work's scene loads empty.
        Application.LevelLoaded += name =>
        {
            if (name != "MainScene") return;
            new GameObject("InitGUIPrefab").AddComponent<InitGUIPrefab>();
            PlayMakerFSM logic = new GameObject("MainSceneLogic").AddComponent<PlayMakerFSM>();
            logic.Fsm.AddState("ShowMainMenu", new MainMenuActions { choicedOptions = new[] { "Visible" }, visible = new FsmBool { Value = true } });
        };
        Application.LoadLevel(0);
        Player.Frames(3);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit" && !Application.isQuitting)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string argument = parts.Length > 1 ? parts[1] : "";
            switch (parts[0])
            {
                case "key":
                    KeyCode[] keys = argument.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
                    foreach (KeyCode key in keys) Input.PressKey(key);
                    Player.Frame();
                    foreach (KeyCode key in keys) Input.ReleaseKey(key);
                    Player.Frame();
                    break;
                case "click":
                    GameObject target = Clickable(argument);
                    if (target == null || !UICamera.Click(target)) Console.WriteLine("! nothing to click at " + argument);
                    Player.Frames(2);
                    break;
                case "type":
                    Input.inputString = argument;
                    Player.Frames(2);
                    break;
                case "frames":
                    Player.Frames(int.Parse(argument));
                    break;
                case "":
                    continue;
                default:
                    Console.WriteLine("! key, click, type, frames or quit");
                    continue;
            }
            Show();
        }
    }

    // The object at that path, or the nearest object with a collider at or above the visible label
    // that shows that text (where NGUI's click would land).
    static GameObject Clickable(string argument)
    {
        GameObject target = GameObject.Find(argument);
        if (target != null) return target;
        UILabel label = Player.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<UILabel>())
            .FirstOrDefault(l => l.isVisible && l.text == argument);
        for (Transform t = label == null ? null : label.transform; t != null; t = t.parent)
            if (t.GetComponent<Collider>() != null) return t.gameObject;
        return null;
    }

    static void Show()
    {
        Console.WriteLine("--- " + Application.loadedLevelName);
        foreach (GameObject go in Player.AllObjects().Where(g => g.activeInHierarchy))
        {
            foreach (UILabel label in go.GetComponents<UILabel>())
                if (label.isVisible && !string.IsNullOrEmpty(label.text)) Console.WriteLine(label.text);
            foreach (TextMesh mesh in go.GetComponents<TextMesh>())
                if (!string.IsNullOrEmpty(mesh.text) && (mesh.renderer == null || mesh.renderer.enabled)) Console.WriteLine(mesh.text);
        }
    }
}
