using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's own scene on a reset world, with a save folder of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string save_dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected GameScene scene;

    protected GameTest() { Start(); }

    /// <summary>Starts the game as the example does: the scene loads and runs its first frames.</summary>
    protected void Start()
    {
        Directory.CreateDirectory(save_dir);
        scene = GameScene.Load(save_dir);
        Host.Run(0.1f);
    }

    protected static Singleton S { get { return Singleton.Instance; } }

    protected static JHGameManager.GAMESTATE State { get { return S.GameManager.CurrentState; } }

    /// <summary>The canvas object of that name, active or not; under the named parent where one is given.</summary>
    protected GameObject UI(string name, string parent = null)
    {
        GameObject root = parent == null ? scene.Canvas : UI(parent);
        return Array.Find(root.GetComponentsInChildren<Transform>(true), t => t.gameObject.name == name).gameObject;
    }

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
        Directory.Delete(save_dir, true);
    }
}
