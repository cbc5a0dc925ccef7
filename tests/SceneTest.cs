/*
 * Gives test classes a common setup and helpers: each instance captures console output, resets
 * shared engine state, then drives the game by text commands and looks up objects by name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as the example does: a clear world, the scenes registered, "MainMenu" run for 0.1 s.</summary>
public abstract class SceneTest
{
    readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        // Console output is process-wide, so tests running in parallel would mix their captured
        // text.
        Console.SetOut(output);
        Engine.Clear();
        Advertisement.Result = ShowResult.Finished;
        Scenes.Boot();
        Do("wait 0.1");
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    protected static GameObject Find(string name) => Engine.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static bool Shown(string name) => Find(name).activeInHierarchy;
    /// <summary>
    /// Counts only whole lines that exactly equal the text, so a line printed twice gives 2.
    /// </summary>
    protected int Printed(string line) => output.ToString().Split(Environment.NewLine).Count(l => l == line);
}
