/*
 * Checks the reports sent to the PlayGamesPlatform instance. A tap unlocks an achievement once,
 * scores are posted, tap and research thresholds unlock achievements in pairs, and only a faster
 * drive posts the track record. Printed captures what the achievements and leaderboards buttons
 * write to the console.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>
    /// Shared prefix of the achievement and leaderboard ids. Each check appends a two-letter
    /// suffix.
    /// </summary>
    const string Id = "CgkIsMCy9_kMEAIQ";

    PlayGamesPlatform Play => PlayGamesPlatform.Instance;

    string Printed(string button)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // The finally block restores the console even if the click throws, so later output is not
        // lost.
        try
        {
            Click(button);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void TapUnlocksItsAchievementOnceAndScoresArePosted()
    {
        TapCar();
        Wait(5);
        Assert.Contains(Id + "BA", Play.achievementReports);
        Wait(5);
        Assert.Equal(1, Play.scores[Id + "Aw"]);
        Assert.Equal(0, Play.scores[Id + "Ag"]);
        // The report count is taken after the first reports are in. Another 20 s adds no repeat of
        // the same achievement.
        Wait(20);
        int reports = Play.achievementReports.Count(id => id == Id + "BA");
        Wait(20);
        Assert.Equal(reports, Play.achievementReports.Count(id => id == Id + "BA"));

        Assert.Contains("Play Games achievements: " + Id + "BA", Printed("achievements"));
        Assert.Contains("Play Games leaderboards: ", Printed("leaderboards"));
        Play.SignOut();
        Assert.DoesNotContain("Play Games achievements", Printed("achievements"));
        Assert.True(Play.authenticated);
    }

    [Fact]
    public void AchievementsUnlockAtEachThreshold()
    {
        // Each pair sits one below and then at a threshold. Only the "at" step adds ids, and the
        // expected set builds up step by step.
        var steps = new (int taps, double rp, string unlocked)[]
        {
            (0, 999_999, ""), (1, 1e6, "BA Bw"), (9_999, 999_999_999, ""), (10_000, 1e9, "BQ CA"),
            (99_999, 1e12 - 1, ""), (100_000, 1e12, "Bg CQ"), (100_000, 1e15 - 1, ""),
            (100_000, 1e15, "Cg"), (100_000, 0.999e27, ""), (100_000, 1e27, "Cw"),
        };
        string unlocked = "";
        foreach (var step in steps)
        {
            StatsController.Instance.Stats.tapsOnCar = step.taps;
            StatsController.Instance.Stats.totalRPEarned = step.rp;
            Wait(5);
            unlocked += " " + step.unlocked;
            string[] expected = unlocked.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(id => Id + id).OrderBy(id => id).ToArray();
            // Distinct and sorting make the check ignore repeats and report order.
            Assert.Equal(expected, Play.achievementReports.Distinct().OrderBy(id => id));
        }
    }

    [Fact]
    public void FasterDrivePostsTheTrackRecord()
    {
        MoneyController.Instance.money = 1e6;
        DriveToTheEnd();
        float record = GameController.Instance.trackRecord;
        Assert.InRange(record, 1, 998);
        // The record is posted in whole milliseconds: record × 1000 cast to long.
        Assert.Equal((long)(record * 1000), Play.scores[Id + "AQ"]);

        Play.scores.Remove(Id + "AQ");
        // Stopping the timer at a time equal to the record posts nothing. Only a faster time is
        // sent.
        GameController.Instance.driveElapsed = record;
        GameController.Instance.StopTimer();
        Assert.False(Play.scores.ContainsKey(Id + "AQ"));
    }
}
