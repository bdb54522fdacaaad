using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene of the start's scene builder, with its own PlayerPrefs file and
/// the store answering unpaid; no test may leave an exception in the game's log.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    protected GameScene game;

    protected GameTest()
    {
        Store.AnswerPaid(false);
        Restart();
    }

    protected void Restart()
    {
        game = new GameScene(prefsPath);
        game.Start();
    }

    protected void Wait(float seconds)
    {
        game.Scene.Run(seconds);
    }

    protected void TapCar()
    {
        Program.Tap(game.Scene, new Vector2(Screen.width / 2, Screen.height / 2));
    }

    protected void Click(string button)
    {
        Program.Click(game, button);
    }

    public void Dispose()
    {
        Assert.Empty(game.Scene.exceptions);
        game.Scene.Unload();
        Store.AnswerPaid(false);
        File.Delete(prefsPath);
    }
}
