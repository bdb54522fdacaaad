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

    /// <summary>
    /// Runs frames until the condition holds, failing after maxSeconds of game time.
    /// </summary>
    protected void RunUntil(Func<bool> condition, float maxSeconds = 120)
    {
        for (float t = 0; !condition(); t += game.Scene.frameTime)
        {
            Assert.True(t < maxSeconds, "timed out");
            game.Scene.Step();
        }
    }

    protected void TapCar()
    {
        Program.Tap(game.Scene, new Vector2(Screen.width / 2, Screen.height / 2));
    }

    protected void Click(string button)
    {
        Program.Click(game, button);
    }

    protected bool Shown(string panel)
    {
        return game.Panels[panel].activeInHierarchy;
    }

    /// <summary>
    /// Clicks drive and runs until the car is back and the drive panel is closed.
    /// </summary>
    protected void DriveToTheEnd()
    {
        Click("drive");
        RunUntil(() => GameController.Instance.gameState == GameState.Race);
        RunUntil(() => GameController.Instance.gameState == GameState.None && !Shown("DrivePanel"));
    }

    /// <summary>
    /// Rewrites the save stored under key ("sc" manual, "scAuto" autosave) through the game's own
    /// save format.
    /// </summary>
    protected void ChangeSave(string key, Action<SaveClass> change)
    {
        string prefsKey = Extensions.EncryptDecrypt(key);
        SaveClass save = JsonUtility.FromJson<SaveClass>(Extensions.EncryptDecrypt(PlayerPrefs.GetString(prefsKey)));
        change(save);
        PlayerPrefs.SetString(prefsKey, Extensions.EncryptDecrypt(JsonUtility.ToJson(save)));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves by pausing, as the phone does when the game goes to the background, and dates that
    /// save.
    /// </summary>
    protected void SaveDated(DateTime date)
    {
        game.Scene.Pause(true);
        ChangeSave("sc", save => save.DateString = date.ToString());
    }

    public void Dispose()
    {
        Assert.Empty(game.Scene.exceptions);
        game.Scene.Unload();
        Store.AnswerPaid(false);
        File.Delete(prefsPath);
    }
}
