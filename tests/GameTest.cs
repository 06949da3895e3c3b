// The base of every test: the engine stand-in is one static world, so tests run one at a time and each starts
// from an empty world with its own PlayerPrefs folder and the game's prefabs registered.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset(dataPath);
        TerminalScene.RegisterPrefabs();
    }

    public void Dispose()
    {
        // A script that threw or logged an error during the job fails the test, even when the job went on.
        string[] errors = Host.Errors.ToArray();
        Host.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        Assert.Empty(errors);
    }

    /// <summary>A scene object; see TerminalScene.Obj.</summary>
    protected static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        return TerminalScene.Obj(name, parent, components);
    }

    /// <summary>A scene object holding one component, which is returned.</summary>
    public static T Add<T>(string name, Component parent) where T : Component
    {
        return Obj(name, parent ? parent.transform : null, typeof(T)).GetComponent<T>();
    }

    /// <summary>An audio source with its clip that does not play on awake.</summary>
    public static AudioSource Sound(string name, Transform parent, bool loop = false)
    {
        var s = Add<AudioSource>(name, parent);
        s.playOnAwake = false;
        s.loop = loop;
        s.clip = Resources.Load<AudioClip>(name);
        return s;
    }

    /// <summary>The analytics records written so far, after the queued ones are written.</summary>
    protected static string Analytics()
    {
        DBManager.sendData();
        return File.Exists(DBManager.FilePath) ? File.ReadAllText(DBManager.FilePath) : "";
    }

    /// <summary>Presses a key for one frame.</summary>
    protected static void Press(KeyCode key)
    {
        Host.Key(key);
        Host.Frame();
        Host.Key(key, false);
    }
}
