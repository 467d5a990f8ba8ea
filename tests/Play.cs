using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the host, as a player types commands, and reads what it shows.</summary>
static class Play
{
    public static StringWriter Out;
    public static Preferences Prefs => Preferences.Instance;

    public static void Start(bool amazon = false)
    {
        Console.SetOut(Out = new StringWriter());
        Host.Start(amazon);
    }

    /// <summary>Runs the commands; no script may throw on the way.</summary>
    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Host.Exec(command);
        Assert.Empty(Loop.Errors);
    }

    public static GameObject Obj(string name) => Host.Find(name);
    public static T Get<T>(string name) => Obj(name).GetComponent<T>();
    public static bool Active(string name) => Obj(name).activeSelf;
    public static Vector3 At(string name) => Obj(name).transform.position;

    public static void Near(float x, float y, float z, Vector3 actual)
    {
        Assert.Equal(x, actual.x, 2);
        Assert.Equal(y, actual.y, 2);
        Assert.Equal(z, actual.z, 2);
    }

    /// <summary>A round at the given level of city 1, loaded from the menu, with the story closed.</summary>
    public static void Round(int level = 1)
    {
        Start();
        Prefs.Level = level;
        Do("load GamePlay", "click btnCloseStory", "wait 0.2");
    }
}
