using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the game from the start, as the program does, in a data folder of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA", Data);
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
        Start();
    }

    protected void Start()
    {
        Engine.Reset();
        Scene.Build();
        Engine.Step(Engine.FrameTime);
    }

    /// <summary>Quits (the game saves) and starts again in the same data folder.</summary>
    protected void Restart()
    {
        Engine.Quit();
        Start();
    }

    /// <summary>Runs a command as typed; a click must find its button on screen.</summary>
    protected static string Run(string command)
    {
        string output = Program.Run(command);
        Assert.DoesNotContain("no button", output);
        return output;
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>A point as the host's tap and drag commands take it.</summary>
    protected static string P(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", v.x, v.y);

    protected static bool Caution(int n)
    {
        var popUp = Find<PopUpManager>();
        return popUp._cautionPopUpAni.gameObject.activeSelf && popUp._cautionText[n].activeSelf;
    }

    /// <summary>A job that throws inside the frame loop (Unity would log it and go on) fails its test.</summary>
    public void Dispose()
    {
        var thrown = Engine.Exceptions.ToArray();
        Engine.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { }
        Assert.Empty(thrown);
    }
}
