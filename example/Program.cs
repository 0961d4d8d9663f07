// The start: does the Unity player's part and no more. It points the stand-in at the Resources,
// creates the object the first scene holds, runs frames, and reads the user's input as lines:
//   key <Key>[+<Key>...]   press the keys together for a frame, then release them (e.g. key LeftShift+S)
//   click <path>           click the visible object at that path (e.g. click GUI/RootPanel/Menu)
//   type <text>            type the text into the selected input
//   frames <n>             run n frames
//   quit
// After each line it prints what the screen shows: the visible labels and text meshes, in order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

static class Start
{
    static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Resources.Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        Player.Frames(2);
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
                    GameObject target = GameObject.Find(argument);
                    if (target == null || !UICamera.Click(target)) Console.WriteLine("! nothing to click at " + argument);
                    Player.Frame();
                    break;
                case "type":
                    Input.inputString = argument;
                    Player.Frame();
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
