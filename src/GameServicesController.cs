/*
 * Connects the game to Google Play Games through Unity's Social API. Start configures and
 * activates the platform, signs the player in, and launches two endless coroutines: one pushes
 * achievement progress every 5 seconds, the other pushes leaderboard scores every 10 seconds. Each
 * report is skipped while the local user is not authenticated, so the loops can run from the first
 * frame. Completed achievements are loaded after sign-in and after each score report into
 * reportedAchievements. GetAchievementsIds uses that list so an achievement is not reported again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class GameServicesController : MonoBehaviour {
    /// <summary>
    /// Cached on first access through FindObjectOfType; Unity's overloaded bool check also treats a
    /// destroyed instance as missing, so a new search runs.
    /// </summary>
    private static GameServicesController _instance;

    public static GameServicesController Instance {
        get {
            if (!_instance) {
                _instance = FindObjectOfType<GameServicesController>();
            }
            return _instance;
        }
    }

#pragma warning disable 0414

    /// <summary>
    /// Completed achievements from the last successful load; it starts empty, so before the first
    /// load every reached threshold is reported.
    /// </summary>
    private List<IAchievement> reportedAchievements = new List<IAchievement>();
    private bool authenticated => Social.localUser.authenticated;

    void Start() {
        PlayGamesClientConfiguration config =
            new PlayGamesClientConfiguration.Builder()
                .Build();
        // The platform is initialized with the config before Activate makes it the provider behind
        // Social, which the Authenticate and report calls below go through.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        Debug.Log("GPS Start()");
        Authenticate();
        StartCoroutine(ReportAchievements());
        StartCoroutine(ReportScores());
    }

    private IEnumerator ReportAchievements() {
        while (true) {
            yield return new WaitForSeconds(5);
            ReportAchievement(AchievementType.Score, StatsController.Instance.Stats.totalRPEarned);
            ReportAchievement(AchievementType.Click, StatsController.Instance.Stats.tapsOnCar);
        }
    }

    private IEnumerator ReportScores() {
        while (true) {
            yield return new WaitForSeconds(10);
            ReportRPScore();
            ReportMoneyScore();
        }
    }

    private void Authenticate() {
        // The success flag is ignored; LoadAchievements checks authentication itself, so a failed
        // sign-in just logs and loads nothing.
        Social.localUser.Authenticate((bool success) => {
            LoadAchievements();
        });
    }

    // Achievements
    public void ReportAchievement(AchievementType achievementType, double value = 0) {
        if (authenticated) {
            var achievementsIds = GetAchievementsIds(achievementType, value);
            foreach (string id in achievementsIds) {
                Social.ReportProgress(id, 100.0f, success => { });
            }
        }
    }

    /// <summary>
    /// Thresholds are cumulative: 20,000 taps yields the first two Click ids, and 2e12 earned
    /// yields the first three Score ids. Ids already in reportedAchievements are then dropped, so
    /// only newly completed ones are reported at 100 percent.
    /// </summary>
    private List<string> GetAchievementsIds(AchievementType achievementType, double value) {
        var achievementsIds = new List<string>();
        switch (achievementType) {
            case AchievementType.Click:
                if (value >= 1) achievementsIds.Add("CgkIsMCy9_kMEAIQBA");
                if (value >= 10_000) achievementsIds.Add("CgkIsMCy9_kMEAIQBQ");
                if (value >= 100_000) achievementsIds.Add("CgkIsMCy9_kMEAIQBg");
                break;
            case AchievementType.Score:
                if (value >= 1_000_000) achievementsIds.Add("CgkIsMCy9_kMEAIQBw");
                if (value >= 1_000_000_000) achievementsIds.Add("CgkIsMCy9_kMEAIQCA");
                if (value >= 1_000_000_000_000) achievementsIds.Add("CgkIsMCy9_kMEAIQCQ");
                if (value >= 1_000_000_000_000_000) achievementsIds.Add("CgkIsMCy9_kMEAIQCg");
                if (value >= 1e27)
                    achievementsIds.Add("CgkIsMCy9_kMEAIQCw");
                break;
        }

        if (reportedAchievements != null) {
            foreach (IAchievement reportedAchievement in reportedAchievements) {
                if (achievementsIds.Contains(reportedAchievement.id)) {
                    achievementsIds.Remove(reportedAchievement.id);
                }
            }
        }

        return achievementsIds;
    }

    // Leaderboards
    public void ReportRPScore() {
        // The score is the cube root of the total, and the long cast drops the fraction; 1e9
        // earned gives a score near 1000.
        float rpScore = Mathf.Pow((float) StatsController.Instance.Stats.totalRPEarned, 1.0f / 3.0f);
        if (authenticated) {
            // Each callback reloads achievements, so the completed list stays current for the next
            // GetAchievementsIds call.
            Social.ReportScore((long) rpScore, "CgkIsMCy9_kMEAIQAw", success => {
                LoadAchievements();
            });
        }
    }

    public void ReportMoneyScore() {
        float moneyScore = Mathf.Pow((float) StatsController.Instance.Stats.totalMoneyEarned, 1.0f / 3.0f);
        if (authenticated) {
            Social.ReportScore((long) moneyScore, "CgkIsMCy9_kMEAIQAg", success => { LoadAchievements(); });
        }
    }

    public void ReportTimeScore() {
        // trackRecord is scaled by 1000 and truncated: 12.3456 becomes 12345.
        var score = (long) (GameController.Instance.trackRecord * 1000);
        if (authenticated) {
            Social.ReportScore(score, "CgkIsMCy9_kMEAIQAQ", success => { LoadAchievements(); });
        }
    }

    public void ShowAchievements() {
        // When signed out, the tap starts sign-in instead of opening the UI, and the player has to
        // tap again afterwards.
        if (authenticated) Social.ShowAchievementsUI();
        else Authenticate();
    }

    public void ShowLeaderboards() {
        if (authenticated) Social.ShowLeaderboardUI();
        else Authenticate();
    }

    private void LoadAchievements() {
        Debug.Log($"authenticated: {authenticated}");
        if (authenticated) {
            Social.LoadAchievements(LoadSuccessful);
        }
    }

    /// <summary>
    /// Replaces the list with only the completed entries; a null or empty result leaves it cleared,
    /// so every reached threshold becomes reportable again.
    /// </summary>
    private void LoadSuccessful(IAchievement[] achievements) {
        reportedAchievements.Clear();

        if (achievements != null && achievements.Length > 0) {
            reportedAchievements = achievements.Where(a => a.completed).ToList();
        }
    }

    private void OnApplicationPause(bool pause) {
        if (pause) {
        }
    }
}
