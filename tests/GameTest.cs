using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh through the host, as a person would, and reads what it printed.
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        Program.Start(1080, 1920);
    }

    protected string Run(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines)
            Program.Run(line);
        return output.ToString().Substring(from);
    }

    protected static T Get<T>(string name) => Program.Find(name).GetComponent<T>();

    protected static GameObject[] All(string name) => Engine.Objects.Where(g => g.name == name).ToArray();

    // Runs frames until the condition holds, for at most a minute of game time.
    protected static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1800 && !done(); i++)
            Engine.Frame(Program.FrameTime);
        Assert.True(done());
    }

    protected void Play() => Run("wait 4.5", "click GameCanvasControl OnTapToPlayButtonPressed");
}
