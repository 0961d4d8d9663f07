using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class CircuitTests : SceneTest, IDisposable
{
    readonly List<KeyValuePair<LogType, string>> log = new List<KeyValuePair<LogType, string>>();

    public CircuitTests()
    {
        // The palette's clone counts live in a static, as after a fresh start of the program.
        typeof(ElecticComponent).GetField("cloneMan", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Application.RegisterLogCallback((text, stack, type) => log.Add(new KeyValuePair<LogType, string>(type, text)));
    }

    void IDisposable.Dispose()
    {
        Application.RegisterLogCallback(null);
        Dispose();
    }

    [Fact]
    public void LibTestReducesItsNetworkToOneSerialLineOfParallels()
    {
        new GameObject("LibTest").AddComponent<LibTest>();
        Player.Frame();

        string result = log.Last().Value;
        int b = int.Parse(Regex.Match(result, @"^SERIAL (\d+)-").Groups[1].Value);
        Func<int, int, string> line = (from, to) => "LINE " + (b + from) + "-" + (b + to);
        Func<int, int, int, string> serial = (from, via, to) =>
            "SERIAL " + (b + from) + "-" + (b + to) + " (" + line(from, via) + ", " + line(via, to) + ")";
        string expected = "SERIAL " + b + "-" + b + " (" + line(0, 1)
            + ", PARALLEL " + (b + 1) + "-" + (b + 4) + " [" + serial(1, 2, 4) + " | " + serial(1, 3, 4) + "]"
            + ", PARALLEL " + (b + 4) + "-" + (b + 7) + " [" + serial(4, 6, 7) + " | " + serial(4, 5, 7) + "]"
            + ", " + line(7, 0) + ")";
        Assert.Equal(expected, result);
        Assert.Equal(10, log.TakeWhile(l => !l.Value.StartsWith("---")).Count());
    }
}
