using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset engine with the example's scenes and its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        EngineHost.Reset();
        EngineHost.SetPersistentDataPath(SaveFolder);
        Scenes.Install();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(SaveFolder, true);
    }

    protected static string ActiveScene => SceneManager.GetActiveScene().name;

    protected static T Find<T>() where T : UnityEngine.Object => Scenes.Find<T>();

    /// <summary>Loads the scene and runs the frame that brings it in.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Step();
    }

    /// <summary>The title screen first, as in the game, for the objects that it keeps; then the scene.</summary>
    protected static void Start(string scene)
    {
        Load("TitleScreen");
        if (scene != "TitleScreen")
            Load(scene);
    }

    /// <summary>What the action writes to the console, the engine's log.</summary>
    protected static string Log(Action action)
    {
        var original = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return log.ToString();
    }
}
