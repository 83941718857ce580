// Starts each test on a fresh engine: saved prefs in a temporary folder, the game opened from Boot by the
// host, and the output captured.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest(bool boot = true)
    {
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", Path.Combine(Path.GetTempPath(), "dig-game-tests-" + Environment.ProcessId));
        Simulation.Reset();
        PlayerPrefs.DeleteAll();
        // A new process starts with an empty buffer.
        ((System.Collections.IDictionary)typeof(BufferManager).GetField("buffer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        Console.SetOut(output);
        if (boot) Host.Start();
    }

    /// <summary>Everything printed since the test began.</summary>
    protected string Output { get { return output.ToString(); } }

    protected void Run(params string[] commands)
    {
        foreach (var c in commands) Host.Execute(c);
    }

    /// <summary>Simulates a restart: the engine is cleared and prefs are read back from their file.</summary>
    protected void Restart() { Simulation.Reset(); }

    public void Dispose() { Console.SetOut(console); }
}
