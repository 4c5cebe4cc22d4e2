using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The tests share the player's static state (PlayerPrefs, Time, the scene): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new run of the player, with the player's log kept in log.
/// </summary>
public abstract class Stage
{
    protected StringWriter log = new StringWriter();

    protected Stage()
    {
        Host.Reset();
        Console.SetError(log);
        // A new run of the game starts with no persistent ids taken.
        ((List<string>)typeof(KeepPersistant).GetField("ids", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }

    protected static T Add<T>(string name = "Object") where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Frames at the player's pace until done, so that the game's own threads get their turn.
    /// </summary>
    protected static void Until(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++) {
            Host.Frame();
            Thread.Sleep(5);
        }
        Assert.True(done());
    }
}
