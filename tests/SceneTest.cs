/*
 * Serves as the base for scene tests: each instance builds a GameScene over a fresh temporary save
 * folder and steps it with Application.RunFrame. Dispose quits and deletes that folder. The
 * helpers press level buttons, send trigger messages, make tagged colliders, compare vectors and
 * capture console output.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene at a time, as the player does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game on a save folder of its own, with the example's scene.
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// A new GUID per instance means xUnit's one-instance-per-test gives each test empty save data.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "TimberTruckTests", Guid.NewGuid().ToString("N"));
    protected GameScene scene;

    protected SceneTest() => Load();

    /// <summary>
    /// Load is callable again, so a test can rebuild the scene over the same folder and read back
    /// what it saved.
    /// </summary>
    protected void Load()
    {
        scene = new GameScene(folder);
        Frames();
    }

    protected string SavePath => Path.Combine(folder, "GameData.dat");

    public void Dispose()
    {
        // Quit comes before deleting the folder, so the game is shut down before its save folder
        // is removed.
        Application.Quit();
        Directory.Delete(folder, true);
    }

    protected static void Frames(int count = 1, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++)
            Application.RunFrame(deltaTime);
    }

    // Clicks the level's button, then the steering type when the screen opens.
    protected void Play(int levelNum)
    {
        // levelNum is 1-based, so level 1 uses button 0.
        scene.levelButtons[levelNum - 1].LoadLevel();
        if (scene.ui.chooseSteeringScreen.activeSelf)
            scene.ui.SetControlType(0);
        Frames();
    }

    /// <summary>
    /// The other object must carry a Collider; Tagged adds a BoxCollider for that.
    /// </summary>
    protected static void Enter(Component trigger, GameObject other) => trigger.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    protected static void Exit(Component trigger, GameObject other) => trigger.gameObject.SendMessage("OnTriggerExit", other.GetComponent<Collider>());

    protected GameObject Tagged(string tag)
    {
        GameObject gameObject = scene.Make(tag);
        gameObject.tag = tag;
        gameObject.AddComponent<BoxCollider>();
        return gameObject;
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        // Each axis is compared separately within 0.01.
        Assert.Equal(expected.x, actual.x, 0.01);
        Assert.Equal(expected.y, actual.y, 0.01);
        Assert.Equal(expected.z, actual.z, 0.01);
    }

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // The finally block restores the console even when the action throws, so later tests
            // still write to the real output.
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
