/*
 * Serves as the base of the game's xUnit tests and gives each test a fresh world. The constructor
 * points Application.persistentDataPath at a new temporary folder, empties the stubbed purchases
 * and leaderboard scores, fixes a 1080 by 1920 Android screen, captures Console output and builds
 * the scene. Dispose restores the console, resets the engine, deletes the folder and fails if
 * anything printed contains "Exception". Helpers pass command lines to Program.Execute. Test
 * parallelisation is off for the assembly, because all tests share these statics and the console.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fixture : IDisposable
{
    readonly TextWriter Saved = Console.Out;
    readonly StringWriter Output = new StringWriter();
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid());

    protected Fixture()
    {
        Application.persistentDataPath = Folder;
        UnityPurchasing.Bought.Clear();
        PlayGamesPlatform.Scores.Clear();
        Screen.width = 1080;
        Screen.height = 1920;
        SystemInfo.operatingSystem = "Android OS API-27";
        Input.mousePosition = Vector3.zero;
        Console.SetOut(Output);
        Build();
    }

    public void Dispose()
    {
        Console.SetOut(Saved);
        Engine.Reset();
        if (Directory.Exists(Folder))
            Directory.Delete(Folder, true);
        // This runs last, so a failing check still leaves the console restored and the folder
        // deleted.
        Assert.DoesNotContain("Exception", Printed);
    }

    protected static Game MyGame => Game.Instance;
    protected static Interface Ui => Interface.Instance;
    protected static Shop MyShop => Shop.Instance;
    protected string Printed => Output.ToString();

    protected void Build()
    {
        Engine.Reset();
        Scene.Build();
        Engine.Step();
        Engine.Step();
    }

    protected void Run(params string[] Lines)
    {
        foreach (string Line in Lines)
            Program.Execute(Line);
    }

    protected void Clear()
    {
        Output.GetStringBuilder().Clear();
    }

    /// <summary>
    /// This uses activeSelf, so a window counts as open by its own flag even when a parent is
    /// inactive.
    /// </summary>
    protected static bool Open(Component Window)
    {
        return Window.gameObject.activeSelf;
    }

    protected void Play(int Kicks = 1)
    {
        Run("tap Game.StartGame", "wait 1");
        for (int i = 0; i < Kicks; i++)
            Run("tap Game.KickBall");
    }

    protected void Lose()
    {
        Run("collide Floor Ball", "wait 0.5", "tap Interface.CancelAdditionalChance", "wait 0.8");
    }
}
